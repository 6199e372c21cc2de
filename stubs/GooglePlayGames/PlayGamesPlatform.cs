// Stand-in for Google Play Games' PlayGamesPlatform: the sign-in service is not rebuilt. Activate
// only logs, when DebugLogEnabled; sign-in itself goes through UnityEngine.Social.
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;

        public static void Activate()
        {
            if (DebugLogEnabled)
            {
                Debug.Log("[PlayGames] Activate");
            }
        }
    }
}
