// Stand-in for Unity's Application, Screen, QualitySettings, RenderSettings, SystemInfo, Caching,
// LayerMask and Input, with the enums the game names. A desktop player: paths are plain settable
// strings (the host and tests set them), OpenURL only logs, Quit asks the host to stop, and key
// state comes from the host through Input.SetKey.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
        public static string streamingAssetsPath = Path.Combine("Assets", "StreamingAssets");
        /// <summary>
        /// A settable field with a fixed starting value here; Unity's internetReachability is a
        /// read-only property that asks the system about the network.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate = -1;

        public static bool isPlaying
        {
            get { return true; }
        }

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows())
                {
                    return RuntimePlatform.WindowsPlayer;
                }
                if (OperatingSystem.IsMacOS())
                {
                    return RuntimePlatform.OSXPlayer;
                }
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static void OpenURL(string url)
        {
            // Only writes the address to the log; Unity's OpenURL opens it with the system's
            // default handler, such as the browser.
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            PlayerLoop.quitRequested = true;
        }

        // A desktop player has no advertising identifier: false, and the callback is not called.
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            return false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size starts at a fixed 720 by 1280 and changes only through SetResolution, which
        /// here just stores the numbers; Unity's Screen reports the real window or display size.
        /// </summary>
        static int screenWidth = 720;
        static int screenHeight = 1280;

        public static int width
        {
            get { return screenWidth; }
        }

        public static int height
        {
            get { return screenHeight; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            screenWidth = width;
            screenHeight = height;
        }
    }

    public static class QualitySettings
    {
        public static int pixelLightCount = 4;
        public static AnisotropicFiltering anisotropicFiltering = AnisotropicFiltering.Enable;
        public static int antiAliasing;
        public static int shadowCascades = 4;
        public static float shadowDistance = 150f;
        public static int vSyncCount = 1;
    }

    public static class RenderSettings
    {
        public static bool fog;
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            // A fixed string here; Unity reports the model of the device.
            get { return "PC"; }
        }

        public static string deviceName
        {
            get { return Environment.MachineName; }
        }
    }

    public static class Caching
    {
        public static bool ready
        {
            get { return true; }
        }
    }

    // Layer numbers: Unity's built-in ones, then the game's own from 8.
    public struct LayerMask
    {
        static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Character", "IgnoreRender", "RoadAndCollider", "Sign"
        };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            return Array.IndexOf(names, layerName);
        }
    }

    // Keys are held or released by the host (SetKey); each frame takes a snapshot, so GetKeyDown
    // is true on the first frame a key is held.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> current = new HashSet<KeyCode>();
        static HashSet<KeyCode> previous = new HashSet<KeyCode>();

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        internal static void BeginFrame()
        {
            previous = current;
            current = new HashSet<KeyCode>(held);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return current.Contains(key) && !previous.Contains(key);
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum AnisotropicFiltering
    {
        Enable = 1
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        XBOX360 = 10,
        PS3 = 9,
        Android = 11,
        LinuxPlayer = 13,
        WebGLPlayer = 17,
        MetroPlayerX86 = 18,
        MetroPlayerX64 = 19,
        MetroPlayerARM = 20,
        WP8Player = 21,
        TizenPlayer = 23,
        PSP2 = 24,
        PS4 = 25,
        XboxOne = 27,
        SamsungTVPlayer = 28,
        WiiU = 30,
        tvOS = 31
    }
}
