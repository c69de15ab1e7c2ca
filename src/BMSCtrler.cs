/*
 * Talks to the BMS server for one user. The constructor builds the behaviour-log and op-data
 * endpoints and starts fetching the launch config, whose entry for bmsVersion sets
 * ProjectCfg.isShowFullScreen. SendToNet posts a body and retries until the reply carries a zero
 * code. Both network paths log failures through Console instead of passing them on.
 */
using System.Text;
using System.Linq;
using System;
using UnityEngine;


public class BMSCtrler
{

    static string app_name = SDKConst.BMS_APP_NAME;
    /// Points at the BMS server; a test sets it to a server on this machine.
    public static string baseUrl = "https://game.example";
    const string baseUrl_debug = "https://t3game.example";
    const string USER_BEHAVIOR_LOG = "/statistics/user_behavior_log";
    const string SAVE_OP_DATA = "/common/user_op/save_op_data";
    const string LAUNCH_CONFIG = "/common/config/info";
    const string platformCode = "android";
    const string bmsVersion = "1.0.0";

    string fullUrl_ubl;  //   ubl = user behavior log
    string fullUrl_sod;   //  sod = save op data
    string postHead_sod;

    int cacheCount;
    const int MAX_CACHE_COUNT = 10;

    StringBuilder sb = new System.Text.StringBuilder();

    public BMSCtrler(string uid, string version)
    {
        // The endpoint strings copy baseUrl once here, so baseUrl must be set before construction;
        // later changes reach only GetLaunchConfig, which reads baseUrl on every call.
        fullUrl_ubl = $"{baseUrl}{USER_BEHAVIOR_LOG}?app_name={app_name}&open_id={uid}&platform_name={platformCode}&event=";
        fullUrl_sod = $"{baseUrl}{SAVE_OP_DATA}";
        postHead_sod = $"app_name={app_name}&version={version}&open_id={uid}&platform_name={platformCode}&d_data=";

        Listen(true);
        sb.Append("[");
        GetLaunchConfig();
    }

    void Listen(bool isOn)
    {
    }

    void SendAllCacheingEvent(object arg) { SendAllCacheingEvent(false); }
    /// <summary>
    /// Makes up to five attempts, one right after another with no delay, and stops at the first
    /// reply containing "code":0. A thrown error leaves rsl empty, so that attempt counts as
    /// failed.
    /// </summary>
    async void SendToNet(string url, string data, bool isAsync)
    {
        int tryCount = 1;
        while (tryCount <= 5)
        {
            string rsl = "";
            try
            {
                // isAsync picks HTTP.Post, which is fully asynchronous, or HTTP.PostSyncRq, which
                // writes the body on the calling thread and only awaits the response.
                rsl = await (isAsync ? HTTP.Post(url, data) : HTTP.PostSyncRq(url, data));
            }
            catch (Exception err)
            {
                Console.Log("[BMSCtrler][SendToNet] error :", tryCount, err);
            }
            Console.Log("[BMSCtrler][SendToNet] rsl :", tryCount, rsl);
            if (rsl.Contains("\"code\":0")) break;
            tryCount++;
        }
    }

    [Serializable]
    class BmsLaunchConfigVersion
    {
        public string version;
        public BmsLaunchJO config;
    }

    class BmsRsp<T>
    {
        public int code;
        public string msg;
        public T data;
    }

    /// config=BmsLaunchJO
    [Serializable]
    class BmsLaunchJO
    {
        public int isShowFullScreen;
    }

    async void GetLaunchConfig()
    {
        Debug.Log("GetLaunchConfig url:"+baseUrl+LAUNCH_CONFIG+"?app_name="+app_name+"&version="+bmsVersion);
        try
        {
            string res = await HTTP.Get($"{baseUrl}{LAUNCH_CONFIG}?app_name={app_name}&version={bmsVersion}");
            var arr = JsonUtility.FromJson<BmsRsp<BmsLaunchConfigVersion[]>>(res).data;
            // Picks the entry whose version equals bmsVersion; with no match the flag keeps its
            // earlier value.
            var ver = Array.Find(arr, v => v.version == bmsVersion);
            if (ver == null) return;
            Debug.Log("ver.config.isShowFullScreen" + ver.config.isShowFullScreen);
            // The server sends an int, so only exactly 1 turns full screen on; 0 or any other
            // value turns it off.
            ProjectCfg.isShowFullScreen = ver.config.isShowFullScreen == 1;
        }
        catch (Exception err)
        {
            Console.Log("[BMSCtrler][GetLaunchConfig][error]", err);
        }
    }

}
