/*
 * Serializable data classes that JsonUtility fills from the game config and from saved user data,
 * plus the task enums. Entries carry string _id values, which JsonManager uses as dictionary keys
 * for game tasks and single tasks, and build costs are grouped by their type field.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
[System.Serializable]
public class BuildCostData
{
    /// <summary>
    /// Keys this entry in the config and has no other use shown.
    /// </summary>
    [SerializeField]
    public string _id="";
    /// <summary>
    /// Used by JsonManager as the index into buildCostList, which holds three lists.
    /// </summary>
    [SerializeField]
    public int type = 0;
    [SerializeField]
    public int cost=0;
}
[System.Serializable]
public class GameConfigData
{

    [SerializeField]
    public List<LevelData> level = new List<LevelData>();
    [SerializeField]
    public List<GameTaskData> gameTask= new List<GameTaskData>();
    [SerializeField]
    public List<SingleTaskData> singleTask = new List<SingleTaskData>();
    [SerializeField]
    public List<BuildCostData> buildCost = new List<BuildCostData>();
    
}

[System.Serializable]
public class GameTaskData
{
    [SerializeField]
    public string _id = "";
    [SerializeField]
    public List<string> taskIdList = new List<string>();
    [SerializeField]
    public string iconRes = "";
    [SerializeField]
    public string animition = "";
    [SerializeField]
    public FOCUS_TYPE focusType ;
    [SerializeField]
    public float offsetX = 0;
    [SerializeField]
    public float offsetY = 0;
    [SerializeField]
    public float offsetZ = 0;
}

/// <summary>
/// Stored as integers in config.json, so the order of the values must not change. Types other than
/// ScrewOn, CloseHousing and ReplaceGlassOn create their own items.
/// </summary>
public enum TASK_TYPE
{
    ScrewOff,
    ScrewOn,
    OpenHousing,
    CloseHousing,
    ReplaceGlassOff,
    ReplaceGlassOn,
    Replace,
    Clean
}

/// <summary>
/// Read from config.json into GameTaskData.focusType.
/// </summary>
public enum FOCUS_TYPE
{
}

[System.Serializable]
public class SingleTaskData
{
    [SerializeField]
    public string _id = "";
    [SerializeField]
    public List<TaskItem> taskItemList = new List<TaskItem>();
    [SerializeField]
    public TASK_TYPE type ;
}

[System.Serializable]
public class TaskItem
{
    [SerializeField]
    public string _id = "";
    [SerializeField]
    public string itemRes = "";
    [SerializeField]
    public string itemReplaceRes = "";
    [SerializeField]
    public string posId = "";
  
    
}

[System.Serializable]
public class LevelData
{
    [SerializeField]
    public string _id = "";
    [SerializeField]
    public List<string> gameTaskIdList = new List<string>();
    [SerializeField]
    public string itemRes = "";
    [SerializeField]
    public int  isRepairScreen = 0;
    /// <summary>
    /// GameUICtrl adds this amount to the user's money on Next, or three times it after a
    /// successful reward ad.
    /// </summary>
    [SerializeField]
    public int coin= 0;
    
}

/// <summary>
/// DataManager saves this record as JSON in PlayerPrefs and restores it on start.
/// </summary>
[System.Serializable]
public class User
{
    /// <summary>
    /// Zero-based index into the config's level list; the UI shows it plus one, and it wraps back
    /// to 0 after the last level.
    /// </summary>
    [SerializeField]
    public int curLevel = 0;
    [SerializeField]
    public int money = 0;
    [SerializeField]
    public int shelves = 0;
    [SerializeField]
    public int workbenchs = 0;
    [SerializeField]
    public int buildObjs = 0;
  
    
}
