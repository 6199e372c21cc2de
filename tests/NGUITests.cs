/*
 * Tests the game's NGUI components: the label counter tween, the X and Y position tweens, and the
 * coin and sound bindings to the saved game data. Each test builds its own GameObjects, advances
 * time with Frames.Run, and checks text, positions or values. It then destroys the objects and
 * runs one more frame, so the deferred destroy takes effect before the next test. The binding
 * tests share the DataContext<GameData> singleton, so they compare against the values it holds
 * when they start rather than assuming defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The game's NGUI pieces on the NGUI stand-in: its own tween, its data bindings and a tap through
// the input camera.
public class NGUITests
{
    /// <summary>
    /// Points persistentDataPath at a new temp folder only when no path is set yet, so the game
    /// data has a place to save before the singleton is first read; later calls reuse whatever path
    /// is already there.
    /// </summary>
    static GameData FreshGameData()
    {
        if (string.IsNullOrEmpty(Application.persistentDataPath))
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ngui-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Application.persistentDataPath);
        }
        return DataContext<GameData>.instance;
    }

    [Fact]
    public void LabelCounterCountsUpThenFinishesOnce()
    {
        GameObject go = new GameObject("counter");
        // The object stays inactive while its components and the serialized label reference are
        // wired, so the counter is fully set up when it becomes active.
        go.SetActive(false);
        UILabel label = go.AddComponent<UILabel>();
        TweenLabelCounter counter = go.AddComponent<TweenLabelCounter>();
        Serialized.Set(counter, "uiLabel", label);
        go.SetActive(true);

        int finished = 0;
        int changes = 0;
        EventDelegate.Add(counter.onFinished, () => finished++);
        EventDelegate.Add(counter.onChange, () => changes++);

        TweenLabelCounter.Begin(go, 2f, 10);
        Frames.Run(30);
        Assert.Equal("3", label.text);      // half a second of two: ceil(2.5)

        // A tap on the continue screen: one more second of the two.
        counter.IncrCount(1);
        // After IncrCount, 1.5 of the 2 seconds have passed, so 31 frames carry the tween through
        // its last half second and one frame past the end.
        Frames.Run(31);
        Assert.Equal("10", label.text);
        Assert.Equal(1, finished);
        Assert.False(counter.enabled);
        Assert.Equal(6, changes);          // 1, 2, 3, then 8, 9, 10

        // Ten extra frames on the finished, disabled counter check that onFinished is not raised a
        // second time.
        Frames.Run(10);
        Assert.Equal(1, finished);
        Object.Destroy(go);

        // Begun on an object with only its label, the counter shows on that label.
        GameObject plain = new GameObject("plain");
        UILabel plainLabel = plain.AddComponent<UILabel>();
        // A duration of zero writes the final value at once, so no frames are run before the
        // check.
        TweenLabelCounter.Begin(plain, 0f, 5);
        Assert.Equal("5", plainLabel.text);
        Object.Destroy(plain);
        Frames.Run(1);
    }

    [Fact]
    public void PositionTweensMoveAnAnchoredWidgetOnTheirOwnAxisOnly()
    {
        GameObject frame = new GameObject("frame");
        frame.AddComponent<UIWidget>();
        GameObject go = new GameObject("moved");
        go.transform.parent = frame.transform;
        go.AddComponent<UIWidget>().SetAnchor(frame, 0, 20, 0, 20);
        Assert.Equal(new Vector3(0f, 20f, 0f), go.transform.localPosition);

        TweenPositionX.Begin(go, 0.5f, 30f);
        // 31 frames cover the 0.5 second tween; Y staying at the anchored 20 shows the X tween
        // leaves the other axis alone.
        Frames.Run(31);
        Assert.Equal(new Vector3(30f, 20f, 0f), go.transform.localPosition);
        TweenPositionY.Begin(go, 0.5f, 50f);
        Frames.Run(31);
        Assert.Equal(new Vector3(30f, 50f, 0f), go.transform.localPosition);
        Object.Destroy(frame);
        Frames.Run(1);
    }

    [Fact]
    public void BoundLabelFollowsCoins()
    {
        GameData data = FreshGameData();

        GameObject go = new GameObject("coins");
        go.SetActive(false);
        BindUILabel bind = go.AddComponent<BindUILabel>();
        bind.uiLabel = go.AddComponent<UILabel>();
        bind.format = "{0} coins";
        // dataType is set through Serialized rather than as a plain field assignment.
        Serialized.Set(bind, "dataType", BindingDataType.GameMoney);
        go.SetActive(true);

        int start = (int)data.GetData(BindingDataType.GameMoney).Value;
        Assert.Equal(start + " coins", bind.uiLabel.text);

        data.IncrMoney(25);
        Assert.Equal((start + 25) + " coins", bind.uiLabel.text);

        // A hidden label misses changes and catches up when shown again.
        go.SetActive(false);
        data.IncrMoney(-5);
        Assert.Equal((start + 25) + " coins", bind.uiLabel.text);
        go.SetActive(true);
        Assert.Equal((start + 20) + " coins", bind.uiLabel.text);
        Object.Destroy(go);
        Frames.Run(1);
    }

    [Fact]
    public void TappingBoundSoundToggleFlipsTheSavedFlagOnce()
    {
        GameData data = FreshGameData();
        bool before = (bool)data.GetData(BindingDataType.SettingUseSFX).Value;

        GameObject go = new GameObject("btnSFX");
        go.SetActive(false);
        UIToggle toggle = go.AddComponent<UIToggle>();
        BindUIToggle bind = go.AddComponent<BindUIToggle>();
        bind.uiToggle = toggle;
        Serialized.Set(bind, "dataType", BindingDataType.SettingUseSFX);
        go.SetActive(true);
        // One frame lets the binding copy the saved flag into the toggle before the tap changes
        // anything.
        Frames.Run(1);
        Assert.Equal(before, toggle.value);

        // As the settings panel wires it: a change of the toggle toggles the saved flag.
        EventDelegate.Add(toggle.onChange, data.ToggleSFX);

        // A single tap moves the saved flag and the toggle once each, so the binding writing the
        // flag back into the toggle does not cause a second flip.
        Assert.True(UICamera.Tap(go));
        Assert.Equal(!before, (bool)data.GetData(BindingDataType.SettingUseSFX).Value);
        Assert.Equal(!before, toggle.value);

        // Tapped again: back, still one toggle of the flag per tap.
        UICamera.Tap(go);
        Assert.Equal(before, (bool)data.GetData(BindingDataType.SettingUseSFX).Value);
        Assert.Equal(before, toggle.value);
        Object.Destroy(go);
        Frames.Run(1);
    }
}
