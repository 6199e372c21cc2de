/*
 * Decides, after a delay, whether to show an interstitial ad before the results, then replaces
 * itself with GameResult. The ad is shown when the first clear has not been recorded yet. It is
 * also shown when the run was not continued by ad and the interstitial counter, fed with this
 * run's distance, says so. After the ad, or when there is none, the first-clear and second-start
 * flags are set. The interstitial counter is reset only after a completed ad.
 */
using UnityEngine;

public sealed class PanelResultBefore : PanelBase
{
    [System.NonSerialized, HideInInspector]
    public static bool continuedByAd;
    
    protected override void OnStart()
    {
        new Task(DoAfterDelay(() => {
            // Short-circuit: when the first clear is not recorded, or when the run was continued
            // by ad, IncrInterstitialCountAndDistance is not called, so nothing is counted.
            if (!DataContext<GameData>.instance.IsFirstClear() || (!continuedByAd && DataContext<GameData>.instance.IncrInterstitialCountAndDistance(DataContext<GameData>.instance.GetDistance()))) {
                AnalyticControl.TrackWatchAds(Constants.ANALYTIC_ADS_INTERSTITIAL);
                navigationController.PushPanel(PanelType.AdInterstitial);
                ((PanelAdInterstitial)navigationController.topPanel).onClose = OnCompleteAdInterstitial;
            }
            else {
                // Without an ad, the same completion path runs with no success.
                OnCompleteAdInterstitial(false);
            }
        }, 1));
    }
    
    void OnCompleteAdInterstitial(bool success)
    {
        // The first completion records the first clear, so later runs go through the interstitial
        // counter.
        if (!DataContext<GameData>.instance.IsFirstClear())
            DataContext<GameData>.instance.SetFirstClearFlag();
        
        if (success) {
            AnalyticControl.TrackWatchAdsComplete(Constants.ANALYTIC_ADS_INTERSTITIAL);
            DataContext<GameData>.instance.ResetInterstitial();
        }
        
        if (DataContext<GameData>.instance.IsFirstClear() && !DataContext<GameData>.instance.IsSecondStart())
            DataContext<GameData>.instance.SetSecondStartFlag();

        // Replaces this panel with GameResult.
        navigationController.PopPanel();
        navigationController.PushPanel(PanelType.GameResult);
    }

    public override void GoBack()
    {
        // do nothing
    }
}
