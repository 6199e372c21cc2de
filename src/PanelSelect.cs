/*
 * Character selection with a Cubie tab and a Cupet tab, a scrolling character list, and select and
 * buy buttons. The panel is hidden on an ignore-render layer behind a loading cover until the list
 * reports its first item. DoCheckStart then closes the cover and restores the UI layer. After a
 * delay, the starting tab is chosen and UpdateCategory rebuilds the list. Focus changes update the
 * name and buttons. Select stores the character and starts the game or the tutorial. Buy runs a
 * gacha, updates the list or switches tabs, and shows FeedbackGatcha.
 */
using UnityEngine;
using System.Collections;

public sealed class PanelSelect : PanelBase
{
    [SerializeField]
    UIButton btnClose;
    [SerializeField]
    UIButton btnCubie;
    [SerializeField]
    UIButton btnCupet;
    [SerializeField]
    UIButton btnSelect;
    [SerializeField]
    UIButton btnBuy;
    [SerializeField]
    UILabel lblName;
    [SerializeField]
    UILabel lblCount;
    [SerializeField]
    CharacterSelectList characterList;
    /// <summary>
    /// The current tab; OnStart switches it to Cupet only for a non-random cupet selection, and
    /// otherwise it keeps its value.
    /// </summary>
    CharacterCategory cate;
    /// <summary>
    /// Set by the first UpdateSelectedCharacter call; DoCheckStart waits for it before lifting the
    /// cover.
    /// </summary>
    bool isStarted;
    /// <summary>
    /// Set by the opener before pushing, and sent with the purchase analytics in OnClick_Buy.
    /// </summary>
    public static string openedFrom;
    
    protected override void OnAwake()
    {
        EventDelegate.Add(btnClose.onClick, OnClick_Close);
        EventDelegate.Add(btnCubie.onClick, OnClick_Cubie);
        EventDelegate.Add(btnCupet.onClick, OnClick_Cupet);
        EventDelegate.Add(btnSelect.onClick, OnClick_Select);
        EventDelegate.Add(btnBuy.onClick, OnClick_Buy);
        lblName.text = string.Empty;
        lblCount.text = string.Empty;
        // The panel starts on a layer that is not rendered, so the list is not seen while it
        // builds.
        NGUITools.SetLayer(gameObject, Constants.LAYER_IGNORE_RENDER);
    }

    protected override void OnStart()
    {
        new Task(DoAfterDelay(() => {
            navigationController.ToggleBlockerPanel(false);
            
            if (!DataContext<GameData>.instance.IsRandomCharacter() && GameData.IsCupet(DataContext<GameData>.instance.GetSelectedCharacter()))
                cate = CharacterCategory.Cupet;
            
            UpdateCategory();
        }, 1));

        // Places the list 50 depth steps above this panel.
        characterList.SetDepth(uiPanel.depth + 50);
        
        NGUITools.SetLayer(gameObject, Constants.LAYER_IGNORE_RENDER);
        navigationController.OpenLoadingPanel(LoadingState.Opening);
        StartCoroutine(DoCheckStart());
    }

    IEnumerator DoCheckStart()
    {
        LoadingControllerBase loadingPanel = navigationController.GetLoadingPanel();

        // The layer is forced again every frame until isStarted, so nothing that resets it can
        // make the panel visible early.
        NGUITools.SetLayer(gameObject, Constants.LAYER_IGNORE_RENDER);
        yield return CoroutineUtil.waitForEndOfFrame;

        while (true) {
            NGUITools.SetLayer(gameObject, Constants.LAYER_IGNORE_RENDER);
            yield return CoroutineUtil.waitForEndOfFrame;

            if (isStarted)
                break;
        }

        while (true) {
            yield return CoroutineUtil.waitForEndOfFrame;

            // The cover must finish opening before it is asked to close.
            if (loadingPanel.state == LoadingState.Opened)
                break;
        }

        navigationController.OpenLoadingPanel(LoadingState.Closing);
        
        // The panel becomes visible while the cover closes.
        NGUITools.SetLayer(gameObject, Constants.LAYER_UI);

        while (true) {
            yield return CoroutineUtil.waitForEndOfFrame;

            if (loadingPanel.state == LoadingState.Closed)
                break;
        }

        NGUITools.SetLayer(gameObject, Constants.LAYER_UI);
        yield return CoroutineUtil.waitForEndOfFrame;
        // Switching the loading panel off is what lets CanGoBack return true.
        navigationController.ToggleLoadingPanel(false);
    }

    /// <summary>
    /// Back waits until DoCheckStart has closed the loading cover it opened.
    /// </summary>
    public override bool CanGoBack()
    {
        return !navigationController.GetLoadingPanel().gameObject.activeSelf;
    }

    protected override void AfterShow(bool visible)
    {
        NGUITools.SetActive(characterList.gameObject, true);
        // Refocuses the list's current item after it is reactivated.
        characterList.SetFocus(characterList.GetFocusedItem());
    }

