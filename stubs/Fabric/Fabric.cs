// Stand-in for Fabric's runtime entry point (Fabric.Runtime.Fabric): the analytics kit is not
// rebuilt; Initialize only records that it ran and says so in the log.
using UnityEngine;

namespace Fabric.Runtime
{
    public class Fabric
    {
        internal static bool initialized;

        public static void Initialize()
        {
            initialized = true;
            Debug.Log("[Fabric] Initialize");
        }
    }
}
