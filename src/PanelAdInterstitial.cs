/*
 * Marks ads as open, pauses audio and shows an interstitial once the panel's start completes. On
 * completion it clears the flag, resumes audio, pops the panel and passes the success flag to
 * onClose.
 */
using System;
using UnityEngine;

public sealed class PanelAdInterstitial : PanelBase
{
    [NonSerialized, HideInInspector] public Action<bool> onClose;

    protected override void OnStart()
    {
        Game.isOpenedAds = true;

        AudioToolkitUtil.Pause();

        base.OnStart(() =>
        {
            AdsControl.ShowInterstitial(Constants.AD_UNIT_INTERSTITIAL1, OnCompleteAD);
        });
    }

    public override void GoBack()
    {
        // 버튼 작동 x
    }

    private void OnCompleteAD(bool success)
    {
        Game.isOpenedAds = false;

        Action<bool> _onClose = onClose;
        onClose = null;  // 콜백 함수 자체는 1회만 호출해준다.

        AudioToolkitUtil.Resume();

        // Popped before onClose runs, so any panel the callback pushes ends up as the top panel.
        navigationController.PopPanel();

        if (_onClose != null)
        {
            _onClose(success);
        }
    }
}
