/*
 * Shows a reward amount and offers a video ad that grants the same amount again. On a successful
 * video, this panel is popped and the money is added. A FeedbackReward panel then shows the added
 * amount. Init must set the amount before the ad button is used.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class PanelFeedbackRewardMore : PanelBase
{
    [SerializeField]
    UIButton btnClose;
    [SerializeField]
    UIButton btnAd;
    [SerializeField]
    UILabel lblAmount;
    int amount;
    
    protected override void OnAwake()
    {
        EventDelegate.Add(btnClose.onClick, OnClick_Close);
        EventDelegate.Add(btnAd.onClick, OnClick_Ad);
        // The ad button is offered only while the internet is reachable.
        btnAd.isEnabled = UnityUtil.CanUseInternet();
    }

    public void Init(int amount)
    {
        this.amount = amount;
        lblAmount.text = string.Format("+[F8E63B]{0}[-]", amount.ToString());
    }

    void Close()
    {
        navigationController.PopPanel();
    }

    public override void GoBack()
    {
        Close();
    }

    void OnClick_Close()
    {
        Close();
    }

    void OnClick_Ad()
    {
        // Disabled while the ad panel is open, so a second tap cannot push another one.
        btnAd.isEnabled = false;

        Dictionary<string, object> eventMap = new Dictionary<string, object>();
        eventMap["coin_amount"] = amount.ToString();
        AnalyticControl.TrackWatchAds(Constants.ANALYTIC_ADS_VIDEO_MORE_REWARD, eventMap);
        
        // The ad panel becomes topPanel; its onClose reports the result to OnCloseAd.
        navigationController.PushPanel(PanelType.AdVideo);
        ((PanelAdVideo)navigationController.topPanel).onClose = OnCloseAd;
    }

    void OnCloseAd(bool success)
    {
        if (success)
        {
            Dictionary<string, object> eventMap = new Dictionary<string, object>();
            eventMap["coin_amount"] = amount.ToString();
            AnalyticControl.TrackWatchAdsComplete(Constants.ANALYTIC_ADS_VIDEO_MORE_REWARD, eventMap);
            
            // Pop first, so the FeedbackReward panel pushed next replaces this one on the stack.
            navigationController.PopPanel();
            DataContext<GameData>.instance.IncrMoney(amount);
            navigationController.PushPanel(PanelType.FeedbackReward);
            ((PanelFeedbackReward)navigationController.topPanel).Init(amount);
        }
        else
        {
            // A failed video lets the player try again.
            btnAd.isEnabled = true;
        }
    }
}
