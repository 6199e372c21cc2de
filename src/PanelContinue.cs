/*
 * Offers the player a continue after a run ends, either by paying the continue price or by
 * watching a video ad, while a countdown runs. Tapping the screen advances the countdown. When the
 * countdown finishes, or on Back, this panel is replaced by GameResultBefore. Both continue paths
 * stop the countdown first, then pop this panel and dispatch GameContinue.
 */
using UnityEngine;

public sealed class PanelContinue : PanelBase
{
    [SerializeField]
    TweenLabelCounter counter;
    [SerializeField]
    UIButton btnBuy;
    [SerializeField]
    UIButton btnAd;
    
    protected override void OnAwake()
    {
        EventDelegate.Add(counter.onFinished, OnFinished_Counter);
        EventDelegate.Add(btnBuy.onClick, OnClick_Buy);
        EventDelegate.Add(btnAd.onClick, OnClick_Ad);
        // Kept off until the callback in OnStart; OnClick_Screen ignores taps while it is off.
        counter.enabled = false;
        // Both button states are set once here; OnClick_Buy still checks the result of IncrMoney.
        btnBuy.isEnabled = DataContext<GameData>.instance.CanBuy(SingletonSO<GameSettings>.instance.continuePrice);
        btnAd.isEnabled = UnityUtil.CanUseInternet();
    }

    protected override void OnStart()
    {
        base.OnStart(() => {
            counter.enabled = true;
            CatchFallThroughTouchEvent(OnClick_Screen);
        });
    }

    public override bool CanGoBack()
    {
        return true;
    }

    public override void GoBack()
    {
        // Back acts as if the countdown had run out.
        OnFinished_Counter();
    }

    void OnClick_Screen()
    {
        if (!counter.enabled)
            return;

        counter.IncrCount(1);
    }

    void OnFinished_Counter()
    {
        // Replaces this panel with GameResultBefore.
        navigationController.PopPanel();
        navigationController.PushPanel(PanelType.GameResultBefore);
    }

    void OnClick_Buy()
    {
        // IncrMoney with the negated price returns false when the payment does not go through;
        // nothing changes then.
        if (!DataContext<GameData>.instance.IncrMoney(-SingletonSO<GameSettings>.instance.continuePrice))
            return;

        AnalyticControl.TrackBuy(Constants.ANALYTIC_PRODUCT_CONTINUE, 1);
        // The countdown and tap capture stop before the pop, so the finish handler is not also
        // reached.
        counter.enabled = false;
        CatchFallThroughTouchEvent(null);
        navigationController.PopPanel();
        EventBusSystem.EventBus.Dispatch(InGameEventType.GameContinue);
    }

    void OnClick_Ad()
    {
        counter.enabled = false;
        CatchFallThroughTouchEvent(null);

        AnalyticControl.TrackWatchAds(Constants.ANALYTIC_ADS_VIDEO_CONTINUE);        
        // PushPanel makes the ad panel the topPanel, which is cast to hook onClose; its result
        // arrives in OnCompleteAdVideo.
        navigationController.PushPanel(PanelType.AdVideo);
        ((PanelAdVideo)navigationController.topPanel).onClose = OnCompleteAdVideo;
    }

    void OnCompleteAdVideo(bool success)
    {
        if (success)
        {
            AnalyticControl.TrackWatchAdsComplete(Constants.ANALYTIC_ADS_VIDEO_CONTINUE);            
            // Read by PanelResultBefore when it decides whether to count toward an interstitial.
            PanelResultBefore.continuedByAd = true;
            navigationController.PopPanel();
            EventBusSystem.EventBus.Dispatch(InGameEventType.GameContinue);
        }
        else
        {
            // A failed video restores the countdown and the tap capture that OnClick_Ad switched
            // off.
            counter.enabled = true;
            CatchFallThroughTouchEvent(OnClick_Screen);
        }
    }
}
