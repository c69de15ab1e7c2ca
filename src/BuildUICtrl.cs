/*
 * Runs the build screen, where the player buys three kinds of scene objects: shelves, workbenches
 * and other build objects. The saved user record holds how many of each are owned, and objects
 * whose list index is below that count are shown. A buy spends money when the next cost is
 * affordable and otherwise falls back to a rewarded ad. A successful buy raises and saves the
 * count, shows the new object and swings the camera to it. Two seconds later the camera returns to
 * the floor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuildUICtrl : MonoBehaviour
{
    /// <summary>
    /// Each list is in purchase order: element i becomes visible once at least i + 1 of that kind
    /// are owned.
    /// </summary>
    public List<GameObject> shelves;
    public List<GameObject> workbenchs;
    public List<GameObject> buildObjs;

    public CameraFollow camFollow;

    public Text money;
    public Text shelveLevel;
    public Text workbenchLevel;
    public Text buildObjLevel;
    /// <summary>
    /// freeTips and costTex are indexed by category (0 shelves, 1 workbenches, 2 build objects),
    /// the same order RefreshUI uses for its level array.
    /// </summary>
    public List<GameObject> freeTips;
    public List<Text> costTex;

    /// <summary>
    /// Set while a rewarded ad is pending so repeated taps can't request a second one; each ad
    /// callback clears it before checking the result.
    /// </summary>
    private bool isShowAd;
    public GameObject floor;
    /// <summary>
    /// Pending return-to-floor coroutine, kept so a new purchase can cancel it.
    /// </summary>
    private Coroutine floorCoro;


    // Start is called before the first frame update
    void Start()
    {
        // Replaces any inspector-assigned reference with the main camera's CameraFollow.
        camFollow = Camera.main.GetComponent<CameraFollow>();
        InitObjs();
        RefreshUI();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void InitObjs()
    {
        for (int i = 0; i < shelves.Count; ++i)
        {
            // Example: with 2 shelves owned, shelves[0] and shelves[1] are active (2 - 1 >= i) and
            // the rest are hidden.
            shelves[i].SetActive(DataManager.GetInstance().user.shelves - 1 >= i);
        }
        for (int i = 0; i < workbenchs.Count; ++i)
        {
            workbenchs[i].SetActive(DataManager.GetInstance().user.workbenchs - 1 >= i);
        }
        for (int i = 0; i < buildObjs.Count; ++i)
        {
            buildObjs[i].SetActive(DataManager.GetInstance().user.buildObjs - 1 >= i);
        }
    }

    public void OnShelvesBuyClick()
    {
        // The cost table is indexed by the current owned count, so with 2 shelves the third one's
        // price comes from buildCostList[0][2]; the table needs an entry at that index.
        if(DataManager.GetInstance().user.money >= JsonManager.GetInstance().buildCostList[0][DataManager.GetInstance().user.shelves].cost)
        {
            DataManager.GetInstance().user.money -= JsonManager.GetInstance().buildCostList[0][DataManager.GetInstance().user.shelves].cost;
            // The count is raised and saved before activation, so count - 1 is the index of the
            // object just bought.
            DataManager.GetInstance().user.shelves++;
            DataManager.GetInstance().SaveData();
            shelves[DataManager.GetInstance().user.shelves - 1].SetActive(true);
            camFollow.target = shelves[DataManager.GetInstance().user.shelves - 1].transform;
            // Camera offset used while framing the new item; RefreshCam later restores the floor
            // view.
            camFollow.offset = new Vector3(10, 5, -5);
            RefreshUI();
            DoRefreshCam();
        }
        else
        {
            // The player can't afford it, so the item is offered through a rewarded ad instead.
            OnShelvesFreeClick();
        }
    }

    public void OnWorkbenchsBuyClick()
    {
        if (DataManager.GetInstance().user.money >= JsonManager.GetInstance().buildCostList[1][DataManager.GetInstance().user.workbenchs].cost)
        {
            DataManager.GetInstance().user.money -= JsonManager.GetInstance().buildCostList[1][DataManager.GetInstance().user.workbenchs].cost;
            DataManager.GetInstance().user.workbenchs++;
            DataManager.GetInstance().SaveData();
            workbenchs[DataManager.GetInstance().user.workbenchs - 1].SetActive(true);
            camFollow.target = workbenchs[DataManager.GetInstance().user.workbenchs - 1].transform;
            camFollow.offset = new Vector3(0, 3, -5);
            RefreshUI();
            DoRefreshCam();
        }
        else
        {
            OnWorkbenchFreeClick();
        }
    }
    public void OnBuildObjschsBuyClick()
    {
        if (DataManager.GetInstance().user.money >= JsonManager.GetInstance().buildCostList[2][DataManager.GetInstance().user.buildObjs].cost)
        {
            DataManager.GetInstance().user.money -= JsonManager.GetInstance().buildCostList[2][DataManager.GetInstance().user.buildObjs].cost;
            DataManager.GetInstance().user.buildObjs++;
            DataManager.GetInstance().SaveData();
            buildObjs[DataManager.GetInstance().user.buildObjs - 1].SetActive(true);
            camFollow.target = buildObjs[DataManager.GetInstance().user.buildObjs - 1].transform;
            camFollow.offset = new Vector3(0, 2, -5);
            RefreshUI();
            DoRefreshCam();
        }
        else
        {
            OnBuildObjFreeClick();
        }
    }

    public void RefreshUI()
    {
        money.text = DataManager.GetInstance().user.money.ToString();
        // Level labels show the owned count plus one, which is the level of the next purchase.
        shelveLevel.text = (DataManager.GetInstance().user.shelves + 1).ToString();
        workbenchLevel.text = (DataManager.GetInstance().user.workbenchs + 1).ToString();
        buildObjLevel.text = (DataManager.GetInstance().user.buildObjs + 1).ToString();

        int[] lvs = new int[3] { DataManager.GetInstance().user.shelves, DataManager.GetInstance().user.workbenchs, DataManager.GetInstance().user.buildObjs };
        for(int i = 0; i < lvs.Length; ++i)
        {
            costTex[i].text = JsonManager.GetInstance().buildCostList[i][lvs[i]].cost.ToString();
            // The free tip shows only when the next cost exceeds current money, which is exactly
            // when a buy click takes the ad path.
            freeTips[i].SetActive(JsonManager.GetInstance().buildCostList[i][lvs[i]].cost > DataManager.GetInstance().user.money);
        }
    }

    public void OnBackClick()
    {
        Main.GetInstance().ChangeScene("Scenes/Game", true);
    }

    public void OnShelvesFreeClick()
    {
        // Taps are ignored while an ad is already showing.
        if(isShowAd)
        {
            return;
        }
        isShowAd = true;
        Main.GetInstance().adPlayer.ShowRewardAD(0, OnShelvesFreeCallBack);
    }

    public void OnShelvesFreeCallBack(ADResult result)
    {
        isShowAd = false;
        // A failed ad only clears the pending flag and grants nothing.
        if (!result.isSuccess)
        {
            return;
        }

        // Grants the shelf without charging money, then runs the same show, camera and refresh
        // sequence as a paid purchase.
        DataManager.GetInstance().user.shelves++;
        DataManager.GetInstance().SaveData();
        shelves[DataManager.GetInstance().user.shelves - 1].SetActive(true);
        camFollow.target = shelves[DataManager.GetInstance().user.shelves - 1].transform;
        camFollow.offset = new Vector3(10, 5, -5);
        RefreshUI();
        DoRefreshCam();
    }

    public void OnWorkbenchFreeClick()
    {
        if (isShowAd)
        {
            return;
        }
        isShowAd = true;
        Main.GetInstance().adPlayer.ShowRewardAD(0, OnWorkbenchBuyCallBack);
    }

    public void OnWorkbenchBuyCallBack(ADResult result)
    {
        isShowAd = false;
        if (!result.isSuccess)
        {
            return;
        }
        DataManager.GetInstance().user.workbenchs++;
        DataManager.GetInstance().SaveData();
        workbenchs[DataManager.GetInstance().user.workbenchs - 1].SetActive(true);
        camFollow.target = workbenchs[DataManager.GetInstance().user.workbenchs - 1].transform;
        camFollow.offset = new Vector3(0, 3, -5);
        RefreshUI();
        DoRefreshCam();
    }

    public void OnBuildObjFreeClick()
    {
        if (isShowAd)
        {
            return;
        }
        isShowAd = true;
        Main.GetInstance().adPlayer.ShowRewardAD(0, OnBuildObjBuyCallBack);
    }

    public void OnBuildObjBuyCallBack(ADResult result)
    {
        isShowAd = false;
        if (!result.isSuccess)
        {
            return;
        }
        DataManager.GetInstance().user.buildObjs++;
        DataManager.GetInstance().SaveData();
        buildObjs[DataManager.GetInstance().user.buildObjs - 1].SetActive(true);
        camFollow.target = buildObjs[DataManager.GetInstance().user.buildObjs - 1].transform;
        camFollow.offset = new Vector3(0, 2, -5);
        RefreshUI();
        DoRefreshCam();
    }

    public void OnAdShow()
    {
    }

    public void DoRefreshCam()
    {
        // Stopping the earlier coroutine restarts the two-second timer, so quick repeat purchases
        // don't snap the camera back early.
        if(floorCoro != null)
        {
            StopCoroutine(floorCoro);
        }
        floorCoro = StartCoroutine(RefreshCam());
    }

    IEnumerator RefreshCam()
    {
        yield return new WaitForSeconds(2f);
        camFollow.target = floor.transform;
        camFollow.offset = new Vector3(10, 10, -10);
        // Cleared so DoRefreshCam won't stop a coroutine that has already finished.
        floorCoro = null;
    }
}
