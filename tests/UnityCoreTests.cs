using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The player loop, scenes and Resources are process-wide, as in Unity, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The Unity stand-in's objects, life cycle, coroutines, scenes and resources, through the game's
// own PrefabUtil, SingletonMB, Task and scripts.
public class UnityCoreTests
{
    // tests/UnityCore/Resources, found from the test binaries up.
    static string TestResources()
    {
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            string p = Path.Combine(d.FullName, "tests", "UnityCore", "Resources");
            if (Directory.Exists(p))
            {
                return p;
            }
        }
        throw new DirectoryNotFoundException("tests/UnityCore/Resources");
    }

    [Fact]
    public void PrefabUtilInstantiateNamesParentsAndRemapsReferencesToTheCopy()
    {
        string oldRoot = Resources.rootPath;
        Resources.rootPath = TestResources();
        try
        {
            Transform pivot = new GameObject("Pivot").transform;
            pivot.position = new Vector3(1f, 2f, 3f);

            GameObject block = PrefabUtil.Instantiate("CoreTest/Block", pivot);

            // Named after the last path segment, placed at the world origin, then parented.
            Assert.Equal("Block", block.name);
            Assert.Same(pivot, block.transform.parent);
            Assert.Equal(new Vector3(-1f, -2f, -3f), block.transform.localPosition);
            Assert.Equal(LayerMask.NameToLayer("RoadAndCollider"), block.layer);
            Assert.Equal(new Vector3(0f, 1f, 0f), block.transform.Find("T").position);

            // The copy's faces are its own children: the template keeps all three active.
            block.GetComponent<ISerializableMapObject>().ApplySerializedData("T");
            Assert.True(block.transform.Find("T").gameObject.activeSelf);
            Assert.False(block.transform.Find("L").gameObject.activeSelf);
            GameObject template = Resources.Load<GameObject>("CoreTest/Block");
            Assert.True(template.transform.Find("L").gameObject.activeSelf);
            // The template is not in the scene.
            Assert.DoesNotContain(template.GetComponent<MapBlock>(), Object.FindObjectsOfType<MapBlock>());
            Assert.Contains(block.GetComponent<MapBlock>(), Object.FindObjectsOfType<MapBlock>());

            Object.DestroyImmediate(pivot.gameObject);
            Assert.True(block == null);
        }
        finally
        {
            Resources.rootPath = oldRoot;
        }
    }

    [Fact]
    public void SingletonMBCreatesOneObjectThatSurvivesASceneLoad()
    {
        Action<string> oldBuilder = SceneManager.sceneBuilder;
        try
        {
            TaskManager manager = TaskManager.instance;
            Assert.Equal("_TaskManager", manager.gameObject.name);
            Assert.Same(manager, TaskManager.instance);

            GameObject sceneObject = new GameObject("SceneObject");
            string built = null;
            SceneManager.sceneBuilder = delegate (string name) { built = name; };
            SceneManager.LoadScene("Next");

            Assert.Equal("Next", built);
            Assert.True(sceneObject == null);
            Assert.False(manager == null);
            Assert.Same(manager, TaskManager.instance);
            Assert.Single(Object.FindObjectsOfType<TaskManager>());
        }
        finally
        {
            SceneManager.sceneBuilder = oldBuilder;
        }
    }

    [Fact]
    public void TaskWaitsForSecondsInScaledTime()
    {
        bool done = false;
        bool? manualFinish = null;
        IEnumerator routine = Wait(() => done = true);
        Time.timeScale = 0.5f;
        try
        {
            Task task = new Task(routine);
            task.Finished += delegate (bool manual) { manualFinish = manual; };

            // Half a second at half speed is 60 frames of 1/60 s.
            Frames.Run(59);
            Assert.False(done);
            Frames.Run(1);
            Assert.True(done);
            Frames.Run(1);
            Assert.Equal(false, manualFinish);
        }
        finally
        {
            Time.timeScale = 1f;
        }
    }

    static IEnumerator Wait(Action then)
    {
        yield return CoroutineUtil.waitForMilliseconds500;
        then();
    }

    [Fact]
    public void DestroyTakesEffectAtTheEndOfTheFrame()
    {
        GameObject go = new GameObject("Effect");
        GameObject child = new GameObject("Particle");
        child.transform.parent = go.transform;
        go.AddComponent<CFX_AutodestructWhenNoChildren>();

        Frames.Run(1);
        Assert.False(go == null);

        Object.Destroy(child);
        Assert.Equal(1, go.transform.childCount);
        Frames.Run(1);
        Assert.True(child == null);
        Assert.False(go == null);

        // The next Update sees no children and destroys its own object, gone once the frame ends.
        Frames.Run(1);
        Assert.True(go == null);
        Assert.False(go);
    }
}
