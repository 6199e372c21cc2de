/*
 * Registers itself as NGUI's fallthrough object, so UICamera sends it the input events that no
 * widget caught, and re-raises each one as a public C# event. Press and drag events are also used
 * to build a pinch gesture. OnDrag turns into a pinch while two or more input sources are active.
 * OnPress ends the pinch on a release that leaves fewer than two. The isPressing, isRunningDrag
 * and isRunningPinch flags let subscribers read the current gesture state.
 */
using UnityEngine;
using System;

public sealed class FallThroughCatcher : SingletonMB<FallThroughCatcher>
{
#region Action

    /// <summary>
    /// Each event starts with an empty handler, so it can be raised with no null check even when
    /// nothing has subscribed.
    /// </summary>
    public event Action<bool> onPress = a => { };

    public event Action onPressStart = () => { };

    public event Action onPressEnd = () => { };

    public event Action<bool> onSelect = a => { };

    public event Action onClick = () => { };

    public event Action onDoubleClick = () => { };

    public event Action onDragStart = () => { };

    public event Action onDragEnd = () => { };

    public event Action<Vector2> onDrag = a => { };

    public event Action<GameObject> onDragOver = a => { };

    public event Action<GameObject> onDragOut = a => { };

    public event Action<GameObject> onDrop = a => { };

    public event Action<float> onPinch = a => { };

    public event Action onPinchStart = () => { };

    public event Action onPinchEnd = () => { };

    public event Action<bool> onHover = a => { };

    public event Action<float> onScroll = a => { };

    public event Action<KeyCode> onKey = a => { };

    public event Action<string> onInput = a => { };

    public event Action onSubmit = () => { };
    
    public event Action<bool> onTooltip = a => { };

#endregion


    /// <summary>
    /// Set on the first two-finger drag step and cleared only by a release that leaves fewer than
    /// two input sources.
    /// </summary>
    public bool isRunningPinch { get; private set; }

    public bool isRunningDrag { get; private set; }

    public bool isPressing { get; private set; }

    /// <summary>
    /// Finger distance captured when a pinch starts; every later pinch scale is divided by it.
    /// </summary>
    private float initialDistanceOfPinch;
    
    private void Awake()
    {
        // UICamera.fallThrough receives events that hit no collider, which is how the handlers
        // below get called.
        UICamera.fallThrough = this.gameObject;
    }

    private void OnPress(bool pressed)
    {
        isPressing = pressed;
        
        onPress(pressed);
        if (pressed)
        {
            onPressStart();
        }
        else
        {
            onPressEnd();
            
            // A pinch ends only on a release that leaves fewer than two input sources, so lifting
            // one of three fingers keeps it running.
            if (isRunningPinch)
            {
                if (UICamera.CountInputSources() < 2)
                {
                    isRunningPinch = false;
                    onPinchEnd();
                }
            }
        }
    }

    private void OnSelect(bool selected)
    {
        onSelect(selected);
    }

    private void OnClick()
    {
        onClick();
    }

    private void OnDoubleClick()
    {
        onDoubleClick();
    }

    private void OnDragStart()
    {
        onDragStart();
    }

    private void OnDragEnd()
    {
        // Clearing the flag means the next drag again drops its first step before reporting
        // anything.
        isRunningDrag = false;
        onDragEnd();
    }

    private void OnDragOver(GameObject draggedObject)
    {
        onDragOver(draggedObject);
    }

    private void OnDragOut(GameObject draggedObject)
    {
        onDragOut(draggedObject);
    }

    /// <summary>
    /// 팬,줌 동작시 OnDrag이 먼저 호출 된다. 따라서 OnDrag에서 OnPinch를 호출 한다.
    /// </summary>
    private void OnDrag(Vector2 delta)
    {
        // The first drag step only arms the flag and its delta is dropped, so neither onDrag nor a
        // pinch fires for it.
        if (isRunningDrag == false)
        {
            isRunningDrag = true;
            return;
        }

        // With two or more touches the movement is reported as a pinch instead, and onDrag is not
        // raised.
        if (UICamera.CountInputSources() >= 2)
        {
            OnPinch();
        }
        else
        {
            onDrag(delta);
        }
    }

    private void OnDrop(GameObject go)
    {
        onDrop(go);
    }

    /// <summary>
    /// scale = (현재 거리) / (최초 핀치 거리)
    /// scale > 1.0 이면 확대 되었음을 의미 한다.
    /// </summary>
    private void OnPinch()
    {
        UICamera.MouseOrTouch touch0 = UICamera.GetTouch(0, true);
        UICamera.MouseOrTouch touch1  = UICamera.GetTouch(1, true);

        if (isRunningPinch == false)
        {
            isRunningPinch = true;
            initialDistanceOfPinch = Vector2.Distance(touch0.pos, touch1.pos);
            onPinchStart();
        }

        float currentDistance = Vector2.Distance(touch0.pos, touch1.pos);
        // Example: start distance 200 px and current 300 px give scale 1.5, a zoom in; a current
        // 100 px gives 0.5.
        float scale = currentDistance/initialDistanceOfPinch;

        onPinch(scale);
    }

    private void OnHover(bool isOver)
    {
        onHover(isOver);
    }

    private void OnScroll(float delta)
    {
        onScroll(delta);
    }

    private void OnKey(KeyCode key)
    {
        onKey(key);
    }

    private void OnInput(string text)
    {
        onInput(text);
    }

    private void OnSubmit()
    {
        onSubmit();
    }
    
    private void OnTooltip(bool show)
    {
        onTooltip(show);
    }
}
