// Stand-in for NGUI's UIWrapContent: keeps a few child views one itemSize apart along the scroll
// view's axis and, as the content moves, carries the views that fall too far behind the clip
// centre over to the front, so a long list needs only as many views as fit. Each view's real
// index is its position over itemSize (x to the right, y upward, so a vertical list counts down
// from 0); a view is only carried to a real index within minIndex..maxIndex (unless both are
// equal). onInitializeItem(view, its index among the views, its real index) tells the list which
// entry a view now shows: for every view on the first pass and after a sort, and for each carried
// view.
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    public int minIndex = 0;
    public int maxIndex = 0;

    public OnInitializeItem onInitializeItem;

    protected Transform mTrans;
    protected UIPanel mPanel;
    protected UIScrollView mScroll;
    protected bool mHorizontal = false;
    protected bool mFirstTime = true;
    protected List<Transform> mChildren = new List<Transform>();

    protected void Start()
    {
        SortBasedOnScrollMovement();
        WrapContent();
        if (mPanel != null)
        {
            mPanel.onClipMove += OnMove;
        }
        mFirstTime = false;
    }

    protected void OnDestroy()
    {
        if (mPanel != null)
        {
            mPanel.onClipMove -= OnMove;
        }
    }

    protected virtual void OnMove(UIPanel panel)
    {
        WrapContent();
    }

    /// <summary>
    /// Views in order of their position along the axis (left to right, top to bottom), placed
    /// again from 0 and bound again.
    /// </summary>
    public void SortBasedOnScrollMovement()
    {
        if (!CacheScrollView())
        {
            return;
        }
        CollectChildren();
        if (mHorizontal)
        {
            mChildren.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        }
        else
        {
            mChildren.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        }
        ResetChildPositions();
    }

    /// <summary>
    /// Views in order of their names, placed again from 0 and bound again.
    /// </summary>
    public void SortAlphabetically()
    {
        if (!CacheScrollView())
        {
            return;
        }
        CollectChildren();
        mChildren.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        ResetChildPositions();
    }

    public virtual void WrapContent()
    {
        if (!CacheScrollView() || itemSize == 0)
        {
            return;
        }

        float extents = itemSize * mChildren.Count * 0.5f;
        Vector3[] corners = mPanel.worldCorners;
        Vector3 center = mTrans.InverseTransformPoint((corners[0] + corners[2]) * 0.5f);

        for (int i = 0; i < mChildren.Count; ++i)
        {
            Transform t = mChildren[i];
            if (t == null)
            {
                continue;
            }
            Vector3 pos = t.localPosition;
            float distance = mHorizontal ? pos.x - center.x : pos.y - center.y;
            float shift = 0f;
            if (distance < -extents)
            {
                shift = extents * 2f;
            }
            else if (distance > extents)
            {
                shift = -extents * 2f;
            }

            if (shift != 0f)
            {
                Vector3 moved = pos;
                if (mHorizontal)
                {
                    moved.x += shift;
                }
                else
                {
                    moved.y += shift;
                }
                int realIndex = RealIndex(moved);
                if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                {
                    t.localPosition = moved;
                    UpdateItem(t, i);
                    continue;
                }
            }

            if (mFirstTime)
            {
                UpdateItem(t, i);
            }
        }
    }

    protected virtual void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem != null)
        {
            onInitializeItem(item.gameObject, index, RealIndex(item.localPosition));
        }
    }

    int RealIndex(Vector3 pos)
    {
        return Mathf.RoundToInt((mHorizontal ? pos.x : pos.y) / itemSize);
    }

    void CollectChildren()
    {
        mChildren.Clear();
        for (int i = 0; i < mTrans.childCount; ++i)
        {
            mChildren.Add(mTrans.GetChild(i));
        }
    }

    void ResetChildPositions()
    {
        for (int i = 0; i < mChildren.Count; ++i)
        {
            Transform t = mChildren[i];
            t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
            UpdateItem(t, i);
        }
    }

    /// <summary>
    /// Finds the scroll view and its panel above this object. False when there is none.
    /// </summary>
    protected bool CacheScrollView()
    {
        mTrans = transform;
        if (mScroll == null)
        {
            for (Transform t = mTrans.parent; t != null && mScroll == null; t = t.parent)
            {
                mScroll = t.GetComponent<UIScrollView>();
            }
            if (mScroll == null)
            {
                return false;
            }
            mPanel = mScroll.GetComponent<UIPanel>();
        }
        if (mPanel == null)
        {
            return false;
        }
        mHorizontal = mScroll.movement == UIScrollView.Movement.Horizontal;
        return true;
    }
}
