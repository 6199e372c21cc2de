using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PanelBackdropPrefab
{
    //유니티의 Prefabs를 활용해 Key값으로 각 PanelType의 Backdrop을 없에거나, 다른 Backdrop으로 변경이 가능합니다.
    //Unity Prefabs엔 Anchor과 NGUI에서 바로 선택이 가능한 Sprite Line이 저장되어 있습니다. 이를 통해 바로 Backdrop을 교체 하시면 됩니다. 
    public string key;
    public GameObject value;
}

public class PanelBackdropPrefabs : SingletonSO<PanelBackdropPrefabs>
{
    [SerializeField]
    private List<PanelBackdropPrefab> items = new List<PanelBackdropPrefab>();

    private Dictionary<PanelBackdropType, GameObject> table = new Dictionary<PanelBackdropType, GameObject>();

    void PrepareTable()
    {
        // 배열 데이터 --> 활용하기 편하도록  테이블 분리
        this.table = new Dictionary<PanelBackdropType, GameObject>();
        foreach (PanelBackdropPrefab item in items)
        {
            PanelBackdropType backdropType;
            // Each key must be a PanelBackdropType name, or Enum.Parse throws. Add also throws if
            // a type appears twice.
            backdropType = (PanelBackdropType)System.Enum.Parse(typeof(PanelBackdropType), item.key);
            table.Add(backdropType, item.value);
        }
    }

    /// <summary>
    /// The table is rebuilt whenever it is empty. A type with no entry returns null, and
    /// SetBackdrop then adds no backdrop.
    /// </summary>
    public GameObject this[PanelBackdropType type]
    {
        get
        {
            // table 이 empty 인 경우 준비, 보통 최초 1회 현상
            if (table.IsNullOrEmpty() == true)
                this.PrepareTable();

            return table.Has(type) == true ? this.table[type] : null;
        }
    }
}
