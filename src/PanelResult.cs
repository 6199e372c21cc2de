/*
 * Builds the end-of-run screen. On creation it hides the in-game character, flushes the run data,
 * reports the best distance and logs the run end. It then picks which reward slots to show and
 * spawns the selected character, kept inactive until the show callback makes it cry. While another
 * panel covers this one, AfterHide stops the model and moves it away. AfterShow restores the
 * model, replays it and reloads the slots. The buttons restart the game, open selection, settings
 * or the leaderboard, and Back returns to the title scene.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class PanelResult : PanelBase
{
    [SerializeField]
    UIButton btnStart;
    [SerializeField]
    UIButton btnSelect;
    [SerializeField]
    UIButton btnSetting;
    [SerializeField]
    UIButton btnRank;
    [SerializeField]
    UIGrid widGrid;
    [SerializeField]
    ResultSlotBase[] slotTier1;
    [SerializeField]
    ResultSlotBase[] slotTier2;
    [SerializeField]
    Transform pivot;
    [SerializeField]
    GameObject[] vfxList;
    List<ResultSlotBase> usedSlots;
    float pivotZ;
    CharacterModel model;
    
    protected override void OnAwake()
    {
        Game.character.Hide();

        // Flushed before the distance reads below, so they see this run's data.
        DataContext<GameData>.instance.FlushInGameData();
        SocialControl.instance.SetScore(Constants.LEADERBOARD_DISTANCE_BEST, DataContext<GameData>.instance.GetDistanceMax());
        AnalyticControl.TrackPlayingEnd(0, DataContext<GameData>.instance.GetDistance(), true);
        
        InitEvents();
        InitSlots();
        InitCharacter();
    }

    protected override void OnStart()
    {
        base.OnStart(() => {
            NGUITools.SetActive(model.gameObject, true);
            model.Play(CharacterAnimationType.Cry);
        });
    }

    void InitEvents()
    {
        EventDelegate.Add(btnStart.onClick, OnClick_Start);
        EventDelegate.Add(btnSelect.onClick, OnClick_Select);
        EventDelegate.Add(btnSetting.onClick, OnClick_Setting);
        EventDelegate.Add(btnRank.onClick, OnClick_Rank);
    }

    void InitSlots()
    {
        for (int i = 0; i < slotTier1.Length; i++)
        {
            slotTier1[i].Hide();
        }

        for (int i = 0; i < slotTier2.Length; i++)
        {
            slotTier2[i].Hide();
        }

        // Becomes true once a usable reward slot is kept; later character slots are then kept even
        // if they cannot be used themselves.
        bool foundReward = false;

        usedSlots = new List<ResultSlotBase>();
        for (int i = 0; i < slotTier1.Length; i++)
        {
            // Order matters: with slots reward, character, foundReward is set at index 0, so the
            // character slot at index 1 is kept. In the reverse order it would be destroyed.
            if (slotTier1[i].CanUse() || (foundReward && slotTier1[i] is ResultSlotCharacter))
            {
                if (slotTier1[i].isReward)
                    foundReward = true;

                usedSlots.Add(slotTier1[i]);
            }
            else
            {
                // The whole parent object of an unused slot is destroyed, removing it from the
                // grid.
                Object.Destroy(slotTier1[i].transform.parent.gameObject);
            }
        }

        // Tier 2 slots are used only when no tier 1 slot was kept.
        if (usedSlots.Count > 0)
        {
            for (int i = 0; i < slotTier2.Length; i++)
            {
                Object.Destroy(slotTier2[i].transform.parent.gameObject);
            }
        }
        else
        {
            for (int i = 0; i < slotTier2.Length; i++)
            {
                if (slotTier2[i].CanUse())
                {
                    usedSlots.Add(slotTier2[i]);
                }
                else
                {
                    Object.Destroy(slotTier2[i].transform.parent.gameObject);
                }
            }

            if (usedSlots.Count > 1)
            {
                // Shuffled, then every entry except index 0 is destroyed and removed. For example,
                // with 3 usable slots, indices 2 and 1 go and one random slot remains.
                usedSlots.Shuffle();

                for (int i = usedSlots.Count - 1; i > 0; i--)
                {
                    Object.Destroy(usedSlots[i].transform.parent.gameObject);
                    usedSlots.RemoveAt(i);
                }
            }
        }

        // Activated before the slots are shown and initialized.
        NGUITools.SetActive(widGrid.gameObject, true);

        for (int i = 0; i < usedSlots.Count; i++)
        {
            usedSlots[i].Show();
            usedSlots[i].Init();
        }
    }

    void InitCharacter()
    {
        // The pivot's own z is recorded so AfterShow can restore it after AfterHide moves it to
        // 100.
        pivotZ = pivot.localPosition.z;

        string prefab = GameData.GetCharacterPrefabName();
        GameObject obj = PrefabUtil.Instantiate(prefab, pivot);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;

        model = obj.GetComponent<CharacterModel>();
        model.Init();
        // Animation is started explicitly, in OnStart and AfterShow.
        model.SetPlayAutomatically(false);
        // The model is shown only in the OnStart callback.
        NGUITools.SetActive(obj, false);
    }

    protected override void AfterShow(bool visible)
    {
        // Deactivating and reactivating the grid makes Unity run its components' disable and
        // enable callbacks again.
        NGUITools.SetActive(widGrid.gameObject, false);
        NGUITools.SetActive(widGrid.gameObject, true);

        for (int i = 0; i < usedSlots.Count; i++)
        {
            usedSlots[i].Reload();
        }

        model.Play(CharacterAnimationType.Cry);
        pivot.SetLocalPositionZ(pivotZ);
    }

    protected override void AfterHide(bool visible)
    {
        if (!vfxList.IsNullOrEmpty())
        {
            foreach (GameObject go in vfxList)
            {
                NGUITools.SetActive(go, false);
            }
        }

        model.Stop();
        // Moves the model's pivot away while another panel covers this one; AfterShow puts back
        // pivotZ.
        pivot.SetLocalPositionZ(100);
    }

    public override void GoBack()
    {
        navigationController.ChangeScene(SceneType.Title);
    }

    void OnClick_Start()
    {
        navigationController.ChangeScene(SceneType.Game);
    }

    void OnClick_Select()
    {
        // Tells PanelSelect where it was opened from, for its purchase tracking.
        PanelSelect.openedFrom = Constants.ANALYTIC_VIEW_RESULT;
        navigationController.PushPanel(PanelType.Select);
    }

    void OnClick_Setting()
    {
        navigationController.PushPanel(PanelType.Setting);
    }

    void OnClick_Rank()
    {
        // The blocker stays on until ShowLeaderboard reports back, whatever the result.
        navigationController.ToggleBlockerPanel(true);

        // The first handler shows the login panel and the second pops it, tracking the login only
        // on success.
        SocialControl.instance.RegistLoginHandle(() => {
            navigationController.PushPanel(PanelType.SocialLogin);
        }, success => {
            navigationController.PopPanel();

            if (success) {
                AnalyticControl.TrackLogin(SocialControl.instance.userId, SocialControl.instance.type);
            }
        });
        
        SocialControl.instance.ShowLeaderboard(success => {
            navigationController.ToggleBlockerPanel(false);
        });
    }
}
