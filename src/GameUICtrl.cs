/*
 * Drives the in-game UI. On Start it fills money, day and reward texts from the saved user and the
 * current GameCtrl's level data; the start button hands control to GameCtrl. The win panel offers
 * a plain reward or a rewarded ad for triple coins, and both paths add coins, advance the level
 * with wrap-around, save and change scene. The guide methods map level, task and step indexes to
 * entries in guideRoots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameUICtrl : MonoBehaviour
{
    public GameObject gameUI;
    public GameObject winUI;
    public List<GameObject> guideRoots;
    public Text money;
    public Text money2;
    public Text day;
    public Text winMoney_1;
    public Text winMoney_2;
    /// <summary>
    /// True while a reward ad is pending, so repeated taps on the triple button start only one ad.
    /// </summary>
    private bool isShowAd;

    // Use this for initialization
    void Start()
    {

        money.text = DataManager.GetInstance().user.money.ToString();
        money2.text = DataManager.GetInstance().user.money.ToString();
        // curLevel is zero-based, so level 0 shows as day 1.
        day.text = (DataManager.GetInstance().user.curLevel + 1).ToString();
        // Relies on the current GameCtrl and its curLevelData existing before Start runs;
        // winMoney_2 shows the tripled amount OnThreeClick pays.
        winMoney_1.text = GameManager.GetInstance().GetCurGameCtrl().curLevelData.coin.ToString();
        winMoney_2.text = (GameManager.GetInstance().GetCurGameCtrl().curLevelData.coin * 3).ToString();
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void OnStartBtnClick()
    {
        this.gameUI.SetActive(false);
        GameManager.GetInstance().GetCurGameCtrl().StartGame();
    }

    public void ShowWinPanel()
    {
        winUI.SetActive(true);

    }

    public void OnNextBtnClick()
    {
        DataManager.GetInstance().user.money += GameManager.GetInstance().GetCurGameCtrl().curLevelData.coin;
        // Wraps at the last level: with 3 levels, curLevel 1 becomes 2 and curLevel 2 becomes 0.
        DataManager.GetInstance().user.curLevel = DataManager.GetInstance().user.curLevel >= JsonManager.GetInstance().gameConfig.level.Count - 1 ? 0 : DataManager.GetInstance().user.curLevel + 1;
        DataManager.GetInstance().SaveData();
        // isGame false, so loading the Build scene does not enter a new game.
        Main.GetInstance().ChangeScene("Scenes/Build", false);
        Resources.UnloadUnusedAssets();
    }

    public void OnDoubleClick()
    {
        if (isShowAd)
        {
            return;
        }
        isShowAd = true;
        // OnThreeClick receives the result and clears the flag whatever the outcome.
        Main.GetInstance().adPlayer.ShowRewardAD(0, OnThreeClick);
    }

    public void OnThreeClick(ADResult result)
    {
        isShowAd = false;
        // An unsuccessful result grants nothing and leaves the level unchanged, and the button
        // works again.
        if (!result.isSuccess)
        {
            return;
        }
        DataManager.GetInstance().user.money += GameManager.GetInstance().GetCurGameCtrl().curLevelData.coin * 3;
        DataManager.GetInstance().user.curLevel = DataManager.GetInstance().user.curLevel >= JsonManager.GetInstance().gameConfig.level.Count - 1 ? 0 : DataManager.GetInstance().user.curLevel + 1;
        DataManager.GetInstance().SaveData();
        // isGame defaults to true, so a new GameCtrl is entered once the Game scene loads.
        Main.GetInstance().ChangeScene("Scenes/Game");
        Resources.UnloadUnusedAssets();
    }


    public void OnAdShow()
    {
    }

    public void ShowLevelGuide(int index)
    {
        // index must lie within guideRoots, otherwise the list indexer throws
        // ArgumentOutOfRangeException.
        guideRoots[index].SetActive(true);
    }

    public void HideLevelGuide(int index)
    {
        guideRoots[index].SetActive(false);
    }

    /// <summary>
    /// Only the listed combinations for levels 0 to 2 show a guide; level 1, task 3, step 1 shows
    /// guideRoots[5]. Indexes 0 and 1 are each shared by two combinations, and other combinations
    /// do nothing.
    /// </summary>
    public void ShowGuideLogic(int level, int task, int singleId)
    {
        Debug.Log(level + "," + task + "," + singleId);
        if (level == 0 && task == 0 && singleId == 0)
        {
            ShowLevelGuide(0);
        }
        else if (level == 0 && task == 1 && singleId == 0)
        {
            ShowLevelGuide(1);
        }
        else if (level == 1 && task == 0 && singleId == 0)
        {
            ShowLevelGuide(2);
        }
        else if (level == 1 && task == 1 && singleId == 0)
        {
            ShowLevelGuide(3);
        }
        else if (level == 1 && task == 2 && singleId == 0)
        {
            ShowLevelGuide(0);
        }
        else if (level == 1 && task == 3 && singleId == 0)
        {
            ShowLevelGuide(4);
        }
        else if (level == 1 && task == 3 && singleId == 1)
        {
            ShowLevelGuide(5);
        }
        else if (level == 1 && task == 4 && singleId == 0)
        {
            ShowLevelGuide(1);
        }
        else if (level == 2 && task == 0 && singleId == 0)
        {
            ShowLevelGuide(6);
        }
        else if (level == 2 && task == 1 && singleId == 0)
        {
            ShowLevelGuide(7);
        }
        else if (level == 2 && task == 1 && singleId == 1)
        {
            ShowLevelGuide(8);
        }
        else if (level == 2 && task == 2 && singleId == 0)
        {
            ShowLevelGuide(9);
        }
        else if (level == 2 && task == 2 && singleId == 1)
        {
            ShowLevelGuide(10);
        }
    }

    /// <summary>
    /// Uses the same table as ShowGuideLogic, so both must change together for a shown guide to be
    /// hidden again.
    /// </summary>
    public void HideGuideLogic(int level, int task, int singleId)
    {
        if (level == 0 && task == 0 && singleId == 0)
        {
            HideLevelGuide(0);
        }
        else if (level == 0 && task == 1 && singleId == 0)
        {
            HideLevelGuide(1);
        }
        else if (level == 1 && task == 0 && singleId == 0)
        {
            HideLevelGuide(2);
        }
        else if (level == 1 && task == 1 && singleId == 0)
        {
            HideLevelGuide(3);
        }
        else if (level == 1 && task == 2 && singleId == 0)
        {
            HideLevelGuide(0);
        }
        else if (level == 1 && task == 3 && singleId == 0)
        {
            HideLevelGuide(4);
        }
        else if (level == 1 && task == 3 && singleId == 1)
        {
            HideLevelGuide(5);
        }
        else if (level == 1 && task == 4 && singleId == 0)
        {
            HideLevelGuide(1);
        }
        else if (level == 2 && task == 0 && singleId == 0)
        {
            HideLevelGuide(6);
        }
        else if (level == 2 && task == 1 && singleId == 0)
        {
            HideLevelGuide(7);
        }
        else if (level == 2 && task == 1 && singleId == 1)
        {
            HideLevelGuide(8);
        }
        else if (level == 2 && task == 2 && singleId == 0)
        {
            HideLevelGuide(9);
        }
        else if (level == 2 && task == 2 && singleId == 1)
        {
            HideLevelGuide(10);
        }
    }
}
