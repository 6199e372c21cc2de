// Stand-in for NGUI's UIRoot: the top of the interface, under which panels are placed.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
