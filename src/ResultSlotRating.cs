/*
 * Result slot asking the player to rate the app. It is offered only when online and when
 * RateControl's ShouldPrompt accepts the configured type, repeat mode and rules. A click logs an
 * event, marks the slot opened so Reload keeps the button off, and shows the prompt with the
 * native-popup setting from GameSettings.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class ResultSlotRating : ResultSlotBase
{
    [SerializeField] private UIButton btnOpen;
    [SerializeField] private RatePromptType promptType;
    [SerializeField] private RatePromptRepeatType repeatType;
    [SerializeField] private List<RatePromptRule> rules;

    private bool opened;

    public override bool CanUse()
    {
        if (!UnityUtil.CanUseInternet())
        {
            return false;
        }
        return SingletonMB<RateControl>.instance.ShouldPrompt(promptType, repeatType, rules);
    }

    public override void Init()
    {
        EventDelegate.Add(btnOpen.onClick, OnClickOpen);
        Reload();
    }

    public override void Reload()
    {
        if (opened)
        {
            btnOpen.isEnabled = false;
        }
        else
        {
            btnOpen.isEnabled = true;
        }
    }

    private void OnClickOpen()
    {
        btnOpen.isEnabled = false;
        AnalyticControl.TrackCustomEvent(Constants.ANALYTIC_EVENT_CLICK_REVIEW, null);
        opened = true;
        SingletonMB<RateControl>.instance.ShowPrompt(SingletonSO<GameSettings>.instance.useNativeRatePopup_iOS_10_3);
    }
}
