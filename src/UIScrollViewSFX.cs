/*
 * Plays its entry each time a different item from a list lands near a pivot. Init records the
 * previous and current items, plays once, and restarts a per-frame coroutine. That coroutine looks
 * for the first active item within rangeH and rangeV of the pivot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class UIScrollViewSFX : AudioToolkitPlayBase
{
    [SerializeField]
    private Transform pivot;
    [SerializeField]
    private float rangeH = 0.1f;
    [SerializeField]
    private float rangeV = 0.3f;

    private List<Transform> itemList;

    private Transform prevItem;
    private Transform currItem;

    private bool checkH;
    private bool checkV;

    private Coroutine update;

    private void Awake()
    {
        // These are computed once. A range of 0 or less turns off that axis, and with both axes
        // off no item ever matches.
        checkH = rangeH > 0;
        checkV = rangeV > 0;
    }

    public void Init(List<Transform> itemList, Transform item)
    {
        this.itemList = itemList;

        prevItem = itemList.Find(i => i != null && i.transform != null && IsInTarget(i.transform));
        currItem = item;

        if (update != null)
        {
            StopCoroutine(update);
        }
        Play();
        update = StartCoroutine(DoUpdate());
    }

    private IEnumerator DoUpdate()
    {
        while (true)
        {
            yield return CoroutineUtil.waitForEndOfFrame;
            if (itemList.IsNullOrEmpty())
            {
                continue;
            }

            var item = itemList.Find(i => i != null && i.transform != null && IsInTarget(i.transform));
            // Matching prevItem as well keeps a move back to the item just left from replaying the
            // sound.
            if (item == null || item == prevItem || item == currItem)
            {
                continue;
            }

            prevItem = currItem;
            currItem = item;
            Play();
        }
    }

    private bool IsInTarget(Transform item)
    {
        if (!item.gameObject.activeSelf)
        {
            return false;
        }

        if (checkH && checkV)
        {
            return IsInRangeH(item) && IsInRangeV(item);
        }
        else if (checkH)
        {
            return IsInRangeH(item);
        }
        else if (checkV)
        {
            return IsInRangeV(item);
        }
        return false;
    }

    private bool IsInRangeH(Transform item)
    {
        // The comparison is strict and in world units. Example: with rangeH 0.1 and the pivot at x
        // 0, an item at x 0.05 matches, but one at x 0.1 does not.
        return Mathf.Abs(pivot.position.x - item.position.x) < rangeH;
    }

    private bool IsInRangeV(Transform item)
    {
        return Mathf.Abs(pivot.position.y - item.position.y) < rangeV;
    }
}
