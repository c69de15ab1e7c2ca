/*
 * Drives one level. Init finds the scene objects, reads the level and its tasks from the JSON
 * config, and loads every referenced prefab in one async batch. The load callback builds the
 * device and all step objects into a three-level list of task, subtask and steps. StartGame
 * activates the first subtask. Each finished step calls SingleStepEnd, which counts completions
 * and, once every step of the subtask is done, moves on to the next subtask, the next task or the
 * end of the level. Screws, housing and glass created in removal subtasks are kept and reused as
 * the steps of later put-back subtasks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameCtrl : MonoBehaviour
{
    /// <summary>
    /// This prefix is joined to every resource name, both when loads are queued and when loaded
    /// assets are fetched.
    /// </summary>
    public static string piecePath = "Pieces/";

    /// <summary>
    /// True from Init until the load callback runs.
    /// </summary>
    public bool isInit = false;

    //3d根节点
    public Transform root3d;

	//当前关卡数据
	public LevelData curLevelData = new LevelData();
    //当前关卡任务列表
    public List<GameTaskData> curTaskList = new List<GameTaskData>();
    //当前关卡单一任务列表
    public List<SingleTaskData> curSingleTaskList = new List<SingleTaskData>();

    //相机跟随
    public CameraFollow camFollow;
    //道具控制器
    public ItemCtrl itemCtrl;
    //射线控制器
    public CameraRayCtrl rayCtrl;
    //UI
    public GameUICtrl gameUICtrl;
    //所有物体
    public List<BaseGameStep> screws = new List<BaseGameStep>();
    public GameTaskData curTask = new GameTaskData();
    //当前任务id
    public int curTaskIndex = 0;
    //当前任务随机id
    public int curSingleIndex = 0;
    /// <summary>
    /// Counts finished steps of the current subtask; it is reset to zero when the subtask
    /// completes.
    /// </summary>
    public int curFinishItemCount = 0;



    /// <summary>
    /// Unique resource paths for the single async load.
    /// </summary>
    public List<string> curLevelRes = new List<string>();
    //外层代表大任务，中间层使用顺序，内层，单一子任务
    public List<List<List<BaseGameStep>>> levelGameStepCtrls = new List<List<List<BaseGameStep>>>();

	public BaseGameStep housing;
    public BaseGameStep glass;

    void Start()
    {

    }

    void Update()
    {
        
    }

    /// <summary>
    /// Anchors come first so later steps can reach the root, ray controller and UI. The items are
    /// built only after the async load calls back, so StartGame must wait for that.
    /// </summary>
    public void Init()
    {
        isInit = true;
        InitAnchor();
        InitData();
        LoadGameRes();
    }

    public void InitAnchor()
    {
        root3d = GameObject.Find("3d").transform;
        rayCtrl = root3d.GetComponent<CameraRayCtrl>();
        gameUICtrl = GameObject.Find("GameCanvas").GetComponent<GameUICtrl>();
    }

    public void InitData()
    {
        // The level entry is chosen by the user's current level index. Task and subtask records
        // come from dictionaries keyed by id, so an unknown id throws.
        curLevelData = JsonManager.GetInstance().gameConfig.level[DataManager.GetInstance().user.curLevel];
        //加载当前任务列表
        for (int i = 0; i < curLevelData.gameTaskIdList.Count; i++)
        {
            curTaskList.Add(JsonManager.GetInstance().gameTaskDic[curLevelData.gameTaskIdList[i]]);
        }
        // Only the first task's subtasks are collected here; this list is not refilled when later
        // tasks start.
        for (int i = 0; i < curTaskList[0].taskIdList.Count; i++)
        {
            curSingleTaskList.Add(JsonManager.GetInstance().singleTaskDic[curTaskList[0].taskIdList[i]]);
        }

    }

    //预加载资源
    public void LoadGameRes()
    {
        //添加主页资源
        AddRes(piecePath + curLevelData.itemRes);
        //添加预加载列表
        for (int i = 0; i < curTaskList.Count; i++)
        {
            for (int j = 0; j < curTaskList[i].taskIdList.Count; j++)
            {
                List<TaskItem> list = JsonManager.GetInstance().singleTaskDic[curTaskList[i].taskIdList[j]].taskItemList;
                for (int k = 0; k < list.Count; k++)
                {
                    AddRes(piecePath + list[k].itemRes);
                    AddRes(piecePath + list[k].itemReplaceRes);
                }
            }
        }
        ResouresManager.GetInstance().LoadResAsync(curLevelRes, LoadGameResCallBack);
    }

    public void AddRes(string res)
    {
        // Keeps one entry per path; e.g. two subtasks naming the same screw prefab load it once.
        if (!curLevelRes.Contains(res))
        {
            curLevelRes.Add(res);
        }
    }

    public void LoadGameResCallBack(ResLoadResult result)
    {
        isInit = false;
        CreatItems();
    }

    public void CreatItems()
    {
        // Building starts at the first task, matching the zero indexes that SingleStepEnd begins
        // with.
        curTask = curTaskList[0];
        //获取主相机控制脚本
        camFollow = Camera.main.GetComponent<CameraFollow>();
        GameObject item = Instantiate(ResouresManager.GetInstance().GetRes(piecePath+curLevelData.itemRes), root3d) as GameObject;
        itemCtrl = item.GetComponent<ItemCtrl>();
        itemCtrl.InitAnchor();
        // A flag of 1 shows the bad screen material until the level is won.
        if (curLevelData.isRepairScreen == 1)
        {
            itemCtrl.SetScreenMat(false);
        }
        camFollow.target = itemCtrl.anchorDic["Main"];

        // j walks replaceAnchorList across all tasks, so the nth replacement prefab in the level
        // goes to the nth replace anchor, whichever subtask it belongs to.
        int j = 0;
        //创建所有任务步骤
        for (int i = 0; i < curTaskList.Count; i++)
        {
            List<List<BaseGameStep>> taskList = new List<List<BaseGameStep>>();
            for (int k = 0; k < curTaskList[i].taskIdList.Count; k++)
            {
                SingleTaskData std = JsonManager.GetInstance().singleTaskDic[curTaskList[i].taskIdList[k]];
                List<BaseGameStep> singleTask = new List<BaseGameStep>();
                // Put-back subtasks build nothing. Their step lists reuse objects stored while
                // earlier removal subtasks were built, so the removal must come first in config
                // order.
                if (std.type != TASK_TYPE.ScrewOn && std.type != TASK_TYPE.CloseHousing && std.type!= TASK_TYPE.ReplaceGlassOn)
                {
                    for (int m = 0; m < std.taskItemList.Count; m++)
                    {
                        TaskItem tempItem = std.taskItemList[m];
                        BaseGameStep obj1 = null;
                        BaseGameStep obj2 = null;
                        Debug.Log("tempItem.itemRes:" + piecePath + tempItem.itemRes);
                        Debug.Log("tempItem.itemRes:" + piecePath + tempItem.itemReplaceRes);
                        Debug.Log("tempItem.posId:" + tempItem.posId);

                        if (tempItem.itemRes != "")
                        {
                            // The first child under the anchor is hidden before the step prefab is
                            // placed there.
                            itemCtrl.HideChild(tempItem.posId);
                            GameObject item1 = Instantiate(ResouresManager.GetInstance().GetRes(piecePath + tempItem.itemRes), itemCtrl.anchorDic[tempItem.posId]) as GameObject;
                            item1.transform.localPosition = Vector3.zero;
                            item1.transform.localRotation = Quaternion.identity;
                            obj1 = item1.GetComponent<BaseGameStep>();
                            // These store what later ScrewOn, CloseHousing and ReplaceGlassOn
                            // subtasks reuse; housing and glass keep only the last one created.
                            if (std.type == TASK_TYPE.ScrewOff)
                            {
                                screws.Add(obj1);
                            }
							if (std.type == TASK_TYPE.OpenHousing)
							{
                                housing = obj1;
							}
                            if (std.type == TASK_TYPE.ReplaceGlassOff)
                            {
                                glass = obj1;
                            }
                            singleTask.Add(obj1);
                        }
                        if (tempItem.itemReplaceRes != "")
                        {
                            GameObject item2 = Instantiate(ResouresManager.GetInstance().GetRes(piecePath + tempItem.itemReplaceRes), itemCtrl.replaceAnchorList[j]) as GameObject;
                            item2.transform.localPosition = Vector3.zero;
                            item2.transform.localRotation = Quaternion.identity;
                            obj2 = item2.GetComponent<BaseGameStep>();

                            j++;
                            singleTask.Add(obj2);

                            // Pairs the removed part with its replacement: the replacement waits
                            // for the removed part's DoEnd and takes the removed part's anchor as
                            // its target.
                            if (obj1 != null)
                            {
                                obj1.SetNextStep(obj2);
                                obj2.SetPreStep(obj1);
                            }

                        }

                    }
                }
                else if (std.type == TASK_TYPE.ScrewOn)
                {
                    // Reuses every screw removed since the last ScrewOn, so a later ScrewOff and
                    // ScrewOn pair takes only its own screws.
                    for (int m = 0; m < screws.Count; m++)
                    {
                        singleTask.Add(screws[m]);
                    }
                    screws.Clear();
                }
                else if (std.type == TASK_TYPE.CloseHousing)
                {
                    singleTask.Add(housing);
                }
                else if (std.type == TASK_TYPE.ReplaceGlassOn)
                {
                    singleTask.Add(glass);
                }
                taskList.Add(singleTask);

            }
            levelGameStepCtrls.Add(taskList);
        }
    }

    public void StartGame()
    {
       
        itemCtrl.DoStart();
        // The camera offset comes from the task's configured x, y and z.
        camFollow.offset = new Vector3(curTask.offsetX, curTask.offsetY, curTask.offsetZ);
        // DoStart runs before SetIsUse so each step has cached its collider before it is enabled.
        for (int i = 0; i < levelGameStepCtrls[0][0].Count; i++)
        {
            levelGameStepCtrls[0][0][i].DoStart();
			levelGameStepCtrls[0][0][i].SetIsUse(true);
        }
        // An empty animation name means the task plays none.
        if (curTask.animition != "")
        {
            Debug.Log("curTask.animition:" + curTask.animition);
            itemCtrl.PlayAnim(curTask.animition);
        }

        gameUICtrl.ShowGuideLogic(DataManager.GetInstance().user.curLevel, 0, 0);
    }

    public void SingleStepEnd()
    {
        // Each finished step adds one; the subtask ends when the count reaches its number of
        // steps, e.g. a subtask of four screws ends on the fourth call.
        curFinishItemCount++;
        Debug.Log("curFinishItemCount:" + levelGameStepCtrls[curTaskIndex][curSingleIndex].Count + "," + curFinishItemCount);
        if (curFinishItemCount >= levelGameStepCtrls[curTaskIndex][curSingleIndex].Count)
        {
            gameUICtrl.HideGuideLogic(DataManager.GetInstance().user.curLevel, curTaskIndex, curSingleIndex);
            curFinishItemCount = 0;
            for (int i = 0; i < levelGameStepCtrls[curTaskIndex][curSingleIndex].Count; i++)
            {
                // Disables every step of the finished subtask, so objects reused later stay inert
                // until they are started again.
                levelGameStepCtrls[curTaskIndex][curSingleIndex][i].SetIsUse(false);
            }
            curSingleIndex++;
            Debug.Log("curSingleIndex:" + curTask.taskIdList.Count + "," + curSingleIndex);
            // One step list was built per subtask id, so the id count matches the built lists.
            if (curSingleIndex >= curTask.taskIdList.Count)
            {
                curSingleIndex = 0;
                curTaskIndex++;
                Debug.Log("curTaskIndex:" + curLevelData.gameTaskIdList.Count + "," + curTaskIndex);
                if (curTaskIndex >= curLevelData.gameTaskIdList.Count)
                {
                    //游戏结束 
                    EndGame();
                }
                else
                {
                    //下一任务
                    NextTask();
                }
            }
            else
            {
                //下一小任务
                NextSingleTask();
            }
        }
    }

    public void NextSingleTask()
    {
        Debug.Log("NextSingleTask:" + levelGameStepCtrls[curTaskIndex][curSingleIndex].Count);
        for (int i = 0; i < levelGameStepCtrls[curTaskIndex][curSingleIndex].Count; i++)
        {
            Debug.Log(levelGameStepCtrls[curTaskIndex][curSingleIndex][i]);
            levelGameStepCtrls[curTaskIndex][curSingleIndex][i].DoStart();
            levelGameStepCtrls[curTaskIndex][curSingleIndex][i].SetIsUse(true);
        }
        gameUICtrl.ShowGuideLogic(DataManager.GetInstance().user.curLevel, curTaskIndex, curSingleIndex);
    }

    public void NextTask()
    {
        // curTask must change here because SingleStepEnd reads its subtask count, and the offset
        // and animation below use it.
        curTask = curTaskList[curTaskIndex];
        NextSingleTask();
        camFollow.offset = new Vector3(curTask.offsetX, curTask.offsetY, curTask.offsetZ);
        if (curTask.animition != "")
        {
            itemCtrl.PlayAnim(curTask.animition);
        }
    }

    public void EndGame()
    {
        camFollow.PlayEff();
        itemCtrl.DoEnd();
        StartCoroutine(DoEndGame());
    }

    IEnumerator DoEndGame()
    {
        // Waits one second so the effect and end animation play before the screen is restored and
        // the win panel shows.
        yield return new WaitForSeconds(1f);
        if (curLevelData.isRepairScreen == 1)
        {
            itemCtrl.SetScreenMat(true);
        }
        camFollow.offset = new Vector3(0,0,8);
        DataManager.GetInstance().playCount++;
        // Every third completed level shows a full-screen ad and the counter restarts; e.g. counts
        // 1, 2, then 3 triggers it and resets to 0.
        if (DataManager.GetInstance().playCount == 3)
        {
            Main.GetInstance().adPlayer.ShowFullScreenAD(FullScreenCallBack);
            DataManager.GetInstance().playCount = 0;
        }
        gameUICtrl.ShowWinPanel();
        yield return 0;
    }

    private void FullScreenCallBack(ADResult result) {
        if (result.isSuccess)
        {

        }
    }

    void FullScreenShowCallBack() {

    }
}
