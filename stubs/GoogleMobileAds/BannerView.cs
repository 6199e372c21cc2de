// Stand-in for Google Mobile Ads' BannerView: a load succeeds at once (OnAdLoaded is raised inside
// LoadAd); Show and Hide only change whether the loaded banner is on screen, which
// BannerView.anyShown reads back for the host and tests.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        static readonly List<BannerView> shown = new List<BannerView>();

        readonly string adUnitId;
        bool loaded;
        bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        // Loads here never fail and a banner is never tapped, so these are never raised.
#pragma warning disable 0067
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
#pragma warning restore 0067

        /// <summary>
        /// True while a loaded banner that is not destroyed is shown.
        /// </summary>
        public static bool anyShown
        {
            get { return shown.Count > 0; }
        }

        public BannerView(string adUnitId, AdSize size, AdPosition position)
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

        public void Show()
        {
            if (loaded && !destroyed && !shown.Contains(this))
            {
                shown.Add(this);
                Debug.Log("[Ads] banner shown " + adUnitId);
            }
        }

        public void Hide()
        {
            if (shown.Remove(this))
            {
                Debug.Log("[Ads] banner hidden " + adUnitId);
            }
        }

        public void Destroy()
        {
            Hide();
            destroyed = true;
        }
    }
}
