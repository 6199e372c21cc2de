/*
 * Streams map objects in and out around the character as a run advances along -x and +z. Init
 * picks a world's tracks, pools prefabs and places the start door; after a prefetch coroutine has
 * read every track file, the first track is parsed and whatever is in view is spawned.
 * CheckVisible then drives BuildVisible as the character's x falls: entries in the forward window
 * are spawned and queued, objects past the back window are released from the queue's front, and a
 * used-up track leads to parsing the next track or world. Spawned objects are also indexed by info
 * hash for checkpoint rebuilds.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public sealed class TrackBuilder : MonoBehaviour
{
    private BackgroundControl background;
	// ===== level info start =====
    private int level;
    /// <summary>
    /// Order in which worlds are visited; currId picks the folder for prefabs parsed now.
    /// </summary>
    private WorldRoulette world;
    /// <summary>
    /// Tracks parsed since Init across all worlds; walls and tutorial signs are kept only while it
    /// is 1.
    /// </summary>
    private int usedTrackCount;
    /// <summary>
    /// Tracks of the current world in play order; trackInfoIndex points at the one parsed last.
    /// </summary>
    private List<TrackInfo> trackInfos;
    private int trackInfoIndex;
    /// <summary>
    /// Sum of the current world's track lengths, set by the prefetch coroutine before its callback
    /// runs.
    /// </summary>
    private int trackLength;
    /// <summary>
    /// Track file text by id, kept for the whole run, so a track picked again is read only once.
    /// </summary>
    private Dictionary<string, string> trackInfoCache;
    // ===== level info end =====
    // ===== track info start =====
    private List<MapObjectInfo> usedObjectInfos;
    /// <summary>
    /// Parsed entries of the current track; objectInfoIndex is the first not yet spawned, and
    /// usedObjectInfos above collects every non-coin, non-item entry spawned since Init for
    /// checkpoint rebuilds.
    /// </summary>
    private List<MapObjectInfo> objectInfos;
    private int objectInfoIndex;
    /// <summary>
    /// Spawned objects in spawn order; BuildVisible releases from the front, oldest first.
    /// </summary>
    private Queue<MapObjectBase> createdMapObject;
    /// <summary>
    /// Spawned objects by MapObjectInfo hash; infos with equal prefab, position, rotation and extra
    /// share one slot, and the later spawn overwrites it.
    /// </summary>
    private Dictionary<int, MapObjectBase> createdMapObjectLookup;
    /// <summary>
    /// Spawn reach ahead of the character in x units; visibleBack is the release distance behind.
    /// </summary>
    private int visibleForward;
    private int visibleBack;
    /// <summary>
    /// Target covered length per world, passed to TrackInfoPicker.
    /// </summary>
    private int worldLength;
    /// <summary>
    /// Gap added to lastLength between worlds.
    /// </summary>
    private int worldOffset;
    /// <summary>
    /// Distance laid down so far; each track is placed at (-lastLength, 0, lastLength), and the
    /// value then grows by that track's length.
    /// </summary>
    private int lastLength;
    private Vector3 offset = Vector3.zero;
    // ===== track info end =====
    private MapObjectInfo startGizmo;
    private MapObjectInfo endGizmo;
    /// <summary>
    /// x passed to the last BuildVisible; starts at 0.
    /// </summary>
    private int lastCheckDist;
    /// <summary>
    /// Distance of the last spawned coin, used by ItemCoin.CanMake as the base for the gap to each
    /// new coin.
    /// </summary>
    private float lastCoinDistance;
    /// <summary>
    /// True while the next world's tracks are prefetched; BuildVisible then releases but spawns
    /// nothing.
    /// </summary>
    private bool waitNextWorld;
    // ===== pool start =====
    private Dictionary<string, GameObject> mapObjectPool;
    // ===== pool end =====
    public Vector3 worldStartPos { get; private set; }
    public Vector3 worldStartRot { get; private set; }
    /// <summary>
    /// Set by ParseTrack for the track parsed last.
    /// </summary>
    public MapObjectInfo firstSignInfo { get; private set; }

    /// <summary>
    /// Order matters: pools must exist before CreateDoor spawns, and objectInfos is first assigned
    /// in the prefetch callback, so BuildVisible and CheckVisible depend on that callback having
    /// run; onInit receives the door only then.
    /// </summary>
    public void Init(BackgroundControl background, System.Action<SignDoor> onInit)
    {
        this.background = background;
        visibleForward = SingletonSO<GameSettings>.instance.visibleForward;
        visibleBack = SingletonSO<GameSettings>.instance.visibleBack;
        worldLength = SingletonSO<GameSettings>.instance.worldLength;
        worldOffset = SingletonSO<GameSettings>.instance.worldOffset;
        level = 1;
        world = new WorldRoulette();
        usedTrackCount = 0;
        trackInfoCache = new Dictionary<string, string>();
        trackInfos = TrackInfoPicker.GetTrackInfos(level, worldLength);
		// In tutorial mode the tutorial track goes ahead of the picked tracks.
		if (Game.mode == GamePlayMode.Tutorial)
		{
			var tutorialInfos = TrackInfoPicker.GetTutorialTrackInfos();
            if (!tutorialInfos.IsNullOrEmpty())
            {
                trackInfos.Insert(0, tutorialInfos[0]);
            }
		}
        trackInfoIndex = 0;
        CreatePools();
        usedObjectInfos = new List<MapObjectInfo>();
        createdMapObject = new Queue<MapObjectBase>();
        createdMapObjectLookup = new Dictionary<int, MapObjectBase>();
        var door = CreateDoor(trackInfos[0].startDirectionIndex);
        lastLength = 0;
        // lastLength is 0, so the first world starts at the origin.
        worldStartPos = new Vector3(-lastLength, 0, lastLength);
        worldStartRot = Constants.ROTATIONS[trackInfos[0].startDirectionIndex].eulerAngles;
        background.Add(world.currId, 99999);
        PrefetchTracks(() =>
        {
            // lastLength is still 0 here, so with track lengths summing to 120 and worldOffset 10
            // this passes 0 + 120 + 5 = 125.
            background.SetLastWorldLength(lastLength + trackLength + Mathf.FloorToInt(worldOffset * 0.5f));
            background.Add(world.nextId, 99999);
            // false skips the seam checks, since no previous track exists to join.
            ParseTrack(false);
            BuildVisible();
            onInit(door);
        });
    }

    /// <summary>
    /// The tutorial id is read from its own file on every call; other ids are read under
    /// TRACK_ROOTPATH once and then served from trackInfoCache.
    /// </summary>
    private string GetTrackData(string id)
    {
        if (id == Constants.TUTORIAL_TRACK_ID)
        {
            return StreamingAssetUtil.ReadText(Constants.TUTORIAL_TRACK_FILEPATH);
        }
        if (trackInfoCache.ContainsKey(id))
        {
            return trackInfoCache[id];
        }
        var tmp = StreamingAssetUtil.ReadText(Path.Combine(Constants.TRACK_ROOTPATH, id));
        trackInfoCache[id] = tmp;
        return tmp;
    }

    /// <summary>
    /// True while another track of this world follows the current one.
    /// </summary>
    private bool HasNextTrack()
    {
        return trackInfoIndex + 1 < trackInfos.Count;
    }

    private void LoadNextTrack()
    {
        trackInfoIndex += 1;
        ParseTrack(true);
    }

    /// <summary>
    /// Advances level and world, picks a new track list and leaves a gap of worldOffset before it.
    /// Parsing waits for the prefetch, and waitNextWorld keeps BuildVisible from spawning
    /// meanwhile; the callback then rebuilds at the character's rounded x.
    /// </summary>
    private void LoadNextWorld()
    {
        waitNextWorld = true;
        level += 1;
        world.Next();
        trackInfos = TrackInfoPicker.GetTrackInfos(level, worldLength);
        trackInfoIndex = 0;
        lastLength += worldOffset;
        worldStartPos = new Vector3(-lastLength, 0, lastLength);
        worldStartRot = Constants.ROTATIONS[trackInfos[0].startDirectionIndex].eulerAngles;
        PrefetchTracks(() =>
        {
            background.SetLastWorldLength(lastLength + trackLength + Mathf.FloorToInt(worldOffset * 0.5f));
            background.Add(world.nextId, 99999);
            ParseTrack(false);
            waitNextWorld = false;
            BuildVisible(Mathf.RoundToInt(Game.character.transform.localPosition.x));
        });
    }

    /// <summary>
    /// Only a strictly smaller x triggers work: with lastCheckDist -10, a dist of -10 or -9 returns
    /// at once.
    /// </summary>
    public void CheckVisible(int dist)
    {
        if (dist >= lastCheckDist)
        {
            return;
        }
        BuildVisible(dist);
    }

    /// <summary>
    /// With dist -10, visibleForward 30 and visibleBack 5, infos with x at or above -40 are spawned
    /// and queued objects with x at or above -5 are released.
    /// </summary>
    private void BuildVisible(int dist = 0)
    {
       lastCheckDist = dist; // int(character.transform.localPosition.x)
        var beforeLength = dist - visibleForward;
        var afterLength = dist + visibleBack;
        // Releasing runs only once dist is below 0, and it stops at the first queued object still
        // inside the back window, so later entries are not checked in this call.
        if (dist < 0)
        {
            while (createdMapObject.Count > 0)
            {
                var tmp = createdMapObject.Peek();
                // Null or destroyed entries are dropped without Release.
                if (tmp == null)
                {
                    createdMapObject.Dequeue();
                    continue;
                }
                if (tmp.transform.localPosition.x < afterLength)
                {
                    break;
                }
                createdMapObjectLookup.Remove(tmp.info.GetHashCode());
                tmp.Release();
                createdMapObject.Dequeue();
            }
        }
        if (waitNextWorld)
        {
            return;
        }
        var waitForSetFirstSign = -1;
        // The scan stops at the first entry beyond the forward window, so later entries wait for
        // another call; objectInfoIndex moves past each entry handled, whether spawned or skipped.
        for (var i = objectInfoIndex; i < objectInfos.Count; ++i)
        {
            var info = objectInfos[i];
            if (info.pos.x < beforeLength)
            {
                waitForSetFirstSign = i;
                break;
            }
            // Coins spawn only when ItemCoin.CanMake accepts the distance since the last spawned
            // coin; coins and items never enter usedObjectInfos, so a checkpoint rebuild does not
            // bring them back.
            if (info.type == MapObjectType.Coin)
            {
                var distance = G.CalcDistance(info.pos);
                if (ItemCoin.CanMake(info.extra, distance - lastCoinDistance))
                {
                    lastCoinDistance = distance;
                    createdMapObject.Enqueue(CreateMapObject(info));
                }
            }
            else if (info.type == MapObjectType.Item)
            {
                var distance = G.CalcDistance(info.pos);
                // Speed items need a distance past itemDistance; the prefab comes from PickItem,
                // so a pick of 2 names "P_Item_Speed_02".
                if (distance > SingletonSO<GameSettings>.instance.itemDistance && ItemSpeed.CanMake(info.extra))
                {
                    var type = SingletonSO<GameSettings>.instance.PickItem();
                    info.prefabName = MapObjectInfo.GetCommonPrefabName(string.Format("P_Item_Speed_{0:00}", type));
                    createdMapObject.Enqueue(CreateMapObject(info));
                }
            }
            else
            {
                usedObjectInfos.Add(info);
                createdMapObject.Enqueue(CreateMapObject(info));
            }
            objectInfoIndex = i + 1;
        }
        // On a break, the unreached entry stays next in line.
        if (waitForSetFirstSign > -1)
        {
            objectInfoIndex = waitForSetFirstSign;
        }
        // Every entry has been handled, so the next track, or the next world when this one is used
        // up, is parsed; an empty list leaves objectInfoIndex at 0 and loads nothing.
        if (objectInfoIndex > 0 && waitForSetFirstSign == -1)
        {
            if (HasNextTrack())
            {
                LoadNextTrack();
            }
            else
            {
                LoadNextWorld();
            }
        }
    }

    public void BuildFromCheckPoint(MapObjectInfo info)
    {
        _BuildFromCheckPoint(info);
    }

    /// <summary>
    /// Each used info after the checkpoint is respawned when its hash has no live object, otherwise
    /// reset with ApplyInfo. If the checkpoint is not found, IndexOf gives -1 and every used info
    /// is walked.
    /// </summary>
    private void _BuildFromCheckPoint(MapObjectInfo checkPointInfo)
    {
        var checkPoint = usedObjectInfos.IndexOf(checkPointInfo);
        for (var i = checkPoint + 1; i < usedObjectInfos.Count; ++i)
        {
            var info = usedObjectInfos[i];
            var infoHash = info.GetHashCode();
            if (!createdMapObjectLookup.ContainsKey(infoHash) || createdMapObjectLookup[infoHash] == null)
            {
                createdMapObject.Enqueue(CreateMapObject(info));
            }
            else
            {
                createdMapObjectLookup[infoHash].ApplyInfo(info);
            }
        }
        // Road and Block objects must be MapBlock, as they are cast. Each gets edge letters from
        // its queued neighbours: T with none at pos+up, L with none at pos+right, F with none at
        // pos+back. A block with neighbours above and to the right but none behind gets "F"; data
        // is applied only when it differs from the info's extra.
        var targets = createdMapObject.Where(m => m.info.type == MapObjectType.Road || m.info.type == MapObjectType.Block).Select(m => (MapBlock)m).ToList();
        var targetPoss = targets.Select(m => m.transform.localPosition).ToList();
        for (var i = 0; i < targets.Count; ++i)
        {
            var target = targets[i];
            var pos = target.transform.localPosition;
            var serializedData = string.Empty;
            if (targetPoss.IndexOf(pos + Vector3.up) == -1)
            {
                serializedData += "T";
            }
            if (targetPoss.IndexOf(pos + Vector3.right) == -1)
            {
                serializedData += "L";
            }
            if (targetPoss.IndexOf(pos + Vector3.back) == -1)
            {
                serializedData += "F";
            }
            if (serializedData != target.info.extra)
            {
                target.ApplySerializedData(serializedData);
            }
        }
    }

    /// <summary>
    /// Prefabs not pooled by CreatePools get a pool of 5 on first use. The object is spawned under
    /// this transform and registered in the lookup, replacing any entry with the same hash; the
    /// caller enqueues it.
    /// </summary>
    private MapObjectBase CreateMapObject(MapObjectInfo info)
    {
        if (!mapObjectPool.ContainsKey(info.prefabName))
		{
			mapObjectPool[info.prefabName] = PrefabUtil.Load<GameObject>(info.prefabName);
			mapObjectPool[info.prefabName].CreatePool(5);
		}
        var mapObject = mapObjectPool[info.prefabName].Spawn(transform);
        var mapObjectBase = mapObject.GetComponent<MapObjectBase>();
        mapObjectBase.ApplyInfo(info);
        createdMapObjectLookup[info.GetHashCode()] = mapObjectBase;
        return mapObjectBase;
    }

    /// <summary>
    /// Places the door at the origin and a first road at roadPos with edge letters "TLF". Indexes 0
    /// and 1 use the R door, 2 and 3 the L door; any other index keeps the L door unrotated and
    /// puts the road on the door's own cell.
    /// </summary>
    private SignDoor CreateDoor(int directionIndex)
    {
        var prefabName = "WorldCommons/P_Sign_DoorL";
        var rot = Vector3.zero;
        var roadPos = Vector3.zero;
        switch (directionIndex)
        {
            case 0:
                prefabName = "WorldCommons/P_Sign_DoorR";
                rot = new Vector3(0, -90, 0);
                roadPos = Vector3.left;
                break;
            case 1:
                prefabName = "WorldCommons/P_Sign_DoorR";
                rot = Vector3.zero;
                roadPos = Vector3.forward;
                break;
            case 2:
                prefabName = "WorldCommons/P_Sign_DoorL";
                rot = Vector3.zero;
                roadPos = Vector3.left;
                break;
            case 3:
                prefabName = "WorldCommons/P_Sign_DoorL";
                rot = new Vector3(0, 90, 0);
                roadPos = Vector3.forward;
                break;
        }
        var door = CreateMapObject(new MapObjectInfo {
            type = MapObjectType.None, 
            prefabName = prefabName, 
            pos = Vector3.zero,
            rot = rot,
            extra = string.Empty
        });
        createdMapObject.Enqueue(door);
        var firstRoad = CreateMapObject(new MapObjectInfo {
            type = MapObjectType.Road,
            prefabName = MapObjectInfo.GetPrefabName(world.currId, "!4:1"),
            pos = roadPos,
            rot = Vector3.zero,
            extra = "TLF"
        });
        createdMapObject.Enqueue(firstRoad);
        return door.GetComponent<SignDoor>();
    }

    /// <summary>
    /// Turns the current track's text into objectInfos placed at (-lastLength, 0, lastLength), then
    /// patches the seams. checkOverlap is true only when joining a track of the same world.
    /// </summary>
    private void ParseTrack(bool checkOverlap)
    {
        ++usedTrackCount;
        offset.x = -lastLength;
        offset.z = lastLength;
        var isTutorial = Game.mode == GamePlayMode.Tutorial;
        var tutorialPrefabName = MapObjectInfo.GetCommonPrefabName("P_Sign_Tutorial");
        if (isTutorial)
        {
            DataContext<GameData>.instance.SetTutorialFlag(2);
        }

        // Kept from the previous track for the seam checks; both are default or null on the very
        // first parse.
        var lastEndGizmo = endGizmo;
        var lastObjectInfos = objectInfos;
        var track = GetTrackData(trackInfos[trackInfoIndex].id);
        objectInfoIndex = 0;
        objectInfos = new List<MapObjectInfo>();
        // Units are split on '@' and the text before the first '@' is skipped; fields inside a
        // unit are split on '|'.
        var units = track.Split('@');
        for (var i = 1; i < units.Length; ++i)
        {
            var info = MapObjectInfo.Create(world.currId, offset, units[i].Split('|'));
            // Walls survive only in the first track since Init, and tutorial signs only in that
            // track during tutorial mode.
            if (usedTrackCount > 1 && info.type == MapObjectType.Wall)
            {
                continue;
            }
            if ((!isTutorial || usedTrackCount > 1) && info.prefabName.StartsWith(tutorialPrefabName)) 
            {
                continue;
            }
            objectInfos.Add(info);
        }

        // lastLength moves on now, while offset keeps this track's start.
        lastLength += trackInfos[trackInfoIndex].length;

        // The first two gizmos are start and end; a track with fewer than two throws here. Neither
        // gizmo is spawned.
        var gizmos = objectInfos.Where(o => o.type == MapObjectType.Gizmo).ToList();
        startGizmo = gizmos[0];
        endGizmo = gizmos[1];
        objectInfos.Remove(startGizmo);
        objectInfos.Remove(endGizmo);

        // A world's first track gets a road on its start cell when nothing is placed there.
        if (trackInfoIndex == 0)
        {
            if (objectInfos.Where(o => o.pos == offset).Count() == 0)
            {
                objectInfos.Insert(
                    0, 
                    new MapObjectInfo 
                    {
                        type = MapObjectType.Road, 
                        prefabName = MapObjectInfo.GetPrefabName(world.currId, "!4:1"), 
                        pos = offset, 
                        rot = Vector3.zero, 
                        extra = string.Empty
                    }
                );
            }
        }
        if (checkOverlap)
        {
            // A turn sign marks the seam when the new track starts facing another way than the
            // last one ended.
            if (startGizmo.rot != lastEndGizmo.rot)
            {
                objectInfos.Insert(
                    0, 
                    new MapObjectInfo 
                    {
                        type = MapObjectType.Turn, 
                        prefabName = MapObjectInfo.GetCommonPrefabName("P_Sign_Turn"), 
                        pos = startGizmo.pos, 
                        rot = startGizmo.rot, 
                        extra = string.Empty
                    }
                );
            }
            // When both tracks have a piece on the start cell, the current one is dropped so the
            // cell is not doubled; when neither has one, a road fills the gap. The turn sign just
            // inserted is not such a piece.
            var overlapLastTrackOnStart = lastObjectInfos.Where(o => o.pos == startGizmo.pos).Count() == 1;
            // Exactly one match counts as a piece; two or more count as none.
            var overlapCurrentTrackOnStart = objectInfos.Where(o => o.pos == startGizmo.pos && o.type != MapObjectType.Turn).Count() == 1;
            if (overlapCurrentTrackOnStart == overlapLastTrackOnStart)
            {
                if (overlapCurrentTrackOnStart)
                {
                    objectInfos.Remove(objectInfos.Find(o => o.pos == startGizmo.pos && o.type != MapObjectType.Turn));
                }
                else
                {
                    objectInfos.Insert(
                        0, 
                        new MapObjectInfo 
                        {
                            type = MapObjectType.Road,
                            prefabName = MapObjectInfo.GetPrefabName(world.currId, "!4:1"),
                            pos = startGizmo.pos,
                            rot = startGizmo.rot,
                            extra = string.Empty
                        }
                    );
                }
            }
        }
        // On a world's last track, a road fills the empty end cell unless there was no previous
        // track, and a jump sign is always placed at the end.
        if (!HasNextTrack())
        {
            if (!lastObjectInfos.IsNullOrEmpty())
            {
                var overlapLastTrackOnEnd = objectInfos.Where(o => o.pos == endGizmo.pos).Count() == 1;
                if (!overlapLastTrackOnEnd)
                {
                    objectInfos.Add(
                        new MapObjectInfo 
                        {
                            type = MapObjectType.Road, 
                            prefabName = MapObjectInfo.GetPrefabName(world.currId, "!4:1"), 
                            pos = endGizmo.pos, 
                            rot = endGizmo.rot, 
                            extra = string.Empty
                        }
                    );
                }
            }
            objectInfos.Add(
                new MapObjectInfo 
                {
                    type = MapObjectType.Jump, 
                    prefabName = MapObjectInfo.GetCommonPrefabName("P_Sign_Jump"),
                    pos = endGizmo.pos,
                    rot = endGizmo.rot,
                    extra = string.Empty
                }
            );
        }
        // Find returns a default info when nothing matches; any result that is not a turn is
        // replaced by a turn sign at the start gizmo, which is not added to objectInfos.
        firstSignInfo = objectInfos.Find(o => (o.type == MapObjectType.Turn || o.type == MapObjectType.Road) && o.pos == offset);
        if (firstSignInfo.type != MapObjectType.Turn)
        {
            firstSignInfo = new MapObjectInfo {
                type = MapObjectType.Turn,
                prefabName = MapObjectInfo.GetCommonPrefabName("P_Sign_Turn"),
                pos = startGizmo.pos,
                rot = startGizmo.rot,
                extra = string.Empty
            };
        }
    }

    private void PrefetchTracks(System.Action onPrefetch)
    {
        StartCoroutine(DoPrefetchTracks(onPrefetch));
    }

    /// <summary>
    /// Reads each distinct track file into the cache, sums the world's track lengths into
    /// trackLength, then yields once, so onPrefetch never runs inside the call that started the
    /// coroutine.
    /// </summary>
    private IEnumerator DoPrefetchTracks(System.Action onPrefetch)
    {
        var trackIds = trackInfos.Select(t => t.id).Distinct().ToList();
        for (var i = 0; i < trackIds.Count; ++i)
        {
            GetTrackData(trackIds[i]);
        }
        trackLength = 0;
        for (var i = 0; i < trackInfos.Count; ++i)
        {
            trackLength += trackInfos[i].length;
        }
        yield return CoroutineUtil.waitForEndOfFrame;
        onPrefetch();
    }

    /// <summary>
    /// Per-world entries use the indexer, so a path named again is not added twice. The shared names
    /// use Add and must stay distinct.
    /// </summary>
    private void CreatePools()
    {
        mapObjectPool = new Dictionary<string, GameObject>();
        var commons = new Dictionary<string, int>();
        commons.Add(MapObjectInfo.GetCommonPrefabName("P_Hurdle_01"), 5);
        commons.Add(MapObjectInfo.GetCommonPrefabName("P_Hurdle_02"), 5);
        commons.Add(MapObjectInfo.GetCommonPrefabName("P_Hurdle_03"), 5);
        commons.Add(MapObjectInfo.GetCommonPrefabName("P_Item_Coin_01"), 5);
        commons.Add(MapObjectInfo.GetCommonPrefabName("P_Item_Speed_01"), 5);
        commons.Add(MapObjectInfo.GetCommonPrefabName("P_Item_Speed_02"), 5);
        commons.Add(MapObjectInfo.GetCommonPrefabName("P_Item_Speed_03"), 5);
        commons.Add(MapObjectInfo.GetCommonPrefabName("P_Sign_DoorL"), 1);
        commons.Add(MapObjectInfo.GetCommonPrefabName("P_Sign_DoorR"), 1);
        commons.Add(MapObjectInfo.GetCommonPrefabName("P_Sign_Jump"), 1);
        commons.Add(MapObjectInfo.GetCommonPrefabName("P_Sign_Turn"), 20);
        commons.Add(MapObjectInfo.GetCommonPrefabName("P_Sign_Wall"), 10);
        // Every world pools the same codes: 20 each for five, 3 each for two, and 2 each for the
        // ten of code 6. Resolving them here also fills the per-world caches in Constants.
        for (var worldId = 1; worldId <= 4; ++worldId)
        {
            commons[MapObjectInfo.GetPrefabName(worldId, "!1:1")] = 20;
            commons[MapObjectInfo.GetPrefabName(worldId, "!1:2")] = 20;
            commons[MapObjectInfo.GetPrefabName(worldId, "!2:1")] = 20;
            commons[MapObjectInfo.GetPrefabName(worldId, "!2:2")] = 20;
            commons[MapObjectInfo.GetPrefabName(worldId, "!4:1")] = 20;
            commons[MapObjectInfo.GetPrefabName(worldId, "!3:1")] = 3;
            commons[MapObjectInfo.GetPrefabName(worldId, "!5:1")] = 3;
            commons[MapObjectInfo.GetPrefabName(worldId, "!6:1")] = 2;
            commons[MapObjectInfo.GetPrefabName(worldId, "!6:2")] = 2;
            commons[MapObjectInfo.GetPrefabName(worldId, "!6:3")] = 2;
            commons[MapObjectInfo.GetPrefabName(worldId, "!6:4")] = 2;
            commons[MapObjectInfo.GetPrefabName(worldId, "!6:5")] = 2;
            commons[MapObjectInfo.GetPrefabName(worldId, "!6:6")] = 2;
            commons[MapObjectInfo.GetPrefabName(worldId, "!6:7")] = 2;
            commons[MapObjectInfo.GetPrefabName(worldId, "!6:8")] = 2;
            commons[MapObjectInfo.GetPrefabName(worldId, "!6:9")] = 2;
            commons[MapObjectInfo.GetPrefabName(worldId, "!6:10")] = 2;
        }
		foreach(var pair in commons)
		{
            // mapObjectPool is new, so every listed prefab is loaded and pooled at its listed
            // size.
            if (!mapObjectPool.ContainsKey(pair.Key))
            {
                mapObjectPool[pair.Key] = PrefabUtil.Load<GameObject>(pair.Key);
                mapObjectPool[pair.Key].CreatePool(pair.Value);
            }
		}
    }
}
