/*
 * Shows ads through static calls on an Android utility class and receives the outcomes as messages
 * on a persistent "unionSdkCallback" GameObject. Each show call stores one result callback.
 * UnionSdkAdCallback turns reward completion, reward failure and interstitial display into an
 * ADResult and hands it to Main's adPlayer, whose OnVideoAdResult fires and clears it. Init must
 * run before any show or hide call, since it creates the Java object they use.
 */
using System;
using UnityEngine;

/// <summary>
/// An ad player, such as the one Main holds as adPlayer.
/// </summary>
public interface IADPlayer
{
}

public class WonderAdPlayer : IADPlayer
{
    public void CheckRewardAD()
    {

    }

    public void HideBanner()
    {
        _ajc.CallStatic("removeBanner");
    }

    public void Init(bool showSplash)
    {
        var listener = GameObject.Find("unionSdkCallback");
        if (listener == null)
        {
            listener = new GameObject();
            listener.name = "unionSdkCallback";
            GameObject.DontDestroyOnLoad(listener);
        }
        listener.AddComponent<UnionSdkAdCallback>();

        _ajc = new AndroidJavaObject("com.wonder.unionsdk.UnionSdkUtils");
    }

    public void LoadBanner()
    {
    }

    public void LoadFullScreenAD()
    {
    }

    public bool LoadRewardAD()
    {
        return true;
    }

    public void ShowBanner()
    {
        _ajc.CallStatic("showBanner");
    }

    public void ShowFullScreenAD(Action<ADResult> onResult)
    {
        onVideoResult = onResult;
        _ajc.CallStatic("showInterstitial");
    }
    Action<ADResult> onVideoResult;

    public void ShowRewardAD(int id, Action<ADResult> onResult)
    {
        
        onVideoResult = onResult;
        _ajc.CallStatic("showRewardVideo");
    }

    public void ShowSplash(Action<ADResult> onResult)
    {
        onVideoResult = onResult;
        _ajc.CallStatic("showSplash");
    }

    /// <summary>
    /// Invoked and then cleared, so each stored callback fires at most once.
    /// </summary>
    void OnVideoAdResult(ADResult rsl)
    {
        onVideoResult?.Invoke(rsl);
        onVideoResult = null;
    }

    AndroidJavaObject _ajc;

    /// <summary>
    /// Method names must match the message names the Android side sends to this GameObject.
    /// </summary>
    public class UnionSdkAdCallback : MonoBehaviour
    {
        void onRequestPermissionsFail()
        {
        }

        void onRewardVideoComplete()
        {
            ADResult rsl = new ADResult();
            rsl.isSuccess = true;
            Main.GetInstance().adPlayer.OnVideoAdResult(rsl);
        }

        void onRewardVideoClose()
        {
        }

        void onRewardVideoFail()
        {
            ADResult rsl = new ADResult();
            // failReason keeps its default, ADFailReason.Error, the enum's only value.
            rsl.isSuccess = false;
            Main.GetInstance().adPlayer.OnVideoAdResult(rsl);
        }

        void onInterstitialShow()
        {
            // Interstitials report success as soon as they appear; closing one sends no result.
            ADResult rsl = new ADResult();
            rsl.isSuccess = true;
            Main.GetInstance().adPlayer.OnVideoAdResult(rsl);
        }

        void onInterstitialClose()
        {
        }

        void onFeedRenderSuccess()
        {
        }

        void onFeedRenderFail()
        {
        }

        void onSplashShow()
        {
        }

        void onSplashClose()
        {
        }

        void onUnionSdkInitSuccess()
        {
        }
    }
}
