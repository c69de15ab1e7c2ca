/*
 * Plays level 0 (the phone) and the Build scene end to end through Harness, which boots Main and
 * feeds typed pointer and click commands. Tests chain the fixed scripts Start, ScrewsOff, BackOff,
 * Swap, BackOn, ScrewsOn and Win in order, so each later test replays every earlier step before
 * checking its own. Order matters because a step's pieces are not in use until the earlier
 * sub-task ends. Progress is read through Ctrl's curTaskIndex, curSingleIndex and
 * curFinishItemCount, and saved state through CurrentUser and PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

/// <summary>
/// Level 0, the win and the Build scene, played through Main as the player starts it.
/// </summary>
public class GameFlowTests
{
    [Fact]
    public void StartEntersTheGameWithTheLevelBuiltAndTheStartPanel()
    {
        Boot();

        Assert.Equal("Scenes/Game", Engine.activeScene);
        Assert.IsType<PhoneCtrl>(Ctrl.itemCtrl);
        // Level 0 has three tasks with 2, 1 and 2 sub-tasks. The second sub-task of task 2 holds
        // the same screws as task 0's first, so screwing on works on the objects that came out.
        Assert.Equal(new[] { 2, 1, 2 }, Ctrl.levelGameStepCtrls.Select(task => task.Count));
        Assert.Equal(Ctrl.levelGameStepCtrls[0][0], Ctrl.levelGameStepCtrls[2][1]);
        // Before the swap, the new part waits under its anchor Replace_1 rather than in the slot.
        Assert.Equal("Replace_1", Piece<ReplacePhoneNewStep>(1, 0, 1).transform.parent.name);
        Assert.Equal(new[] { "0", "1" }, new[] { Text("Money"), Text("Day") });
    }

    [Fact]
    public void StartingTheLevelEnablesTheFirstSubTaskOnly()
    {
        Boot();
        Run(Start);

        Assert.False(Active("GameUI"));
        // Every screw of task 0, sub-task 0 is in use with its collider on, while the back in
        // sub-task 1 is not yet in use.
        Assert.All(Ctrl.levelGameStepCtrls[0][0], screw => Assert.True(screw.isUse && screw.boxCollider.enabled));
        Assert.False(Piece<ReplacePhoneBackStep>(0, 1).isUse);
        Assert.True(Active("Guide_0"));
        Assert.Equal("Start", ((PhoneCtrl)Ctrl.itemCtrl).animator.playingState);
        Assert.Equal(new Vector3(0, 10, -2), Ctrl.camFollow.offset);
    }

    [Fact]
    public void ScrewsComeOutAndGoBackIn()
    {
        Boot();
        Run(Start, ScrewsOff);

        Assert.All(Ctrl.screws, screw => Assert.False(screw.gameObject.activeSelf));
        // Both screws out ends sub-task 0, so the single index moves to 1 within task 0.
        Assert.Equal(1, Ctrl.curSingleIndex);
        // The lower bound of 24 matches two screws each held for 12 frames.
        Assert.True(Handheld.vibrations >= 24);

        // ScrewsOn presses the same two points as ScrewsOff.
        Run(BackOff, Swap, BackOn, ScrewsOn);

        // Screwed-in screws are shown again, seated at local y 0, with their colliders off.
        Assert.All(Ctrl.screws, screw => Assert.True(screw.gameObject.activeSelf && screw.transform.localPosition.y == 0 && !screw.boxCollider.enabled));
        // Index 3 is one past the last of the three tasks.
        Assert.Equal(3, Ctrl.curTaskIndex);
    }

    [Fact]
    public void PhoneBackComesOffAndGoesBackOn()
    {
        Boot();
        Run(Start, ScrewsOff, BackOff);

        ReplacePhoneBackStep back = Piece<ReplacePhoneBackStep>(0, 1);
        Assert.False(back.gameObject.activeSelf);
        // Taking the back off ends task 0, so task 1, the swap, is current.
        Assert.Equal(1, Ctrl.curTaskIndex);

        Run(Swap, BackOn);

        Assert.True(back.gameObject.activeSelf);
        Assert.Equal(0, back.transform.localPosition.z);
        // Task 2 is current with its first sub-task (the back) done, leaving only the screws.
        Assert.Equal(new[] { 2, 1 }, new[] { Ctrl.curTaskIndex, Ctrl.curSingleIndex });
    }

    [Fact]
    public void OldPartGoesIntoTheBinAndTheNewPartTakesItsSlot()
    {
        Boot();
        Run(Start, ScrewsOff, BackOff, Swap);

        ReplacePhoneOldStep oldPart = Piece<ReplacePhoneOldStep>(1, 0, 0);
        // The old part is unparented at the bin's x of 6 with a non-kinematic Rigidbody, so
        // physics moves it from there.
        Assert.Null(oldPart.transform.parent);
        Assert.Equal(6, oldPart.transform.position.x);
        Assert.False(oldPart.GetComponent<Rigidbody>().isKinematic);
        ReplacePhoneNewStep newPart = Piece<ReplacePhoneNewStep>(1, 0, 1);
        // The new part is reparented under the old part's slot Old_1 at zero local offset.
        Assert.Equal("Old_1", newPart.transform.parent.name);
        Assert.Equal(Vector3.zero, newPart.transform.localPosition);
        Assert.Equal(2, Ctrl.curTaskIndex);
    }

    [Fact]
    public void LevelEndShowsTheWinAndEveryThirdWinAFullScreenAd()
    {
        Boot();
        // With playCount at 2 this win is the third. The test expects it to show an interstitial
        // and reset the count to 0.
        DataManager.GetInstance().playCount = 2;
        Run(Start, ScrewsOff, BackOff, Swap, BackOn, ScrewsOn);

        Assert.True(Active("WinEff"));
        Assert.Equal("End", ((PhoneCtrl)Ctrl.itemCtrl).animator.playingState);
        // WinUI only appears after the 1.1-second wait in Win, not when the end animation starts.
        Assert.False(Active("WinUI"));

        Run(Win);

        Assert.True(Active("WinUI"));
        // WinMoney_2 is three times the base reward in WinMoney_1: 3 x 100 = 300.
        Assert.Equal(new[] { "100", "300" }, new[] { Text("WinMoney_1"), Text("WinMoney_2") });
        Assert.Contains("Log: [UnionSdkUtils] showInterstitial", Log);
        Assert.Equal(0, DataManager.GetInstance().playCount);
    }

    [Fact]
    public void NextPaysTheCoinsSavesTheNextLevelAndOpensTheWorkshop()
    {
        Boot();
        Run(Start, ScrewsOff, BackOff, Swap, BackOn, ScrewsOn, Win);
        Run("click GameCanvas OnNextBtnClick", "frames 1");

        Assert.Equal("Scenes/Build", Engine.activeScene);
        Assert.Equal(new[] { 100, 1 }, new[] { CurrentUser.money, CurrentUser.curLevel });
        // The next level must be written to PlayerPrefs at once, not only kept in memory.
        Assert.Contains("\"curLevel\":1", PlayerPrefs.GetString("UserData"));
        Assert.Equal("100", Text("Money"));
    }

    [Fact]
    public void TripleRewardPaysOnlyForACompletedAdAndStartsTheNextLevel()
    {
        Boot();
        Run(Start, ScrewsOff, BackOff, Swap, BackOn, ScrewsOn, Win);
        // Keeps the current GameCtrl to prove that a failed ad neither pays nor restarts the
        // level.
        GameCtrl played = Ctrl;

        Run("ad fail", "click GameCanvas OnDoubleClick", "frames 2");

        Assert.Equal(new[] { 0, 0 }, new[] { CurrentUser.money, CurrentUser.curLevel });
        Assert.Same(played, Ctrl);

        Run("ad complete", "click GameCanvas OnDoubleClick", "frames 10");

        // A completed ad pays 300 and loads level 1, whose config id is L1. Day shows curLevel +
        // 1, so "1" becomes "2".
        Assert.Equal(new[] { 300, 1 }, new[] { CurrentUser.money, CurrentUser.curLevel });
        Assert.Equal("L1", Ctrl.curLevelData._id);
        Assert.Equal("2", Text("Day"));
    }

    [Fact]
    public void WorkshopShowsUnlocksBuysFreesByAdAndGoesBack()
    {
        Boot();
        CurrentUser.money = 200;
        CurrentUser.shelves = 1;
        Main.GetInstance().ChangeScene("Scenes/Build", false);
        Run("frames 2");

        Assert.True(Active("Shelf_1"));
        // With one shelf owned, ShelveLevel shows the next shelf, 2, at a cost of 150. FreeTip_1
        // stays hidden while 200 coins cover that cost.
        Assert.Equal(new[] { "200", "2", "150" }, new[] { Text("Money"), Text("ShelveLevel"), Text("Cost_1") });
        Assert.False(Active("FreeTip_1"));

        Run("click BuildCanvas OnShelvesBuyClick");

        // 200 - 150 = 50 coins left and two shelves owned.
        Assert.Equal(new[] { 50, 2 }, new[] { CurrentUser.money, CurrentUser.shelves });
        CameraFollow camera = Camera.main.GetComponent<CameraFollow>();
        // The camera follows the new shelf first and returns to Floor after the 2-second wait.
        Assert.Equal("Shelf_2", camera.target.name);

        Run("wait 2");

        Assert.Equal("Floor", camera.target.name);

        Run("click BuildCanvas OnBuildObjschsBuyClick", "frames 2");

        Assert.Equal(new[] { 50, 1 }, new[] { CurrentUser.money, CurrentUser.buildObjs });
        Assert.True(Active("BuildObj_1"));

        Run("click BuildCanvas OnBackClick", "frames 10");

        Assert.Equal("Scenes/Game", Engine.activeScene);
        // Leaving Build rebuilds a level in the Game scene.
        Assert.NotNull(Ctrl.itemCtrl);
    }

    [Fact]
    public void ProgressIsKeptForTheNextStart()
    {
        string prefs = NewPrefsFile();
        Boot(prefs);
        // Next is clicked right after boot without playing, yet the restart still shows 100 coins
        // and day 2.
        Run("click GameCanvas OnNextBtnClick");

        Boot(prefs);

        Assert.Equal(new[] { "100", "2" }, new[] { Text("Money"), Text("Day") });
        // Level 1 starts with the cracked-screen material.
        Assert.Equal("ScreenCracked", Ctrl.itemCtrl.screenRender.material.name);
    }

    [Fact]
    public void ScrewOnDrivesInTheScrewsRemovedSinceTheLastScrewOn()
    {
        // Level 3 as two pairs: the top screws out, the back off, the top screws in, the bottom
        // ones out, the back on and the bottom screws in.
        BootAt(3, json =>
        {
            // Splits L3_S12's four screws into the top two and a new ScrewOff sub-task Bottom
            // holding the bottom two. Bottom is put into task 1 and task 2 is rewired, so the two
            // screw-on sub-tasks each face one pair.
            List<TaskItem> screws = json.singleTaskDic["L3_S12"].taskItemList;
            json.singleTaskDic["L3_S12"].taskItemList = screws.GetRange(0, 2);
            json.singleTaskDic.Add("Bottom", new SingleTaskData { _id = "Bottom", type = TASK_TYPE.ScrewOff, taskItemList = screws.GetRange(2, 2) });
            json.gameTaskDic["L3_T1"].taskIdList = new List<string> { "L3_S16", "Bottom" };
            json.gameTaskDic["L3_T2"].taskIdList = new List<string> { "L3_S15", "L3_S16" };
        });
        string[] top = { "press -1.5 2.5", "frames 12", "release", "press 1.5 2.5", "frames 12", "release", "wait 1.1" };
        string[] bottom = { "press -1.5 -2.5", "frames 12", "release", "press 1.5 -2.5", "frames 12", "release", "wait 1.1" };
        string[] backOffPastTheBottomScrews = { "press 0 1", "drag 0 -3 4", "release", "wait 1.1" };
        Run(Start, top, backOffPastTheBottomScrews, top, bottom, ConsoleBackOn, bottom, Win);

        // The last sub-task of task 2 holds two screws, so only the bottom pair is driven in
        // there.
        Assert.Equal(2, Ctrl.levelGameStepCtrls[2][1].Count);
        Assert.True(Active("WinUI"));
    }

    [Fact]
    public void LevelIndexWrapsAfterTheLastLevel()
    {
        // Level 3 is the last one, so the next index wraps to 0.
        BootAt(3);
        Run("click GameCanvas OnNextBtnClick");

        Assert.Equal(0, CurrentUser.curLevel);
    }

    [Fact]
    public void PurchaseWhenShortGoesToTheAdAndAFailedAdUnlocksNothing()
    {
        Boot();
        Main.GetInstance().ChangeScene("Scenes/Build", false);
        // With 0 coins, buying a workbench shows a reward video, which ad fail makes fail.
        Run("frames 2", "ad fail", "click BuildCanvas OnWorkbenchsBuyClick", "frames 2");

        Assert.Contains("Log: [UnionSdkUtils] showRewardVideo", Log);
        Assert.Equal(new[] { 0, 0 }, new[] { CurrentUser.money, CurrentUser.workbenchs });
        Assert.False(Active("Workbench_1"));
        // Nothing was unlocked, so the workbench stays hidden and its FreeTip_2 stays shown.
        Assert.True(Active("FreeTip_2"));
    }

    [Fact]
    public void NewPartReleasedBeforeItsSlotGoesBackToItsAnchor()
    {
        Boot();
        Run(Start, ScrewsOff, BackOff);
        // Drops the old part in the bin, then drags the new one only to x -3, short of the slot at
        // 0.
        Run("press 0 0", "drag 6 0 10", "release", "press -6 0", "drag -3 0 3", "release");

        ReplacePhoneNewStep newPart = Piece<ReplacePhoneNewStep>(1, 0, 1);
        Assert.Equal("Replace_1", newPart.transform.parent.name);
        Assert.Equal(Vector3.zero, newPart.transform.localPosition);
        // Only the old part's removal counts toward the sub-task.
        Assert.Equal(1, Ctrl.curFinishItemCount);
    }

    [Fact]
    public void TheGuideAStepShowsIsHiddenWhenItEnds()
    {
        Boot();
        Run(Start, ScrewsOff, BackOff);

        // Guide_0, shown at the start, is hidden once its step ends, and the next step shows
        // Guide_1.
        Assert.False(Active("Guide_0"));
        Assert.True(Active("Guide_1"));
    }
}
