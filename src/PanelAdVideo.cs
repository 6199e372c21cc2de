/*
 * Same flow as the interstitial panel but for a video ad. The ads flag and audio pause set on
 * start are undone in the completion handler.
 */
using System;
using UnityEngine;

public sealed class PanelAdVideo : PanelBase
{
    [NonSerialized, HideInInspector] public Action<bool> onClose;

    protected override void OnStart()
    {
        Game.isOpenedAds = true;

        AudioToolkitUtil.Pause();

        base.OnStart(() =>
        {
            AdsControl.ShowVideo(Constants.AD_UNIT_VIDEO1, OnComplete);
        });
    }

    public override void GoBack()
    {
        // 버튼 작동 x
    }

    private void OnComplete(bool success)
    {
        Game.isOpenedAds = false;

        Action<bool> _onClose = onClose;
        onClose = null;  // 콜백 함수 자체는 1회만 호출해준다.

        AudioToolkitUtil.Resume();

        // Popped before onClose runs, so the reward panel pushed by the ad reward slot becomes the
        // top panel.
        navigationController.PopPanel();

        if (_onClose != null)
        {
            _onClose(success);
        }
    }
}
