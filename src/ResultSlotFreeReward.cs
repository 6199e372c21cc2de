/*
 * Result slot that grants free coins on a growing cooldown. A step counter and the next allowed
 * timestamp live in encrypted prefs; each claim advances the step and sets the next time to now
 * plus waitTimes[step]. While that time is ahead, Reload disables the button and starts a
 * countdown, which calls Reload again when it ends. The slot is always offered at step 0 and
 * otherwise with probability prob.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class ResultSlotFreeReward : ResultSlotBase
{
    [SerializeField] private UIButton btnGet;
    [SerializeField] private UILabel lblRemain;
    [SerializeField] private float prob = 0.5f;
    /// <summary>
    /// Wait after each claim, indexed by step; the last entry repeats once the steps run out.
    /// </summary>
    [SerializeField] private int[] waitTimes = new int[] { 0, 60, 300, 21600, };

    private readonly string pfKeyStep = "_RS_FREEREWARD_STEP";
    private readonly string pfKeyTime = "_RS_FREEREWARD_TIME";
    private int incrAmount;
    private Coroutine showRemainTime;

    public override bool isReward
    {
        get
        {
            return true;
        }
    }

    public override bool CanUse()
    {
        if (EncryptedPlayerPrefs.GetInt(pfKeyStep, 0) == 0)
        {
            return true;
        }

        return MathUtil.RandomBool(prob);
    }

    public override void Init()
    {
        incrAmount = SingletonSO<GameSettings>.instance.rewardMoneyFree;

        int step = EncryptedPlayerPrefs.GetInt(pfKeyStep, 0);
        // First run only: with step 0 and no stored time it stores now plus waitTimes[0]. With the
        // default 0 that time is not in the future, so the button starts enabled.
        if (step == 0 && EncryptedPlayerPrefs.GetInt(pfKeyTime, 0) == 0)
        {
            EncryptedPlayerPrefs.SetInt(pfKeyTime, TimeUtil.GetTimeStamp() + waitTimes[step]);
        }

        EventDelegate.Add(btnGet.onClick, OnClickGet);

        Reload();
    }

    public override void Reload()
    {
        // Any running countdown is stopped first, so at most one coroutine updates the label.
        if (showRemainTime != null)
        {
            StopCoroutine(showRemainTime);
        }
        showRemainTime = null;

        int nextRewardTime = EncryptedPlayerPrefs.GetInt(pfKeyTime, 0);
        if (nextRewardTime > 0 && nextRewardTime > TimeUtil.GetTimeStamp())
        {
            btnGet.isEnabled = false;
            ShowRemainTime(nextRewardTime);
        }
        else
        {
            btnGet.isEnabled = true;
        }
    }

    private void ShowRemainTime(int nextRewardTime)
    {
        showRemainTime = StartCoroutine(DoShowRemainTime(nextRewardTime));
    }

    private IEnumerator DoShowRemainTime(int nextRewardTime)
    {
        while (true)
        {
            // The label refreshes every 100 ms. The loop ends on the first tick at or past the
            // target, then Reload re-enables the button.
            yield return CoroutineUtil.waitForMilliseconds100;

            int currentTime = TimeUtil.GetTimeStamp();
            lblRemain.text = TimeUtil.ConvertTime_HHMMSS(nextRewardTime - currentTime);

            if (nextRewardTime <= currentTime)
            {
                break;
            }
        }

        Reload();
    }

    private void OnClickGet()
    {
        btnGet.isEnabled = false;

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters["coin_amount"] = incrAmount.ToString();
        AnalyticControl.TrackCustomEvent(Constants.ANALYTIC_EVENT_FREE_REWARD_GET, parameters);

        int step = EncryptedPlayerPrefs.GetInt(pfKeyStep, 0);
        step++;
        // The step is clamped to the last index. With the default four entries, claims move the
        // step 1, 2, 3 and then stay at 3, giving waits of 60, 300 and then 21600 for each later
        // claim.
        if (step == waitTimes.Length)
        {
            step = waitTimes.Length - 1;
        }
        EncryptedPlayerPrefs.SetInt(pfKeyTime, TimeUtil.GetTimeStamp() + waitTimes[step]);
        EncryptedPlayerPrefs.SetInt(pfKeyStep, step);

        DataContext<GameData>.instance.IncrMoney(incrAmount);
        UINavigationController.instance.PushPanel(PanelType.FeedbackRewardMore);
        (UINavigationController.instance.topPanel as PanelFeedbackRewardMore).Init(incrAmount);
    }
}
