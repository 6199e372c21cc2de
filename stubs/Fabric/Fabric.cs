// Stand-in for Fabric's runtime entry point (Fabric.Runtime.Fabric): the analytics kit is not
// rebuilt; Initialize only says so in the log.
using UnityEngine;

namespace Fabric.Runtime
{
    public class Fabric
    {
        public static void Initialize()
        {
            Debug.Log("[Fabric] Initialize");
        }
    }
}
