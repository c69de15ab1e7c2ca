// Stand-in for the union ad SDK's Java helper com.wonder.unionsdk.UnionSdkUtils: ads answer the
// object "unionSdkCallback" on the next frame as the SDK does; no ad is shown. UMEvent records the
// tracker's events.
using System.Collections.Generic;
using UnityEngine;
using com.unity3d.player;

namespace com.wonder.unionsdk
{
    public class UnionSdkUtils
    {
        const string CALLBACK_OBJECT = "unionSdkCallback";

        /// <summary>
        /// Whether reward videos end failed; set by a test or the player's "ad fail".
        /// </summary>
        public static bool rewardVideoFails;
        public static bool bannerShown;
        public static readonly List<string> events = new List<string>();

        internal static void Clear()
        {
            rewardVideoFails = false;
            bannerShown = false;
            events.Clear();
        }

        public static void showRewardVideo()
        {
            Answer("showRewardVideo", rewardVideoFails ? "onRewardVideoFail" : "onRewardVideoComplete", "onRewardVideoClose");
        }

        public static void showInterstitial()
        {
            Answer("showInterstitial", "onInterstitialShow", "onInterstitialClose");
        }

        public static void showSplash()
        {
            Answer("showSplash", "onSplashShow", "onSplashClose");
        }

        public static void showBanner()
        {
            bannerShown = true;
        }

        public static void removeBanner()
        {
            bannerShown = false;
        }

        public static void UMEvent(string eventName, string value)
        {
            Debug.Log("[UnionSdkUtils] UMEvent " + eventName);
            events.Add(eventName);
        }

        static void Answer(string call, params string[] callbacks)
        {
            Debug.Log("[UnionSdkUtils] " + call);
            foreach (string callback in callbacks)
            {
                UnityPlayer.UnitySendMessage(CALLBACK_OBJECT, callback, "");
            }
        }
    }
}
