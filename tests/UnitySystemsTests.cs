using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game's code that rests on Unity's textures, planes, colliders, streaming files and
// animations: TextureUtil, Vector3Extension, ColliderExtension, StreamingAssetUtil and
// AnimationEndListener.
public class UnitySystemsTests
{
    [Fact]
    public void ScaleTextureSamplesTheSourceBilinearly()
    {
        // Left column black, right column white, edges clamped.
        Texture2D source = new Texture2D(2, 2);
        source.wrapMode = TextureWrapMode.Clamp;
        source.SetPixels(new Color[] { Color.black, Color.white, Color.black, Color.white });

        Texture2D result = TextureUtil.ScaleTexture(source, 4, 4);

        Assert.Equal(4, result.width);
        Assert.Equal(4, result.height);
        // Target column i samples u = i / 4: pixel centres give 0, 0, half way, 1.
        Color[] row = result.GetPixels(0);
        Assert.Equal(0f, row[1].r, 3);
        Assert.Equal(0.5f, row[2].r, 3);
        Assert.Equal(1f, row[3].r, 3);
    }

    [Fact]
    public void RayMeetsPlaneAtItsCrossingAndMissesWhenParallel()
    {
        Plane ground = new Plane(Vector3.up, Vector3.zero);
        Vector3 at;

        Assert.True(ground.RayIntersectionPoint(new Ray(new Vector3(0f, 10f, 0f), new Vector3(1f, -1f, 0f)), out at));
        Assert.Equal(10f, at.x, 3);
        Assert.Equal(0f, at.y, 3);

        Assert.False(ground.RayIntersectionPoint(new Ray(new Vector3(0f, 1f, 0f), Vector3.right), out at));
        Assert.Equal(Vector3.zero, at);
        Assert.Equal(new Vector3(1f, 0f, 3f), new Vector3(1f, 2f, 3f).FlatY());
    }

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
        Assert.Equal(new Vector3(6f, 3f, 0f), box.bounds.center);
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

    [Fact]
    public void EndListenerReportsTheClipEndOncePerPlay()
    {
        GameObject go = new GameObject("counter");
        Animation anim = go.AddComponent<Animation>();
        AnimationClip clip = new AnimationClip();
        clip.name = "Count";
        clip.wrapMode = WrapMode.Loop;
        typeof(AnimationClip).GetField("m_Length", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(clip, 1f);
        anim.AddClip(clip, "Count");
        anim.clip = clip;
        AnimationEndListener listener = go.AddComponent<AnimationEndListener>();
        typeof(AnimationEndListener).GetField("anim", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(listener, anim);

        int ends = 0;
        listener.SetSpeed(2f);
        listener.Play(() => ends++);
        Frames.Run(27);                      // 0.45 s at double speed: 0.9 of the 1 s clip
        Assert.Equal(0, ends);
        Frames.Run(4);                       // past the end
        Assert.Equal(1, ends);
        Frames.Run(60);                      // the looping clip passes its end twice more
        Assert.Equal(1, ends);
        Assert.True(anim.IsPlaying("Count"));

        UnityEngine.Object.DestroyImmediate(go);
    }
}
