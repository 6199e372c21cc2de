// Stand-in for Unity's SceneManager: engine scenes are not files here, so LoadScene destroys every
// root object not kept by DontDestroyOnLoad and asks the host (sceneBuilder) to build the scene.
// Asked for during a frame, the load happens when that frame ends, as in Unity; outside a frame
// (the host starting up, a test) it happens at once.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Builds the named scene's root objects; set by the host.
        public static Action<string> sceneBuilder;

        static string pendingScene;

        public static void LoadScene(string sceneName)
        {
            if (PlayerLoop.inFrame)
            {
                pendingScene = sceneName;
                return;
            }
            Load(sceneName);
        }

        internal static void RunPendingLoad()
        {
            if (pendingScene == null)
            {
                return;
            }
            string name = pendingScene;
            pendingScene = null;
            Load(name);
        }

        static void Load(string sceneName)
        {
            foreach (GameObject go in GameObject.LiveObjects())
            {
                if (!go.isDestroyed && go.transform.parent == null && !go.keptOnLoad)
                {
                    go.DestroyNow();
                }
            }
            if (sceneBuilder == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no scene builder is set.");
                return;
            }
            sceneBuilder(sceneName);
        }
    }
}
