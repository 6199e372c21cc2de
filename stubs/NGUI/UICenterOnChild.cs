// Stand-in for NGUI's UICenterOnChild: sits on the object holding a scroll view's items and moves
// the scroll view so that one item sits at the centre of the clip area. The move happens at once;
// then onCenter gets the centred item.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;

    protected void Start()
    {
        Recenter();
    }

    /// <summary>
    /// Centres on the active child nearest the clip centre, if any.
    /// </summary>
    public void Recenter()
    {
        UIScrollView scroll = FindScrollView();
        if (scroll == null || scroll.panel == null)
        {
            return;
        }
        Vector3 center = ClipCenter(scroll.panel);
        Transform closest = null;
        float best = float.MaxValue;
        Transform t = transform;
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (!child.gameObject.activeInHierarchy)
            {
                continue;
            }
            float dist = (child.position - center).sqrMagnitude;
            if (dist < best)
            {
                best = dist;
                closest = child;
            }
        }
        if (closest != null)
        {
            CenterOn(closest);
        }
    }

    /// <summary>
    /// Moves the scroll view along its free axes so target sits at the clip centre.
    /// </summary>
    public void CenterOn(Transform target)
    {
        UIScrollView scroll = FindScrollView();
        if (target == null || scroll == null || scroll.panel == null)
        {
            return;
        }
        Transform panelTrans = scroll.panel.transform;
        Vector3 offset = panelTrans.InverseTransformPoint(target.position) -
            panelTrans.InverseTransformPoint(ClipCenter(scroll.panel));
        if (!scroll.canMoveHorizontally) offset.x = 0f;
        if (!scroll.canMoveVertically) offset.y = 0f;
        offset.z = 0f;

        scroll.MoveRelative(-offset);

        if (onCenter != null)
        {
            onCenter(target.gameObject);
        }
    }

    static Vector3 ClipCenter(UIPanel panel)
    {
        Vector3[] corners = panel.worldCorners;
        return (corners[0] + corners[2]) * 0.5f;
    }

    UIScrollView FindScrollView()
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            UIScrollView scroll = t.GetComponent<UIScrollView>();
            if (scroll != null)
            {
                return scroll;
            }
        }
        return null;
    }
}
