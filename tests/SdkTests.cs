/*
 * Tests drive the ad controller, the launch-config fetcher, the HTTP helpers and the tracker,
 * advancing frames between calls and checks so that work the code queues for later frames has run
 * before the assertions read it. They share static state: ProjectCfg.isShowFullScreen,
 * BMSCtrler.baseUrl, the Unity2Android flags and the Log list. So each test begins with Reset, or
 * with Boot when it needs the Main instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using com.wonder.unionsdk;
using com.yw.csjsdklib;
using UnityEngine;
using Xunit;
using static Harness;

/// <summary>
/// The CSJ ad controller, the BMS launch config, the HTTP helpers and the tracker, run as their
/// callers run them: in the frame loop, against the stand-ins.
/// </summary>
public class SdkTests
{
    /// <summary>
    /// The version matches the "1.0.0" that the launch-config tests pass to BMSCtrler, so this is
    /// the entry whose isShowFullScreen of 1 is expected to apply.
    /// </summary>
    const string LAUNCH_ENTRY = "{\"version\":\"1.0.0\",\"config\":{\"isShowFullScreen\":1}}";

    /// <summary>
    /// Runs at most 500 frames with a 10 ms sleep after each, roughly five seconds. It returns
    /// quietly if done never becomes true, leaving the following assertion to fail.
    /// </summary>
    static void FramesUntil(Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++)
        {
            Engine.Frame();
            Thread.Sleep(10);
        }
    }

    /// <summary>
    /// Pumps frames until the task finishes. If it has not finished within the frame cap,
    /// task.Result blocks the test until it does.
    /// </summary>
    static T Await<T>(Task<T> task)
    {
        FramesUntil(() => task.IsCompleted);
        return task.Result;
    }

    [Fact]
    public void CsjControllerShowsVideosAndBannersAndAsksPermission()
    {
        Reset();
        CSJCtrler csj = new CSJCtrler();
        Assert.NotNull(GameObject.Find("GameEntry"));
        Assert.Equal(CSJCtrler.APP_ID, Unity2Android.appId);

        var reports = new List<string>();
        // The onShow callback is expected to be reported before the result callback, as the first
        // two entries of the expected list show.
        csj.ShowAd(ADType.Video, "", result => reports.Add("video " + result.isSuccess), () => reports.Add("shown"));
        Engine.Frames(2);
        csj.ShowAd(ADType.VideoSkipable, "", result => reports.Add("skipable " + result.isSuccess), null);
        Engine.Frames(2);
        // From here on, loading fails, so this request reports a failReason of Error instead of a
        // success.
        Unity2Android.loadFails = true;
        csj.ShowAd(ADType.Video, "", result => reports.Add("failed " + result.failReason), null);
        Engine.Frames(2);

        Assert.Equal(new[] { "shown", "video True", "skipable True", "failed Error" }, reports);
        Assert.Contains(Log, line => line.EndsWith("[PermissionCallBack]YES"));

        // Two shows followed by one hide leave the banner visible, so a second hide is needed
        // before bannerShown turns false.
        csj.ShowAd(ADType.Banner, "", null, null);
        csj.ShowAd(ADType.Banner, "", null, null);
        csj.HideAd(ADType.Banner, "");
        Assert.True(Unity2Android.bannerShown);
        csj.HideAd(ADType.Banner, "");
        Assert.False(Unity2Android.bannerShown);
    }

    [Fact]
    public void VideoCallsThatThrowAnswerTheCallerWithAFailure()
    {
        Reset();
        CSJCtrler csj = new CSJCtrler();
        // As after a failed init: the native object is null, so each native call throws.
        typeof(CSJCtrler).GetField("_ajc", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(csj, null);

        var reports = new List<string>();
        csj.ShowAd(ADType.Video, "", result => reports.Add("video " + result.isSuccess), null);
        csj.ShowAd(ADType.VideoSkipable, "", result => reports.Add("skipable " + result.isSuccess), null);

        Assert.Equal(new[] { "video False", "skipable False" }, reports);
    }

    [Fact]
    public void LaunchConfigTurnsFullScreenAdsOnForItsVersion()
    {
        Reset();
        using (BmsServer server = new BmsServer())
        {
            // The 0.9.0 entry says 0 and does not match the requested version, so only the 1.0.0
            // entry should set the flag.
            server.AddConfig(SDKConst.BMS_APP_NAME, "{\"version\":\"0.9.0\",\"config\":{\"isShowFullScreen\":0}}");
            server.AddConfig(SDKConst.BMS_APP_NAME, LAUNCH_ENTRY);
            BMSCtrler.baseUrl = server.BaseUrl;
            new BMSCtrler("player-1", "1.0.0");
            // Waits for the flag to turn on, because the config arrives over HTTP and is applied
            // in a later frame.
            FramesUntil(() => ProjectCfg.isShowFullScreen);
        }

        Assert.True(ProjectCfg.isShowFullScreen);
    }

    [Fact]
    public void HttpHelpersReachTheServer()
    {
        Reset();
        using (BmsServer server = new BmsServer())
        {
            server.AddConfig("app", LAUNCH_ENTRY);
            string config = server.BaseUrl + "/common/config/info?app_name=app&version=1.0.0";
            string save = server.BaseUrl + "/common/user_op/save_op_data";

            Assert.Contains(LAUNCH_ENTRY, Await(HTTP.Get(config)));
            Assert.Contains(LAUNCH_ENTRY, HTTP.GetSync(config));
            Assert.Equal("{\"code\":0}", Await(HTTP.Post(save, "op=1")));
            Assert.Equal("{\"code\":0}", HTTP.PostSync(save, "op=2"));
            // The non-ASCII name must reach the server unchanged, and the three bodies must arrive
            // in the order they were sent.
            Assert.Equal("{\"code\":0}", Await(HTTP.PostSyncRq(save, "op=3&name=修理")));
            Assert.Equal(new[] { "op=1", "op=2", "op=3&name=修理" }, server.SavedOps());
        }
    }

    [Fact]
    public void SecondVideoRequestReplacesTheFirstAndOneResultIsReported()
    {
        Reset();
        CSJCtrler csj = new CSJCtrler();
        var reports = new List<string>();
        // The second request replaces the first before any frame runs, so only the second callback
        // reports.
        csj.ShowAd(ADType.Video, "", result => reports.Add("first"), null);
        csj.ShowAd(ADType.Video, "", result => reports.Add("second"), null);
        Engine.Frames(3);

        Assert.Equal(new[] { "second" }, reports);
    }

    [Fact]
    public void LaunchConfigWithoutTheVersionKeepsTheSetting()
    {
        Reset();
        ProjectCfg.isShowFullScreen = true;
        using (BmsServer server = new BmsServer())
        {
            server.AddConfig(SDKConst.BMS_APP_NAME, "{\"version\":\"0.9.0\",\"config\":{\"isShowFullScreen\":0}}");
            BMSCtrler.baseUrl = server.BaseUrl;
            new BMSCtrler("player-1", "1.0.0");
            // After the single query arrives, the extra frames and the sleep let a late response
            // be handled before the checks. The assertion then confirms that no retry or second
            // query was made.
            FramesUntil(() => server.ConfigQueries().Length > 0);
            Engine.Frames(2);
            Thread.Sleep(200);
            Engine.Frames(2);
            Assert.Equal(new[] { "?app_name=gowest&version=1.0.0" }, server.ConfigQueries());
        }

        Assert.True(ProjectCfg.isShowFullScreen);
        Assert.DoesNotContain(Log, line => line.StartsWith("Exception"));
    }

    [Fact]
    public void RefusedLaunchConfigIsLoggedAndKeepsFullScreenOff()
    {
        Reset();
        // Disposing the server before use leaves a base URL with nothing listening, so the request
        // is refused.
        BmsServer closed = new BmsServer();
        closed.Dispose();
        BMSCtrler.baseUrl = closed.BaseUrl;
        new BMSCtrler("player-1", "1.0.0");
        FramesUntil(() => Log.Exists(line => line.Contains("[GetLaunchConfig][error]")));

        // The refusal appears in the log as a WebException under the GetLaunchConfig error tag,
        // not as an uncaught exception line.
        Assert.Contains(Log, line => line.Contains("[GetLaunchConfig][error] System.Net.WebException"));
        Assert.DoesNotContain(Log, line => line.StartsWith("Exception"));
        Assert.False(ProjectCfg.isShowFullScreen);
    }

    [Fact]
    public void TrackerEventReachesTheSdk()
    {
        // Boot is used here instead of Reset, because Main.GetInstance() and its tracker have to
        // be set up.
        Boot();
        Main.GetInstance().tracker.CallEvent("level_start");

        Assert.Equal(new[] { "level_start" }, UnionSdkUtils.events);
    }
}
