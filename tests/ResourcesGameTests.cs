using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The in-game resources (Assets/Resources: InGame, Cubie, Cupet, WorldCommons, World1-4) read by
// the game's own loaders: the track pools and the shipped tracks' pieces, and the runner with the
// model of the selected character.
public class ResourcesGameTests : IDisposable
{
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    readonly string saveFolder;
    readonly string assets;

    public ResourcesGameTests()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Assets", "Resources", "AudioController.json")))
        {
            dir = dir.Parent;
        }
        assets = Path.Combine(dir.FullName, "Assets");
        Resources.rootPath = Path.Combine(assets, "Resources");
        saveFolder = Path.Combine(Path.GetTempPath(), "resources-game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(saveFolder);
        Application.persistentDataPath = saveFolder;
    }

    public void Dispose()
    {
        Directory.Delete(saveFolder, true);
    }

    [Fact]
    public void EveryPieceThePoolsAndTheShippedTracksNameLoadsWithItsScript()
    {
        TrackBuilder builder = new GameObject("_Track").AddComponent<TrackBuilder>();
        typeof(TrackBuilder).GetMethod("CreatePools", Private).Invoke(builder, null);
        var pool = (Dictionary<string, GameObject>)typeof(TrackBuilder).GetField("mapObjectPool", Private).GetValue(builder);
        Assert.Equal(12 + 4 * 17, pool.Count);
        foreach (KeyValuePair<string, GameObject> pair in pool)
        {
            Assert.True(pair.Value != null && pair.Value.GetComponent<MapObjectBase>() != null, pair.Key);
        }

        // Every record of every shipped track, in every world: roads and blocks must be solid
        // MapBlocks tagged Block (the edge pass casts them, the runner dies on their sides).
        string streaming = Path.Combine(assets, "StreamingAssets");
        var files = Directory.GetFiles(Path.Combine(streaming, "map")).Append(Path.Combine(streaming, "tutorialTrack"));
        foreach (string file in files)
        {
            foreach (string unit in File.ReadAllText(file).Split('@').Skip(1))
            {
                foreach (int world in Constants.WORLDS)
                {
                    MapObjectInfo info = MapObjectInfo.Create(world, Vector3.zero, unit.Trim().Split('|'));
                    GameObject prefab = PrefabUtil.Load<GameObject>(info.prefabName);
                    Assert.True(prefab != null && prefab.GetComponent<MapObjectBase>() != null, info.prefabName);
                    if (info.type == MapObjectType.Road || info.type == MapObjectType.Block)
                    {
                        Assert.True(prefab.GetComponent<MapBlock>() != null && prefab.CompareTag("Block"), info.prefabName);
                        Assert.False(prefab.GetComponent<Collider>().isTrigger, info.prefabName);
                    }
                }
            }
        }

        // A pooled road takes its faces from the record's extra data.
        MapBlock road = pool[MapObjectInfo.GetPrefabName(1, "!4:1")].Spawn(builder.transform).GetComponent<MapBlock>();
        road.ApplyInfo(new MapObjectInfo { type = MapObjectType.Road, prefabName = "road", pos = Vector3.left, extra = "TF" });
        Assert.Equal(Vector3.left, road.transform.localPosition);
        Assert.True(road.transform.Find("FaceT").gameObject.activeSelf);
        Assert.False(road.transform.Find("FaceL").gameObject.activeSelf);
        road.ApplySerializedData("TB");
        Assert.True(road.transform.Find("FaceB").gameObject.activeSelf);

        // A world's piece missing from its table still comes from that world's folder.
        Assert.Equal("World2/P_G002_Group_11", MapObjectInfo.GetPrefabName(2, "!6:11"));
    }

    [Fact]
    public void TheRunnerBuildsTheSelectedModelHiddenAndShowsItRunning()
    {
        new GameObject("Main Camera");
        GameObject go = PrefabUtil.Instantiate("InGame/_Character", null);
        CharacterControl runner = go.GetComponent<CharacterControl>();
        CharacterModel model = go.GetComponentsInChildren<CharacterModel>(true)[0];

        Assert.Equal(Constants.LAYER_CHAR, go.layer);
        // Signs, items and hurdles react to the runner's own trigger box.
        Assert.True(runner.Equals(go.GetComponent<BoxCollider>()));
        string prefab = GameData.GetCharacterPrefabName();
        Assert.Equal(prefab.Substring(prefab.IndexOf('/') + 1), model.name);
        Assert.Equal(CharacterAnimationType.Pause, model.animType);
        Assert.False(model.gameObject.activeSelf);

        runner.OnShowIn();
        Assert.True(model.gameObject.activeSelf);
        Assert.True(model.IsPlaying(CharacterAnimationType.Run));
        UnityEngine.Object.DestroyImmediate(go);
        // Once destroyed, the runner hears no more in-game events.
        Serialized.Set(runner, "ready", true);
        EventBusSystem.EventBus.Dispatch(InGameEventType.GamePause);
        Assert.True(Serialized.Get<bool>(runner, "ready"));
    }

    [Fact]
    public void ATurnSignActedOnStaysDestroyedAndASwipeTutorialSignWaitsForTheRunnerToLeave()
    {
        TestHost.Stop();
        new GameObject("Main Camera");
        Game.character = PrefabUtil.Instantiate("InGame/_Character", null).GetComponent<CharacterControl>();
        BoxCollider body = Game.character.GetComponent<BoxCollider>();

        // The runner acts on a turn sign whose delayed switch on is still waiting.
        SignActionBase turn = PrefabUtil.Instantiate("WorldCommons/P_Sign_Turn", null).GetComponent<SignActionBase>();
        Serialized.Set(turn, "activeDelay", 0.1f);
        turn.SetOn();
        turn.DestroyCollider();
        Frames.Run(10);
        Assert.False(turn.transform.Find("On").gameObject.activeSelf);

        // A Swipe sign is still there for the exit, which hides it.
        GameObject sign = PrefabUtil.Instantiate("WorldCommons/P_Sign_Tutorial", null);
        sign.GetComponent<SignTutorial>().ApplySerializedData("1");
        sign.SendMessage("OnTriggerEnter", body, SendMessageOptions.DontRequireReceiver);
        Frames.Run(5);
        Assert.True(sign.activeSelf);
        sign.SendMessage("OnTriggerExit", body, SendMessageOptions.DontRequireReceiver);
        Assert.False(sign.activeSelf);
        TestHost.Stop();
    }

    [Fact]
    public void EveryCharacterModelPlaysEveryAnimationType()
    {
        var models = Constants.CUBIES.Keys.Select(id => GameData.GetCharacterPrefabName(id, CharacterCategory.Cubie))
            .Concat(Constants.CUPETS.Keys.Select(id => GameData.GetCharacterPrefabName(id, CharacterCategory.Cupet)));
        foreach (string name in models)
        {
            CharacterModel model = PrefabUtil.Instantiate(name).GetComponent<CharacterModel>();
            model.Init();
            // Backwards, so each type differs from the last (Pause and Run only play on a change).
            foreach (CharacterAnimationType type in Enum.GetValues(typeof(CharacterAnimationType)).Cast<CharacterAnimationType>().Reverse())
            {
                model.Play(type);
                Assert.True(model.IsPlaying(type), name + " " + type);
            }
            UnityEngine.Object.DestroyImmediate(model.gameObject);
        }
    }
}
