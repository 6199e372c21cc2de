// Stand-in for Unity's UnityEngine.Assertions namespace. The game only names the namespace, so it
// holds the one check: a failed assertion is logged as an error, as in a Unity player.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition)
            {
                Debug.LogError("Assertion failed" + (message == null ? "" : ": " + message));
            }
        }
    }
}
