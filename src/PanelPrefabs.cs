using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PanelPrefab
{
    public string name;
    public UIPanel prefab;
}

/// <summary>
/// <para>PanelContainer type에 따라 링크된 prefab</para>
/// 
/// <para>에디터에서 링크시키고 여기서 속성은 PanelType순으로 인덱싱 하도록 한다.</para>
/// </summary>
public class PanelPrefabs : SingletonSO<PanelPrefabs>
{
    [SerializeField]
    private List<PanelPrefab> panelPrefabs = new List<PanelPrefab>();

    public PanelPrefab this[PanelType type]
    {
        // The list must be ordered by PanelType value. An index past the end throws
        // ArgumentOutOfRangeException.
        get { return panelPrefabs[(int)type]; }
    }
}
