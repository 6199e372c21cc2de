// Stand-in for Google Mobile Ads' MobileAds: no ad service is reached; Initialize records the app id
// and says so in the log.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class MobileAds
    {
        internal static string appId;

        public static void Initialize(string appId)
        {
            MobileAds.appId = appId;
            Debug.Log("[Ads] Initialize " + appId);
        }
    }
}
