// Stand-in for NGUI's UIGrid: lays its active children out in their order on one line, cellWidth
// apart left to right (Horizontal) or cellHeight apart top to bottom (Vertical). It lays out on
// Start, and again in the next Update after being enabled or after repositionNow is set.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public bool repositionNow = false;

    protected void Start()
    {
        Reposition();
    }

    protected void OnEnable()
    {
        repositionNow = true;
    }

    protected void Update()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }

    public void Reposition()
    {
        repositionNow = false;
        Transform parent = transform;
        int x = 0;
        for (int i = 0; i < parent.childCount; ++i)
        {
            Transform t = parent.GetChild(i);
            if (!t.gameObject.activeSelf)
            {
                continue;
            }
            float z = t.localPosition.z;
            t.localPosition = (arrangement == Arrangement.Horizontal) ?
                new Vector3(cellWidth * x, 0f, z) :
                new Vector3(0f, -cellHeight * x, z);
            ++x;
        }
    }
}
