/*
 * Tweens a UISlider's value between two numbers through NGUI's UITweener: OnUpdate lerps from and
 * to by the tween factor, and the two Begin helpers start a tween on a slider from its current
 * value, one by duration and one by speed.
 */
using UnityEngine;

/// <summary>
/// Get Tween Slider. (UNIT 5 Ver.0.1)
/// UNIT 5 でサポートされていない為 TweenVolume.cs を TweenSlider.cs に置き換えます。
/// </summary>
[AddComponentMenu("NGUI/Tween/Tween Slider (UNIT5)")]
[RequireComponent(typeof(UISlider))]
public class TweenSlider : UITweener
{
    [Range(0f, 1f)] public float from;
    [Range(0f, 1f)] public float to;

    UISlider mSlider;

    public UISlider slider
    {
        get { return mSlider; }
        private set { mSlider = value; }
    }

    /// <summary>
    /// Tween's current value.
    /// </summary>

    public float Value
    {
        get
        {
            return mSlider.value;
        }
        set
        {
            mSlider.value = value;
        }
    }

    /// <summary>
    /// Tween the value.
    /// </summary>

    protected override void OnUpdate(float factor, bool isFinished) { if (mSlider == null) mSlider = GetComponent<UISlider>(); mSlider.value = Mathf.Lerp(from, to, factor); }
    /// <summary>
    /// Start the tweening operation.
    /// </summary>

    static public TweenSlider Begin(UISlider slider, float duration, float value)
    {
        TweenSlider comp = Begin<TweenSlider>(slider.gameObject, duration, 0f);
        if (comp != null)
        {
            // Starting from the slider's current value avoids a jump when a new tween replaces one
            // in progress.
            comp.from = comp.Value;
            comp.to = value;
            comp.slider = slider;

            // A zero or negative duration applies the end value at once.
            if (duration <= 0f)
            {
                comp.Sample(1f, true);  // true を指定しないと、正常に動作しない。
                comp.enabled = false;   // 値のサンプリング後に、コンポーネントを無効にします。
            }
        }
        return comp;
    }

    /// <summary>
    /// Start the tweening operation.
    /// </summary>

    static public TweenSlider Begin(UISlider slider, float value, float speed, float maxDuration)
    {
        TweenSlider comp = Begin<TweenSlider>(slider.gameObject, 1f, 0f);
        if (comp != null)
        {
            comp.from = comp.Value;
            comp.to = value;
            comp.slider = slider;
            // Duration is distance over speed, kept at least 0.1 and otherwise at most
            // maxDuration: from 0.2 to 0.8 at speed 0.5 gives 1.2 s, or 1 s with maxDuration 1.
            comp.duration = Mathf.Max(0.1f, Mathf.Min(Mathf.Abs(comp.to - comp.from) / speed, maxDuration));

            if (speed < 0f)
            {
                comp.Sample(1f, true);  // true を指定しないと、正常に動作しない。
                comp.enabled = false;   // 値のサンプリング後に、コンポーネントを無効にします。
            }
        }
        return comp;
    }

    void Awake() { slider = GetComponent<UISlider>(); }
    /// <summary>
    /// Disabling the component mid-tween snaps the slider to the end value.
    /// </summary>
    void OnDisable() { Sample(1f, true); this.enabled = false; }
}
