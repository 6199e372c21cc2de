/*
 * Shows a promotion popup whose image is requested from the info passed to Init. Any download
 * button opens the store page, or the plain link when there is no app id. The panel then closes
 * itself.
 */
using UnityEngine;

public sealed class PanelPromotion : PanelBase
{
    [SerializeField]
    UIButton btnClose;
    [SerializeField]
    UIButton[] btnDownload;
    [SerializeField]
    UITexture texture;
    PromotionInfo info;
    
    protected override void OnAwake()
    {
        EventDelegate.Add(btnClose.onClick, OnClick_Close);

        // Every download button shares one handler, so they all act the same.
        for (int i = 0; i < btnDownload.Length; i++)
        {
            EventDelegate.Add(btnDownload[i].onClick, OnClick_Download);
        }
    }

    public void Init(PromotionInfo info)
    {
        this.info = info;
        // The image loads into the texture through RequestUtil.Texture.
        RequestUtil.Texture(info.imgPopup, texture);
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

    void OnClick_Download()
    {
        // Relies on Init having set info. An empty or null app id falls back to the plain link.
        if (string.IsNullOrEmpty(info.appId))
        {
            Application.OpenURL(info.appLink);
        }
        else
        {
            UnityUtil.OpenMarket(info.appId);
        }
        Close();
    }
}
