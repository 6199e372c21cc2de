/*
 * Drives an NGUI scroll view whose wrap content recycles a small pool of item objects over a
 * longer data list. Init stores the prefab, data and options, and DoInit waits for the wrap
 * content's first setup, builds the pool, hooks centering, then applies any requested centering,
 * edge alignment and per-frame scale or distance effects. The repositioning calls (SetDataList,
 * CenterOnDirectly, SortToShowPerfectly) share one order: set ignoreSetData, ResetPosition, move
 * the scroll view, clear the flag, then UpdateAllItem so every pooled item gets full data once.
 * Pooled items are matched to data by dataId, not by list position.
 */
#pragma warning disable 618

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class ScrollViewListBase : MonoBehaviour
{
    /// <summary>
    /// Signature shared by the four edge-alignment calculations that SortToShowPerfectly picks
    /// between; each returns the scroll distance that puts the target on that clip edge.
    /// </summary>
    private delegate float GetAmountForSortToClipArea(Vector3 targetLocalPos);

    /// <summary>
    /// Extra pooled items beyond those that fit the clip area; with a 400-unit clip and 100-unit
    /// items, GetMaxItemNum gives 4 + 4 = 8.
    /// </summary>
    private const int PaddingItemNum = 4;

    /// <summary>
    /// Distance from the world origin within which ActItemScale eases items away from plain
    /// scaleFactor; at or beyond it the scale is scaleFactor itself.
    /// </summary>
    [SerializeField]
    private float distLimit = 1;
    [SerializeField]
    private float scaleMax = 1;
    [SerializeField]
    private float scaleFactor = 1;

    [SerializeField]
    private UIPanel uiPanel;
    [SerializeField]
    private UIScrollView scrollView;
    [SerializeField]
    private UIWrapContentExtend wrapContent;
    /// <summary>
    /// When set in the inspector, DoInit and OnEnable run ActItemDistance, which reads centerMark
    /// and maxDistanceMark.
    /// </summary>
    [SerializeField]
    private bool itemDistanceAct = false;
    [SerializeField]
    private Transform maxDistanceMark;
    [SerializeField]
    private Transform centerMark;

    /// <summary>
    /// Becomes true only at the end of DoInit, after items are built and any initial centering or
    /// sorting is applied.
    /// </summary>
    protected bool started = false;

    protected List<ScrollViewItemBase.DataBase> itemDataList;
    protected List<ScrollViewItemBase> itemList;

    /// <summary>
    /// Called with the item UICenterOnChild centers; the empty default lets callers invoke it
    /// without a null check.
    /// </summary>
    protected System.Action<ScrollViewItemBase> onFocusItem = item => { };
    /// <summary>
    /// Runs in DoInit just before the pool is built, once the wrap content has finished its first
    /// setup.
    /// </summary>
    protected System.Action onBeforeCreatingItems = () => { };


    private Transform scrollViewTransform;
    private Transform wrapContentTransform;

    private string itemPrefabPath = string.Empty;
    /// <summary>
    /// A non-null itemPrefabRef wins; otherwise CreateItems loads itemPrefabPath from Resources.
    /// </summary>
    private GameObject itemPrefabRef;

    /// <summary>
    /// While true, OnUpdateListItem gives items only base data through SetBaseData; repositioning
    /// methods set it around their moves and then call UpdateAllItem for full data.
    /// </summary>
    private bool ignoreSetData = false;
    private bool itemScaleAct = false;

    /// <summary>
    /// Scroll view local position captured at Init; ResetPosition returns the scroll view here.
    /// </summary>
    private Vector3 originScrollViewLocalPos = Vector3.zero;
    /// <summary>
    /// List index to center on after init; -1 means none, and DoInit resets it to -1 once used.
    /// </summary>
    private int dataIndexForCenterOn = -1;
    /// <summary>
    /// List index last reported by UICenterOnChild.onCenter; while it is -1, CenterOnNext targets
    /// index 0 and CenterOnPrev does nothing.
    /// </summary>
    private int curCenterDataIndex = -1;
    /// <summary>
    /// Data id to align into view after init; -1 means none, and DoInit resets it once used.
    /// </summary>
    private int dataIdForSort = -1;

    private UICenterOnChild centerOnChild;


    /// <summary>
    /// Caches the transforms that Init and the layout code read, so Init must run after this
    /// component's Awake.
    /// </summary>
    private void Awake()
    {
        scrollViewTransform = scrollView.transform;
        wrapContentTransform = wrapContent.transform;
    }

    public void Init(string itemPrefabPath, List<ScrollViewItemBase.DataBase> itemDataList)
    {
        Init(itemPrefabPath, itemDataList, -1, false);
    }

    /// <summary>
    /// Returns at once on an empty list, leaving earlier state as it was. Items are not built here:
    /// DoInit, handed to Task, does that after the wrap content is ready.
    /// </summary>
    public void Init(string itemPrefabPath, List<ScrollViewItemBase.DataBase> itemDataList, int dataIndexForCenterOn, bool itemScaleAct)
    {
        if (itemDataList.Count == 0)
        {
            return;
        }

        // Captured now so ResetPosition can return to the position the list started from.
        this.originScrollViewLocalPos = scrollViewTransform.localPosition;

        this.itemPrefabPath = itemPrefabPath;
        this.itemDataList = itemDataList;
        this.dataIndexForCenterOn = dataIndexForCenterOn;
        this.itemScaleAct = itemScaleAct;

        new Task(DoInit());
    }

    public void Init(GameObject itemPrefabRef, List<ScrollViewItemBase.DataBase> itemDataList)
    {
        Init(itemPrefabRef, itemDataList, -1, false);
    }

    public void Init(GameObject itemPrefabRef, List<ScrollViewItemBase.DataBase> itemDataList, int dataIndexForCenterOn, bool itemScaleAct)
    {
        if (itemDataList.Count == 0)
        {
            return;
        }

        this.originScrollViewLocalPos = scrollViewTransform.localPosition;

        this.itemPrefabRef = itemPrefabRef;
        this.itemDataList = itemDataList;
        this.dataIndexForCenterOn = dataIndexForCenterOn;
        this.itemScaleAct = itemScaleAct;

        new Task(DoInit());
    }

    /// <summary>
    /// Stores the id first because DoInit reads dataIdForSort after building items.
    /// </summary>
    public void InitWithSortToShowTarget(string itemPrefabPath, List<ScrollViewItemBase.DataBase> itemDataList, int targetDataId)
    {
        this.dataIdForSort = targetDataId;
        Init(itemPrefabPath, itemDataList);
    }

    public void InitWithSortToShowTarget(GameObject itemPrefabRef, List<ScrollViewItemBase.DataBase> itemDataList, int targetDataId)
    {
        this.dataIdForSort = targetDataId;
        Init(itemPrefabRef, itemDataList);
    }

    /// <summary>
    /// Polls once per frame until the wrap content clears firstTime, so the pool is created only
    /// after its own first setup.
    /// </summary>
    private IEnumerator DoInit()
    {
        while (true)
        {
            if (wrapContent.firstTime == false)
            {
                break;
            }
            yield return null;
        }

        onBeforeCreatingItems();

        CreateItems();

        centerOnChild = wrapContent.GetComponent<UICenterOnChild>();
        if (null != centerOnChild)
        {
            // Maps the centered object back to its list index through its dataId, keeping
            // curCenterDataIndex usable by CenterOnPrev and CenterOnNext.
            centerOnChild.onCenter = (GameObject centeredObject) =>
            {
                ScrollViewItemBase centerItem = centeredObject.GetComponent<ScrollViewItemBase>();

                curCenterDataIndex = itemDataList.FindIndex(
                    e => e.dataId == centerItem.GetDataId());

                onFocusItem(centerItem);
            };
        }

        // Centering runs before the sort, and each request is cleared after use so it is not
        // applied again.
        if (dataIndexForCenterOn != -1)
        {
            CenterOnDirectly(itemDataList[dataIndexForCenterOn].dataId);

            dataIndexForCenterOn = -1;
        }

        if (dataIdForSort != -1)
        {
            SortToShowPerfectly(dataIdForSort);

            dataIdForSort = -1;
        }

        // Started by name so OnEnable can stop and restart the same coroutine.
        if (itemScaleAct)
        {
            StartCoroutine("ActItemScale");
        }

        if (itemDistanceAct)
        {
            StartCoroutine("ActItemDistance");
        }

        started = true;
    }

    /// <summary>
    /// Restarts the effect loops only once the pool exists; stopping first keeps a single running
    /// copy of each.
    /// </summary>
    private void OnEnable()
    {
        if (itemScaleAct && null != itemList)
        {
            StopCoroutine("ActItemScale");
            StartCoroutine("ActItemScale");
        }

        if (itemDistanceAct && null != itemList)
        {
            StopCoroutine("ActItemDistance");
            StartCoroutine("ActItemDistance");
        }
    }


    public void SetDepth(int depth)
    {
        uiPanel.depth = depth;
    }


    /// <summary>
    /// Destroys every pooled object and drops the list, so the next CreateItems starts from a new
    /// list.
    /// </summary>
    protected void ClearItems()
    {
        if (itemList.IsNullOrEmpty())
        {
            return;
        }

        for (int i = 0; i < itemList.Count; ++i)
        {
            GameObject.DestroyImmediate(itemList[i].gameObject);
        }

        itemList.Clear();
        itemList = null;
    }

    /// <summary>
    /// Resizes the pool to the data: surplus items are destroyed from the end, and missing ones are
    /// added up to GetMaxItemNum per call, so 20 entries with an 8-item cap give 8 pooled items. It
    /// then sets the wrap content's index range and sort, and turns on disableDragIfFits when
    /// everything fits.
    /// </summary>
    private void CreateItems()
    {
        if (null == itemList)
        {
            itemList = new List<ScrollViewItemBase>();
        }

        int diffNum = 0;

        if (itemDataList.Count < itemList.Count)
        {
            diffNum = itemList.Count - itemDataList.Count;
            for (int i = 0; i < diffNum; ++i)
            {
                int lastIndex = itemList.Count - 1;

                GameObject.DestroyImmediate(itemList[lastIndex].gameObject);
                itemList.RemoveAt(lastIndex);
            }
        }
        else if (itemDataList.Count >= itemList.Count)
        {
            GameObject itemPrefab = (null == itemPrefabRef) ?
                Resources.Load<GameObject>(itemPrefabPath) : itemPrefabRef;

            int maxItemNum = GetMaxItemNum();

            diffNum = itemDataList.Count - itemList.Count;
            for (int i = 0; i < diffNum; ++i)
            {
                if (maxItemNum <= i)
                {
                    break;
                }

                GameObject item = NGUITools.AddChild(wrapContent.gameObject, itemPrefab);

                ScrollViewItemBase itemClass = item.GetComponent<ScrollViewItemBase>();
                // Two-digit pool index such as 03, so SortAlphabetically keeps creation order for
                // up to 100 items.
                item.name = string.Format("{0:00}", itemList.Count);
                itemClass.Init(itemList.Count, this);

                itemList.Add(itemClass);
            }
        }

        // Vertical lists run through negative indices: 5 entries give minIndex -4 and maxIndex 0,
        // and one entry gives -1 to 0; horizontal lists run 0 to Count - 1. OnUpdateListItem takes
        // the absolute value to get the list index.
        if (IsVertical())
        {
            wrapContent.minIndex = -1 * (0 < itemDataList.Count - 1 ? itemDataList.Count - 1 : 1);
            wrapContent.maxIndex = 0;
        }
        else
        {
            wrapContent.minIndex = 0;
            wrapContent.maxIndex = itemDataList.Count - 1;
        }

        wrapContent.onInitializeItem = OnUpdateListItem;
        wrapContent.SortAlphabetically();

        // The flag is only ever turned on here.
        if (IsAllItemInClipArea())
        {
            scrollView.disableDragIfFits = true;
        }
    }

    /// <summary>
    /// Wrap content callback: dataIndex is negative in vertical lists, and an index past the list
    /// end leaves the item unchanged.
    /// </summary>
    private void OnUpdateListItem(GameObject item, int realIndex, int dataIndex)
    {
        int absIndex = Mathf.Abs(dataIndex);

        if (itemDataList.Count <= absIndex)
        {
            return;
        }

        if (ignoreSetData)
        {
            itemList[realIndex].SetBaseData(itemDataList[absIndex]);
        }
        else
        {
            itemList[realIndex].SetData(itemDataList[absIndex]);
        }
    }

    /// <summary>
    /// Gives every pooled item full data from the list entry with its current dataId; each pooled
    /// id must still be in itemDataList, since FindIndex gives -1 otherwise.
    /// </summary>
    private void UpdateAllItem()
    {
        for (int i = 0; i < itemList.Count; ++i)
        {
            int dataId = itemList[i].GetDataId();

            int dataIndex = itemDataList.FindIndex(e => e.dataId == dataId);

            itemList[i].SetData(itemDataList[dataIndex]);
        }
    }


    /// <summary>
    /// Finds the pooled item showing the last entry and compares its top edge (vertical) or left
    /// edge (horizontal) with panel corner 1 in wrap content space; false when that entry has no
    /// pooled item.
    /// </summary>
    private bool IsLastItemOutsideMin()
    {
        int lastDataId = itemDataList[itemDataList.Count - 1].dataId;

        int lastItemIndexInItemList = itemList.FindIndex(
            e => e.GetDataId() == lastDataId);
        if (lastItemIndexInItemList == -1)
        {
            return false;
        }

        Vector3 lastItemLocalPos = itemList[lastItemIndexInItemList].transform.localPosition;
        Vector3 leftBottomPointWorldPos = uiPanel.worldCorners[1];
        Vector3 leftBottomPortLocalPos = wrapContentTransform.InverseTransformPoint(leftBottomPointWorldPos);

        if (IsVertical())
        {
            float lastItemTop = lastItemLocalPos.y + GetItemHalfSize();

            return leftBottomPortLocalPos.y <= lastItemTop;
        }

        float lastItemLeft = lastItemLocalPos.x - GetItemHalfSize();

        return lastItemLeft <= leftBottomPortLocalPos.x;
    }

    /// <summary>
    /// Moves the scroll view so the last entry's centre sits half an item inside panel corner 3 in
    /// wrap content space: with item size 100 and that corner at x 300, the centre moves to x 250.
    /// Does nothing if the last entry is not pooled.
    /// </summary>
    private void AttachToMax()
    {
        int lastDataId = itemDataList[itemDataList.Count - 1].dataId;

        int lastItemIndexInItemList = itemList.FindIndex(
            e => e.GetDataId() == lastDataId);
        if (lastItemIndexInItemList == -1)
        {
            return;
        }

        Vector3 rightTopPointWorldPos = uiPanel.worldCorners[3];
        Vector3 rightTopPointLocalPos = wrapContentTransform.InverseTransformPoint(rightTopPointWorldPos);

        if (IsVertical())
        {
            float clipAreaTopBasedWrapContent = rightTopPointLocalPos.y + GetItemHalfSize();
            float amountForSort = clipAreaTopBasedWrapContent - itemList[lastItemIndexInItemList].transform.localPosition.y;

            Move(amountForSort);
        }
        else
        {
            float clipAreaRightBasedWrapContent = rightTopPointLocalPos.x - GetItemHalfSize();
            float amountForSort = clipAreaRightBasedWrapContent - itemList[lastItemIndexInItemList].transform.localPosition.x;

            Move(amountForSort);
        }
    }

    public virtual void OnClickItem(int itemRealIndex,
        ScrollViewItemBase.DataBase data)
    {
    }


#region Act
    /// <summary>
    /// Each frame scales items by their distance from the world origin along the scroll axis;
    /// closer than distLimit, EasingUtil.QuadIn gets distLimit - dist as progress, rising from 0 at
    /// the limit to distLimit at the origin, and its result is multiplied by scaleFactor.
    /// </summary>
    private IEnumerator ActItemScale()
    {
        while (true)
        {
            for (int i = 0; i < itemList.Count; ++i)
            {
                Transform target = itemList[i].GetScaleTarget();

                float dist = IsVertical() ?
                    Mathf.Abs(target.transform.position.y) :
                    Mathf.Abs(target.transform.position.x);

                float scale = 0;

                if (dist < distLimit)
                {
                    scale = EasingUtil.QuadIn(
                        distLimit - dist,
                        1, scaleMax, distLimit) * scaleFactor;
                }
                else
                {
                    scale = scaleFactor;
                }

                itemList[i].SetScale(scale);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Each frame derives a rate from an item's x distance to centerMark over the
    /// centerMark-to-maxDistanceMark span, capped at 1: with a 200-unit span, an item 50 left of
    /// centre gets MoveVisualToLeft(0.25). Mark positions are read once per start, so OnEnable's
    /// restart picks up new ones.
    /// </summary>
    private IEnumerator ActItemDistance()
    {
        Vector3 centerPos = centerMark.position;
        float maxItemDistanceInverse = 1f / Math.Abs(centerPos.x - maxDistanceMark.position.x);

        float moveRate = 0f;

        while (true)
        {
            for (int i = 0; i < itemList.Count; ++i)
            {
                moveRate = Math.Abs(itemList[i].transform.position.x - centerPos.x) * maxItemDistanceInverse;

                if (1f < moveRate)
                {
                    moveRate = 1f;
                }

                if (itemList[i].transform.position.x < centerPos.x)
                {
                    itemList[i].MoveVisualToLeft(moveRate);
                }
                else
                {
                    itemList[i].MoveVisualToRight(moveRate);
                }
            }

            yield return null;
        }
    }
#endregion


    public void SetDataList(List<ScrollViewItemBase.DataBase> itemDataList)
    {
        SetDataList(itemDataList, false);
    }

    /// <summary>
    /// Swaps in a new data list and resizes the pool. With resetPos the list returns to the start;
    /// otherwise it goes back to where it was, snapping to the start if everything now fits, or
    /// pulling the last entry into place when IsLastItemOutsideMin says so.
    /// </summary>
    public void SetDataList(List<ScrollViewItemBase.DataBase> itemDataList, bool resetPos)
    {
        this.itemDataList = itemDataList;
        ignoreSetData = true;

        CreateItems();

        // Read before ResetPosition, which moves the scroll view back to its origin.
        Vector3 prevScrollViewPos = scrollViewTransform.localPosition;
        ResetPosition();

        if (resetPos)
        {
            scrollView.DisableSpring();
        }
        else
        {
            Move(prevScrollViewPos);

            if (IsAllItemInClipArea())
            {
                ResetPosition();
            }
            else if (IsLastItemOutsideMin())
            {
                AttachToMax();
            }
        }

        ignoreSetData = false;

        UpdateAllItem();
    }

    /// <summary>
    /// The id must be present: FindIndex gives -1 otherwise and RemoveAt throws. The list is the
    /// one last passed in, so the caller's list loses the entry too.
    /// </summary>
    public void RemoveData(int dataId)
    {
        itemDataList.RemoveAt(
            itemDataList.FindIndex(e => e.dataId == dataId));

        SetDataList(itemDataList);
    }

    /// <summary>
    /// Only touches a pooled item showing that id; itemDataList is not changed, so a later
    /// UpdateAllItem applies the list's entry again.
    /// </summary>
    public void UpdateData(ScrollViewItemBase.DataBase data,
        bool focus = true)
    {
        ScrollViewItemBase itemObj = itemList.Find(
            e => e.GetDataId() == data.dataId);

        if(itemObj == null)
        {
            return;
        }

        itemObj.SetData(data);

        if(focus)
        {
            itemObj.SetFocus(focus);
        }
    }

    /// <summary>
    /// Throws for an unknown id, since the -1 index is used directly; GetDataIndex returns -1
    /// instead.
    /// </summary>
    protected ScrollViewItemBase.DataBase GetData(int dataId)
    {
        int dataIndex = itemDataList.FindIndex(e => e.dataId == dataId);

        return itemDataList[dataIndex];
    }

    protected int GetDataIndex(int dataId)
    {
        return itemDataList.FindIndex(d => d.dataId == dataId);
    }


    /// <summary>
    /// Smallest dataId among pooled items fully inside the clip area; at least one must be fully
    /// shown, or indexing the empty result throws.
    /// </summary>
    private ScrollViewItemBase.DataBase GetFirstItemDataOfShownPerfectly()
    {
        List<ScrollViewItemBase> visibleItemList = itemList.FindAll(e =>
            IsItemShownPerfectly(e.GetDataId()));

        visibleItemList.Sort((a, b) => a.GetDataId() - b.GetDataId());

        return visibleItemList[0].data;
    }

    /// <summary>
    /// Returns the scroll view to its Init position and lays children out back to back from the
    /// origin: with item size 100, child 2 goes to y -200 in a vertical list or x 200 in a
    /// horizontal one. Children are reactivated before SortBasedOnScrollMovement assigns data.
    /// </summary>
    private void ResetPosition()
    {
        scrollView.DisableSpring();
        Vector3 diff = originScrollViewLocalPos - scrollViewTransform.localPosition;
        scrollView.MoveRelative(diff);

        for (int i = 0; i < wrapContentTransform.childCount; ++i)
        {
            Transform child = wrapContentTransform.GetChild(i);

            if (IsVertical())
            {
                child.localPosition = new Vector3(0, -i * GetItemSize(), 0);
            }
            else
            {
                child.localPosition = new Vector3(i * GetItemSize(), 0, 0);
            }

            child.gameObject.SetActive(true);
        }

        wrapContent.SortBasedOnScrollMovement();
    }


    /// <summary>
    /// Animated centering through UICenterOnChild; needs that component on the wrap content and
    /// does nothing when no pooled item shows the id.
    /// </summary>
    public void CenterOn(int dataId)
    {
        int itemIndex = itemList.FindIndex(e => e.GetDataId() == dataId);

        if (itemIndex == -1)
        {
            return;
        }

        centerOnChild.CenterOn(itemList[itemIndex].transform);
    }

    public void CenterOnPrev()
    {
        int targetIndex = curCenterDataIndex - 1;

        if (targetIndex < 0)
        {
            return;
        }

        CenterOnDirectly(itemDataList[targetIndex].dataId);
    }

    public void CenterOnNext()
    {
        int targetIndex = curCenterDataIndex + 1;

        if (itemDataList.Count - 1 < targetIndex)
        {
            return;
        }

        CenterOnDirectly(itemDataList[targetIndex].dataId);
    }

    /// <summary>
    /// Jumps so the entry sits at the clip centre, then calls CenterOn for UICenterOnChild's own
    /// centering and onCenter. Vertical, item size 100, list index 7 with pooled item 0 at y 0
    /// gives virtual y -700; a clip centre at y -150 gives a move of 550.
    /// </summary>
    public void CenterOnDirectly(int dataId)
    {
        ignoreSetData = true;

        ResetPosition();

        Vector3 itemVirtualLocalPos = GetItemVirtualLocalPos(dataId);

        float amountForSort = GetAmountForSortOnCenter(itemVirtualLocalPos);

        Move(amountForSort);

        ignoreSetData = false;

        UpdateAllItem();

        CenterOn(dataId);
    }

    /// <summary>
    /// Leaves a fully shown item alone; otherwise aligns it to the nearer edge. Ids at or below the
    /// first fully shown id go to the top or left edge, others to the bottom or right, so the
    /// choice holds when ids grow with list position.
    /// </summary>
    public void SortToShowPerfectly(int dataId)
    {
        if (IsItemShownPerfectly(dataId))
        {
            return;
        }

        ignoreSetData = true;

        // Read before ResetPosition changes what is on screen.
        int firstItemDataIdOfShownPerfectly = GetFirstItemDataOfShownPerfectly().dataId;

        GetAmountForSortToClipArea calculateMethod = null;
        if (IsVertical())
        {
            if (dataId <= firstItemDataIdOfShownPerfectly)
            {
                calculateMethod = new GetAmountForSortToClipArea(GetAmountForSortToClipAreaTop);
            }
            else
            {
                calculateMethod = new GetAmountForSortToClipArea(GetAmountForSortToClipAreaBottom);
            }
        }
        else
        {
            if (dataId <= firstItemDataIdOfShownPerfectly)
            {
                calculateMethod = new GetAmountForSortToClipArea(GetAmountForSortToClipAreaLeft);
            }
            else
            {
                calculateMethod = new GetAmountForSortToClipArea(GetAmountForSortToClipAreaRight);
            }
        }

        ResetPosition();

        Vector3 itemVirtualLocalPos = GetItemVirtualLocalPos(dataId);

        float amountForSort = calculateMethod(itemVirtualLocalPos);

        Move(amountForSort);

        ignoreSetData = false;

        UpdateAllItem();
    }

    /// <summary>
    /// Splits the move into steps of at most one item size in the move's direction, the last taking
    /// the remainder: 250 with item size 100 moves 100, 100, 50. Zero moves nothing, since the loop
    /// never runs.
    /// </summary>
    private void Move(float amount)
    {
        float amountForIter = (amount / Mathf.Abs(amount)) * GetItemSize();

        while (amount != 0)
        {
            if (Mathf.Abs(amount) < Mathf.Abs(amountForIter))
            {
                amountForIter = amount;
            }

            if (IsVertical())
            {
                scrollView.MoveRelative(new Vector3(0, amountForIter, 0));
            }
            else
            {
                scrollView.MoveRelative(new Vector3(amountForIter, 0, 0));
            }

            amount -= amountForIter;
        }
    }

    /// <summary>
    /// Moves by the difference between the target and current local position along the scroll axis.
    /// </summary>
    private void Move(Vector3 targetPos)
    {
        Move(IsVertical() ?
            targetPos.y - scrollViewTransform.localPosition.y :
            targetPos.x - scrollViewTransform.localPosition.x);
    }


    private bool IsVertical()
    {
        return UIScrollView.Movement.Vertical == scrollView.movement;
    }

    private int GetItemSize()
    {
        return wrapContent.itemSize;
    }

    private float GetItemHalfSize()
    {
        return GetItemSize() * 0.5f;
    }

    /// <summary>
    /// Size used for full-visibility checks and edge alignment; subclasses can return a visual size
    /// different from the slot spacing.
    /// </summary>
    protected virtual int GetItemVisualSize()
    {
        return GetItemSize();
    }

    private float GetItemVisualHalfSize()
    {
        return GetItemVisualSize() * 0.5f;
    }


    /// <summary>
    /// Position the entry would have if laid out consecutively from pooled item 0, downward in a
    /// vertical list and rightward in a horizontal one; callers run it right after ResetPosition.
    /// </summary>
    private UnityEngine.Vector3 GetItemVirtualLocalPos(int dataId)
    {
        int diffDataId = itemDataList.FindIndex(e => e.dataId == dataId);

        Vector3 itemTopLocalPos = itemList[0].transform.localPosition;

        return IsVertical() ?
            itemTopLocalPos - new Vector3(0, GetItemSize() * diffDataId, 0) :
            itemTopLocalPos + new Vector3(GetItemSize() * diffDataId, 0, 0);
    }

    private UnityEngine.Vector3 GetItemLocalPosBasedWrapContent(Transform item)
    {
        return wrapContentTransform.InverseTransformPoint(item.position);
    }

    /// <summary>
    /// True when the pooled item with that id lies wholly between the clip edges on the scroll
    /// axis, using the visual size; false when no pooled item shows it.
    /// </summary>
    private bool IsItemShownPerfectly(int dataId)
    {
        int index = GetItemIndex(dataId);

        if (index == -1)
        {
            return false;
        }

        bool isShownPerfectly = false;

        Vector3 itemLocalPosBasedWrapContent =
            GetItemLocalPosBasedWrapContent(itemList[index].transform);

        if (IsVertical())
        {
            float itemVisualBottom = itemLocalPosBasedWrapContent.y - GetItemVisualHalfSize();
            float itemVisualTop = itemLocalPosBasedWrapContent.y + GetItemVisualHalfSize();

            isShownPerfectly =
                GetClipAreaBottomBasedWrapContent() <= itemVisualBottom &&
                itemVisualTop <= GetClipAreaTopBasedWrapContent();
        }
        else
        {
            float itemVisualLeft = itemLocalPosBasedWrapContent.x - GetItemVisualHalfSize();
            float itemVisualRight = itemLocalPosBasedWrapContent.x + GetItemVisualHalfSize();

            isShownPerfectly =
                GetClipAreaLeftBasedWrapContent() <= itemVisualLeft &&
                itemVisualRight <= GetClipAreaRightBasedWrapContent();
        }

        return isShownPerfectly;
    }

    /// <summary>
    /// finalClipRegion holds centre x, centre y, width and height, so w is the height used by
    /// vertical lists and z the width.
    /// </summary>
    private float GetClipAreaSize()
    {
        return IsVertical() ? uiPanel.finalClipRegion.w : uiPanel.finalClipRegion.z;
    }

    /// <summary>
    /// Panel corners 0 and 2 are converted into wrap content space, the frame that item positions
    /// use.
    /// </summary>
    private UnityEngine.Vector3 GetClipAreaBottomLeftBaseWrapContent()
    {
        Vector3 leftBottomWorldPos = uiPanel.worldCorners[0];
        return wrapContentTransform.InverseTransformPoint(leftBottomWorldPos);
    }

    private UnityEngine.Vector3 GetClipAreaTopRightBaseWrapContent()
    {
        Vector3 rightTopWorldPos = uiPanel.worldCorners[2];
        return wrapContentTransform.InverseTransformPoint(rightTopWorldPos);
    }

    private float GetClipAreaLeftBasedWrapContent()
    {
        return GetClipAreaBottomLeftBaseWrapContent().x;
    }

    private float GetClipAreaRightBasedWrapContent()
    {
        return GetClipAreaTopRightBaseWrapContent().x;
    }

    private float GetClipAreaTopBasedWrapContent()
    {
        return GetClipAreaTopRightBaseWrapContent().y;
    }

    private float GetClipAreaBottomBasedWrapContent()
    {
        return GetClipAreaBottomLeftBaseWrapContent().y;
    }

    /// <summary>
    /// With 3 entries of size 100 and a 400-unit clip, 300 &lt;= 400 gives true.
    /// </summary>
    private bool IsAllItemInClipArea()
    {
        float totalItemSize = itemDataList.Count * GetItemSize();

        return totalItemSize <= GetClipAreaSize();
    }


    private UnityEngine.Vector3 GetCenterLocalPos()
    {
        Vector3 bottomLeftLocalPos = GetClipAreaBottomLeftBaseWrapContent();
        Vector3 topRightLocalPos = GetClipAreaTopRightBaseWrapContent();

        return Vector3.Lerp(bottomLeftLocalPos, topRightLocalPos, 0.5f);
    }

    /// <summary>
    /// Scroll distance that brings the target to the clip centre on the scroll axis.
    /// </summary>
    private float GetAmountForSortOnCenter(Vector3 targetLocalPos)
    {
        Vector3 anchorLocalPos = GetCenterLocalPos();

        return IsVertical() ?
            anchorLocalPos.y - targetLocalPos.y :
            anchorLocalPos.x - targetLocalPos.x;
    }

    private float GetAmountForSortToClipAreaLeft(Vector3 targetLocalPos)
    {
        return GetClipAreaLeftBasedWrapContent() - (targetLocalPos.x - GetItemVisualHalfSize());
    }

    private float GetAmountForSortToClipAreaRight(Vector3 targetLocalPos)
    {
        return GetClipAreaRightBasedWrapContent() - (targetLocalPos.x + GetItemVisualHalfSize());
    }

    /// <summary>
    /// Puts the target's visual top on the clip top: top 200, target y -500 and half visual size 50
    /// give 200 - (-450) = 650.
    /// </summary>
    private float GetAmountForSortToClipAreaTop(Vector3 targetLocalPos)
    {
        return GetClipAreaTopBasedWrapContent() - (targetLocalPos.y + GetItemVisualHalfSize());
    }

    private float GetAmountForSortToClipAreaBottom(Vector3 targetLocalPos)
    {
        return GetClipAreaBottomBasedWrapContent() - (targetLocalPos.y - GetItemVisualHalfSize());
    }


    private int GetMaxItemNum()
    {
        int maxItemNum = (int)(GetClipAreaSize() / GetItemSize());
        maxItemNum += PaddingItemNum;

        return maxItemNum;
    }

    /// <summary>
    /// Matches on the item's data field rather than GetDataId.
    /// </summary>
    private int GetItemIndex(int dataId)
    {
        return itemList.FindIndex(e => e.data.dataId == dataId);
    }
}
