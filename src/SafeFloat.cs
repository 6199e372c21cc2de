/*
 * Keeps a float as fixed-point integers scaled by precision, behind a random offset. The value is
 * (fake - rnd) / precision, where fake is rnd plus the sum of a ten-slot history of scaled amounts
 * in queue. Reset starts that history with one entry, and Incr appends increments, folding the
 * history back into one entry when it fills. Calc sums the live part of the history. When syncMode
 * is not None, each change is also saved through SafeData under key.
 */
using System;
using UnityEngine;

// 解決Cheat Engine的修改，但效率可能不好
// 參考自Speedhack and Safe Encrypted Variables in Mobile Games
public sealed class SafeFloat
{
    private int rnd;
    private int fake;
    private int tmp;
    private int precision;
    private int[] queue;
    private int queueIndex;
    private SafeData.SyncMode syncMode;
    private String key;

    public SafeFloat(Single n, String key = null, SafeData.SyncMode syncMode = SafeData.SyncMode.None)
    {
        Init(n, key, syncMode);
    }

    public SafeFloat(String key = null, SafeData.SyncMode syncMode = SafeData.SyncMode.None)
    {
        Init(0, key, syncMode);
    }

    private void Init(Single n, String key = null, SafeData.SyncMode syncMode = SafeData.SyncMode.None)
    {
        this.precision = 100000;  // 精確到小數點5位 後五碼進位
        this.key = key;
        this.syncMode = syncMode;
        if (syncMode != SafeData.SyncMode.None)
        {
            Single single = SafeData.Get(key, n, syncMode);
            Reset(single);
        }
        else
        {
            Reset(n);
        }
    }

    public void SetPrecision(Int32 precision)
    {
        // Reads the value at the old scale, then Reset re-encodes it at the new one and saves it
        // again when syncing.
        tmp = Calc();
        Single n = Get();
        this.precision = precision;
        Reset(n);
    }

    public Single Reset(Single n)
    {
        // Example: n = 1.5 at precision 100000 gives queue[0] = 150000. The scaled value must fit
        // an int, so at that precision magnitudes above about 21474 do not fit.
        queue = new Int32[10] { Mathf.RoundToInt(n * precision), 0, 0, 0, 0, 0, 0, 0, 0, 0 };
        queueIndex = 0;
        rnd = 1628 + MathUtil.RandomRange(3, 6518);
        tmp = Calc();
        fake = rnd + tmp;
        if (syncMode != SafeData.SyncMode.None)
        {
            SafeData.Set(key, n, syncMode);
        }
        return n;
    }

    public Single Get()
    {
        return (fake - rnd) / (precision * 1.0f);
    }

    public Single Incr(Single _v)
    {
        // Example: after Reset(1.5), Incr(0.25) stores 25000 in slot 1, Calc gives 175000 and Get
        // returns 1.75.
        Int32 value = Mathf.RoundToInt(_v * precision);
        // Slot 9 is the last of the ten. In that case the full sum moves to slot 0, the new amount
        // goes to slot 1 and rnd is redrawn. Otherwise rnd stays the same and only fake moves.
        if (queueIndex == 9)
        {
            tmp = Calc();
            queue[0] = tmp;
            queue[1] = value;
            queueIndex = 1;  // 重起一條鏈
            tmp = Calc();
            rnd = 1628 + MathUtil.RandomRange(3, 6518);
            fake = rnd + tmp;
        }
        else
        {
            queueIndex++;
            queue[queueIndex] = value;
            tmp = Calc();
            fake = rnd + tmp;
        }
        Single single = Get();
        if (syncMode != SafeData.SyncMode.None)
        {
            SafeData.Set(key, single, syncMode);
        }
        return single;
    }

    public Boolean Equal(Single _v)
    {
        // Compares scaled integers, so any _v that rounds to the same number of 1/precision units
        // counts as equal.
        return fake - rnd == Mathf.RoundToInt(_v * precision);
    }

    private int Calc()
    {
        Int32 calc = 0;
        // Sums queue[0] through queue[queueIndex], and an index outside 0..9 yields 0.
        switch (queueIndex)
        {
            case 0:
                calc = queue[0];
                break;
            case 1:
                calc = queue[0] + queue[1];
                break;
            case 2:
                calc = queue[0] + queue[1] + queue[2];
                break;
            case 3:
                calc = queue[0] + queue[1] + queue[2] + queue[3];
                break;
            case 4:
                calc = queue[0] + queue[1] + queue[2] + queue[3]+queue[4];
                break;
            case 5:
                calc = queue[0] + queue[1] + queue[2] + queue[3] + queue[4] +queue[5];
                break;
            case 6:
                calc = queue[0] + queue[1] + queue[2] + queue[3] + queue[4] + queue[5] +queue[6];
                break;
            case 7:
                calc = queue[0] + queue[1] + queue[2] + queue[3] + queue[4] + queue[5] + queue[6] +queue[7];
                break;
            case 8:
                calc = queue[0] + queue[1] + queue[2] + queue[3] + queue[4] + queue[5] + queue[6] + queue[7] +queue[8];
                break;
            case 9:
                calc = queue[0] + queue[1] + queue[2] + queue[3] + queue[4] + queue[5] + queue[6] + queue[7] + queue[8] +queue[9];
                break;
            default:
                calc = 0;
                break;
        }
        return calc;
    }
}
