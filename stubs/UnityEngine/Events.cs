// Stand-in for Unity's UnityEngine.Events namespace. The game only names the namespace; it holds
// the plain callback type.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
