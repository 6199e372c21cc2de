/*
 * Flip-book animation for a UISprite: Update swaps spriteName through the frames list at fps, and
 * Play, Pause, Resume and Reset control it through a shared frame index, time accumulator and
 * isPlaying flag.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///------------------------------------------------
///   Sprite Animation2(UNIT5 Ver.0.1)
///------------------------------------------------
///  UISpriteAnimation.cs を元に作成したクラスです。
///  イベントハンドラなどは独自で持たす修正も行っています。
///  
///  Playタイミングで Reset(時間リセット) を行います。
/// </summary>
///------------------------------------------------
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Sprite Animation 2 (UNIT5)")]
public class UISpriteAnimation2 : MonoBehaviour
{
    [SerializeField][HideInInspector] private UISprite sprTarget;
    //-----
    [HideInInspector][SerializeField] int fps = 30;
    //-----
    [SerializeField][HideInInspector] private bool useLoop = true;
    [SerializeField][HideInInspector] private bool useSnap = true;
    [SerializeField][HideInInspector] private bool playOnAwake = true;
    [SerializeField][HideInInspector] string framePrefix = "";
    [SerializeField][HideInInspector] private List<string> frames = new List<string>();
    //-----
    private bool hasSprite = false;
    private bool hasAnimation = false;
    private float frameTime = 0f;
    private float deltaTime = 0f;
    private int idx = 0;

    //-----------------------------------------
    public bool ready { get; private set; }
    public bool isPlaying { get; private set; }
    public event Action onComplete;
    //-----
    void Awake()
    {
        // An fps of 0 makes frameTime infinite, but hasAnimation is then false so Update never
        // uses it.
        frameTime = 1f / fps;
        //-----
        hasSprite = (sprTarget != null && frames.Count > 0);
        // A single frame can be shown by Reset but not animated.
        hasAnimation = (sprTarget != null && fps > 0 && frames.Count > 1);
        //-----
        if(playOnAwake)
        {
            Play();
        }
        else
        {
            Stop();
        }
        ready = true;
    }
    //-----
    void Update()
    {
        if (!hasAnimation) return;
        // Frames advance only in play mode, not in the editor despite ExecuteInEditMode.
        if (!isPlaying || !Application.isPlaying) return;
        //-----
        deltaTime += Time.deltaTime;
        // Leftover time carries over, so a long frame advances several sprites: at 30 fps a delta
        // of 0.08 s steps two frames and keeps about 0.013 s.
        while (frameTime < deltaTime)
        {
            deltaTime -= frameTime;
            //-----
            idx++;
            if(idx >= frames.Count)
            {
                idx = 0;
                // A non-looping run stops here and the sprite keeps its last frame because
                // isPlaying is now false, while onComplete fires on every wrap, looping or not.
                isPlaying = useLoop;
                //-----
                if (onComplete != null) onComplete();
            }
            //-----
            if(isPlaying)
            {
                sprTarget.spriteName = frames[idx];
                if (useSnap) sprTarget.MakePixelPerfect();
            }
        }
    }
    //-----
    public void Play()
    {
        Reset();
        Resume();
    }
    //-----
    public void Stop()
    {
        Pause();

    }
    //-----
    public void Pause()
    {
        isPlaying = false;
    }
    //-----
    public void Resume()
    {
        isPlaying = true;
    }
    //-----
    public void Reset()
    {
        if(hasSprite)
        {
            sprTarget.spriteName = frames[0];
            if (useSnap) sprTarget.MakePixelPerfect();
        }
        deltaTime = 0f;
        idx = 0;
        // Reset also sets isPlaying, so calling it alone restarts playback from frame 0.
        isPlaying = true;
    }
}
