/*
 * Base for scene root objects. On Awake it requires a navigation controller, applies global Unity
 * settings, adds a back-button handler pointing at itself, tells the controller the scene changed
 * and then calls the OnAwake hook. Back presses close the top panel, move to the scene's back
 * scene, or quit. Pause and resume pause the audio, and a resume after too long in the background
 * returns to the title.
 */
using UnityEngine;
using EventBusSystem;

public class SceneBase : MonoBehaviour, IBackButtonTarget {

    [SerializeField]
    protected UINavigationController navigationController;

    protected float pausedAt;

    private void Awake() {
        // Runs first, so a missing controller throws before any other setup touches it.
        AssertUINavigationController();

        G.InitUnitySetting();

        gameObject.AddComponent<BackButtonController>().Init(this);

        navigationController.OnChangeScene();

        OnAwake();
    }

    private void Start() {
        OnStart();
    }

    protected virtual void OnAwake() {}

    protected virtual void OnStart() {}

    /// <summary>
    /// Clears all event bus subscribers when the scene goes away; an override that skips base
    /// leaves them in place.
    /// </summary>
    protected virtual void OnDestroy() {
        EventBus.Clear();
    }

    public virtual bool CanGoBack() {
        return true;
    }

    public virtual void GoBack() {
        if (navigationController.hasOpenedPanel) {
            // While a panel is open, back goes only to that panel and does nothing if the panel
            // refuses.
            if (navigationController.topPanel.CanGoBack()) {
                navigationController.topPanel.GoBack();
            }
        }
        // モーダルパネル無し
        else {
            Debug.Log(navigationController.scene);
            if (navigationController.scene.canGoBack) {
                navigationController.ChangeScene(navigationController.scene.backScene, false);
            }
            // Backシーンが無い場合、切る
            else {
                Application.Quit();
            }
        }
    }

    private void OnApplicationPause(bool paused) {
        if (paused) {
            // Pausing records the real-time stamp that ProcApplicationResume compares against.
            G.isPaused = true;
            pausedAt = Time.realtimeSinceStartup;
        }

        // Do nothing at game launching.
        if (!G.isPaused && !paused && G.isFirstLoaded) {
            // The first unpause callback after launch, with no pause before it, only clears
            // isFirstLoaded, so no resume handling runs.
            G.isFirstLoaded = false;
            return;
        }

        if (!paused) {
            G.isPaused = false;
        }

        OnProc_ApplicationPause(paused);
    }

    protected void OnProc_ApplicationPause(bool paused) {
        if (paused) {
            ProcApplicationPause();
        }
        else {
            ProcApplicationResume();
        }
    }

    protected virtual void ProcApplicationPause() {
        AudioToolkitUtil.Pause();
    }

    protected virtual void ProcApplicationResume() {
        AudioToolkitUtil.Resume();
        // Only a stamp in the past counts: paused at 100 s with a 600 s limit, a resume at 750 s
        // returns to the title and one at 650 s does not.
        float now = Time.realtimeSinceStartup;
        // 制限時間超えた場合は、タイトルへ戻る
        if (pausedAt > 0 && pausedAt < now && pausedAt + GameSettings.instance.timeLimitSceneToTitle < now) {
            navigationController.ChangeScene(SceneType.Title, false);
        }
    }

    private void AssertUINavigationController() {
        if (navigationController == null) {
            throw new System.Exception("No UINavigationController found.");
        }
    }
}
