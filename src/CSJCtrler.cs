/*
 * Wraps an Android ad plugin behind IADCtrler. The constructor creates the callback listener and
 * points its result and permission hooks at this object; Init then builds the plugin object,
 * initialises the SDK and asks for permissions. ShowAd shows banners under a reference count. For
 * the two video types it keeps one pending result callback, which OnVideoAdResult fires once
 * whether the plugin reports back or the plugin call itself throws.
 */
using UnityEngine;
using System;

/// <summary>
/// An ad network that Main can hold as its adCtrl.
/// </summary>
public interface IADCtrler
{
}

// 穿山甲接口
public class CSJCtrler : IADCtrler
{
    /// NameOfCallbackGo
    public const string NAME_OF_GO_WITH_ANDROID_CB = "GameEntry";
    /// 安卓插件包名
    public const string PACKAGE_NAME = "com.yw.csjsdklib.Unity2Android";

    public static string APP_ID            = SDKConst.CSJ_APP_ID;
    public static string GAME_INFO         = SDKConst.CSJ_GAME_INFO;
    //--------------------------------------------  测试
    public static string SLOT_ID_BANNER_AD = SDKConst.CSJ_SLOT_ID_BANNER_AD;
    //--------------------------------------------  正式
    public static string SLOT_ID_FULL_SCREEN_VIDEO_AD = SDKConst.CSJ_SLOT_ID_FULL_SCREEN_VIDEO_AD;
    public static int INDEX_REWARD_VIDEO_ADS  = 0;
    public static string[] SLOT_IDS_OF_REWARD_VIDEO_AD = SDKConst.CSJ_SLOT_IDS_OF_REWARD_VIDEO_AD;
    /// <summary>
    /// Round-robin getter: each read returns the current slot and advances, wrapping to 0 at the
    /// end. With three ids, reads give 0, 1, 2, 0 and so on. Reading it anywhere else also advances
    /// the rotation.
    /// </summary>
    public static string SLOT_ID_REWARD_VIDEO_AD
    {
        get {
            if (INDEX_REWARD_VIDEO_ADS == SLOT_IDS_OF_REWARD_VIDEO_AD.Length)
            {
                INDEX_REWARD_VIDEO_ADS = 0;
            }
            return SLOT_IDS_OF_REWARD_VIDEO_AD[INDEX_REWARD_VIDEO_ADS++];
        }
    }

    private void Log(string msg) { Debug.Log(DateTime.Now.ToString() + " [CSJCtrler] - " + msg); }

    private Action<ADResult> onVideoResult;
    private CSJAndroidAdCallBackListener listener;
    public CSJCtrler()
    {
        Log($"[Ctor]");

        listener = CSJAndroidAdCallBackListener.Create();
        listener.onResult = OnVideoAdResult;
        listener.onPermission = OnPermission;
        
        Init();
    }

    public void ShowAd(ADType type, string id, Action<ADResult> onResult, Action onShow)
    {
        // onShow fires before any plugin call, for every ad type, even if that call later fails.
        onShow?.Invoke();
        switch (type)
        {
            case ADType.Banner:
                // Counts banner holders: only the step from 0 to 1 shows the banner, and in HideAd
                // only the step from 1 to 0 hides it. Show, show, hide leaves it up; the second
                // hide removes it.
                if (showBannerCount++ == 0) ShowBannerAd();
                break;
            case ADType.VideoSkipable:
                // Only one video callback is held; a new video request replaces any callback still
                // pending.
                onVideoResult = onResult;
                ShowFullScreenVideoAd();
                break;
            case ADType.Video:
                onVideoResult = onResult;
                ShowRewardVideoAd();
                break;
        }
    }

    public void PreLoadAd(ADType type, string id, Action<ADResult> onResult)
    {
    }

    public void HideAd(ADType type, string id)
    {
        switch (type)
        {
            case ADType.Banner:
                if (showBannerCount-- == 1) HideBannerAd();
                break;
        }
    }
     
    #region AndroidCall

    /// <summary>
    /// If the plugin object cannot be created, the error is logged and _ajc stays null, so later
    /// plugin calls throw into their own catch blocks.
    /// </summary>
    void Init()
    {
        Log($"[Init]");
        try
        {
            _ajc = new AndroidJavaObject(PACKAGE_NAME);
            _ajc.Call("InitCSJSDK", APP_ID, GAME_INFO);
            RequestPermission();
        }
        catch (Exception err)
        {
            Log($"[Init][error]");
            Debug.LogError(err);
        }
    }

