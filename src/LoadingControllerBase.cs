using System;
using UnityEngine;

/// <summary>
///  씬에서 공통적으로 가지고 있을 수 있는 기능 인터페이스
/// </summary>
public class LoadingControllerBase : MonoBehaviour
{
    public LoadingState state { get; protected set; }

    /// <summary>
    /// The base only records the state and runs the callback at once. No transition plays.
    /// </summary>
    public virtual void Init(LoadingState state = LoadingState.Closed, Action callback = null)
    {
        this.state = state;

        if (callback != null)
            callback();
    }
}
