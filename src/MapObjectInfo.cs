/*
 * Describes one placed map object (type, prefab resource path, position, rotation, extra text) and
 * builds one from a parsed track line. Prefab names become resource paths through static
 * dictionaries on Constants, which act as caches filled on first use and shared by every caller: a
 * path is formatted once, and later lookups read the stored string. The hash covers only prefab
 * path, position, rotation and extra text, and TrackBuilder uses it as the key for spawned
 * objects.
 */
using System;
using UnityEngine;

public struct MapObjectInfo
{
    public MapObjectType type;
    public string prefabName;
    public Vector3 pos;
    public Vector3 rot;
    public string extra;
    public bool created;

    /// <summary>
    /// Unknown names get "WorldCommons/" prefixed and stored, so "P_Sign_Turn" maps to
    /// "WorldCommons/P_Sign_Turn" unless the dictionary already held a value for it.
    /// </summary>
    public static string GetCommonPrefabName(string name)
    {
        if (!Constants.COMMON_PREFAB_NAME_TO_PATH.ContainsKey(name))
        {
            Constants.COMMON_PREFAB_NAME_TO_PATH[name] = "WorldCommons/" + name;
        }
        return Constants.COMMON_PREFAB_NAME_TO_PATH[name];
    }

    /// <summary>
    /// Looks up the code for type, joins it with the index as "code:index", and resolves that
    /// through the per-world overload.
    /// </summary>
    public static string GetPrefabName(int worldId, string type, int objectIndex)
    {
        return GetPrefabName(
            worldId,
            string.Format("{0}:{1}", Constants.PREFAB_TO_CODE[type], objectIndex)
        );
    }

    /// <summary>
    /// info is "code:index". The code is mapped back through CODE_TO_PREFAB and the index is padded
    /// to two digits, so for world 3 an index of 1 gives a path ending "_01" and 10 gives "_10".
    /// Each world keeps its own cache, so the same info gives a different path per world. A missing
    /// ':' or a non-numeric index throws.
    /// </summary>
    public static string GetPrefabName(int worldId, string info)
    {
        switch (worldId)
        {
            case 2:
                if (!Constants.WORLD2_PREFAB_NAME_TO_PATH.ContainsKey(info))
                {
                    var splited = info.Split(':');
                    Constants.WORLD2_PREFAB_NAME_TO_PATH[info] = string.Format(
						"World2/P_G002_{0}_{1:00}",
                        Constants.CODE_TO_PREFAB[splited[0]],
                        int.Parse(splited[1])
                    );
                }
                return Constants.WORLD2_PREFAB_NAME_TO_PATH[info];
            case 3:
                if (!Constants.WORLD3_PREFAB_NAME_TO_PATH.ContainsKey(info))
                {
                    var splited = info.Split(':');
                    Constants.WORLD3_PREFAB_NAME_TO_PATH[info] = string.Format(
						"World3/P_G003_{0}_{1:00}",
                        Constants.CODE_TO_PREFAB[splited[0]],
                        int.Parse(splited[1])
                    );
                }
                return Constants.WORLD3_PREFAB_NAME_TO_PATH[info];
            case 4:
                if (!Constants.WORLD4_PREFAB_NAME_TO_PATH.ContainsKey(info))
                {
                    var splited = info.Split(':');
                    Constants.WORLD4_PREFAB_NAME_TO_PATH[info] = string.Format(
						"World4/P_G004_{0}_{1:00}",
                        Constants.CODE_TO_PREFAB[splited[0]],
                        int.Parse(splited[1])
                    );
                }
                return Constants.WORLD4_PREFAB_NAME_TO_PATH[info];
            // World 1 and any id other than 2, 3 or 4 share this branch and the World1 folder.
            default:
                if (!Constants.WORLD1_PREFAB_NAME_TO_PATH.ContainsKey(info))
                {
                    var splited = info.Split(':');
                    Constants.WORLD1_PREFAB_NAME_TO_PATH[info] = string.Format(
						"World1/P_G001_{0}_{1:00}",
                        Constants.CODE_TO_PREFAB[splited[0]],
                        int.Parse(splited[1])
                    );
                }
                return Constants.WORLD1_PREFAB_NAME_TO_PATH[info];
        }
    }

    /// <summary>
    /// data holds type number, prefab name, position text, rotation text and an optional extra
    /// field, in that order; fewer than four entries throws. Position is shifted by offset so a
    /// track's local coordinates land at its place in the run; rotation is taken as is.
    /// </summary>
    public static MapObjectInfo Create(int worldId, Vector3 offset, string[] data)
    {
        var type = (MapObjectType)(int.Parse(data[0]));
        var prefabName = data[1];
        // Names starting with "!" are resolved per world, known short codes map to a common
        // prefab, and anything else keeps its raw text as the path after a warning.
        if (prefabName.StartsWith("!"))
        {
            prefabName = GetPrefabName(worldId, prefabName);
        }
        else if (Constants.CODE_TO_PREFAB.ContainsKey(prefabName))
        {
            prefabName = GetCommonPrefabName(Constants.CODE_TO_PREFAB[prefabName]);
        }
        else
        {
            Debug.LogWarning("unknown data: " + data[0]);
        }
        var pos = data[2].ToVector3() + offset;
        var rot = data[3].ToVector3();
        // extra is never null here, which GetHashCode relies on.
        var extra = (data.Length > 4 ? data[4] : string.Empty);
        return new MapObjectInfo {type = type, prefabName = prefabName, pos = pos, rot = rot, extra = extra};
    }

    /// <summary>
    /// type and created are left out, so infos differing only in those hash alike; a null
    /// prefabName or extra throws.
    /// </summary>
    public override int GetHashCode()
    {
        return prefabName.GetHashCode() ^ pos.GetHashCode() ^ rot.GetHashCode() ^ extra.GetHashCode();
    }
}
