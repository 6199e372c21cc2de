/*
 * Base for a scroll view list item that holds its wrap index, its owning list and a DataBase
 * payload carrying an id. It can scale a chosen transform. It can also slide its direct children
 * sideways by a fraction of the distance given by moveLimitMark, measured from the child positions
 * recorded in Init.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ScrollViewItemBase : MonoBehaviour
{
    [System.NonSerialized, HideInInspector]
    public int wrapIndex;

    [SerializeField]
    private Transform moveLimitMark;

    protected ScrollViewListBase scrollView;

    private float moveLimit;
    private float curMoveX;
    private List<Transform> children = new List<Transform>();
    private List<Vector3> childrenOriginLocalPos = new List<Vector3>();

    public DataBase data { get; protected set; }

    public void Init(int wrapIndex, ScrollViewListBase scrollView)
    {
        this.wrapIndex = wrapIndex;
        this.scrollView = scrollView;

        // Without a limit mark no children are recorded, so MoveVisual has nothing to move.
        if(null != moveLimitMark)
        {
            // Only the mark's distance from the center counts; the direction comes from which Move
            // method is called.
            moveLimit = Mathf.Abs(moveLimitMark.localPosition.x);

            Transform child = null;
            // Each child and its starting position are stored at the same index, which MoveVisual
            // relies on.
            for(int i = 0; i < this.transform.childCount; i++)
            {
                child = this.transform.GetChild(i);
                this.children.Add(child);
                this.childrenOriginLocalPos.Add(child.localPosition);
            }
        }
    }

    public int GetDataId()
    {
        // Data must have been set through SetData or SetBaseData first.
        return this.data.dataId;
    }

    /// <summary>
    /// Stores data without going through a subclass's SetData override.
    /// </summary>
    public void SetBaseData(DataBase data)
    {
        this.data = data;
    }

    public virtual void SetData(DataBase data)
    {
        this.data = data;
    }

    public virtual void SetScale(float scale)
    {
        this.GetScaleTarget().localScale = Vector3.one * scale;
    }

    public virtual Transform GetScaleTarget()
    {
        return this.transform;
    }

    public virtual void SetFocus(bool focus)
    {
    }

    public void MoveVisualToLeft(float rate)
    {
        // Example: moveLimit 40 and rate 0.5 give -20, a shift of 20 units left of the original x.
        float distance = -1f * this.moveLimit * rate;
        MoveVisual( distance );
    }

    public void MoveVisualToRight(float rate)
    {
        float distance = 1f * this.moveLimit * rate;
        MoveVisual( distance );
    }

    protected virtual void MoveVisual(float distance)
    {
        // Offsets are absolute from the original positions, not cumulative, so a repeated value
        // can be skipped.
        if (this.curMoveX == distance) {
            return;
        }
        this.curMoveX = distance;

        float x = 0f;
        for (int i = 0; i < this.children.Count; i++){
            // Only x changes; y and z keep their current values.
            x = this.childrenOriginLocalPos[i].x + distance;
            this.children[i].localPosition = new Vector3(x, this.children[i].localPosition.y, this.children[i].localPosition.z);
        }
    }

    public class DataBase
    {
        public int dataId;

        public DataBase(int dataId)
        {
            this.dataId = dataId;
        }
    }
}
