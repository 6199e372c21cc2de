using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Does Unity's part for the game: sets the paths, builds each scene when it is loaded, runs the
/// player loop at 1/60 s a frame, and is the touch input and the screen, as text. Program and the
/// tests drive it through Command.
/// </summary>
public static class GameHost
{
    public const float FRAME_TIME = 1f / 60f;

    /// <summary>
    /// A touch takes this long, press to release.
    /// </summary>
    const float TAP_TIME = 0.1f;

    static bool paused;
    static HostInput input;

    public static bool quit
    {
        get { return PlayerLoop.quitRequested; }
    }

    public static void Start(string dataPath, int? seed)
    {
        string assets = Path.Combine(AppContext.BaseDirectory, "Assets");
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        Application.streamingAssetsPath = Path.Combine(assets, "StreamingAssets");
        Resources.rootPath = Path.Combine(assets, "Resources");
        if (seed.HasValue)
        {
            UnityEngine.Random.InitState(seed.Value);
        }

        GameObject go = new GameObject("_HostInput");
        Object.DontDestroyOnLoad(go);
        input = go.AddComponent<HostInput>();

        SceneManager.sceneBuilder = BuildScene;
        SceneManager.LoadScene("Splash");
        RunFrames(1);
    }

    /// <summary>
    /// Builds a scene's root objects: the main camera, the UI root of the scene (its
    /// UINavigationController holds the scene's own panels) and the scene object, which wakes once
    /// it has its navigation controller.
    /// </summary>
    public static void BuildScene(string name)
    {
        // The 3D camera looks down on the track from behind the runner's start; the runner keeps
        // this offset as it follows.
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().fieldOfView = 25f;
        camera.AddComponent<CameraFieldOfViewModifier>();
        camera.transform.position = new Vector3(8f, 13f, -8f);
        camera.transform.rotation = Quaternion.Euler(50f, -45f, 0f);

        GameObject ui = PrefabUtil.Instantiate("UI/UIRoot_" + name);
        ui.name = "UI Root";

        GameObject scene = PrefabUtil.Instantiate("Scenes/Scene" + name);
        FieldInfo field = typeof(SceneBase).GetField("navigationController", BindingFlags.Instance | BindingFlags.NonPublic);
        field.SetValue(scene.GetComponent<SceneBase>(), ui.GetComponent<UINavigationController>());
        scene.SetActive(true);
    }

