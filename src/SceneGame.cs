/*
 * Drives one play session of the game scene. On awake it resets the in-game data, subscribes to
 * in-game events and picks tutorial or normal mode. On start it waits a frame, builds the track,
 * and plays the door intro before a ready countdown starts the run. Bus events route through
 * OnInGameEvent, which chooses between continue and result panels, resume countdowns and tutorial
 * slow motion. Every direct change of Time.timeScale first stops the tutorial tween, and both
 * counter methods destroy any previous counter, so only one counter exists at a time.
 */
using DG.Tweening;
using EventBusSystem;
using System.Collections;
using UnityEngine;

public sealed class SceneGame : SceneBase {
    [SerializeField]
    private BackgroundControl background;
    private InGameSFX inGameSFX;
    private CounterAnimControl counterAnim;
    private Tweener tutorialTimeTween;
    /// <summary>
    /// Counts the continues granted in this session; CanContinue compares it with continueMaxCount.
    /// </summary>
    private int continueCount = 0;
    /// <summary>
    /// Becomes true only when the ready countdown finishes. It decides whether a pause dispatches
    /// GamePause and whether a resume shows the resume counter or the ready counter again.
    /// </summary>
    private bool isStarted = false;

    public override void GoBack() {
        // With no panel open, back goes to the in-game panel instead of leaving the scene.
        if (!navigationController.hasOpenedPanel) {
            navigationController.topPanel.GoBack();
        } else {
            base.GoBack();
        }
    }

    protected override void OnAwake() {
        DataContext<GameData>.instance.UpdateSound();
        DataContext<GameData>.instance.ResetInGameData();
        if (DataContext<GameData>.instance.IsRandomCharacter()) {
            DataContext<GameData>.instance.ResetRandomCharacterId();
        }

        inGameSFX = GetComponent<InGameSFX>();
        EventBus.Subscribe<InGameEventType>(OnInGameEvent);

        AdsControl.RequestVideo(Constants.AD_UNIT_VIDEO1, null, true);
        PanelResultBefore.continuedByAd = false;
        Game.mode = DataContext<GameData>.instance.UseTutorialBlock() ? GamePlayMode.Tutorial : GamePlayMode.Game;
        Game.isStartedTutorial = false;

        AnalyticControl.TrackPlayingStart(0);
    }

    protected override void OnStart() {
        StartCountdownWithDoor();
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        // These shared references are cleared with the scene so they no longer point at the
        // destroyed track and character.
        Game.track = null;
        Game.character = null;
    }

    protected override void ProcApplicationPause() {
        AudioToolkitUtil.Pause();
        // A running countdown is removed on pause, and resume shows a fresh one from the
        // beginning.
        DestroyReadyCounter();
        if (isStarted) {
            EventBus.Dispatch(InGameEventType.GamePause);
        }
    }

    protected override void ProcApplicationResume() {
        if (Game.isOpenedAds) {
            return;
        }

        AudioToolkitUtil.Resume();

        var t = Time.realtimeSinceStartup;
        // Goes to Title only when pausedAt was recorded, lies before now, and the pause lasted
        // longer than timeLimitSceneToTitle; e.g. limit 300, paused at 100, resumed at 450:
        // 100+300 < 450, so the scene changes.
        if ((pausedAt > 0) && (pausedAt < t) && (pausedAt + SingletonSO<GameSettings>.instance.timeLimitSceneToTitle < t)) {
            navigationController.ChangeScene(SceneType.Title, false);
        } else if (navigationController.topPanel is PanelInGame) {
            if (isStarted) {
                ShowResumeCounter();
            } else {
                ShowReadyCounter();
            }
        }
    }

    private void OnInGameEvent(InGameEventType e) {
        switch (e) {
            case InGameEventType.GameResumeCounter:             {
                ShowResumeCounter();
            }
            break;

            case InGameEventType.GameOver:                      {
                // Restores normal speed before any panel opens, even if the game ended during
                // tutorial slow motion.
                SetTutorialTime(1.0f);
                if (CanContinue()) {
                    // The count rises before the panel is pushed, so a continueMaxCount of 2
                    // allows exactly two continue panels.
                    continueCount++;
                    navigationController.PushPanel(PanelType.GameContinue);
                } else {
                    navigationController.PushPanel(PanelType.GameResultBefore);
                }
            }
            break;

            case InGameEventType.GameContinue:          {
                DOTweenUtil.DelayedCall(1.0f, () => {
                    ShowResumeCounter();
                });
            }
            break;

            case InGameEventType.TutorialOpen:                  {
                StartTutorialTimeTweener(SingletonSO<GameSettings>.instance.tutorialTimeScale, 0.2f);
                Game.isStartedTutorial = true;
            }
            break;

            case InGameEventType.TutorialClose:                 {
                StartTutorialTimeTweener(1.0f, 0.4f);
                Game.isStartedTutorial = false;
            }
            break;

            // Restores speed, feeds a TouchAction as if the player touched, then dispatches
            // TutorialClose; if this handler receives it, that case restarts the same 1.0 tween
            // and clears Game.isStartedTutorial.
            case InGameEventType.TutorialAction:                {
                StartTutorialTimeTweener(1.0f, 0.4f);
                EventBus.Dispatch(InGameEventType.TouchAction);
                EventBus.Dispatch(InGameEventType.TutorialClose);
            }
            break;
        }
    }

