using EventBusSystem;
using UnityEngine;

public class ItemSpeed : ItemBase, ISerializableMapObject
{
    [SerializeField]
    private InGameEffectType effectType;

    [SerializeField]
    private float amount;

    [SerializeField]
    private float prob;

    [SerializeField]
    private float leastDistance;

    /// <summary>
    /// Data is a single probability; 0 means always spawn.
    /// </summary>
    public static bool CanMake(string data)
    {
        var prob = float.Parse(data);

        if (prob == 0f)
        {
            return true;
        }

        if (MathUtil.RandomBool(prob))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 데이터 가져오기
    /// </summary>
    public string GetSerializedData()
    {
        // Only prob is stored; leastDistance is never serialized for this item.
        return string.Format("{0:0.00}", prob);
    }

    /// <summary>
    /// 데이터 주입
    /// </summary>
    public void ApplySerializedData(string data)
    {
        prob = float.Parse(data);
    }

    /// <summary>
    /// 효과 액션
    /// </summary>
    public override void OnAction()
    {
        EventBus.Dispatch<InGameEffectType>(effectType, pivot.position);
        // Slows the character by amount through its speed scale.
        Game.character.DecrSpeedScale(amount);
        // Hidden after one pickup; TrackBuilder returns it to its pool once it is behind.
        gameObject.SetActive(false);
    }
}
