/*
 * A lazily created singleton that parses the config TextAsset and indexes it: game and single
 * tasks by _id, and build costs grouped into three lists by their type.
 */
using System.Collections.Generic;
using UnityEngine;

public class JsonManager
{
    private static JsonManager instance;
    public GameConfigData gameConfig ;
    public Dictionary<string, GameTaskData> gameTaskDic;
    public Dictionary<string, SingleTaskData> singleTaskDic;
    public List<List<BuildCostData>> buildCostList;
    public static JsonManager GetInstance()
    {
        if (instance == null)
        {
            instance = new JsonManager();
        }
        return instance;
    }


    public void InitJson(TextAsset config)
    {
        gameConfig = JsonUtility.FromJson<GameConfigData>(config.text);
       for( int i=0;i< gameConfig.gameTask.Count;i++)
        {
            // Dictionary.Add throws on a repeated _id, and a second InitJson call repeats every
            // id, so it must run only once, as Main.Start does.
            gameTaskDic.Add(gameConfig.gameTask[i]._id,gameConfig.gameTask[i]) ;
        }

        for (int i = 0; i < gameConfig.singleTask.Count; i++)
        {
            singleTaskDic.Add(gameConfig.singleTask[i]._id, gameConfig.singleTask[i]);
        }

        for (int i = 0; i < gameConfig.buildCost.Count; i++)
        {
            // type is the list index, so a type outside 0 to 2 throws ArgumentOutOfRangeException.
            buildCostList[gameConfig.buildCost[i].type].Add(gameConfig.buildCost[i]) ;
        }

    }

    public JsonManager()
    {
        gameTaskDic = new Dictionary<string, GameTaskData>();
        singleTaskDic = new Dictionary<string, SingleTaskData>();
        buildCostList = new List<List<BuildCostData>>();
        // One empty list for each build cost type 0, 1 and 2.
        buildCostList.Add(new List<BuildCostData>());
        buildCostList.Add(new List<BuildCostData>());
        buildCostList.Add(new List<BuildCostData>());
    }
}
