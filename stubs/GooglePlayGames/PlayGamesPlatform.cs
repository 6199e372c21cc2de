// Stand-in for Google Play Games' PlayGamesPlatform: the sign-in service is not rebuilt. Activate
// only records that the platform was chosen; sign-in itself goes through UnityEngine.Social.
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;

        internal static bool activated;

        public static void Activate()
        {
            activated = true;
            if (DebugLogEnabled)
            {
                Debug.Log("[PlayGames] Activate");
            }
        }
    }
}
