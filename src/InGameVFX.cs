/*
 * Plays effect prefabs in response to effect events. Awake builds a table from effect type to
 * prefab and calls CreatePool for each, and every event whose payload is a Vector3 spawns the
 * matching prefab at that point.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using EventBusSystem;

public sealed class InGameVFX : MonoBehaviour
{
    [System.Serializable]
    public class EffectItemEntry
    {
        public string key;
        public GameObject value;
        public int poolSize = 1;
    }

    private Dictionary<InGameEffectType, GameObject> table;

    [SerializeField]
    private List<EffectItemEntry> items = new List<EffectItemEntry>();

    void Awake()
    {
        table = new Dictionary<InGameEffectType, GameObject>();
        foreach (var item in items)
        {
            // Enum.Parse throws on a key that is not an InGameEffectType name, and Dictionary.Add
            // throws on a repeated key.
            table.Add((InGameEffectType)System.Enum.Parse(typeof(InGameEffectType), item.key), item.value);
            item.value.CreatePool(item.poolSize);
        }
        this.BindUntilDestroy<InGameEffectType>((InGameEffectType e, object o) => {
            OnEvent(e, (Vector3)o);
        });
    }

    void OnEvent(InGameEffectType e, Vector3 pos)
    {
        if (!table.Has(e)) return;
        table[e].Spawn(pos);
    }
}
