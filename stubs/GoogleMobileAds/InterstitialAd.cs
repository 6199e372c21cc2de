// Stand-in for Google Mobile Ads' InterstitialAd: a load succeeds at once (OnAdLoaded is raised
// inside LoadAd); Show raises OnAdOpening, and OnAdClosed once the ad has been watched (see
// AdPlayer). A shown ad is used up.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        // Loads here never fail, so this is never raised.
#pragma warning disable 0067
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore 0067
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            if (destroyed)
            {
                return;
            }
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded && !destroyed;
        }

        public void Show()
        {
            if (!IsLoaded())
            {
                return;
            }
            loaded = false;
            Debug.Log("[Ads] interstitial opened " + adUnitId);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            AdPlayer.Play(() =>
            {
                // A destroyed ad tells no one it closed.
                if (destroyed)
                {
                    return;
                }
                Debug.Log("[Ads] interstitial closed " + adUnitId);
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Destroy()
        {
            destroyed = true;
        }
    }
}
