// Stand-in for Google Mobile Ads' MobileAds: no ad service is reached; Initialize only logs the app
// id.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class MobileAds
    {
        public static void Initialize(string appId)
        {
            Debug.Log("[Ads] Initialize " + appId);
        }
    }
}
