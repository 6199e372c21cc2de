/*
 * Result slot that offers coins for watching a rewarded video. CanUse counts online checks in
 * encrypted prefs, and Init resets that count once it reaches checkCountMax. A click logs
 * analytics, pushes the video panel and attaches onClose. A successful view grants rewardMoneyAd
 * coins and shows the reward panel.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class ResultSlotAdReward : ResultSlotBase
{
    [SerializeField] private UIButton btnGet;
    [SerializeField] private int checkCountMax = 5;

    private readonly string pfKeyCount = "_RS_ADREWARD_COUNT";
    private int incrAmount;
    private bool rewarded;

    public override bool isReward
    {
        get
        {
            return true;
        }
    }

    public override bool CanUse()
    {
        if (!UnityUtil.CanUseInternet())
        {
            return false;
        }

        // Offline checks return before counting. With checkCountMax 5 the first four checks return
        // false and the fifth true, and the count stays at 5 or more until Init sets it back to 0.
        int count = EncryptedPlayerPrefs.GetInt(pfKeyCount, 0);
        count++;
        EncryptedPlayerPrefs.SetInt(pfKeyCount, count);
        return count >= checkCountMax;
    }

    public override void Init()
    {
        incrAmount = SingletonSO<GameSettings>.instance.rewardMoneyAd;

        int count = EncryptedPlayerPrefs.GetInt(pfKeyCount, 0);
        if (count >= checkCountMax)
        {
            EncryptedPlayerPrefs.SetInt(pfKeyCount, 0);
        }

        EventDelegate.Add(btnGet.onClick, OnClickGet);

        Reload();
    }

    public override void Reload()
    {
        // The button stays off while offline and after a successful reward, so one slot instance
        // grants at most one reward.
        if (rewarded || !UnityUtil.CanUseInternet())
        {
            btnGet.isEnabled = false;
        }
        else
        {
            btnGet.isEnabled = true;
        }
    }

    private void OnClickGet()
    {
        btnGet.isEnabled = false;

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters["coin_amount"] = incrAmount.ToString();
        AnalyticControl.TrackWatchAds(Constants.ANALYTIC_ADS_VIDEO_REWARD, parameters);

        // The panel just pushed is read back as topPanel, so the callback is attached right after
        // it opens.
        UINavigationController.instance.PushPanel(PanelType.AdVideo);
        (UINavigationController.instance.topPanel as PanelAdVideo).onClose = OnCloseAd;
    }

    void OnCloseAd(bool success)
    {
        // An unsuccessful view leaves rewarded false, so a later Reload enables the button again
        // when online.
        rewarded = success;
        if (success)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["coin_amount"] = incrAmount.ToString();
            AnalyticControl.TrackWatchAdsComplete(Constants.ANALYTIC_ADS_VIDEO_REWARD, parameters);

            DataContext<GameData>.instance.IncrMoney(incrAmount);
            UINavigationController.instance.PushPanel(PanelType.FeedbackReward);
            (UINavigationController.instance.topPanel as PanelFeedbackReward).Init(incrAmount);
        }
    }
}
