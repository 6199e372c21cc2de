/*
 * Lays out the sibling UIGrid on Start and again at the end of that frame, then disables itself.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Grid Reposition.(UNIT 5 Ver.0.1)
/// 初期化直後に再描画を行います。
/// </summary>
[RequireComponent(typeof(UIGrid))]
[AddComponentMenu("NGUI/Interaction/Grid Reposition (UNIT5)")]
public class UIGridReposition : MonoBehaviour
{
    private UIGrid widGrid;
    //--------------------
    //--------------------
    //--------------------
    void Awake()
    {
        widGrid = GetComponent<UIGrid>();
    }
    //--------------------
    void Start()
    {
        Reposition();
    }
    //--------------------
    void Reposition()
    {
        StartCoroutine(DoReposition());
    }
    //--------------------
    IEnumerator DoReposition()
    {
        widGrid.Reposition();
        // The second pass catches children added or resized during the first frame after the first
        // layout.
        yield return CoroutineUtil.waitForEndOfFrame;
        widGrid.Reposition();
        // 処理終了
        enabled = false;
    }
}
