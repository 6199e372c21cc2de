// Stand-in helper for Google Mobile Ads: "plays" a shown full-screen ad. There is no ad to watch, so
// an ad stays open for watchSeconds of real (unscaled) time, counted by the player loop, and then
// ends as if watched to its end. The events therefore arrive on a later frame, as the SDK's do,
// and never inside the caller's Show.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    internal sealed class AdPlayer : MonoBehaviour
    {
        internal const float watchSeconds = 5f;

        static AdPlayer player;

        sealed class Showing
        {
            public float left;
            public Action onEnd;
        }

        readonly List<Showing> showing = new List<Showing>();

        /// <summary>
        /// Calls onEnd once the ad has been open for watchSeconds.
        /// </summary>
        internal static void Play(Action onEnd)
        {
            if (player == null)
            {
                var go = new GameObject("_AdPlayer");
                DontDestroyOnLoad(go);
                player = go.AddComponent<AdPlayer>();
            }
            player.showing.Add(new Showing { left = watchSeconds, onEnd = onEnd });
        }

        void Update()
        {
            var ended = new List<Showing>();
            foreach (var s in showing)
            {
                s.left -= Time.unscaledDeltaTime;
                if (s.left <= 0f)
                {
                    ended.Add(s);
                }
            }
            foreach (var s in ended)
            {
                showing.Remove(s);
                s.onEnd();
            }
        }
    }
}