    /// <summary>
    /// Both limits must pass; e.g. max 1 and min distance 100: a first game over at distance 150
    /// allows a continue, and a second one does not.
    /// </summary>
    private bool CanContinue() {
        if (continueCount >= SingletonSO<GameSettings>.instance.continueMaxCount) {
            return false;
        }

        int nowDistance = DataContext<GameData>.instance.GetDistance();
        if (nowDistance < SingletonSO<GameSettings>.instance.continueMinDistance) {
            return false;
        }

        return true;
    }

    private void StartTutorialTimeTweener(float timeScale, float duration) {
        StopTutorialTimeTweener();
        tutorialTimeTween = DOTweenUtil.DOTimeScale(timeScale, duration);
    }

    private void StopTutorialTimeTweener() {
        if (tutorialTimeTween != null) {
            // Only a playing tween is killed; a finished or paused one is simply dropped by
            // clearing the field.
            if (tutorialTimeTween.IsPlaying()) {
                tutorialTimeTween.Pause();
                tutorialTimeTween.Kill();
            }
        }
        tutorialTimeTween = null;
    }

    private void SetTutorialTime(float timeScale) {
        // Stops the tween first; otherwise a running tween would keep changing Time.timeScale
        // after this assignment.
        StopTutorialTimeTweener();
        Time.timeScale = timeScale;
    }

    private void StartCountdownWithDoor() {
        StartCoroutine(DoStartCountdownWithDoor());
    }

    private IEnumerator DoStartCountdownWithDoor() {

        yield return CoroutineUtil.waitForEndOfFrame;

        // TrackBuilder calls OnReadyTrack with the sign door once the track is ready.
        Game.track = new GameObject("_Track").AddComponent<TrackBuilder>();
        Game.track.Init(background, OnReadyTrack);
    }

    private void OnReadyTrack(SignDoor door) {
        // The door stays hidden until scene initialization finishes. Then the character is created
        // at the door pivot and the door is shown again for its intro.
        door.gameObject.SetActive(false);
        navigationController.OnInitializedScene(() => {
            Game.character = CreateCharacter(door.characterPivot);
            var info = inGameSFX.GetInfo(InGameEffectType.SignPress);
            var soundId = GameData.GetCharacterSignAudioId(DataContext<GameData>.instance.GetSelectedCharacter());
            // The sign-press sound is switched to the selected character's clip only when that
            // clip exists in the category; otherwise the default stays.
            if (AudioToolkitUtil.HasAudio(info.categoryName, soundId)) {
                info.itemId = soundId;
                inGameSFX.UpdateInfo(InGameEffectType.SignPress, info);
            }

            EventBus.Dispatch(InGameEffectType.DoorStart);
            door.gameObject.SetActive(true);
            // The ready countdown begins only after the door intro ends.
            door.ShowIn(Game.character, () => {
                Game.character.OnEndShowIn();
                ShowReadyCounter();
            });
        });
    }

    /// <summary>
    /// Also runs with no counter present: it always stops the counter sound, and it destroys the
    /// counter object only when one is set.
    /// </summary>
    private void DestroyReadyCounter() {
        inGameSFX.Stop(InGameEffectType.Counter, 0f);
        if (counterAnim != null) {
            counterAnim.Stop();
            NGUITools.Destroy(counterAnim.gameObject);
        }
        counterAnim = null;
    }

    private void ShowReadyCounter() {
        DestroyReadyCounter();
        SetTutorialTime(1.0f);

        EventBus.Dispatch(InGameEffectType.Counter);

        var countObject = NGUITools.AddChild(navigationController.uiRoot.gameObject, PrefabUtil.Load<GameObject>("UI/StartCounterPanel"));
        var panel = navigationController.GetPanel(PanelType.Static, true);
        // Takes the static panel's depth so the counter draws on that layer.
        countObject.GetComponent<UIPanel>().depth = panel.panelDepth;
        counterAnim = countObject.GetComponent<CounterAnimControl>();
        // On completion it reapplies tutorial slow motion if a tutorial was open, marks the game
        // started, starts the character running and dispatches GameStart.
        counterAnim.Play(() => {
            DestroyReadyCounter();
            if (Game.isStartedTutorial) {
                SetTutorialTime(SingletonSO<GameSettings>.instance.tutorialTimeScale);
            }
            isStarted = true;
            Game.character.OnStartRun();
            EventBus.Dispatch(InGameEventType.GameStart);
        });
    }

    private void ShowResumeCounter() {
        DestroyReadyCounter();
        SetTutorialTime(1.0f);

        EventBus.Dispatch(InGameEffectType.Counter);

        var countObject = NGUITools.AddChild(navigationController.uiRoot.gameObject, PrefabUtil.Load<GameObject>("UI/StartCounterPanel"));
        var panel = navigationController.GetPanel(PanelType.Static, true);
        countObject.GetComponent<UIPanel>().depth = panel.panelDepth;
        counterAnim = countObject.GetComponent<CounterAnimControl>();
        // Unlike the ready counter, completion only dispatches GameResume; it neither touches
        // isStarted nor starts the run.
        counterAnim.Play(() => {
            DestroyReadyCounter();
            if (Game.isStartedTutorial) {
                SetTutorialTime(SingletonSO<GameSettings>.instance.tutorialTimeScale);
            }
            EventBus.Dispatch(InGameEventType.GameResume);
        });
    }

    private CharacterControl CreateCharacter(Vector3 pos) {
        GameObject character = PrefabUtil.Instantiate("InGame/_Character", null);
        character.transform.localScale = Vector3.one;
        // pos is applied as the local position, with unit scale and no rotation.
        character.transform.localPosition = pos;
        character.transform.localRotation = Quaternion.identity;
        return character.GetComponent<CharacterControl>();
    }

}
