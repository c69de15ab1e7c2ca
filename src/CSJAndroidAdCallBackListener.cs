/*
 * Receives the string messages the Android ad plugin sends to the GameObject named by
 * CSJCtrler.NAME_OF_GO_WITH_ANDROID_CB and turns them into C# callbacks. Load-completion messages
 * become a successful ADResult and load failures a failed one, both through onResult. Permission
 * replies go to onPermission, and splash and feed-ad messages are only logged.
 */
using UnityEngine;
using System;

// 穿山甲安卓回调单例
public class CSJAndroidAdCallBackListener : CallBackListenerBase<CSJAndroidAdCallBackListener>
{
    public Action onShow;
    public Action<ADResult> onResult;
    public Action<string> onPermission;

    /// 需要和CSJCtrler.NAME_OF_GO_WITH_ANDROID_CB同步
    public override string GAME_OBJECT_NAME { get { return CSJCtrler.NAME_OF_GO_WITH_ANDROID_CB; } }

    void OnAdFail(ADFailReason failReason)
    {
        Log($"[{nameof(OnAdFail)}] {failReason}");
        // The plugin's argument string is only logged; every failure is reported as
        // ADFailReason.Error.
        onResult?.Invoke(new ADResult() { isSuccess = false, failReason = failReason });
    }

    void OnAdSuccess()
    {
        Log($"[{nameof(OnAdSuccess)}]");
        onResult?.Invoke(new ADResult() { isSuccess = true });
    }


    #region callback
    // 回调名称保持一致

    /// 广告加载完成(可以不管)
    public void AdSuccessCallBack(string arg)
    {
        Log($"[{nameof(AdSuccessCallBack)}]" + arg);
        // CSJCtrler clears its callback after the first result, so if several success messages
        // arrive for one ad, only the first reaches the caller.
        OnAdSuccess();
    }

    /// 激励视频，全屏视频广告加载失败
    public void AdLoadFailCallBack(string arg)
    {
        Log($"[{nameof(AdLoadFailCallBack)}]" + arg);
        OnAdFail(ADFailReason.Error);
    }

    /// 加载全屏视频完成(可以友好的配个菜单)
    public void AdPullFullScreenAdSuccess(string arg)
    {
        Log($"[{nameof(AdPullFullScreenAdSuccess)}]" + arg);
        OnAdSuccess();
    }

    /// 加载激励视频完成(可以友好的配个菜单)
    public void PullRewardAdSuccess(string arg)
    {
        Log($"[{nameof(PullRewardAdSuccess)}]" + arg);
        OnAdSuccess();
    }

    /// 显示开屏广告
    public void SplashAdShow(string arg)
    {
        Log($"[{nameof(SplashAdShow)}]" + arg);
    }

    /// 开屏广告关闭回调
    public void SplashAdClose(string arg)
    {
        Log($"[{nameof(SplashAdClose)}]" + arg);
    }

    /// 展示信息流广告
    public void InfoAdShow(string arg)
    {
        Log($"[{nameof(InfoAdShow)}]" + arg);
    }

    public void PermissionCallBack(string arg)
    {
        Log($"[{nameof(PermissionCallBack)}]" + arg);
        onPermission?.Invoke(arg);
    }

    #endregion





}
