using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game's code that rests on Unity's colliders and streaming files: ColliderExtension and
// StreamingAssetUtil.
public class UnitySystemsTests
{
    [Fact]
    public void ColliderCentreEditsMoveTheWorldBox()
    {
        GameObject go = new GameObject("block");
        go.transform.position = new Vector3(5f, 0f, 0f);
        BoxCollider box = go.AddComponent<BoxCollider>();

        box.SetCenterY(2f);
        box.AddCenter(new Vector3(1f, 1f, 1f));
        box.AddCenterZ(-1f);

        Assert.Equal(new Vector3(1f, 3f, 0f), box.center);
        // The transform's centre helper adds the local centre as it is.
        Assert.Equal(new Vector3(6f, 3f, 0f), go.transform.GetCenterPosition());
        UnityEngine.Object.DestroyImmediate(go);
    }

    [Fact]
    public void ReadTextCopiesAStreamingFileToThePersistentFolder()
    {
        string root = Path.Combine(Path.GetTempPath(), "unity-systems-tests-" + Guid.NewGuid().ToString("N"));
        Application.streamingAssetsPath = Path.Combine(root, "streaming");
        Application.persistentDataPath = Path.Combine(root, "persistent");
        Directory.CreateDirectory(Application.streamingAssetsPath);
        Directory.CreateDirectory(Application.persistentDataPath);
        try
        {
            File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "tracks"), "first");

            Assert.Equal("first", StreamingAssetUtil.ReadText("tracks"));
            Assert.Equal("first", File.ReadAllText(Path.Combine(Application.persistentDataPath, "tracks")));

            // Later reads hit the copy until clean asks for the bundled file again.
            File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "tracks"), "second");
            Assert.Equal("first", StreamingAssetUtil.ReadText("tracks"));
            Assert.Equal("second", StreamingAssetUtil.ReadText("tracks", true));

            // A missing file gives null once, then the empty file left behind.
            Assert.Null(StreamingAssetUtil.ReadText("missing"));
            Assert.Equal(string.Empty, StreamingAssetUtil.ReadText("missing"));
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }
}