    void ShowBannerAd()
    {
        Log($"[ShowBannerAd]");
        try
        {
            //参数：广告位，广告的显示方式，大小（-1代表自适应大小），刷新的时间 s
            _ajc.Call("ShowBanner", SLOT_ID_BANNER_AD, 112, -1, 30);
        }
        catch (Exception err)
        {
            Log($"[ShowBannerAd][error]");
            Debug.LogError(err);
        }
    }

    void HideBannerAd()
    {
        Log($"[HideBannerAd]");
        try
        {
            _ajc.Call("hideBanner");
        }
        catch (Exception err)
        {
            Log($"[HideBannerAd][error]");
            Debug.LogError(err);
        }
    }

    void ShowRewardVideoAd()
    {
        Log($"[ShowRewardVideoAd]");
        try
        {
            // The slot getter runs inside the try, so an empty slot list also lands in the catch
            // and reports a failed result.
            _ajc.Call("ShowRewardVideoAd", SLOT_ID_REWARD_VIDEO_AD);
        }
        catch (Exception err)
        {
            Log($"[ShowRewardVideoAd][error]");
            Debug.LogError(err);
            // Reports the failure through the same path as the plugin callbacks, so the caller
            // still hears back when the plugin call throws.
            OnVideoAdResult(new ADResult() { isSuccess = false, failReason = ADFailReason.Error });
        }
    }

    void ShowFullScreenVideoAd()
    {
        Log($"[ShowFullScreenVideoAd]");
        try
        {
            _ajc.Call("ShowFullScrrenVideoAd", SLOT_ID_FULL_SCREEN_VIDEO_AD);
        }
        catch (Exception err)
        {
            Log($"[ShowFullScreenVideoAd][error]");
            Debug.LogError(err);
            OnVideoAdResult(new ADResult() { isSuccess = false, failReason = ADFailReason.Error });
        }
    }
    
    void OnVideoAdResult( ADResult rsl)
    {
        Log($"[OnVideoAdResult] {rsl.isSuccess}, {rsl.failReason}, {onVideoResult == null}");
        onVideoResult?.Invoke(rsl);
        // Cleared after use so a result is delivered at most once per request; later messages for
        // the same ad find no callback.
        onVideoResult = null;
    }
    #endregion

    void OnPermission(string msg ) {
        // Only a literal "NO" triggers another request, so each denial asks again; any other reply
        // is ignored.
        if (msg == "NO") {
            RequestPermission();
        }
    }
    void RequestPermission(){
        using (AndroidJavaObject jo =new AndroidJavaObject("com.wonder.utils.MUnityActivity"))
        {
            // Asks the plugin activity to report the outcome by message to PermissionCallBack on
            // the GameEntry object, which is the listener after its Awake rename.
            jo.Call("RequestPermission", NAME_OF_GO_WITH_ANDROID_CB, "PermissionCallBack");
        }
    }   
    AndroidJavaObject _ajc;

    int showBannerCount;
}

public enum ADType
{
    Banner,
    VideoSkipable,
    Video
}

public enum ADFailReason
{
    Error
}

public class ADResult
{
    public bool isSuccess;
    public ADFailReason failReason;
    public int errorCode;
}

public class ADContext
{
    public ADType type;
    public string slot;
    public int id;
    public ADResult result;
}

public static class SDKConst
{
    // 友盟ClientID 表格设计id_mg_mobile
    public static string UMENG_APP_KEY = "YOUR_UMENG_APP_KEY";
    // BMSAPPNAME 根据游戏类型区分  goant gofish govest
    public static string BMS_APP_NAME = "gowest";
    // 穿山甲游戏名
    public static string CSJ_GAME_INFO = "西游远征（6kw）";
    // 穿山甲 应用与广告位
    public static string CSJ_APP_ID = "YOUR_CSJ_APP_ID";
    public static string CSJ_SLOT_ID_BANNER_AD = "YOUR_CSJ_BANNER_SLOT_ID";
    public static string CSJ_SLOT_ID_FULL_SCREEN_VIDEO_AD = "YOUR_CSJ_FULL_SCREEN_VIDEO_SLOT_ID";
    /// <summary>
    /// CSJCtrler.SLOT_ID_REWARD_VIDEO_AD cycles through this array, taking one entry per reward
    /// video request.
    /// </summary>
    public static string[] CSJ_SLOT_IDS_OF_REWARD_VIDEO_AD = new string[] { "YOUR_CSJ_REWARD_VIDEO_SLOT_ID" };
}
