/*
 * Keeps one TValue per member of the enum TEnum in a plain array. A static table, built once for
 * each TEnum, maps every member to its integer value, and the indexer uses that value as the array
 * index.
 */
using System;
using System.Collections.Generic;

public sealed class EnumWrapper<TEnum, TValue>
{
    private static Dictionary<TEnum, int> _enumKeys;

    // 實際存放資料的陣列
    private TValue[] data;

    // constructor內會依照TEnm數量來創立TValue陣列
    public EnumWrapper()
    {
        // The array has one slot per member, so every member's underlying value must fall in
        // 0..Count-1. For example, {A=0,B=1,C=2} gives length 3, and B uses index 1.
        data = new TValue[_enumKeys.Count];
    }

    // static constructor會初始化enumKeys
    // 這樣就可以將enum的int值與陣列index做對應
    // 讓存取資料的操作速度快一些
    // static constructor只會執行一次，而generic type沒指定具體型別時不會執行。
    static EnumWrapper()
    {
        _enumKeys = new Dictionary<TEnum, int>();
        int[] enumValues = System.Enum.GetValues(typeof(TEnum)) as int[];
        TEnum[] enums = System.Enum.GetValues(typeof(TEnum)) as TEnum[];
        for(int i = 0; i < enumValues.Length; ++i)
        {
            _enumKeys.Add(enums[i], enumValues[i]);
        }
    }

    // 透過enumKeys將enum對應的index取出並存取資料
    public TValue this[TEnum key]
    {
        get
        {
            return data[_enumKeys[key]];
        }

        set
        {
            data[_enumKeys[key]] = value;
        }
    }
}
