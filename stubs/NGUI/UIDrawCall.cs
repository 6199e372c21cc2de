// Stand-in for NGUI's UIDrawCall: the render queue a batch of widgets is drawn in.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public int renderQueue = 3000;
}
