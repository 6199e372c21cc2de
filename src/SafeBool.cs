/*
 * Holds a boolean as the relation between two ints. It is true when fake equals the random rnd and
 * false when fake is -1. When syncMode is not None, each change is mirrored to SafeData under key.
 */
using System;

public sealed class SafeBool
{
	private int rnd;
	private int fake;

	private String key;
	private SafeData.SyncMode syncMode;

	private Boolean tmp;

	public SafeBool(Boolean isTrue, String key = null, SafeData.SyncMode syncMode = SafeData.SyncMode.None)
	{
		Init(isTrue, key, syncMode);
	}

	public SafeBool(String key = null, SafeData.SyncMode syncMode = SafeData.SyncMode.None)
	{
		Init(false, key, syncMode);
	}

	private void Init(Boolean isTrue, String key = null, SafeData.SyncMode syncMode = SafeData.SyncMode.None)
	{
        this.key = key;
        this.syncMode = syncMode;
        if (syncMode !=  SafeData.SyncMode.None)
		{
			// SafeData.Get supplies the starting value, with isTrue passed as its fallback.
			Boolean b = SafeData.Get(key, isTrue, syncMode);
			Reset(b);
		}
		else
		{
			Reset(isTrue);
		}
	}

	public Boolean Reset(Boolean isTrue)
	{
		rnd = 1628 + MathUtil.RandomRange(3, 6518);
		fake = isTrue ? rnd : -1;
		if (syncMode != SafeData.SyncMode.None)
		{
			SafeData.Set(key, isTrue, syncMode);
		}
		return isTrue;
	}

	public Boolean Get()
	{
		return (fake == rnd);
	}

	public Boolean Toggle()
	{
		// tmp is the inverse of the current value, and rnd is redrawn so that both stored ints
		// change on every toggle.
		tmp = (fake != rnd);
		rnd = 1628 + MathUtil.RandomRange(3, 6518);
		fake = tmp ? rnd : -1;
		if (syncMode != SafeData.SyncMode.None)
		{
			SafeData.Set(key, tmp, syncMode);
		}
		return tmp;
	}
}
