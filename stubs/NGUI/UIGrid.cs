// Stand-in for NGUI's UIGrid: lays its active children out in their order, cellHeight apart top
// to bottom (the game's one grid is Vertical). It lays out on Start, and again in the next Update
// after being enabled or after repositionNow is set.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Vertical;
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
        int row = 0;
        for (int i = 0; i < parent.childCount; ++i)
        {
            Transform t = parent.GetChild(i);
            if (!t.gameObject.activeSelf)
            {
                continue;
            }
            float z = t.localPosition.z;
            t.localPosition = new Vector3(0f, -cellHeight * row, z);
            ++row;
        }
    }
}
