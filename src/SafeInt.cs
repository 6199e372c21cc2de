/*
 * Keeps an int as fake = rnd + n with a random rnd, so the value is recovered as fake - rnd. When
 * syncMode is not None, each change is also saved through SafeData under key.
 */
using System;

// 解決Cheat Engine的修改
// 參考自Speedhack and Safe Encrypted Variables in Mobile Games
public sealed class SafeInt
{
	private int rnd;
	private int fake;
	private int tmp;
    private SafeData.SyncMode syncMode;
    private String key;

	public SafeInt(Int32 n, String key = null, SafeData.SyncMode syncMode = SafeData.SyncMode.None)
	{
		Init(n, key, syncMode);
	}

	public SafeInt(String key = null, SafeData.SyncMode syncMode = SafeData.SyncMode.None)
	{
		Init(0, key, syncMode);
	}

	private void Init(Int32 n, String key = null, SafeData.SyncMode syncMode = SafeData.SyncMode.None)
	{
		this.key = key;
		this.syncMode = syncMode;
		if (syncMode != SafeData.SyncMode.None)
		{
			Int32 i = SafeData.Get(key, n, syncMode);
			Reset(i);
		}
		else
		{
			Reset(n);
		}
	}

	public Int32 Reset(Int32 n)
	{
		rnd = 1628 + MathUtil.RandomRange(3, 6518);
		fake = rnd + n;
		if (syncMode != SafeData.SyncMode.None)
		{
			SafeData.Set(key, n, syncMode);
		}
		return n;
	}

	public Int32 Get()
	{
		return fake - rnd;
	}

	public Int32 Incr(Int32 amount)
	{
        // rnd is redrawn on every increment, so fake changes even when amount is 0. In an
        // unchecked context, int arithmetic wraps both ways, so fake - rnd still returns n when
        // rnd + n overflows.
        tmp = fake - rnd + amount;
		rnd = 1628 + MathUtil.RandomRange(3, 6518);
		fake = rnd + tmp;
		if (syncMode != SafeData.SyncMode.None)
		{
			SafeData.Set(key, tmp, syncMode);
		}
		return tmp;
	}
}
