/*
 * Base for UI panels that shows or hides the banner ad when the panel is the top of its navigation
 * stack, and plays an attached single sound whenever it is shown.
 */
using UnityEngine;

public class PanelBase : UIPanelController {
    [SerializeField]
    protected bool showBannerAd;
    [SerializeField]
    protected bool destroyBannerAd;
    [SerializeField]
    protected bool forceReloadBannerAd;
    [SerializeField]
    protected bool hideBannerAdOnDisable = true;

    /// <summary>
    /// The banner shows only when it is enabled for this panel and the player has both the
    /// first-clear and second-start flags; in every other case it is hidden.
    /// </summary>
    protected bool canShowBannerAd {
        get {
            if (!showBannerAd) {
                return false;
            }
            if (DataContext<GameData>.instance.IsFirstClear()) {
                return DataContext<GameData>.instance.IsSecondStart();
            }

            return false;
        }
    }

    /// <summary>
    /// Does nothing when the panel has no backdrop, so background taps then reach no callback.
    /// </summary>
    protected void CatchFallThroughTouchEvent(EventDelegate.Callback callback) {
        if (backdropTouch != null) {
            EventDelegate.Set(backdropTouch.onClick, callback);
        }
    }

    public override void OnPanelPushed(PanelType panelType, UINavigationController navigationController, int panelDepth, int panelZ) {
        base.OnPanelPushed(panelType, navigationController, panelDepth, panelZ);
        if (navigationController.topPanel == this) {
            if (canShowBannerAd) {
                // On push the serialized force-reload flag is passed; on later shows reload is
                // never forced.
                AdsControl.ShowBanner(Constants.AD_UNIT_BANNER1, forceReloadBannerAd);
            }
            else {
                AdsControl.HideBanner();
            }
        }
    }

    protected override void OnShow(bool stateChanged) {
        // Panels below the top leave the banner alone; the controller is checked for null here,
        // unlike in OnPanelPushed.
        if (navigationController != null && navigationController.topPanel == this) {
            if (canShowBannerAd) {
                AdsControl.ShowBanner(Constants.AD_UNIT_BANNER1, false);
            }
            else {
                AdsControl.HideBanner();
            }
        }

        AudioToolkitPlaySingle playSingle = GetComponent<AudioToolkitPlaySingle>();
        if (playSingle != null) {
            playSingle.Play();
        }
    }
}
