/*
 * Fixes a long run of world ids up front by shuffling Constants.WORLDS repeatedly, which reorders
 * that shared array in place, and steps through the run with Next, wrapping to the start at the
 * end.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class WorldRoulette
{
	private List<int> worlds;
	private int index;

    public WorldRoulette()
    {
		Constants.WORLDS.Shuffle();
        worlds = new List<int>();
        for (var i = 0; i < Constants.WORLDS.Length; ++i)
        {
			worlds.Add(Constants.WORLDS[i]);
        }
        for (var i = 0; i < 7; ++i) // 7 * 4 = 28
        {
			Constants.WORLDS.Shuffle();
            // When a new block's first id equals worlds.Get(-1), its first two ids are swapped
            // before the block is appended.
            if (worlds.Get(-1) == Constants.WORLDS[0])
            {
				var tmp = Constants.WORLDS[1];
                Constants.WORLDS[1] = Constants.WORLDS[0];
                Constants.WORLDS[0] = tmp;
            }
            for (var j = 0; j < Constants.WORLDS.Length; ++j)
            {
                worlds.Add(Constants.WORLDS[j]);
            }
        }
        index = 0;
    }

    public int currId
    {
        get
        {
            return worlds.Get(index);
        }
    }

    public int nextId
    {
        get
        {
            return worlds.Get(index + 1);
        }
    }

    public void Next()
    {
        index += 1;
		if (index == worlds.Count)
		{
			index = 0;
		}
    }
}
