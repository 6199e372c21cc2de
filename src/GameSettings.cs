/*
 * Holds designer-tuned settings as a serialized asset behind read-only properties: ad frequency,
 * death and continue tuning, prices, rewards, visibility and world sizes, per-level playground
 * odds and item odds. Most getters return the stored value. The reward getters draw a new random
 * amount on every read, and GetLevelProb and PickItem turn the probability tables into a level
 * lookup and a weighted draw.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Read as GameSettings.instance throughout; GameData uses it for prices, interstitial thresholds
/// and the build number.
/// </summary>
public sealed class GameSettings : SingletonSO<GameSettings> {

   

    [SerializeField]
    private string _version;
    [SerializeField]
    private int _buildNumber;
    [SerializeField]
    private bool _useNativeRatePopup_iOS_10_3;
    /// <summary>
    /// Gate for GameData.IncrInterstitialCountAndDistance, which returns true once this many runs
    /// and _interstitialDistance of total distance have both been reached.
    /// </summary>
    [SerializeField]
    private int _interstitialCount = 5;
    [SerializeField]
    private int _interstitialDistance = 100;
    /// <summary>
    /// Seconds in the background after which SceneBase sends the player back to the title on
    /// resume.
    /// </summary>
    [SerializeField]
    private float _timeLimitSceneToTitle = 600;
    [SerializeField]
    private float _deathFlowDuration = 1f;
    [SerializeField]
    private float _deathCamShakeDelay;
    [SerializeField]
    private float _deathCamShakeDuration = 0.8f;
    [SerializeField]
    private float _deathCamShakeStrength = 0.3f;
    [SerializeField]
    private int _deathCamShakeVibrato = 40;
    [SerializeField]
    private int _continueMaxCount = 1;
    [SerializeField]
    private int _continueMinDistance = 10;
    [SerializeField]
    private float _continueSpeedScaleDecr = 0.5f;
    /// <summary>
    /// Deducted on each draw by GameData.BuyGatcha, and published to the UI binding at
    /// GameData.Init.
    /// </summary>
    [SerializeField]
    private int _characterPrice = 100;
    [SerializeField]
    private int _continuePrice = 10;
    [SerializeField]
    private int _rewardMoneyAdMin = 20;
    [SerializeField]
    private int _rewardMoneyAdMax = 20;
    [SerializeField]
    private int _rewardMoneyFreeMin = 5;
    [SerializeField]
    private int _rewardMoneyFreeMax = 5;
    [SerializeField]
    private float _tutorialTimeScale = 0.3f;
    [SerializeField]
    private int _visibleForward = 10;
    [SerializeField]
    private int _visibleBack = 9;
    [SerializeField]
    private int _worldLength = 35;
    [SerializeField]
    private int _worldOffset = 6;

    /// <summary>
    /// レベルによるプレイグラウンドの出現率.
    /// </summary>
    [SerializeField]
    private List<LevelProb> _levelProb = new List<LevelProb>() {
        new LevelProb() { prob1 = 100, prob2 = 0, prob3 = 0 },
        new LevelProb() { prob1 = 95, prob2 = 3, prob3 = 2 },
        new LevelProb() { prob1 = 90, prob2 = 6, prob3 = 4 },
        new LevelProb() { prob1 = 80, prob2 = 13, prob3 = 7 },
        new LevelProb() { prob1 = 70, prob2 = 20, prob3 = 10 },
        new LevelProb() { prob1 = 60, prob2 = 27, prob3 = 13 },
        new LevelProb() { prob1 = 40, prob2 = 42, prob3 = 18 },
        new LevelProb() { prob1 = 20, prob2 = 57, prob3 = 23 },
        new LevelProb() { prob1 = 18, prob2 = 42, prob3 = 40 },
        new LevelProb() { prob1 = 13, prob2 = 27, prob3 = 60 },
        new LevelProb() { prob1 = 10, prob2 = 20, prob3 = 70 },
        new LevelProb() { prob1 = 7, prob2 = 13, prob3 = 80 },
        new LevelProb() { prob1 = 4, prob2 = 6, prob3 = 90 },
        new LevelProb() { prob1 = 2, prob2 = 3, prob3 = 95 },
        new LevelProb() { prob1 = 0, prob2 = 0, prob3 = 100 }
    };

    [SerializeField]
    private int _itemDistance = 50;
    /// <summary>
    /// Weights out of 100 for items 1 to 3; PickItem reads only the first two, and item 3 takes
    /// whatever remains.
    /// </summary>
    [SerializeField]
    private List<int> _itemProb = new List<int>() { 60, 30, 10 };

    public string version {
        get { return _version; }
    }

    public int buildNumber {
        get { return _buildNumber; }
    }

    public bool useNativeRatePopup_iOS_10_3 {
        get { return _useNativeRatePopup_iOS_10_3; }
    }

    public int interstitialCount {
        get { return _interstitialCount; }
    }

    public int interstitialDistance {
        get { return _interstitialDistance; }
    }

    public float timeLimitSceneToTitle {
        get { return _timeLimitSceneToTitle; }
    }

    public float deathFlowDuration {
        get { return _deathFlowDuration; }
    }
    public float deathCamShakeDelay {
        get { return _deathCamShakeDelay; }
    }
    public float deathCamShakeDuration {
        get { return _deathCamShakeDuration; }
    }
    public float deathCamShakeStrength {
        get { return _deathCamShakeStrength; }
    }
    public int deathCamShakeVibrato {
        get { return _deathCamShakeVibrato; }
    }
    public int continueMaxCount {
        get { return _continueMaxCount; }
    }

    public int continueMinDistance {
        get { return _continueMinDistance; }
    }
    public float continueSpeedScaleDecr {
        get { return _continueSpeedScaleDecr; }
    }

    public int characterPrice {
        get { return _characterPrice; }
    }
    public int continuePrice {
        get { return _continuePrice; }
    }
    /// <summary>
    /// Evaluated on every read, so each read may give a new amount; read it once if the same value
    /// must be both shown and paid.
    /// </summary>
    public int rewardMoneyAd {
        get { return MathUtil.RandomRange(_rewardMoneyAdMin, _rewardMoneyAdMax); }
    }
    public int rewardMoneyFree {
        get { return MathUtil.RandomRange(_rewardMoneyFreeMin, _rewardMoneyFreeMax); }
    }

    public float tutorialTimeScale {
        get { return _tutorialTimeScale; }
    }

    public int visibleForward {
        get { return _visibleForward; }
    }

    public int visibleBack {
        get { return _visibleBack; }
    }

    public int worldLength {
        get { return _worldLength; }
    }

    public int worldOffset {
        get { return _worldOffset; }
    }
    /// <summary>
    /// One row of playground odds; in each default row the three values add up to 100.
    /// </summary>
    [System.Serializable]
    public class LevelProb {
        public int prob1;
        public int prob2;
        public int prob3;
    }

    /// <summary>
    /// Level 1 reads the first row, and levels past the end reuse the last row, so with the 15
    /// default rows level 20 gets 0/0/100. Level must be at least 1, since level 0 gives index -1.
    /// </summary>
    public LevelProb GetLevelProb(int level) {
        int index = level - 1;
        if (index >= _levelProb.Count) {
            return _levelProb[_levelProb.Count - 1];
        }

        return _levelProb[index];
    }

    public int itemDistance {
        get { return _itemDistance; }
    }

    /// <summary>
    /// Draws 0 to 99 and walks the cumulative weights: with 60/30/10, a draw of 75 is past 60 and
    /// leaves 15, which is under 30, so item 2; a draw of 90 or more gives item 3.
    /// </summary>
    public int PickItem() {
        int value = UnityEngine.Random.Range(0, 100);
        if (value < _itemProb[0]) {
            return 1;
        }
        value -= _itemProb[0];
        if (value < _itemProb[1]) {
            return 2;
        }
        value -= _itemProb[1];
        return 3;
    }
}
