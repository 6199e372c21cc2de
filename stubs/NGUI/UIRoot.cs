// Stand-in for NGUI's UIRoot: the top of the interface, under which panels are placed. It keeps
// the virtual screen height the interface is laid out for.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 1920;
}
