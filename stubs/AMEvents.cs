// Stand-in for the ad SDK (AMEvents): no ad is served; each call prints what the ad would do.
using System;
using UnityEngine;

namespace AMEvents
{
    public static class Ad
    {
        public static event Action CrossClicked;

        public static void EnableCross(bool enable) { }

        /// <summary>The player taps the ad's close cross: the host's cross command.</summary>
        public static void ClickCross()
        {
            Debug.Log("ad: cross clicked");
            CrossClicked?.Invoke();
        }

        public static class Banner
        {
            public static void DisableAd() { Debug.Log("ad: banner disabled"); }
        }

        public static class Interstitial
        {
            public static event Action Impression;
            public static event Action Closed;

            /// <summary>Logs the ad, then raises Impression and Closed as a watched ad would.</summary>
            public static void Show()
            {
                Debug.Log("ad: interstitial shown");
                Impression?.Invoke();
                Closed?.Invoke();
            }
        }
    }
}
