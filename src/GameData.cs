/*
 * Holds the player's persistent save state (money, best distance, owned character ids, selection,
 * tutorial and progress flags, sound toggles) and mirrors displayed values into the binding data
 * table through SetData. Init loads the stored values, derives per-category model id lists from
 * the character ids, and resets everything if a stored check value does not match money and
 * characters. During a run, earnings and distance build up in separate in-game counters that
 * FlushInGameData later commits to the stored values. It also parses track definitions from cached
 * text files into a table keyed by level.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reached through DataContext&lt;GameData&gt;.instance, also by the static helpers below; Init
/// registers every binding key that the later SetData calls in this class update.
/// </summary>
public sealed class GameData : DataContext<GameData> {

    #region Private Properties
    private const string PF_KEY_MONEY = "_MONEY";
    private const string PF_KEY_DISTANCE_MAX = "_DISTANCE_MAX";
    private const string PF_KEY_CHARACTERS = "_CHARACTERS";
    private const string PF_KEY_SELECTED_CHARACTER = "_SELECTED_CHARACTER";
    private const string PF_KEY_DISTANCE = "_DISTANCE";
   
    private const string PF_KEY_USE_SFX = "_USE_SFX";
    private const string PF_KEY_USE_BGM = "_USE_BGM";
    private const string PF_KEY_BUILD = "_BUILD";
    private const string PF_KEY_TUTORIAL = "_TUTORIAL";
    private const string PF_KEY_FIRST_CLEAR = "_FIRST_CLEAR";
    private const string PF_KEY_SECOND_START = "_SECOND_START";
    private const string PF_KEY_WAIT_INTERSTITIAL_COUNT = "_WAIT_INTERSTITIAL_COUNT";
    private const string PF_KEY_WAIT_INTERSTITIAL_DIST = "_WAIT_INTERSTITIAL_DIST";
    private const string PF_KEY_SECRET = "_EPPM";
    /// <summary>
    /// Character ids encode category and model: below 20000 is a cubie, above 20000 is a cupet, and
    /// id % 10000 is the model, so 10016 is cubie model 16.
    /// </summary>
    private const int DEFAULT_CHARACTER_ID = 10016;
    /// <summary>
    /// Id 0 marks the random option; GetCharacterId maps model 0 to it, and the prefab lookups send
    /// it to the random-character UI prefab.
    /// </summary>
    private const int RANDOM_CHARACTER_ID = 0;
    private SafeInt money;
    private SafeInt distanceMax;
    private List<int> characters;
    /// <summary>
    /// Model ids, not full ids, of owned characters per category, kept in step with characters by
    /// Init and AddCharacter; BuyGatcha subtracts them from the full catalogues.
    /// </summary>
    private List<int> cubies;
    private List<int> cupets;
    private SafeInt selectedCharacter;
    private SafeInt randomCharacter;
    /// <summary>
    /// Values shown during a run: inGameMoney starts at the stored balance and grows with pickups,
    /// and inGameDistanceMax tracks the best including the current run, until the flush methods
    /// commit them.
    /// </summary>
    private SafeInt inGameMoney;
    private SafeInt inGameDistance;
    private SafeInt inGameDistanceMax;
    private SafeBool useSFX;
    private SafeBool useBGM;
    /// <summary>
    /// Sum of all owned character ids, recomputed whenever characters changes; one of the two
    /// inputs to MakeSecret.
    /// </summary>
    private int characterSecret;
    #endregion

    public GameData() {}

    protected override void Init() {
        
        money = new SafeInt(0, PF_KEY_MONEY, SafeData.SyncMode.Normal);
        distanceMax = new SafeInt(0, PF_KEY_DISTANCE_MAX, SafeData.SyncMode.Normal);

        characters = EncryptedPlayerPrefs.GetIntArray(PF_KEY_CHARACTERS, DEFAULT_CHARACTER_ID, 1).ToList();
        characterSecret = characters.Sum();

        cubies = characters.Where(c => IsCubie(c)).Select(c => GetModelId(c)).ToList();
        cupets = characters.Where(c => IsCupet(c)).Select(c => GetModelId(c)).ToList();

        selectedCharacter = new SafeInt(DEFAULT_CHARACTER_ID, PF_KEY_SELECTED_CHARACTER, SafeData.SyncMode.Normal);
        // Not persisted; ResetRandomCharacterId refills it, and GetSelectedCharacter returns it
        // while the random option is selected.
        randomCharacter = new SafeInt(DEFAULT_CHARACTER_ID);

       

        inGameMoney = new SafeInt(money.Get());
        inGameDistance = new SafeInt(0);
        inGameDistanceMax = new SafeInt(distanceMax.Get());

        useSFX = new SafeBool(true, PF_KEY_USE_SFX, SafeData.SyncMode.Normal);
        useBGM = new SafeBool(true, PF_KEY_USE_BGM, SafeData.SyncMode.Normal);

        // SET DATA
        data.Add(BindingDataType.GameMoney, new PropertyData<int>(money.Get()));
        data.Add(BindingDataType.CharacterPrice, new PropertyData<int>(GameSettings.instance.characterPrice));
        data.Add(BindingDataType.ContinuePrice, new PropertyData<int>(GameSettings.instance.continuePrice));
        data.Add(BindingDataType.GameMoneyNow, new PropertyData<int>(inGameMoney.Get()));
        data.Add(BindingDataType.DistanceNow, new PropertyData<int>(0));
        data.Add(BindingDataType.DistanceMax, new PropertyData<int>(distanceMax.Get()));
        data.Add(BindingDataType.SettingUseSFX, new PropertyData<bool>(useSFX.Get()));
        data.Add(BindingDataType.SettingUseBGM, new PropertyData<bool>(useBGM.Get()));

        // Pushes the stored toggles to the audio helper at load; UpdateSound repeats this whenever
        // a toggle changes.
        AudioToolkitUtil.useSFX = useSFX.Get();
        AudioToolkitUtil.useBGM = useBGM.Get();

        // 虚偽申告チェック
        string value = EncryptedPlayerPrefs.GetString(PF_KEY_SECRET, string.Empty);
        bool abused = false;

        // A stored check value must equal MakeSecret for the current money and characters; any
        // mismatch counts as tampering.
        if (!string.IsNullOrEmpty(value) && value != MakeSecret()) {
            abused = true;
        }

        // With no check value stored yet, only a fresh state passes: money 0 and a single owned
        // character.
        if (string.IsNullOrEmpty(value)) {
            if (money.Get() > 0 || characters.Count > 1) {
                // 早くも改竄
                abused = true;
            }
        }

        // 不正をリセットする
        if (abused) {
            // Tampering wipes money, best distance, owned characters and selection back to the
            // defaults, then writes a fresh check value so the next load passes.
            Debug.LogError("== ABUSING ==");
            SetData(BindingDataType.GameMoney, money.Reset(0));
            SetData(BindingDataType.DistanceMax, distanceMax.Reset(0));
            characters = new List<int>();
            characters.Add(DEFAULT_CHARACTER_ID);
            characterSecret = characters.Sum();
            EncryptedPlayerPrefs.SetIntArray(PF_KEY_CHARACTERS, characters.ToArray());
            cubies = new List<int>();
            cubies.Add(GetModelId(DEFAULT_CHARACTER_ID));
            cupets = new List<int>();
            selectedCharacter.Reset(DEFAULT_CHARACTER_ID);
            EncryptedPlayerPrefs.SetString(PF_KEY_SECRET, MakeSecret());
        }
    }

    /// <summary>
    /// Check value is the character id sum minus the balance, as text; for example ids {10016} with
    /// money 50 give "9966". Every change to money or characters must rewrite it, as IncrMoney and
    /// AddCharacter do.
    /// </summary>
    private string MakeSecret() {
        return string.Format("{0}", characterSecret - money.Get());
    }

    public static bool IsCubie(int id) {
        return id < 20000;
    }

    /// <summary>
    /// An id of exactly 20000 passes neither test, though GetCharacterCategory reports it as Cupet.
    /// </summary>
    public static bool IsCupet(int id) {
        return id > 20000;
    }

    public static int GetModelId(int id) {
        return id % 10000;
    }

    public static CharacterCategory GetCharacterCategory(int id) {
        return IsCubie(id) ? CharacterCategory.Cubie : CharacterCategory.Cupet;
    }

    /// <summary>
    /// Rebuilds a full id from model and category: model 16 as Cupet gives 20016, and model 0 gives
    /// the random id whatever the category.
    /// </summary>
    public static int GetCharacterId(int modelId, CharacterCategory cate) {
        if (modelId == 0) {
            return RANDOM_CHARACTER_ID;
        }
        return modelId + (cate == CharacterCategory.Cubie ? 10000 : 20000);
    }

    public static string GetCharacterPrefabName(int id) {
        if (id == RANDOM_CHARACTER_ID) {
            return "UI/RandomCharacter";
        }
        // The model id is zero-padded to three digits, so 10016 maps to "Cubie/P_Cubie_016".
        return string.Format(IsCubie(id) ? "Cubie/P_Cubie_{0:000}" : "Cupet/P_Cupet_{0:000}", GetModelId(id));
    }

    public static string GetCharacterPrefabName() {
        return GetCharacterPrefabName(DataContext<GameData>.instance.GetSelectedCharacter());
    }

    public static string GetCharacterPrefabName(int modelId, CharacterCategory cate) {
        if (modelId == 0) {
            return "UI/RandomCharacter";
        }
        return string.Format(cate == CharacterCategory.Cubie ? "Cubie/P_Cubie_{0:000}" : "Cupet/P_Cupet_{0:000}", modelId);
    }

    public static string GetCharacterSignAudioId(int id) {
        return string.Format(IsCubie(id) ? "SFX_Sign_Cubie_{0:000}" : "SFX_Sign_Cupet_{0:000}", GetModelId(id));
    }

    public static string GetCharacterSignAudioId() {
        return GetCharacterSignAudioId(DataContext<GameData>.instance.GetSelectedCharacter());
    }

    public List<int> GetCubies() {
        return cubies;
    }

    public List<int> GetCupets() {
        return cupets;
    }

    public int GetSelectedCharacter() {
        // While the random option is selected, callers get the last id drawn by
        // ResetRandomCharacterId, not 0.
        return IsRandomCharacter() ? randomCharacter.Get() : selectedCharacter.Get();
    }

    public int SetSelectedCharacter(int id) {
      
        return selectedCharacter.Reset(id);
    }

    public bool IsRandomCharacter() {
        return selectedCharacter.Get() == RANDOM_CHARACTER_ID;
    }

    public void ResetRandomCharacterId() {
        // Draws from all owned full ids with Choice, so either category can come up.
        randomCharacter.Reset(characters.Choice());
    }

    public int BuyGatcha() {
        // Catalogue model ids not owned yet, converted back to full ids so the pick can be passed
        // straight to AddCharacter.
        List<int> cubiePool = Constants.CUBIES.Keys.Except(GetCubies()).Select(id => GetCharacterId(id, CharacterCategory.Cubie)).ToList();
        List<int> cupetPool = Constants.CUPETS.Keys.Except(GetCupets()).Select(id => GetCharacterId(id, CharacterCategory.Cupet)).ToList();
        List<int> pool = cubiePool.Concat(cupetPool).ToList();

        // Returns -1 when nothing is left to buy or the price cannot be paid; money is taken only
        // after a character was picked.
        int result = pool.IsNullOrEmpty() ? -1 : pool.Choice();
        if (result > -1) {
            if (IncrMoney(-GameSettings.instance.characterPrice)) {
                AddCharacter(result);
            }
            else {
                result = -1;
            }
        }

        return result;
    }

    public void AddCharacter(int id) {
        int modelId = GetModelId(id);
        if (IsCubie(id)) {
            cubies.Add(modelId);
        }
        else {
            cupets.Add(modelId);
        }

        // Order matters: the per-category list, then the full list and its sum, then the stored
        // array and check value, so the check value matches the new sum.
        characters.Add(id);
        characterSecret = characters.Sum();
        EncryptedPlayerPrefs.SetIntArray(PF_KEY_CHARACTERS, characters.ToArray());
        EncryptedPlayerPrefs.SetString(PF_KEY_SECRET, MakeSecret());
    }

    /// <summary>
    /// Tutorial state is one stored int: 0 (also the default) selects the panel step, 1 selects the
    /// block step, and any other value selects neither.
    /// </summary>
    public bool UseTutorialPanel() {
        return EncryptedPlayerPrefs.GetInt(PF_KEY_TUTORIAL, 0) == 0;
    }

    public bool UseTutorialBlock() {
        return EncryptedPlayerPrefs.GetInt(PF_KEY_TUTORIAL, 0) == 1;
    }

    public void SetTutorialFlag(int state) {
        EncryptedPlayerPrefs.SetInt(PF_KEY_TUTORIAL, state);
    }

    public bool IsFirstClear() {
        return EncryptedPlayerPrefs.GetInt(PF_KEY_FIRST_CLEAR, 0) == 1;
    }

    public void SetFirstClearFlag() {
        EncryptedPlayerPrefs.SetInt(PF_KEY_FIRST_CLEAR, 1);
    }

    public bool IsSecondStart() {
        return EncryptedPlayerPrefs.GetInt(PF_KEY_SECOND_START, 0) == 1;
    }

    public void SetSecondStartFlag() {
        EncryptedPlayerPrefs.SetInt(PF_KEY_SECOND_START, 1);
    }

    public bool CanBuy(int amount) {
        return money.Get() >= amount;
    }

    public bool IncrMoney(int amount) {
        // Spending more than the balance fails and changes nothing; positive amounts are always
        // applied.
        if (amount < 0 && money.Get() < -amount) {
            return false;
        }

        SetData(BindingDataType.GameMoney, money.Incr(amount));
        // The check value is rewritten right after the balance changes, so the next Init accepts
        // it.
        EncryptedPlayerPrefs.SetString(PF_KEY_SECRET, MakeSecret());
        // Realigns the in-game counter to the new balance, which drops any run earnings not yet
        // flushed.
        SetData(BindingDataType.GameMoneyNow, inGameMoney.Reset(money.Get()));

        return true;
    }

    //プレイ中のデータリセット
    public void ResetInGameData() {
        // Starts a run: shown money equals the stored balance, distance is 0, and the run's best
        // starts from the stored best.
        SetData(BindingDataType.GameMoneyNow, inGameMoney.Reset(money.Get()));
        SetData(BindingDataType.DistanceNow, inGameDistance.Reset(0));
        inGameDistanceMax.Reset(distanceMax.Get());
    }

    public void FlushInGameMoney() {
        // Earnings are the in-game counter minus the balance; for example 130 shown against 100
        // stored commits 30, and a zero or negative difference commits nothing.
        int inGameEarned = inGameMoney.Get() - money.Get();
        if (inGameEarned > 0) {
            IncrMoney(inGameEarned);
        }
        // Resets the counter even when nothing was earned, so a lower in-game value is discarded.
        SetData(BindingDataType.GameMoneyNow, inGameMoney.Reset(money.Get()));
    }

    public void FlushInGameData() {
        FlushInGameMoney();
        // The stored best only ever rises, and the DistanceMax binding is refreshed from the
        // committed value.
        if (inGameDistanceMax.Get() > distanceMax.Get()) {
            SetData(BindingDataType.DistanceMax, distanceMax.Reset(inGameDistanceMax.Get()));
        }
    }

    public void IncrEarnedMoney(int amount) {
        SetData(BindingDataType.GameMoneyNow, inGameMoney.Incr(amount));
    }

    public int GetDistance() {
        return inGameDistance.Get();
    }

    public int GetDistanceMax() {
        // Reads the binding, not the stored field, so during a run it reflects the in-run best set
        // by SetDistance.
        return (int)GetData(BindingDataType.DistanceMax).Value;
    }

    public void SetDistance(int dist) {
        // Both values only increase; a smaller dist leaves them unchanged.
        if (dist > inGameDistance.Get()) {
            SetData(BindingDataType.DistanceNow, inGameDistance.Reset(dist));
        }

        if (dist > inGameDistanceMax.Get()) {
            SetData(BindingDataType.DistanceMax, inGameDistanceMax.Reset(dist));
        }
    }

    
    

    public void ResetInterstitial() {
        EncryptedPlayerPrefs.SetInt(PF_KEY_WAIT_INTERSTITIAL_COUNT, 0);
        EncryptedPlayerPrefs.SetInt(PF_KEY_WAIT_INTERSTITIAL_DIST, 0);
    }

    public bool IncrInterstitialCountAndDistance(int distance) {
        // Count and distance accumulate across calls in stored prefs until ResetInterstitial
        // clears them.
        int count = EncryptedPlayerPrefs.GetInt(PF_KEY_WAIT_INTERSTITIAL_COUNT, 0) + 1;
        int dist = EncryptedPlayerPrefs.GetInt(PF_KEY_WAIT_INTERSTITIAL_DIST, 0) + distance;

        EncryptedPlayerPrefs.SetInt(PF_KEY_WAIT_INTERSTITIAL_COUNT, count);
        EncryptedPlayerPrefs.SetInt(PF_KEY_WAIT_INTERSTITIAL_DIST, dist);

        // Both thresholds must be met; with the defaults 5 and 100, five runs of 15 (75 in total)
        // still return false.
        if (count >= GameSettings.instance.interstitialCount && dist >= GameSettings.instance.interstitialDistance) {
            return true;
        }

        return false;
    }

    



    public void ToggleSFX() {
        SetData(BindingDataType.SettingUseSFX, useSFX.Toggle());
        UpdateSound();
    }

    public void ToggleBGM() {
        SetData(BindingDataType.SettingUseBGM, useBGM.Toggle());
        UpdateSound();
    }

    /// <summary>
    /// -1 means the volume has not been captured yet; the first UpdateSound stores the category
    /// volumes so they can be restored after a toggle sets them to 0.
    /// </summary>
    private float sfxVolume = -1f;
    private float bgmVolume = -1f;

    public void UpdateSound() {
        if (sfxVolume == -1f) {
            sfxVolume = AudioController.GetCategoryVolume("SFX");
        }
        if (bgmVolume == -1f) {
            bgmVolume = AudioController.GetCategoryVolume("BGM");
        }

        AudioToolkitUtil.useSFX = useSFX.Get();
        AudioToolkitUtil.useBGM = useBGM.Get();

        // Muting sets the category volume to 0 instead of stopping playback, and unmuting restores
        // the captured level.
        AudioController.SetCategoryVolume("SFX", useSFX.Get() ? sfxVolume : 0f);
        AudioController.SetCategoryVolume("BGM", useBGM.Get() ? bgmVolume : 0f);
    }

    #region TrackData

    
    public TrackInfo tutorialInfo { get; private set; }

   

    public void ClearCache() {
        // Deletes the cached tutorial files, the track index and every file under the track root.
        StreamingAssetUtil.RemoveFile(Constants.TUTORIAL_INFO_FILEPATH);
        StreamingAssetUtil.RemoveFile(Constants.TUTORIAL_TRACK_FILEPATH);
        StreamingAssetUtil.RemoveFile(Constants.TRACK_INFO_FILEPATH);
        StreamingAssetUtil.RemoveFiles(Constants.TRACK_ROOTPATH);
    }

    public void InitTracks() {
        // 一応削除
        if (
            GameSettings.instance.buildNumber != EncryptedPlayerPrefs.GetInt(PF_KEY_BUILD, 0) ||
            GameSettings.instance.buildNumber == 0
           ) {
            // Runs when the build number changed or is 0, so a build numbered 0 clears the cache
            // on every call.
            EncryptedPlayerPrefs.SetInt(PF_KEY_BUILD, GameSettings.instance.buildNumber);
            ClearCache();
        }

        string info = StreamingAssetUtil.ReadText(Constants.TRACK_INFO_FILEPATH, false);
        string tutorial = StreamingAssetUtil.ReadText(Constants.TUTORIAL_INFO_FILEPATH, false);
        tracks = new Dictionary<int, List<TrackInfo>>();

        // Splits the index on '@' into level blocks and skips the text before the first '@'. Each
        // block splits on '|': the first record gives the level before its ':', and each later
        // record is split on commas into one TrackInfo, so "@2:x|a,b|c,d" gives level 2 two
        // tracks.
        string[] levels = info.Split('@');

        for (int i = 1; i < levels.Length; i++) {
            string[] records = levels[i].Split('|');
            int level = int.Parse(records[0].Split(':')[0]);
            for (int j = 1; j < records.Length; j++) {
                // A block with only a header gets no entry, and a repeated level number appends to
                // the same list.
                if (!tracks.Has(level)) {
                    tracks[level] = new List<TrackInfo>();
                }
                TrackInfo t = new TrackInfo(level, records[j].Split(','));
                tracks[level].Add(t);
            }
        }

        // Tutorial text is one comma-separated record, stored as level 0 outside the tracks table.
        tutorialInfo = new TrackInfo(0, tutorial.Split(','));
    }

    private Dictionary<int, List<TrackInfo>> tracks;

    public List<TrackInfo> GetTracks(int level) {
        // The dictionary indexer throws KeyNotFoundException for a level with no tracks;
        // InitTracks must have run first.
        return tracks[level];
    }

    

    #endregion
}
