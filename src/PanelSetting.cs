/*
 * Settings screen with sound effect and music toggles, a credits button and a promotion banner.
 * The toggles start from the saved settings, and their change handlers are added only in the
 * callback passed to base.OnStart. Setting the starting values therefore does not flip the stored
 * settings. The banner loads the first promotion that is not installed, when the internet is
 * reachable and promotion data exists. Otherwise the banner link is a default link.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class PanelSetting : PanelBase
{
    [SerializeField]
    UIButton btnClose;
    [SerializeField]
    UIToggle btnSFX;
    [SerializeField]
    UIToggle btnBGM;
    [SerializeField]
    UIButton btnCredits;
    [SerializeField]
    UIButton btnBanner;
    [SerializeField]
    UITexture texture;
    
    string appDownloadURL;
    
    protected override void OnAwake()
    {
        InitEvents();
        InitPromotion();
    }

    protected override void OnStart()
    {
        base.OnStart(() => {
            // Added only here, after the start values are set, so that setting them does not call
            // ToggleSFX or ToggleBGM.
            EventDelegate.Add(btnSFX.onChange, OnClick_SFX);
            EventDelegate.Add(btnBGM.onChange, OnClick_BGM);
        });
    }

    void InitEvents()
    {
        EventDelegate.Add(btnClose.onClick, OnClick_Close);
        // The saved value sets both the current state and the starting state of the toggle.
        btnSFX.value = btnSFX.startsActive = (bool)DataContext<GameData>.instance.GetData(BindingDataType.SettingUseSFX).Value;
        btnBGM.value = btnBGM.startsActive = (bool)DataContext<GameData>.instance.GetData(BindingDataType.SettingUseBGM).Value;
        EventDelegate.Add(btnCredits.onClick, OnClick_Credits);
        EventDelegate.Add(btnBanner.onClick, OnClick_Banner);
    }

    void InitPromotion()
    {
        bool success = false;
        
        if (UnityUtil.CanUseInternet() && PromotionControl.hasData)
        {
            List<PromotionInfo> notInstalled = PromotionControl.GetNotInstalled();
            if (!notInstalled.IsNullOrEmpty())
            {
                // Cleared before the request, so no earlier image stays shown.
                texture.mainTexture = null;
                PromotionInfo info = notInstalled[0];
                RequestUtil.Texture(info.imgBanner, texture);
                // The store page is used when there is an app id, and the plain link when there is
                // not.
                appDownloadURL = string.IsNullOrEmpty(info.appId) ? info.appLink : UnityUtil.GetMarketURL(info.appId);
                success = true;
            }
        }

        if (!success)
        {
            appDownloadURL = Constants.PROMOTION_DEFAULT_LINK;
        }
    }

    void OnClick_Close()
    {
        navigationController.PopPanel();
    }

    void OnClick_SFX()
    {
        DataContext<GameData>.instance.ToggleSFX();
    }

    void OnClick_BGM()
    {
        DataContext<GameData>.instance.ToggleBGM();
    }

    void OnClick_Credits()
    {
        // Replaces this panel with the Credits panel.
        navigationController.PopPanel();
        navigationController.PushPanel(PanelType.Credits);
    }

    void OnClick_Banner()
    {
        Application.OpenURL(appDownloadURL);
    }
}
