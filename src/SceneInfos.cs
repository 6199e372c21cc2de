/*
 * Holds per-scene settings in a serialized list on a singleton asset, looked up by SceneType, so
 * the list order must follow the enum's values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SceneInfo
{
    public string name;
    public string sceneName;
    public bool canGoBack;
    public SceneType backScene;

    /// <summary>로딩씬을 거쳐서 오는 경우 true</summary>
    public bool useLoading;

    public override string ToString()
    {
        return string.Format("name={0}, sceneName={1}, canGoBack={2}, backScene={3}, useLoading={4}",
            name, sceneName, canGoBack, backScene, useLoading);
    }
}

public class SceneInfos : SingletonSO<SceneInfos>
{
    [SerializeField]
    private List<SceneInfo> scenes = new List<SceneInfo>();

    public SceneInfo this[SceneType type]
    {
        // The enum value is used directly as a list index, so a list shorter than the enum throws
        // ArgumentOutOfRangeException.
        get { return this.scenes[(int)type]; }
    }
}