    protected override void AfterHide(bool visible)
    {
        NGUITools.SetActive(characterList.gameObject, false);
    }

    void UpdateCategory()
    {
        // Blocks input while the list rebuilds, until after the delay below.
        navigationController.ToggleBlockerPanel(true);

        // Only the other tab's button is left enabled, so the current tab cannot be clicked again.
        btnCubie.isEnabled = false;
        btnCupet.isEnabled = false;

        switch (cate)
        {
            case CharacterCategory.Cubie:
                btnCupet.isEnabled = true;
                break;

            case CharacterCategory.Cupet:
                btnCubie.isEnabled = true;
                break;
        }
        
        // onInitialize and onFocus both feed UpdateSelectedCharacter, which is how isStarted gets
        // set.
        characterList.onInitialize = UpdateSelectedCharacter;
        characterList.onFocus = UpdateSelectedCharacter;
        characterList.Init(cate);
        
        UpdateCharacterCount();

        new Task(DoAfterDelay(() => {
            navigationController.ToggleBlockerPanel(false);
        }, 1));
    }

    void UpdateCharacterCount()
    {
        switch (cate)
        {
            case CharacterCategory.Cubie:
                // For example, 3 owned cubies out of 12 reads "3 / 12".
                lblCount.text = string.Format("{0} / {1}", DataContext<GameData>.instance.GetCubies().Count, Constants.CUBIES.Count);
                break;

            case CharacterCategory.Cupet:
                lblCount.text = string.Format("{0} / {1}", DataContext<GameData>.instance.GetCupets().Count, Constants.CUPETS.Count);
                break;
        }
    }

    void UpdateSelectedCharacter(CharacterSelectItem.Data data)
    {
        lblName.text = data.name;
        // A character can be selected only when its item is open.
        btnSelect.isEnabled = data.open;
        // The buy button depends only on money, not on the focused character.
        btnBuy.isEnabled = DataContext<GameData>.instance.CanBuy(SingletonSO<GameSettings>.instance.characterPrice);

        if (!isStarted) {
            isStarted = true;
        }
    }

    void MoveToGame()
    {
        if (DataContext<GameData>.instance.UseTutorialPanel())
        {
            DataContext<GameData>.instance.SetTutorialFlag(1);
            // State 0 shows the paged tutorial first; its Play starts the game.
            navigationController.PushPanel(PanelType.Tutorial);
            return;
        }
        
        navigationController.ChangeScene(SceneType.Game);
    }

    void OnClick_Close()
    {
        navigationController.PopPanel();
    }

    void OnClick_Cubie()
    {
        cate = CharacterCategory.Cubie;
        UpdateCategory();
    }

    void OnClick_Cupet()
    {
        cate = CharacterCategory.Cupet;
        UpdateCategory();
    }

    void OnClick_Select()
    {
        CharacterSelectItem.Data data = characterList.GetFocusedItemData();
        // The list item's id and category are turned into a character id.
        int characterId = GameData.GetCharacterId(data.id, data.cate);
        DataContext<GameData>.instance.SetSelectedCharacter(characterId);
        // A random selection is tracked as 0.
        AnalyticControl.TrackUse((DataContext<GameData>.instance.IsRandomCharacter() ? 0 : DataContext<GameData>.instance.GetSelectedCharacter()).ToString(), 1);
        MoveToGame();
    }

    void OnClick_Buy()
    {
        // Guards against a click that arrives after the money ran out.
        if (!DataContext<GameData>.instance.CanBuy(SingletonSO<GameSettings>.instance.characterPrice))
            return;
        
        int characterId = DataContext<GameData>.instance.BuyGatcha();
        // Refreshed because the purchase has reduced the money.
        btnBuy.isEnabled = DataContext<GameData>.instance.CanBuy(SingletonSO<GameSettings>.instance.characterPrice);
        
        // Only ids above -1 count as a purchase; otherwise nothing else happens.
        if (characterId > -1)
        {
            AnalyticControl.TrackBuy(Constants.ANALYTIC_PRODUCT_GATCHA, 1, openedFrom);

            if (GameData.GetCharacterCategory(characterId) == cate)
            {
                // Within the current tab, the item is opened, centred and redrawn in place,
                // without a rebuild.
                CharacterSelectItem.Data data = characterList.GetItemData(GameData.GetModelId(characterId));
                data.open = true;
                characterList.CenterOnDirectly(data.dataId);
                characterList.UpdateData(data, true);
                UpdateCharacterCount();
            }
            else
            {
                DataContext<GameData>.instance.SetSelectedCharacter(characterId);
                // A character from the other tab is selected first, so the rebuilt list's initial
                // state can reflect it.
                cate = GameData.GetCharacterCategory(characterId);
                UpdateCategory();
            }
            
            // The feedback panel's Init also selects the bought character.
            navigationController.PushPanel(PanelType.FeedbackGatcha);
            ((PanelFeedbackGatcha)navigationController.topPanel).Init(characterId);
        }
    }
}
