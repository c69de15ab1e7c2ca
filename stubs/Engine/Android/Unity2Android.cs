// Stand-in for the CSJ ad SDK's Java plug-in com.yw.csjsdklib.Unity2Android: videos answer the
// object "GameEntry" on the next frame, as the SDK does when a video has loaded or failed to load;
// no ad is shown. The banner's state is kept.
using UnityEngine;
using com.unity3d.player;

namespace com.yw.csjsdklib
{
    public class Unity2Android
    {
        const string CALLBACK_OBJECT = "GameEntry";

        /// <summary>
        /// Whether videos fail to load; only a test's own call sets it.
        /// </summary>
        public static bool loadFails;
        public static bool bannerShown;
        public static string appId;

        internal static void Clear()
        {
            loadFails = false;
            bannerShown = false;
            appId = null;
        }

        public void InitCSJSDK(string appId, string gameInfo)
        {
            Unity2Android.appId = appId;
        }

        public void ShowBanner(string slotId, int gravity, int size, int refreshSeconds)
        {
            bannerShown = true;
        }

        public void hideBanner()
        {
            bannerShown = false;
        }

        public void ShowRewardVideoAd(string slotId)
        {
            UnityPlayer.UnitySendMessage(CALLBACK_OBJECT, loadFails ? "AdLoadFailCallBack" : "PullRewardAdSuccess", slotId);
        }

        public void ShowFullScrrenVideoAd(string slotId)
        {
            UnityPlayer.UnitySendMessage(CALLBACK_OBJECT, loadFails ? "AdLoadFailCallBack" : "AdPullFullScreenAdSuccess", slotId);
        }
    }
}
