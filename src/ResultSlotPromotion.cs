/*
 * Result slot promoting another app, offered whenever online. If promotion data is loaded, Init
 * takes the first not-installed entry and loads its thumbnail into both button textures. A click
 * opens that entry's store page, or its direct link when it has no app id. With no entry chosen it
 * opens the default link.
 */
using UnityEngine;

public sealed class ResultSlotPromotion : ResultSlotBase
{
    [SerializeField] private UIButton btnOpen;
    [SerializeField] private UITexture textureNormal;
    [SerializeField] private UITexture texturePressed;

    private PromotionInfo info;

    public override bool CanUse()
    {
        return UnityUtil.CanUseInternet();
    }

    public override void Init()
    {
        if (UnityUtil.CanUseInternet() && PromotionControl.hasData)
        {
            var list = PromotionControl.GetNotInstalled();
            if (!list.IsNullOrEmpty())
            {
                textureNormal.mainTexture = null;
                texturePressed.mainTexture = null;

                info = list[0];
                RequestUtil.Texture(info.imgThumb, textureNormal);
                RequestUtil.Texture(info.imgThumb, texturePressed);
            }
        }

        EventDelegate.Add(btnOpen.onClick, OnClickOpen);
        Reload();
    }

    public override void Reload()
    {
        // Only connectivity decides the button state, so it can be clicked again after a click
        // disabled it and Reload runs.
        if (!UnityUtil.CanUseInternet())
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

        string url = Constants.PROMOTION_DEFAULT_LINK;
        if (info != null)
        {
            if (PromotionControl.IsInstalled(info))
            {
                url = string.IsNullOrEmpty(info.appId) ? info.appLink : UnityUtil.GetMarketURL(info.appId);
            }
            else
            {
                url = string.IsNullOrEmpty(info.appId) ? info.appLink : UnityUtil.GetMarketURL(info.appId);
            }
        }

        Application.OpenURL(url);
    }
}
