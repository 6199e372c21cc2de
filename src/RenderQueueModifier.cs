/*
 * Keeps the materials of child renderers drawn just in front of or just behind an NGUI widget. It
 * sets their render queue to the widget's draw-call queue plus or minus queueOffset.
 */
using UnityEngine;

public sealed class RenderQueueModifier : MonoBehaviour
{
    public enum RenderType
    {
        Front,
        Back
    }

    [SerializeField]
    private UIWidget target;
    [SerializeField]
    private RenderType type;

    private Renderer[] renderers;
    private int lastQueue = 0;

    [SerializeField]
    private int queueOffset = 1000;

    void Start()
    {
        // Renderers are collected once in Start, so children added later are not updated.
        renderers = GetComponentsInChildren<Renderer>();
    }

    public void SetTarget(UIWidget target)
    {
        this.target = target;
    }

    void FixedUpdate()
    {
        if (target == null || target.drawCall == null)
        {
            return;
        }

        int queue = target.drawCall.renderQueue;
        // Example: a draw-call queue of 3000 with offset 1000 gives 4000 for Front and 2000 for
        // Back.
        queue += ((type == RenderType.Front) ? 1 : -1) * queueOffset;

        // Materials are rewritten only when the computed queue changes, not on every physics step.
        if (lastQueue != queue)
        {
            lastQueue = queue;
            for (int i = 0; i < renderers.Length; ++i)
            {
                Renderer renderer = renderers[i];
                for (int j = 0; j < renderer.materials.Length; j++)
                {
                    // Renderer.materials hands out per-renderer material instances, so shared
                    // materials keep their own queue.
                    renderer.materials[j].renderQueue = lastQueue;
                }
            }
        }
    }
}
