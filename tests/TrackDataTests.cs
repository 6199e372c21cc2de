using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The shipped track data (Assets/StreamingAssets) read by the game's own loaders: GameData.InitTracks
// for the track lists, TrackBuilder.ParseTrack for the map files. A parsed world is then walked from
// its start the way the runner goes: along its heading, turning at turn signs, hopping one-cell gaps,
// until the jump sign at the world's end.
public class TrackDataTests : IDisposable
{
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    readonly string saveFolder;
    readonly GameData data;

    public TrackDataTests()
    {
        saveFolder = Path.Combine(Path.GetTempPath(), "trackdata-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(saveFolder);
        Application.persistentDataPath = saveFolder;
        Application.streamingAssetsPath = FindStreamingAssets();
        // G.InitUnitySetting makes the cache folder before InitTracks clears it.
        StreamingAssetUtil.CreateDirectory(Constants.TRACK_ROOTPATH);
        data = DataContext<GameData>.instance;
        data.InitTracks();
    }

    public void Dispose()
    {
        Directory.Delete(saveFolder, true);
    }

    static string FindStreamingAssets()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "Assets", "StreamingAssets")))
        {
            dir = dir.Parent;
        }
        return Path.Combine(dir.FullName, "Assets", "StreamingAssets");
    }

    List<TrackInfo> AllTracks()
    {
        return new[] { 1, 2, 3 }.SelectMany(level => data.GetTracks(level)).ToList();
    }

    /// <summary>
    /// Parses the tracks as one world, in order, the way Init and LoadNextTrack do; a later world
    /// starts 'start' cells along both -x and z.
    /// </summary>
    static List<MapObjectInfo> ParseWorld(List<TrackInfo> infos, GamePlayMode mode, int start = 0)
    {
        Game.mode = mode;
        TrackBuilder builder = new GameObject("Track").AddComponent<TrackBuilder>();
        typeof(TrackBuilder).GetField("world", Private).SetValue(builder, new WorldRoulette());
        typeof(TrackBuilder).GetField("trackInfoCache", Private).SetValue(builder, new Dictionary<string, string>());
        typeof(TrackBuilder).GetField("trackInfos", Private).SetValue(builder, infos);
        typeof(TrackBuilder).GetField("lastLength", Private).SetValue(builder, start);
        MethodInfo parse = typeof(TrackBuilder).GetMethod("ParseTrack", Private);
        List<MapObjectInfo> world = new List<MapObjectInfo>();
        for (int i = 0; i < infos.Count; i++)
        {
            typeof(TrackBuilder).GetField("trackInfoIndex", Private).SetValue(builder, i);
            parse.Invoke(builder, new object[] { i > 0 });
            if (i == 0)
            {
                // The first check point: a turn on the start cell, heading the door's way.
                Assert.Equal(MapObjectType.Turn, builder.firstSignInfo.type);
                Assert.Equal(new Vector3(-start, 0f, start), builder.firstSignInfo.pos);
                Assert.Equal(infos[0].startDirectionIndex, Quaternion.Euler(builder.firstSignInfo.rot).ToDirIndex());
            }
            world.AddRange((List<MapObjectInfo>)typeof(TrackBuilder).GetField("objectInfos", Private).GetValue(builder));
        }
        UnityEngine.Object.DestroyImmediate(builder.gameObject);
        return world;
    }

    /// <summary>
    /// Returns the cells passed from the start to the jump sign; fails on a cell with no road.
    /// Pieces that the runner meets (roads, turns, coins, items, hurdles) must all lie on the way.
    /// </summary>
    static HashSet<Vector3> Walk(List<MapObjectInfo> world, int dir)
    {
        ILookup<Vector3, MapObjectInfo> at = world.ToLookup(o => new Vector3(o.pos.x, 0f, o.pos.z));
        HashSet<Vector3> passed = new HashSet<Vector3>();
        Vector3 pos = Vector3.zero;
        while (!at[pos].Any(o => o.type == MapObjectType.Jump))
        {
            Assert.True(passed.Add(pos), "loop at " + pos);
            Assert.Contains(at[pos], o => o.type == MapObjectType.Road);
            foreach (MapObjectInfo turn in at[pos].Where(o => o.type == MapObjectType.Turn))
            {
                dir = Quaternion.Euler(turn.rot).ToDirIndex();
            }
            pos += Constants.DIRECTIONS[dir];
            if (!at[pos].Any(o => o.type == MapObjectType.Road))
            {
                passed.Add(pos);
                pos += Constants.DIRECTIONS[dir];
            }
        }
        passed.Add(pos);
        MapObjectType[] onTheWay = { MapObjectType.Road, MapObjectType.Turn, MapObjectType.Coin, MapObjectType.Item, MapObjectType.Obstacle };
        Assert.All(world.Where(o => onTheWay.Contains(o.type)), o => Assert.Contains(new Vector3(o.pos.x, 0f, o.pos.z), passed));
        return passed;
    }

    [Fact]
    public void InitTracksReadsEveryLevelAndTheTutorial()
    {
        foreach (int level in new[] { 1, 2, 3 })
        {
            Assert.NotEmpty(data.GetTracks(level));
            // Each is longer than visibleForward, so it is not all placed before the run starts or a
            // super jump lands, and the world's first check point stays its start.
            Assert.All(data.GetTracks(level), t => Assert.True(t.level == level && t.length > GameSettings.instance.visibleForward && (t.startDirectionIndex == 1 || t.startDirectionIndex == 2)));
        }
        Assert.Throws<KeyNotFoundException>(() => data.GetTracks(4));
        Assert.Equal(Constants.TUTORIAL_TRACK_ID, data.tutorialInfo.id);
        Assert.True(data.tutorialInfo.length > GameSettings.instance.visibleForward);
    }

    [Fact]
    public void EveryTrackRunsFromItsStartToTheJumpAfterAnyOther()
    {
        List<TrackInfo> tracks = AllTracks();
        List<MapObjectInfo> all = new List<MapObjectInfo>();
        foreach (TrackInfo first in tracks)
        {
            foreach (TrackInfo second in tracks)
            {
                // The joint, where a turn sign is added when the heading changes, lies 'length'
                // cells along both -x and z from the world start; the jump is at the second's end.
                List<MapObjectInfo> world = ParseWorld(new List<TrackInfo> { first, second }, GamePlayMode.Game);
                HashSet<Vector3> passed = Walk(world, first.startDirectionIndex);
                Assert.Contains(new Vector3(-first.length, 0f, first.length), passed);
                int end = first.length + second.length;
                Assert.Contains(world, o => o.type == MapObjectType.Jump && o.pos == new Vector3(-end, 0f, end));
                // One road a cell, also at the joint when a turn sign is added there.
                Assert.All(world.Where(o => o.type == MapObjectType.Road).GroupBy(o => o.pos), cell => Assert.Single(cell));
                all.AddRange(world);
            }
        }
        // Across the set: coins, speed-item spots and hurdles; no tutorial sign out of the tutorial.
        Assert.Contains(all, o => o.type == MapObjectType.Coin && o.prefabName == "WorldCommons/P_Item_Coin_01");
        Assert.Contains(all, o => o.type == MapObjectType.Item);
        Assert.Contains(all, o => o.type == MapObjectType.Obstacle && o.prefabName.StartsWith("WorldCommons/P_Hurdle_"));
        Assert.DoesNotContain(all, o => o.prefabName == "WorldCommons/P_Sign_Tutorial");

        // A later world's first track is placed from that world's start: nothing at the origin.
        Assert.DoesNotContain(ParseWorld(new List<TrackInfo> { tracks[0] }, GamePlayMode.Game, 30), o => o.pos == Vector3.zero);
    }

    [Fact]
    public void TheTutorialTrackKeepsItsSignsOnlyInTutorialMode()
    {
        List<TrackInfo> infos = new List<TrackInfo> { data.tutorialInfo, data.GetTracks(1)[0] };
        data.SetTutorialFlag(1);
        List<MapObjectInfo> world = ParseWorld(infos, GamePlayMode.Tutorial);
        Walk(world, data.tutorialInfo.startDirectionIndex);
        // One sign on the cell before a hurdle (the run goes along -x there), where the jump is
        // tapped, and one on a turn.
        List<MapObjectInfo> signs = world.Where(o => o.prefabName == "WorldCommons/P_Sign_Tutorial").ToList();
        Assert.Equal(2, signs.Count);
        Assert.Contains(world, o => o.type == MapObjectType.Obstacle && o.pos == signs[0].pos + Vector3.left);
        Assert.Contains(world, o => o.type == MapObjectType.Turn && o.pos == signs[1].pos);
        // Building the tutorial marks it done: neither the panel nor the block next time.
        Assert.False(data.UseTutorialBlock() || data.UseTutorialPanel());

        Assert.DoesNotContain(ParseWorld(infos, GamePlayMode.Game), o => o.prefabName == "WorldCommons/P_Sign_Tutorial");
    }
}
