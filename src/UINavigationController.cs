using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sits on the UI root of each scene and keeps its panels as a stack. The scene's own panels are
/// pushed first, in the order set on this object, and stay at the bottom: hasOpenedPanel counts
/// only the panels opened over them, and PopPanel never takes them away.
/// </summary>
[RequireComponent(typeof(UIRoot))]
public sealed class UINavigationController : MonoBehaviour
{
    /// <summary>
    /// Each panel draws 100 depths above the panel below, room for the panels a panel keeps
    /// above itself (the select list at +50), and 300 units nearer the camera, so the backdrop
    /// moved 100 units back stays in front of the panel below.
    /// </summary>
    const int PANEL_DEPTH_START = 100;
    const int PANEL_DEPTH_STEP = 100;
    const int PANEL_Z_STEP = -300;

    const string BLOCKER_PANEL_PATH = "UI/BlockerPanel";
    const string LOADING_PANEL_PATH = "UI/LoadingPanel";

    /// <summary>
    /// The controller of the current scene.
    /// </summary>
    public static UINavigationController instance { get; private set; }

    /// <summary>
    /// Set when a scene is asked for with the loading cover, so the next scene opens with it
    /// closed over the screen until OnInitializedScene.
    /// </summary>
    private static bool loadingOnArrival = false;

    [SerializeField]
    private SceneType sceneType;

    /// <summary>
    /// The scene's own panels, bottom first, pushed when the scene starts.
    /// </summary>
    [SerializeField]
    private List<PanelType> scenePanels = new List<PanelType>();

    /// <summary>
    /// A full-screen panel over every other one that takes all touches while active. Loaded from
    /// BLOCKER_PANEL_PATH when not set.
    /// </summary>
    [SerializeField]
    private GameObject blockerPanel;

    /// <summary>
    /// The cover shown while a scene changes or a list loads. Loaded from LOADING_PANEL_PATH when
    /// not set.
    /// </summary>
    [SerializeField]
    private LoadingControllerBase loadingPanel;

    private List<UIPanelController> panels = new List<UIPanelController>();
    private UIRoot _uiRoot;
    private bool sceneStarted = false;
    private bool changingScene = false;
    private bool loadingUntilInitialized = false;

    public UIRoot uiRoot
    {
        get
        {
            if (_uiRoot == null)
            {
                _uiRoot = GetComponent<UIRoot>();
            }
            return _uiRoot;
        }
    }

    public SceneInfo scene
    {
        get { return SceneInfos.instance[sceneType]; }
    }

    public UIPanelController topPanel
    {
        get { return (panels.Count > 0) ? panels[panels.Count - 1] : null; }
    }

    /// <summary>
    /// True when a panel is open over the scene's own panels.
    /// </summary>
    public bool hasOpenedPanel
    {
        get { return panels.Count > scenePanels.Count; }
    }

    /// <summary>
    /// True while the blocker is up; no touch may reach a widget then.
    /// </summary>
    public bool isBlocked
    {
        get { return blockerPanel != null && blockerPanel.activeSelf; }
    }

    /// <summary>
    /// The open panels, top first.
    /// </summary>
    public List<UIPanelController> GetOpenedPanels()
    {
        List<UIPanelController> list = new List<UIPanelController>(panels);
        list.Reverse();
        return list;
    }

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /* Scene */

    /// <summary>
    /// Called by the scene on Awake: this becomes the current controller and the scene's own
    /// panels are pushed. A scene asked for with the loading cover starts with it closed.
    /// </summary>
    public void OnChangeScene()
    {
        instance = this;
        if (sceneStarted)
        {
            return;
        }
        sceneStarted = true;

        if (loadingOnArrival)
        {
            loadingOnArrival = false;
            loadingUntilInitialized = true;
            OpenLoadingPanel(LoadingState.Opened);
        }

        for (int i = 0; i < scenePanels.Count; ++i)
        {
            PushPanel(scenePanels[i]);
        }
    }

