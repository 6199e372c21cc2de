/*
 * Base for NGUI panel controllers driven by a UINavigationController. On each push the panel takes
 * its depth and z and adds the configured backdrop, once. The first push also raises the
 * navigation blocker, which OnStart's coroutine lowers one end of frame later. ApplyTopPanelConfig
 * shows the panel when the top config is its own. Otherwise it hides the panel if that config
 * hides previous panels, with the Before and After hooks run only after start. As a back button
 * target, the panel pops itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UIPanelController는 UIPanel에 붙여서 사용합니다. IBackButtonTarget의 필요에 의한 구현이며 백버튼이 활성화된 경우 PopPanel()을 활성화 합니다.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public abstract class UIPanelController : MonoBehaviour, IBackButtonTarget
{
    /// <summary>
    /// Sprite depth -1 keeps the backdrop beneath the panel's widgets, and it sits at local z 100.
    /// </summary>
    const int BACKDROP_DEPTH_2D = -1;
    const int BACKDROP_DEPTH_3D = 100;

    [SerializeField]
	protected UIPanel uiPanel;

    [SerializeField]
    protected PanelType panelType;

	[SerializeField]
	protected UINavigationController navigationController;

	[SerializeField]
	protected UIPanelControllerConfig config;

    [SerializeField]
    protected RenderQueueModifier[] renderQueueModifiers;

    public int panelDepth { get; protected set; }

    protected Task startTask = null;
    protected bool started = false;

    protected UIWidget backdropWidget = null;
    protected UIButton backdropTouch = null;

    void Awake()
    {
        OnAwake();
    }

    void OnDestroy()
    {
        // Stops a pending start coroutine so its callback cannot reach the navigation controller
        // after destruction.
        if (this.startTask != null && this.startTask.Running == true)
        {
            this.startTask.Stop();
        }

        this.startTask = null;
    }

    protected virtual void OnAwake()
    {
    }
    protected virtual void OnStart()
    {
        // The blocker raised in OnPanelPushed stays up until one end of frame has passed.
        this.startTask = new Task(DoAfterDelay(() =>
        {
            this.startTask = null;
            navigationController.ToggleBlockerPanel(false);
        }));
    }

    protected virtual void OnStart(Action action)
    {
        this.startTask = new Task(DoAfterDelay(() =>
        {
            this.startTask = null;
            // The action runs before the blocker is lowered.
            action();
            navigationController.ToggleBlockerPanel(false);
        }));
    }

    /// <summary>
    /// Depth and z are applied on every push; the backdrop, the blocker and OnStart only on the
    /// first push.
    /// </summary>
    public virtual void OnPanelPushed(PanelType panelType, UINavigationController navigationController, int panelDepth, int panelZ)
    {
        this.panelType = panelType;
		this.navigationController = navigationController;
        this.panelDepth = panelDepth;
        
		this.uiPanel.depth = panelDepth;
        this.uiPanel.transform.SetLocalPositionZ(panelZ);

        // Called on every push, but a backdrop is built only while backdropWidget is still null.
        SetBackdrop(config.backdropType);

        if (started == false)
        {
            // The blocker must go up before OnStart, because OnStart's delayed callback is what
            // lowers it.
            navigationController.ToggleBlockerPanel(true);
            started = true;
            OnStart();
        }
    }

    protected virtual void SetBackdrop(PanelBackdropType type)
    {
        GameObject backdrop = null;

        if (type != PanelBackdropType.None && backdropWidget == null)
        {
            // The lookup returns null when no prefab is mapped for the type, and then no backdrop
            // is added.
            GameObject backdropPrefab = PanelBackdropPrefabs.instance[type];
            if (backdropPrefab != null)
            {
                backdrop = this.gameObject.AddChild(backdropPrefab);
                backdrop.name = backdropPrefab.name;
            }
        }

        if (backdrop != null)
        {
            // Anchored to the panel with 10 units of overhang on every side.
            backdrop.GetComponent<UIRect>().SetAnchor(this.gameObject, -10, -10, 10, 10);
            backdrop.GetComponent<UISprite>().depth = BACKDROP_DEPTH_2D;

            backdrop.transform.SetLocalPositionZ(BACKDROP_DEPTH_3D);
            backdropWidget = backdrop.GetComponent<UIWidget>();
            backdropTouch = backdrop.GetComponent<UIButton>();

            // The modifiers then order their renderers against the backdrop's draw call.
            if (renderQueueModifiers.IsNullOrEmpty() == false)
            {
                for (int i = 0; i < renderQueueModifiers.Length; i++)
                {
                    renderQueueModifiers[i].SetTarget(backdropWidget);
                }
            }
        }
    }

    public PanelType GetPanelType()
    {
        return panelType;
    }

    public UIPanelControllerConfig GetConfig()
    {
        return config;
    }

    public virtual bool CanGoBack()
    {
        return true;
    }

    public virtual void GoBack()
    {
		navigationController.PopPanel();
    }

    public virtual void ApplyTopPanelConfig(UIPanelControllerConfig topPanelConfig)
    {
        // Configs are compared by reference, so only the panel whose own config is on top is
        // shown.
        if (topPanelConfig == this.config)
        {
            //show
            if (started)
            {
                // Before hooks get activeSelf as it was before Show; After hooks get it as it is
                // afterwards.
                BeforeShow(base.gameObject.activeSelf);
            }
            Show();
            if (started)
            {
                AfterShow(base.gameObject.activeSelf);
            }
        }
        else
        {
            // hide
            if (started)
            {
                BeforeHide(base.gameObject.activeSelf);
            }
            // Panels under a top panel that keeps previous panels visible stay shown but still get
            // the hide hooks.
            if (topPanelConfig.hidePreviousPanels)
            {
                Hide();
            }
            if (started)
            {
                AfterHide(base.gameObject.activeSelf);
            }
        }
    }

    public virtual void Show()
    {
        if (this.gameObject.activeSelf == false)
        {
            this.gameObject.SetActive(true);
            // stateChanged is true only when this call activated the object.
            OnShow(true);
        }
        else
        {
            OnShow(false);
        }
    }

    public virtual void Hide()
    {
        // A panel marked alwaysShow ignores Hide entirely, and OnHide is not called.
        if (this.config.alwaysShow == true)
            return;

        if (this.gameObject.activeSelf == true)
        {
            this.gameObject.SetActive(false);
            OnHide(true);
        }
        else
        {
            OnHide(false);
        }
    }

    protected virtual void BeforeShow(bool visible) { }
    protected virtual void OnShow(bool stateChanged) { }
    protected virtual void AfterShow(bool visible) { }

    protected virtual void BeforeHide(bool visible) { }
    protected virtual void OnHide(bool stateChanged) { }
    protected virtual void AfterHide(bool visible) { }

    protected IEnumerator DoAfterDelay(Action handle, int frame = 1)
    {
        int waitFrame = 0;
        // Example: frame 1 waits one end of frame; frame 0 runs handle on the first step with no
        // wait.
        while (waitFrame < frame)
        {
            yield return CoroutineUtil.waitForEndOfFrame;
            waitFrame++;
        }
        handle();
    }
}
