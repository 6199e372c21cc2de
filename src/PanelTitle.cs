/*
 * Title screen: wires four buttons, then on start registers the social login handlers, runs the
 * social check and follows it with a promotion check. Both login flows push the SocialLogin panel
 * when asked, pop it on the result and track a successful login. The blocker panel covers the
 * promotion and leaderboard requests and is hidden in their callbacks. Start either opens the
 * tutorial or goes straight to the game scene.
 */
using System.Collections.Generic;
using UnityEngine;



public sealed class PanelTitle : PanelBase
{
    [SerializeField]
    private UIButton btnStart;

    [SerializeField]
    private UIButton btnSelect;

    [SerializeField]
    private UIButton btnSetting;

    [SerializeField]
    private UIButton btnRank;



    public PanelTitle()
    {

    }

    protected override void OnAwake()
    {
        EventDelegate.Add(btnStart.onClick, OnClick_Start);
        EventDelegate.Add(btnSelect.onClick, OnClick_Select);
        EventDelegate.Add(btnSetting.onClick, OnClick_Setting);
        EventDelegate.Add(btnRank.onClick, OnClick_Rank);
    }

    protected override void OnStart()
    {
        // Marks the second start once the first clear exists, and only while the flag is not yet
        // set, so it is written once.
        if(DataContext<GameData>.instance.IsFirstClear() && !DataContext<GameData>.instance.IsSecondStart())
        {
            DataContext<GameData>.instance.SetSecondStartFlag();
        }

        SingletonMB<SocialControl>.instance.RegistLoginHandle(
        () =>
        {
            navigationController.PushPanel(PanelType.SocialLogin);
        },
        (bool success)=>
        {
            navigationController.PopPanel();

            if(success)
            {
                AnalyticControl.TrackLogin(SingletonMB<SocialControl>.instance.userId, SingletonMB<SocialControl>.instance.type);
            }
        });

        SingletonMB<SocialControl>.instance.Check(
        (bool success)=>
        {
            navigationController.ToggleBlockerPanel(false);

            CheckPromotion();
        });
    }



    private void CheckPromotion()
    {
        // Shown for the promotion fetch and hidden in its callback whatever the result.
        navigationController.ToggleBlockerPanel(true);
        PromotionControl.CheckData(G.GetPromotionURL(),
        (bool success) =>
        {
            navigationController.ToggleBlockerPanel(false);
            if(success && PromotionControl.hasData)
            {
                OpenPromotion();
            }
        });
        
    }

    private void OpenPromotion()
    {
        List<PromotionInfo>  infoList = PromotionControl.GetNotInstalled();
        if(!infoList.IsNullOrEmpty())
        {
            // The key joins the day and the app id, so the same promotion pops up at most once a
            // day; only the first not-installed entry is used.
            string key = TimeUtil.GetYYYYMMDD() + "-" + infoList[0].appId;
            if(EncryptedPlayerPrefs.GetString("_PROMOTION_ACCESSED_POPUP", string.Empty) != key)
            {
                EncryptedPlayerPrefs.SetString("_PROMOTION_ACCESSED_POPUP", key);

                navigationController.PushPanel(PanelType.Promotion);
                (navigationController.topPanel as PanelPromotion).Init(infoList[0]);
            }
        }
    }



    private void MoveToGame()
    {
        if(DataContext<GameData>.instance.UseTutorialPanel())
        {
            DataContext<GameData>.instance.SetTutorialFlag(1);
            // State 0 shows the paged tutorial first; its Play starts the game.
            navigationController.PushPanel(PanelType.Tutorial);
            return;
        }

        navigationController.ChangeScene(SceneType.Game, false);
    }



    private void OnClick_Start()
    {
        MoveToGame();
    }

    private void OnClick_Select()
    {
        // Records where Select was opened from, for analytics.
        PanelSelect.openedFrom = Constants.ANALYTIC_VIEW_TITLE;
        navigationController.PushPanel(PanelType.Select);
    }

    private void OnClick_Setting()
    {
        navigationController.PushPanel(PanelType.Setting);
    }

    private void OnClick_Rank()
    {
        navigationController.ToggleBlockerPanel(true);

        // Handlers are registered again before the leaderboard call, with the same login flow as
        // OnStart.
        SingletonMB<SocialControl>.instance.RegistLoginHandle(
        () =>
        {
            navigationController.PushPanel(PanelType.SocialLogin);
        },
        (bool success)=>
        {
            navigationController.PopPanel();

            if(success)
            {
                AnalyticControl.TrackLogin(SingletonMB<SocialControl>.instance.userId, SingletonMB<SocialControl>.instance.type);
            }
        });

        SingletonMB<SocialControl>.instance.ShowLeaderboard(
        (bool success)=>
        {
            navigationController.ToggleBlockerPanel(false);
        });
    }
}
