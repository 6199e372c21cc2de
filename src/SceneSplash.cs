/*
 * Splash scene: refreshes the sound settings on awake and skips the base resume handling while ads
 * are open.
 */
using UnityEngine;

public sealed class SceneSplash : SceneBase {
    protected override void OnAwake() {
        DataContext<GameData>.instance.UpdateSound();
    }

    protected override void ProcApplicationResume() {
        if (Game.isOpenedAds) {
            return;
        }

        base.ProcApplicationResume();
    }
}
