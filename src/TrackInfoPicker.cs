/*
 * Builds a world's track list: TrackInfo holds one track's id, start direction, length and
 * optional name, and GetTrackInfos draws tracks by group probability until their lengths cover the
 * world, then shuffles them.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class TrackInfo 
{
    public int level;
    public string id;
    public string name;
    public int startDirectionIndex;
    public int length;

    public TrackInfo()
    {
        // for tutorial only
    }

    /// <summary>
    /// info holds id, start direction index, length and optional name, in that order.
    /// </summary>
    public TrackInfo(int level, string[] info)
    {
        this.level = level;
        this.id = info[0];
        this.startDirectionIndex = int.Parse(info[1]);
        this.length = int.Parse(info[2]);
        this.name = (info.Length > 3 ? info[3] : string.Empty);
    }
}

public static class TrackInfoPicker
{
    public static List<TrackInfo> GetTutorialTrackInfos()
    {
        return new List<TrackInfo>{DataContext<GameData>.instance.tutorialInfo};
    }

    /// <summary>
    /// Always yields at least one track; with worldLength 100 and tracks of length 30, it stops
    /// after four (87 falls short, 116 suffices).
    /// </summary>
    public static List<TrackInfo> GetTrackInfos(int level, int worldLength)
    {
        var res = new List<TrackInfo>();
		var levelProb = SingletonSO<GameSettings>.instance.GetLevelProb(level);
        var total = 0;
        while (true)
        {
            var id = GetGroupId(levelProb);
            var info = DataContext<GameData>.instance.GetTracks(id).Choice();
            res.Add(info);
            total += info.length - 1; // -1 = duplicate star, gizmo
            if (total >= worldLength)
            {
                break;
            }
        }
        res.Shuffle();
        return res;
    }

    /// <summary>
    /// target runs 0 to 99; with prob1 50 and prob2 30, 0-49 give group 1, 50-79 group 2, and the
    /// rest group 3.
    /// </summary>
    private static int GetGroupId(GameSettings.LevelProb levelProb)
    {
        var target = Random.Range(0, 100);
        if (target < levelProb.prob1)
        {
            return 1;
        }
        target -= levelProb.prob1;
        if (target < levelProb.prob2)
        {
            return 2;
        }
        target -= levelProb.prob2;
        return 3;
    }
}