    /// <summary>
    /// Called by the scene once it is ready to be seen: the loading cover it started with opens,
    /// and the action runs.
    /// </summary>
    public void OnInitializedScene(Action action)
    {
        if (loadingUntilInitialized)
        {
            loadingUntilInitialized = false;
            OpenLoadingPanel(LoadingState.Closing, () =>
            {
                ToggleLoadingPanel(false);
            });
        }

        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// Loads the scene named in SceneInfos. The loading cover is used only when both the caller
    /// and the scene's info ask for it: the cover closes first, then the scene loads. Input is
    /// blocked from here on, and a second call is ignored.
    /// </summary>
    public void ChangeScene(SceneType type, bool useLoading = true)
    {
        if (changingScene)
        {
            return;
        }
        changingScene = true;

        SceneInfo info = SceneInfos.instance[type];
        ToggleBlockerPanel(true);

        if (useLoading && info.useLoading)
        {
            loadingOnArrival = true;
            OpenLoadingPanel(LoadingState.Opening, () =>
            {
                SceneManager.LoadScene(info.sceneName);
            });
        }
        else
        {
            SceneManager.LoadScene(info.sceneName);
        }
    }

    /* Panel */

    /// <summary>
    /// Adds the panel's prefab under the UI root, above the top panel in depth and z, then lets
    /// the new top panel's config show or hide every open panel.
    /// </summary>
    public void PushPanel(PanelType type)
    {
        UIPanel prefab = PanelPrefabs.instance[type].prefab;
        UIPanelController below = topPanel;

        GameObject go = NGUITools.AddChild(uiRoot.gameObject, prefab.gameObject);
        go.name = prefab.name;
        UIPanelController panel = go.GetComponent<UIPanelController>();

        int depth = PANEL_DEPTH_START;
        int z = 0;
        if (below != null)
        {
            depth = below.panelDepth + PANEL_DEPTH_STEP;
            z = Mathf.RoundToInt(below.transform.localPosition.z) + PANEL_Z_STEP;
        }

        // In the stack before OnPanelPushed, so the panel already sees itself as the top one.
        // The configs apply first: a panel not yet started shows without its Before/After hooks
        // (its list or model is made in OnStart), the panels below hide with theirs.
        panels.Add(panel);
        ApplyTopPanelConfig();

        panel.OnPanelPushed(type, this, depth, z);
    }

    /// <summary>
    /// Takes the top panel away and lets the panel below show by its config. The scene's own
    /// panels are not popped.
    /// </summary>
    public void PopPanel()
    {
        if (!hasOpenedPanel)
        {
            Debug.LogWarning("[UINavigationController] PopPanel:: no panel over the scene's own");
            return;
        }

        UIPanelController top = topPanel;
        panels.RemoveAt(panels.Count - 1);
        // Hidden at once; the object itself goes at the end of the frame.
        top.gameObject.SetActive(false);
        Destroy(top.gameObject);

        ApplyTopPanelConfig();
    }

    /// <summary>
    /// The topmost open panel of this type; hidden panels count only with includeHidden.
    /// </summary>
    public UIPanelController GetPanel(PanelType type, bool includeHidden)
    {
        for (int i = panels.Count - 1; i >= 0; --i)
        {
            if (panels[i].GetPanelType() == type && (includeHidden || panels[i].gameObject.activeSelf))
            {
                return panels[i];
            }
        }
        return null;
    }

    private void ApplyTopPanelConfig()
    {
        UIPanelController top = topPanel;
        if (top == null)
        {
            return;
        }

        UIPanelControllerConfig config = top.GetConfig();
        // A copy, as a panel's show or hide may open or close another.
        List<UIPanelController> list = new List<UIPanelController>(panels);
        for (int i = 0; i < list.Count; ++i)
        {
            list[i].ApplyTopPanelConfig(config);
        }
    }

    /* Blocker & Loading */

    public void ToggleBlockerPanel(bool on)
    {
        if (blockerPanel == null)
        {
            if (!on)
            {
                return;
            }
            blockerPanel = NGUITools.AddChild(uiRoot.gameObject, PrefabUtil.Load<GameObject>(BLOCKER_PANEL_PATH));
        }
        blockerPanel.SetActive(on);
    }

    public LoadingControllerBase GetLoadingPanel()
    {
        if (loadingPanel == null)
        {
            GameObject go = NGUITools.AddChild(uiRoot.gameObject, PrefabUtil.Load<GameObject>(LOADING_PANEL_PATH));
            go.SetActive(false);
            loadingPanel = go.GetComponent<LoadingControllerBase>();
        }
        return loadingPanel;
    }

    /// <summary>
    /// Shows the loading cover and starts its state; callback runs when the state is reached.
    /// </summary>
    public void OpenLoadingPanel(LoadingState state, Action callback = null)
    {
        LoadingControllerBase loading = GetLoadingPanel();
        loading.gameObject.SetActive(true);
        loading.Init(state, callback);
    }

    public void ToggleLoadingPanel(bool on)
    {
        GetLoadingPanel().gameObject.SetActive(on);
    }
}
