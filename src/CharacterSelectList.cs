/*
 * Builds and drives the scrolling character picker for one category. Init builds the data list: a
 * random entry at index 0, then each character from the constants table, marked open when owned.
 * It picks the centred index from the saved selection and hands both to the base list, which
 * reports focus changes through onFocusItem. The first focus after Init raises onInitialize and
 * later ones set up scroll sounds. Each new focus also raises onFocus through SetFocus. Prev and
 * Next step by movePageAmount and briefly block dragging.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class CharacterSelectList : ScrollViewListBase
{
    [SerializeField] private GameObject itemPrefab;
    [SerializeField] private UIScrollViewSFX sfx;
    [SerializeField] private UIButton btnPrev;
    [SerializeField] private UIButton btnNext;
    [SerializeField] private int movePageAmount = 1;
    [SerializeField] private GameObject dragPanel;

    /// <summary>
    /// Both callbacks default to no-op lambdas, so they can be invoked without a null check until a
    /// caller replaces them.
    /// </summary>
    [NonSerialized, HideInInspector] public Action<CharacterSelectItem.Data> onInitialize = _ =>
    {
    };

    [NonSerialized, HideInInspector] public Action<CharacterSelectItem.Data> onFocus = _ =>
    {
    };

    /// <summary>
    /// -1 matches no data id, since ids start at 0. So the first focus report after Init is never
    /// dropped as a duplicate.
    /// </summary>
    private int curFocusDataId = -1;
    private Coroutine preventDragCoroutine;

    private void Start()
    {
        if (btnPrev != null)
        {
            EventDelegate.Add(btnPrev.onClick, OnClick_Prev);
        }

        if (btnNext != null)
        {
            EventDelegate.Add(btnNext.onClick, OnClick_Next);
        }
    }

    public void Init(CharacterCategory cate)
    {
        // Clearing started makes the first focus after a rebuild call onInitialize instead of
        // setting up scroll sounds; clearing the focus lets the new list's centred item take it.
        started = false;
        curFocusDataId = -1;

        List<ScrollViewItemBase.DataBase> dataList = null;
        int center = 0;
        int selected = 0;
        switch (cate)
        {
            case CharacterCategory.Cubie:
                dataList = GetCubieDataList();
                selected = DataContext<GameData>.instance.GetSelectedCharacter();
                // A saved specific cubie centres its own card. Otherwise the first open entry is
                // chosen; the random entry at index 0 is always open, so this gives index 0.
                if (!DataContext<GameData>.instance.IsRandomCharacter() && GameData.IsCubie(selected))
                {
                    int id = GameData.GetModelId(selected);
                    center = dataList.FindIndex(d => (d as CharacterSelectItem.Data).id == id);
                }
                else
                {
                    center = DataContext<GameData>.instance.GetCubies().Count > 0 ? dataList.FindIndex(d => (d as CharacterSelectItem.Data).open) : 0;
                }
                break;
            case CharacterCategory.Cupet:
                dataList = GetCupetDataList();
                selected = DataContext<GameData>.instance.GetSelectedCharacter();
                // Same rule as the cubie branch, applied to the saved cupet selection and the
                // owned cupet list.
                if (!DataContext<GameData>.instance.IsRandomCharacter() && GameData.IsCupet(selected))
                {
                    int id = GameData.GetModelId(selected);
                    center = dataList.FindIndex(d => (d as CharacterSelectItem.Data).id == id);
                }
                else
                {
                    center = DataContext<GameData>.instance.GetCupets().Count > 0 ? dataList.FindIndex(d => (d as CharacterSelectItem.Data).open) : 0;
                }
                break;
        }

        onFocusItem = OnFocusItem;
        onBeforeCreatingItems = OnBeforeCreatingItems;
        Init(itemPrefab, dataList, center, true);
    }

    /// <summary>
    /// Clears the cards of the previous build, so a repeated Init for another category does not
    /// keep old cards in the item list.
    /// </summary>
    private void OnBeforeCreatingItems()
    {
        ClearItems();
    }

    private void OnFocusItem(ScrollViewItemBase item)
    {
        // Repeated reports for the focused data id are dropped, so onFocus and the sound setup run
        // once per change.
        if (curFocusDataId == item.GetDataId())
        {
            return;
        }

        SetFocus(item);

        if (started)
        {
            sfx.Init(itemList.Select(i => i.transform).ToList(), item.transform);
        }
        else
        {
            onInitialize(item.data as CharacterSelectItem.Data);
        }
    }

    public void SetFocus(ScrollViewItemBase item)
    {
        // Every card is unfocused before the chosen one is focused, so only that card ends up
        // focused, whether called from a scroll report or directly.
        for (int i = 0; i < itemList.Count; i++)
        {
            (itemList[i] as CharacterSelectItem).SetFocus(false);
        }

        curFocusDataId = item.GetDataId();
        item.SetFocus(true);
        SetMoveBtnState(curFocusDataId);
        onFocus(item.data as CharacterSelectItem.Data);
    }

    private List<ScrollViewItemBase.DataBase> GetCubieDataList()
    {
        List<int> id = Constants.CUBIES.Keys.ToList();
        List<int> open = DataContext<GameData>.instance.GetCubies();

        List<ScrollViewItemBase.DataBase> res = new List<ScrollViewItemBase.DataBase>();

        // Data id 0 is the random choice, with model id 0 and always open. Characters follow with
        // data ids from 1 in the table's key order, so the third key gets data id 3.
        res.Add(new CharacterSelectItem.Data(0)
        {
            cate = CharacterCategory.Cubie,
            id = 0,
            name = Constants.RANDOM,
            open = true,
        });

        for (int i = 0; i < id.Count; i++)
        {
            int _id = id[i];
            CharacterSelectItem.Data data = new CharacterSelectItem.Data(i + 1)
            {
                cate = CharacterCategory.Cubie,
                id = _id,
                name = Constants.CUBIES[_id].ToUpper(),
                open = open.IndexOf(_id) > -1,
            };

            res.Add(data);
        }

        return res;
    }

    private List<ScrollViewItemBase.DataBase> GetCupetDataList()
    {
        List<int> id = Constants.CUPETS.Keys.ToList();
        List<int> open = DataContext<GameData>.instance.GetCupets();

        List<ScrollViewItemBase.DataBase> res = new List<ScrollViewItemBase.DataBase>();

        res.Add(new CharacterSelectItem.Data(0)
        {
            cate = CharacterCategory.Cupet,
            id = 0,
            name = Constants.RANDOM,
            open = true,
        });

        for (int i = 0; i < id.Count; i++)
        {
            int _id = id[i];
            CharacterSelectItem.Data data = new CharacterSelectItem.Data(i + 1)
            {
                cate = CharacterCategory.Cupet,
                id = _id,
                name = Constants.CUPETS[_id].ToUpper(),
                open = open.IndexOf(_id) > -1,
            };
            res.Add(data);
        }

        return res;
    }

    private CharacterSelectItem GetItem(int dataId)
    {
        return itemList.Find(i => i.GetDataId() == dataId) as CharacterSelectItem;
    }

    public CharacterSelectItem GetFocusedItem()
    {
        // Goes through GetFocusedItemData, so it resolves the card for whichever entry SetFocus
        // last recorded.
        return itemList.Find(i => i.GetDataId() == GetFocusedItemData().dataId) as CharacterSelectItem;
    }

    public CharacterSelectItem.Data GetFocusedItemData()
    {
        return GetData(curFocusDataId) as CharacterSelectItem.Data;
    }

    public CharacterSelectItem.Data GetItemData(int modelId)
    {
        return itemDataList.Find(d => (d as CharacterSelectItem.Data).id == modelId) as CharacterSelectItem.Data;
    }

    /// <summary>
    /// Prev is hidden on the first entry and Next on the last. With 6 entries, index 0 hides Prev
    /// and index 5 hides Next.
    /// </summary>
    private void SetMoveBtnState(int focusDataId)
    {
        int index = GetDataIndex(focusDataId);
        if (btnPrev != null)
        {
            btnPrev.gameObject.SetActive(0 < index);
        }
        if (btnNext != null)
        {
            btnNext.gameObject.SetActive(index < itemDataList.Count - 1);
        }
    }

    void OnClick_Prev()
    {
        PreventDrag(0.3f);

        // The step is clamped to the list bounds; with movePageAmount 1 and focus at index 0, the
        // target stays 0. The buttons are updated to the target at once, before the list reports
        // the new focus.
        int newFocusIndex = Mathf.Max(GetDataIndex(curFocusDataId) - movePageAmount, 0);
        int newFocusDataId = itemDataList[newFocusIndex].dataId;

        SetMoveBtnState(newFocusDataId);
        CenterOn(newFocusDataId);
    }

    void OnClick_Next()
    {
        PreventDrag(0.3f);

        // Clamped the other way: with 6 entries, focus at index 5 stays at index 5.
        int newFocusIndex = Mathf.Min(GetDataIndex(curFocusDataId) + movePageAmount, itemDataList.Count - 1);
        int newFocusDataId = itemDataList[newFocusIndex].dataId;

        SetMoveBtnState(newFocusDataId);
        CenterOn(newFocusDataId);
    }

    /// <summary>
    /// The earlier coroutine is stopped before it can reactivate the panel. So quick repeated
    /// clicks stretch the no-drag window to 0.3 s after the last click.
    /// </summary>
    private void PreventDrag(float duration)
    {
        if (preventDragCoroutine != null)
        {
            StopCoroutine(preventDragCoroutine);
        }

        preventDragCoroutine = StartCoroutine(DoPreventDrag(duration));
    }

    private IEnumerator DoPreventDrag(float delay)
    {
        dragPanel.SetActive(false);
        yield return new WaitForSeconds(delay);
        dragPanel.SetActive(true);
    }
}