    /// <summary>
    /// Runs one command and returns what the screen shows after it.
    /// </summary>
    public static string Command(string line)
    {
        string[] parts = line.Trim().Split(new char[] { ' ' }, 2);
        string arg = (parts.Length > 1) ? parts[1].Trim() : null;
        string note = null;
        switch (parts[0])
        {
            case "tap":
                note = Tap(arg);
                break;
            case "wait":
                Wait(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "back":
                Back();
                break;
            case "pause":
                paused = true;
                PlayerLoop.SendApplicationPause(true);
                break;
            case "resume":
                paused = false;
                PlayerLoop.SendApplicationPause(false);
                RunFrames(1);
                break;
            case "quit":
                PlayerLoop.quitRequested = true;
                return "bye";
            default:
                note = "unknown command: " + parts[0];
                break;
        }
        if (quit)
        {
            return (note != null ? note + "\n" : "") + "the game has quit";
        }
        return (note != null ? note + "\n" : "") + Screen();
    }

    public static void Wait(float seconds)
    {
        if (paused)
        {
            // A paused app runs no frames; only the real clock goes on.
            PlayerLoop.Sleep(seconds);
            return;
        }
        RunFrames(Mathf.RoundToInt(seconds / FRAME_TIME));
    }

    static void RunFrames(int count)
    {
        for (int i = 0; i < count && !quit; i++)
        {
            PlayerLoop.RunFrame(FRAME_TIME);
        }
    }

    static void Back()
    {
        if (paused)
        {
            return;
        }
        Input.SetKey(KeyCode.Escape, true);
        RunFrames(1);
        Input.SetKey(KeyCode.Escape, false);
        RunFrames(Mathf.RoundToInt(TAP_TIME / FRAME_TIME));
    }

    /// <summary>
    /// A touch on the widget named name in the topmost panel that has one, or on empty screen
    /// without a name. It is delivered in the next frame, as NGUI's camera does.
    /// </summary>
    static string Tap(string name)
    {
        if (paused)
        {
            return "the game is paused";
        }
        if (UINavigationController.instance != null && UINavigationController.instance.isBlocked)
        {
            return "blocked: the touch reaches no widget";
        }
        GameObject target = FindWidget(name);
        if (name != null && target == null)
        {
            return "no widget named " + name;
        }
        input.pending = target;
        input.hasPending = true;
        RunFrames(Mathf.RoundToInt(TAP_TIME / FRAME_TIME));
        return (name != null && target.name != name) ? name + " is covered: the touch lands on a backdrop" : null;
    }

    /// <summary>
    /// A panel's backdrop covers the screen, so a touch that misses the panel's own widgets lands
    /// on the backdrop and reaches no panel below. Without a name, the touch misses every widget.
    /// </summary>
    static GameObject FindWidget(string name)
    {
        FieldInfo backdropField = typeof(UIPanelController).GetField("backdropTouch", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (UIPanel panel in OpenPanels())
        {
            foreach (GameObject go in VisibleObjects(panel.transform))
            {
                if (go.name == name)
                {
                    return go;
                }
            }
            UIPanelController controller = panel.GetComponent<UIPanelController>();
            UIButton backdrop = (controller != null) ? backdropField.GetValue(controller) as UIButton : null;
            if (backdrop != null && backdrop.gameObject.activeInHierarchy)
            {
                return backdrop.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// The open panels, top first, each with its active buttons, toggles and labels.
    /// </summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        foreach (UIPanel panel in OpenPanels())
        {
            sb.AppendLine("[" + panel.name.Replace("(Clone)", "") + "]");
            foreach (GameObject go in VisibleObjects(panel.transform))
            {
                UIButton button = go.GetComponent<UIButton>();
                UIToggle toggle = go.GetComponent<UIToggle>();
                UILabel label = go.GetComponent<UILabel>();
                if (toggle != null)
                {
                    sb.AppendLine("  toggle " + go.name + ": " + (toggle.value ? "on" : "off"));
                }
                else if (button != null)
                {
                    sb.AppendLine("  button " + go.name + (button.isEnabled ? "" : " (disabled)"));
                }
                if (label != null)
                {
                    sb.AppendLine("  label " + go.name + ": " + label.text);
                }
            }
        }
        if (GoogleMobileAds.Api.BannerView.anyShown)
        {
            sb.AppendLine("[banner ad]");
        }
        return sb.ToString().TrimEnd();
    }

    /// <summary>
    /// Active panels that are not inside another panel, the highest depth first.
    /// </summary>
    static List<UIPanel> OpenPanels()
    {
        List<UIPanel> list = new List<UIPanel>();
        foreach (UIPanel panel in Object.FindObjectsOfType<UIPanel>())
        {
            Transform parent = panel.transform.parent;
            if (parent == null || parent.GetComponentInParent<UIPanel>() == null)
            {
                list.Add(panel);
            }
        }
        // Stable: panels of the same depth keep their order.
        List<UIPanel> sorted = new List<UIPanel>();
        foreach (UIPanel panel in list)
        {
            int i = 0;
            while (i < sorted.Count && sorted[i].depth >= panel.depth)
            {
                i++;
            }
            sorted.Insert(i, panel);
        }
        return sorted;
    }

    /// <summary>
    /// Active objects below root, depth first, on a layer a UI camera draws.
    /// </summary>
    static List<GameObject> VisibleObjects(Transform root)
    {
        int mask = 0;
        foreach (UICamera uiCamera in Object.FindObjectsOfType<UICamera>())
        {
            Camera camera = uiCamera.GetComponent<Camera>();
            mask |= (camera != null) ? camera.cullingMask : -1;
        }
        List<GameObject> list = new List<GameObject>();
        Collect(root, mask, list);
        return list;
    }

    static void Collect(Transform tf, int mask, List<GameObject> list)
    {
        if (!tf.gameObject.activeInHierarchy)
        {
            return;
        }
        if ((mask & (1 << tf.gameObject.layer)) != 0)
        {
            list.Add(tf.gameObject);
        }
        for (int i = 0; i < tf.childCount; i++)
        {
            Collect(tf.GetChild(i), mask, list);
        }
    }
}

/// <summary>
/// Delivers the host's touch inside a frame's Update, as NGUI's camera handles input.
/// </summary>
public sealed class HostInput : MonoBehaviour
{
    public GameObject pending;
    public bool hasPending;

    void Update()
    {
        if (hasPending)
        {
            hasPending = false;
            GameObject target = pending;
            pending = null;
            UICamera.Tap(target);
        }
    }
}
