// Stand-in for Unity's UnityEngine.Assertions namespace. The game only names the namespace, so it
// holds an empty Assert.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
