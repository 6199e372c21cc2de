using DG.Tweening;
using EventBusSystem;
using UnityEngine;

/// <summary>
/// 동전 아이템
/// 효과 : 동전 +, 해당 이벤트 방송
/// </summary>
public class ItemCoin : ItemBase, ISerializableMapObject
{
    [SerializeField]
    private int amount;

    [SerializeField]
    private float prob;

    [SerializeField]
    private float leastDistance;

    /// <summary>
    /// Decides whether to spawn a coin from "prob,leastDistance"; a prob of 0 always spawns,
    /// otherwise a failed roll still spawns once distance reaches leastDistance.
    /// </summary>
    public static bool CanMake(string data, float distance)
    {
        var sp = data.Split(',');

        // float.Parse uses the current culture, so the data must match the separator written by
        // GetSerializedData.
        var prob = float.Parse(sp[0]);
        var leastDistance = float.Parse(sp[1]);

        if (prob == 0f)
        {
            return true;
        }

        if (MathUtil.RandomBool(prob))
        {
            return true;
        }

        if (distance >= leastDistance)
        {
            return true;
        }

        return false;
    }

    public string GetSerializedData()
    {
        // Rounds to two decimals, e.g. prob 0.125 is written as "0.13".
        return string.Format("{0:0.00},{1:0.00}", prob, leastDistance);
    }

    public void ApplySerializedData(string data)
    {
        var sp = data.Split(',');

        prob = float.Parse(sp[0]);
        leastDistance = float.Parse(sp[1]);
    }

    /// <summary>
    /// 효과 액션
    /// </summary>
    public override void OnAction()
    {
        // The effect appears at the pivot, not the object origin.
        EventBus.Dispatch<InGameEffectType>(InGameEffectType.GetCoin, pivot.position);
        DataContext<GameData>.instance.IncrEarnedMoney(amount);
        // Hidden so it can be collected only once; TrackBuilder returns it to its pool once it is
        // behind, so it is not placed again while still queued there.
        gameObject.SetActive(false);
    }
}
