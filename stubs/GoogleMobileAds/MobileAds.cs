// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): plain, only what the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        // Set by a test: requests get no fill (ads stay unloaded) / shown ads raise no events.
        public static bool NoFill, NoEvents;

        // App starts so far: ads made before the last one belong to an earlier run.
        internal static int starts;

        // An app start: the shared rewarded ad begins without handlers.
        public static void Initialize(string appId)
        {
            RewardBasedVideoAd.instance = null;
            starts++;
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class Reward : EventArgs
    {
        public string Type = "coins";
        public double Amount = 1;
    }

    // Raises ad events the way the SDK does: after the call that caused them, on the next frame.
    internal class AdEventRunner : MonoBehaviour
    {
        static AdEventRunner runner;
        readonly List<(int frame, Action raise)> queue = new List<(int, Action)>();

        public static void Post(Action raise)
        {
            if (MobileAds.NoEvents)
                return;
            if (!runner)
            {
                var go = new GameObject("GoogleMobileAds");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<AdEventRunner>();
            }
            runner.queue.Add((Time.frameCount, raise));
        }

        void Update()
        {
            var due = queue.FindAll(e => e.frame < Time.frameCount);
            queue.RemoveAll(e => e.frame < Time.frameCount);
            foreach (var e in due)
                e.raise();
        }
    }
}
