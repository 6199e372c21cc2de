/*
 * Wraps the Google Mobile Ads plugin in static calls for a bottom banner, interstitials and
 * rewarded video, all handled by the single AdsControl instance. Each ad kind follows the same
 * path: a request clears the old ad object and its handlers, creates and subscribes a new one,
 * starts a polling coroutine and then calls LoadAd. Plugin events only record a state flag and a
 * result. The coroutine sees the flag at the end of a frame, then shows, hides or destroys the ad
 * and calls the caller's handler once. Init is the call that initializes the plugin with the app
 * id.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


public sealed class AdsControl : SingletonMB<AdsControl>
{
    /// <summary>
    /// bannerVisible is the wanted visibility and is applied when a load finishes; bannerState is 0
    /// while a load is pending and 1 once the plugin has reported, and bannerResult holds whether
    /// the load succeeded.
    /// </summary>
    private BannerView banner;
    private bool bannerVisible = false;
    private int bannerState = 0;
    private bool bannerResult = false;

    /// <summary>
    /// Same pattern as the banner; onInterstitialClosed is called once, with true after the ad
    /// closes or false when loading fails.
    /// </summary>
    private InterstitialAd interstitial;
    private Action<bool> onInterstitialClosed;
    private int interstitialState = 0;
    private bool interstitialResult = false;

    /// <summary>
    /// prefetchVideo makes a load stop short of showing; videoStateChecker keeps the polling
    /// coroutine so a new request can stop it; videoRewarded records whether a reward event fired
    /// before the close.
    /// </summary>
    private bool prefetchVideo = false;
    private RewardBasedVideoAd video;
    private Action<bool> onVideoClosed;
    private Coroutine videoStateChecker;
    private int videoState = 0;
    private bool videoRewarded = false;
    private bool videoResult = false;

    public static void Init(string appId)
    {
        MobileAds.Initialize(appId);
    }

    /// <summary>
    /// Every ad request shares this builder, tagged with the single keyword "game".
    /// </summary>
    AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
                            .AddKeyword("game")
                            .Build();
    }


    /// <summary>
    /// Cached after the first lookup, so the Android calls run once per process.
    /// </summary>
    static string deviceId = string.Empty;

    /// <summary>
    /// Reads the Android secure setting android_id through JNI and returns its MD5 form from
    /// ConvertUtil in upper case; it needs the current Android activity.
    /// </summary>
    public static string GetTestDeviceId()
    {
        if(string.IsNullOrEmpty(deviceId) == false)
        {
            return deviceId;
        }

        using (AndroidJavaObject acitivy = UnityUtil.GetCurrentActivity())
        {
            using (AndroidJavaObject resolver = acitivy.Call<AndroidJavaObject>("getContentResolver"))
            using (AndroidJavaObject settings = new AndroidJavaObject("android.provider.Settings$Secure"))
            {
                deviceId = settings.CallStatic<string>("getString", resolver, "android_id");
                deviceId = ConvertUtil.MD5Sum(deviceId).ToUpper();
            }
        }
        return deviceId;
    }


    #region Banner
    /// <summary>
    /// The wish to show is recorded first, so a banner that is still loading appears once it
    /// arrives. With forceReload the existing banner is destroyed, so the else branch requests a
    /// fresh one.
    /// </summary>
    public static void ShowBanner(string adUnitId, bool forceReload = false)
    {
        instance.bannerVisible = true;

        if(forceReload)
        {
            instance.ClearBanner();
        }

        if(instance.banner != null)
        {
            if(instance.bannerVisible)                
                instance.banner.Show();
        }
        else
        {
            RequestBanner(adUnitId);
        }
    }

    /// <summary>
    /// When no banner exists yet only the flag changes; RequestBannerInternalComplete reads it and
    /// hides the banner when its load finishes.
    /// </summary>
    public static void HideBanner()
    {
        instance.bannerVisible = false;

        if(instance.banner != null)
        {
            instance.banner.Hide();
        }
    }

    public static void RequestBanner(string adUnitId)
    {
        instance.RequestBannerInternal(adUnitId);
    }

    /// <summary>
    /// The checker is started and the handlers attached before LoadAd, so a load that reports
    /// straight away is still seen.
    /// </summary>
    private void RequestBannerInternal(string adUnitId)
    {
        ClearBanner();
        CreateBanner(adUnitId);
        CheckBannerComplete();

        banner.LoadAd(CreateAdRequest());
    }

    /// <summary>
    /// Runs from the coroutine after a load. On failure the banner is dropped, so the next
    /// ShowBanner starts a new request instead of showing nothing.
    /// </summary>
    private void RequestBannerInternalComplete(bool success)
    {
        if(success)
        {
            if(bannerVisible)
            {
                banner.Show();
            }
            else
            {
                banner.Hide();
            }
        }
        else
        {
            ClearBanner();
        }
    }

    private void CreateBanner(string adUnitId)
    {
        // Standard banner size, docked at the bottom of the screen.
        banner = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

        banner.OnAdLoaded += OnBannerLoaded;
        banner.OnAdFailedToLoad += OnBannerFailedToLoad;
        banner.OnAdOpening += OnBannerOpened;
    }

    /// <summary>
    /// Handlers are removed before Destroy so that a late event from the old view cannot set the
    /// state of a newer request.
    /// </summary>
    private void ClearBanner()
    {
        if(banner != null)
        {
            banner.OnAdLoaded -= OnBannerLoaded;
            banner.OnAdFailedToLoad -= OnBannerFailedToLoad;
            banner.OnAdOpening -= OnBannerOpened;

            banner.Destroy();
            banner = null;
        }
    }

    private void CheckBannerComplete()
    {
        bannerState = 0;
        bannerResult = false;
        StartCoroutine(DoCheckBannerComplete());
    }

    /// <summary>
    /// Polls at each frame end until a plugin event sets bannerState to 1, then applies the result
    /// here rather than inside the plugin callback.
    /// </summary>
    private IEnumerator DoCheckBannerComplete()
    {
        while (true)
        {
            yield return CoroutineUtil.waitForEndOfFrame;

            if(bannerState == 1)
            {
                break;
            }
        }

        if(!bannerResult)
        {
            ClearBanner();
        }

        RequestBannerInternalComplete(bannerResult);
    }

    /// <summary>
    /// Only sets the flags; the polling coroutine does the work.
    /// </summary>
    private void OnBannerComplete(bool success)
    {
        bannerState = 1;
        bannerResult = success;
    }

    private void OnBannerLoaded(object sender, EventArgs args)
    {
        OnBannerComplete(true);
    }

    private void OnBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        OnBannerComplete(false);
    }

    private void OnBannerOpened(object sender, EventArgs args)
    {
    }

    private void OnBannerClosed(object sender, EventArgs args)
    {
    }

    private void OnBannerLeftApplication(object sender, EventArgs args)
    {
    }

    #endregion


    #region Interstitial
    /// <summary>
    /// A ready interstitial is shown at once with the new handler swapped in, and the coroutine
    /// from the earlier request still waits for its close. Otherwise a load is requested, and
    /// OnInterstitialLoaded shows the ad as soon as it is ready.
    /// </summary>
    public static void ShowInterstitial(string adUnitId, Action<bool> handle = null)
    {
        if(instance.interstitial != null && instance.interstitial.IsLoaded())
        {
            instance.onInterstitialClosed = handle;
            instance.interstitial.Show();            
        }
        else
        {
            RequestInterstitial(adUnitId, handle);
        }    
    }

    public static void RequestInterstitial(string adUnitId, Action<bool> handle = null)
    {
        instance.RequestInterstitialInternal(adUnitId, handle);
    }

    /// <summary>
    /// The handler is stored before the old ad is cleared, so it is the one called when this
    /// request completes.
    /// </summary>
    private void RequestInterstitialInternal(string adUnitId, Action<bool> handle = null)
    {
        onInterstitialClosed = handle;

        ClearInterstitial();
        CreateInterstitial(adUnitId);
        CheckInterstitialComplete();

        interstitial.LoadAd(CreateAdRequest());
    }

    private void CreateInterstitial(string adUnitId)
    {
        interstitial = new InterstitialAd(adUnitId);

        interstitial.OnAdLoaded += this.OnInterstitialLoaded;
        interstitial.OnAdFailedToLoad += this.OnInterstitialFailedToLoad;
        interstitial.OnAdOpening += this.OnInterstitialOpened;
        interstitial.OnAdClosed += this.OnInterstitialClosed;
    }

    private void ClearInterstitial()
    {
        if (interstitial != null)
        {
            interstitial.OnAdLoaded -= this.OnInterstitialLoaded;
            interstitial.OnAdFailedToLoad -= this.OnInterstitialFailedToLoad;
            interstitial.OnAdOpening -= this.OnInterstitialOpened;
            interstitial.OnAdClosed -= this.OnInterstitialClosed;

            interstitial.Destroy();
            interstitial = null;
        }
    }

    private void CheckInterstitialComplete()
    {
        interstitialState = 0;
        interstitialResult = false;
        StartCoroutine(DoCheckInterstitialComplete());
    }

    /// <summary>
    /// On completion the ad is destroyed, so each interstitial shows at most once and the next
    /// ShowInterstitial loads a new one. The field is cleared before the call, so the handler may
    /// start another request without losing the new handler.
    /// </summary>
    IEnumerator DoCheckInterstitialComplete()
    {
        while (true)
        {
            yield return CoroutineUtil.waitForEndOfFrame;

            if(interstitialState == 1)
            {
                break;
            }
        }

        ClearInterstitial();
        var handle = onInterstitialClosed;
        onInterstitialClosed = null;
        handle?.Invoke(interstitialResult);
    }

    private void OnInterstitialComplete(bool success)
    {
        interstitialState = 1;
        interstitialResult = success;
    }

    /// <summary>
    /// Loading leads straight to showing; the result turns true only later, when
    /// OnInterstitialClosed fires.
    /// </summary>
    private void OnInterstitialLoaded(object sender, EventArgs args)
    {
        if(interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            OnInterstitialComplete(false);
        }
    }

    private void OnInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        OnInterstitialComplete(false);
    }

    private void OnInterstitialOpened(object sender, EventArgs args)
    {
    }

    private void OnInterstitialClosed(object sender, EventArgs args)
    {
        OnInterstitialComplete(true);
    }

    private void OnInterstitialLeftApplication(object sender, EventArgs args)
    {
        OnInterstitialComplete(false);
    }
    #endregion

    #region video

    /// <summary>
    /// Same flow as ShowInterstitial, but a missing or unloaded video is requested with prefetch
    /// off, so it plays as soon as it loads.
    /// </summary>
    public static void ShowVideo(string adUnitId, Action<bool> handle = null)
    {
        if(instance.video != null && instance.video.IsLoaded())
        {
            instance.onVideoClosed = handle;
            instance.video.Show();
        }
        else
        {
            RequestVideo(adUnitId, handle, false);
        }
    }

    /// <summary>
    /// Defaults to prefetch, which loads without showing. A later ShowVideo shows the loaded video,
    /// and the checker that is still running reports its close.
    /// </summary>
    public static void RequestVideo(string adUnitId, Action<bool> handle = null, bool prefetch = true)
    {
        instance.RequestVideoInternal(adUnitId, handle, prefetch);
    }

    /// <summary>
    /// RewardBasedVideoAd.Instance is one shared object and is never destroyed here. ClearVideo
    /// detaches this class's handlers and stops the old checker, then CreateVideo attaches the
    /// handlers again, so each handler is attached once.
    /// </summary>
    private void RequestVideoInternal(string adUnitId, Action<bool> handle = null, bool prefetch = true)
    {
        onVideoClosed = handle;
        prefetchVideo = prefetch;
        video = RewardBasedVideoAd.Instance;

        ClearVideo();
        CreateVideo();
        
        video.LoadAd(CreateAdRequest(), adUnitId);
    }

    /// <summary>
    /// The checker starts here, after the handlers are attached and before the caller runs LoadAd.
    /// </summary>
    private void CreateVideo()
    {
        video.OnAdLoaded += this.OnVideoLoaded;
        video.OnAdFailedToLoad += this.OnVideoFailedToLoad;
        video.OnAdOpening += this.OnVideoOpened;
        video.OnAdStarted += this.OnVideoStarted;
        video.OnAdRewarded += this.OnVideoRewarded;
        video.OnAdClosed += this.OnVideoClosed;

        CheckVideoComplete();
    }

    private void ClearVideo()
    {
        if(videoStateChecker != null)
        {
            StopCoroutine(videoStateChecker);
        }
        
        video.OnAdLoaded -= this.OnVideoLoaded;
        video.OnAdFailedToLoad -= this.OnVideoFailedToLoad;
        video.OnAdOpening -= this.OnVideoOpened;
        video.OnAdStarted -= this.OnVideoStarted;
        video.OnAdRewarded -= this.OnVideoRewarded;
        video.OnAdClosed -= this.OnVideoClosed;
    }

    private void CheckVideoComplete()
    {
        videoState = 0;
        videoRewarded = false;
        videoResult = false;
        videoStateChecker = StartCoroutine(DoCheckVideoComplete());
    }

    /// <summary>
    /// After the plugin reports, the handlers are detached and videoResult goes to the handler
    /// once.
    /// </summary>
    private IEnumerator DoCheckVideoComplete()
    {
        while (true)
        {
            yield return CoroutineUtil.waitForEndOfFrame;

            if(videoState == 1)
            {
                break;
            }
        }

        ClearVideo();
        var handle = onVideoClosed;
        onVideoClosed = null;
        handle?.Invoke(videoResult);
    }

    private void OnVideoComplete(bool success)
    {
        videoState = 1;
        videoResult = success;
    }

    /// <summary>
    /// In prefetch mode a successful load does nothing, and the checker keeps waiting until the
    /// video is shown and closed or fails.
    /// </summary>
    private void OnVideoLoaded(object sender, EventArgs args)
    {
        if(prefetchVideo == false)
        {
            if(video.IsLoaded())
            {
                video.Show();
            }
            else
            {
                OnVideoComplete(false);
            }
        }
    }

    private void OnVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        OnVideoComplete(false);
    }

    private void OnVideoOpened(object sender, EventArgs args)
    {
    }

    private void OnVideoStarted(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// The result is whether OnVideoRewarded ran before the close: a reward followed by a close
    /// gives true, and closing early gives false.
    /// </summary>
    private void OnVideoClosed(object sender, EventArgs args)
    {
        OnVideoComplete(videoRewarded);
    }

    /// <summary>
    /// Only marks the reward; the outcome is reported when the ad closes.
    /// </summary>
    private void OnVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;

        // add reward to user
        videoRewarded = true;
    }

    private void OnVideoLeftApplication(object sender, EventArgs args)
    {
        OnVideoComplete(false);
    }
    #endregion
}
