/*
 * Exercises the game's utilities through their public calls, checking each rule with small worked
 * inputs. AchieveControl.instance, EventBus, the viewport config and the screen size are shared by
 * every caller, so each test that touches one either puts it back in a finally block or calls
 * EventBus.Clear before and after. The achievement tests destroy the singleton's object when they
 * finish. Destruction that Unity defers to the end of a frame is pushed through with
 * PlayerLoop.RunFrame before the results are checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using EventBusSystem;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The public calls no screen uses (jobs 31 and 33): achievements, and the utilities' rules as
// their comments state them. FlatBuffers, StreamingAssetUtil and Task are tested in their own
// files.
public class UtilitiesTests
{
    /// <summary>
    /// Any MonoBehaviour, for the calls that take one.
    /// </summary>
    public sealed class Probe : MonoBehaviour
    {
    }

    [Fact]
    public void AchievementUnlocksOnlyWhileAllItsPropertiesAreActive()
    {
        AchieveControl ac = AchieveControl.instance;
        try
        {
            // runs unlocks once it reaches 3. steady also needs falls to meet LessOrEquals 1, so
            // it stays locked after runs reaches 3 and unlocks only when falls is set to 1.
            ac.DefineProperty("runs", 0, AchieveCondition.GreaterOrEquals, 3);
            ac.DefineProperty("falls", 5, AchieveCondition.LessOrEquals, 1, 5);
            // A name that is not defined is left out of the goal.
            ac.DefineAchievement("steady", new List<string> { "runs", "falls", "jumps" });
            ac.DefineAchievement("runner", new List<string> { "runs" });
            // A second definition under an existing achievement name is expected to throw, even
            // with an empty property list.
            Assert.Throws<ArgumentException>(() => ac.DefineAchievement("runner", new List<string>()));

            ac.IncrValue("runs", 3);
            Assert.Equal(new[] { "runner" }, ac.GetUnlockedAchievementNames());
            Assert.Equal(new[] { "steady" }, ac.GetLockedAchievementNames());

            // Passing false is enough here because 1 moves falls toward its LessOrEquals 1 rule.
            ac.SetValue("falls", 1, false);
            // The list passed in names achievements to leave out, so runner is skipped and only
            // steady is reported.
            Assert.Equal(new[] { "steady" }, ac.GetUnlockedAchievementNames(new List<string> { "runner" }));

            // The check is live: a value set back past the rule locks both again.
            ac.SetValue("runs", 0, true);
            // Passing true lets runs drop to 0, a move away from GreaterOrEquals 3, and both
            // achievements then read as locked.
            Assert.Empty(ac.GetUnlockedAchievements());
        }
        finally
        {
            // Destroying the singleton's object keeps these definitions out of the next
            // achievement test.
            Object.DestroyImmediate(ac.gameObject);
        }
    }

    [Fact]
    public void AchievePropertyValuesMoveOnlyTowardTheirConditions()
    {
        AchieveControl ac = AchieveControl.instance;
        try
        {
            ac.DefineProperty("best", 0, AchieveCondition.Greater, 10);
            ac.DefineProperty("time", 0, AchieveCondition.Less, 30, 60);
            ac.DefineProperty("lane", 0, AchieveCondition.Equals, 2);

            // best aims at Greater 10. The rise to 5 takes effect, the fall to 4 is ignored and an
            // increment of 0 changes nothing, so the value stays 5.
            ac.SetValue("best", 5, false);
            ac.SetValue("best", 4, false);
            ac.IncrValue("best", 0);
            Assert.Equal(5, ac.GetValue("best"));

            // A rise of 5 moves away from Less 30 and is expected to leave time at 60. A fall of
            // 20 moves toward it, giving 40.
            ac.IncrValue("time", 5);
            Assert.Equal(60, ac.GetValue("time"));
            ac.IncrValue("time", -20);
            Assert.Equal(40, ac.GetValue("time"));

            // Equals has no direction, so both sets take effect and the last one, 1, is what
            // remains.
            ac.SetValue("lane", 7, false);
            ac.SetValue("lane", 1, false);
            Assert.Equal(1, ac.GetValue("lane"));

            // An unknown property is ignored on write and reads back as -1.
            ac.IncrValue("missing", 1);
            Assert.Equal(-1, ac.GetValue("missing"));
        }
        finally
        {
            Object.DestroyImmediate(ac.gameObject);
        }
    }

    [Fact]
    public void ConvertUtilEncryptsWithAFreshSaltAndReadsItBack()
    {
        string a = ConvertUtil.Encrypt("coins=120 ✓", ConvertUtil.ENC_PASS);
        string b = ConvertUtil.Encrypt("coins=120 ✓", ConvertUtil.ENC_PASS);
        // Two encryptions of the same text differ, yet both decrypt back to the same text.
        Assert.NotEqual(a, b);
        Assert.Equal(-1, a.IndexOfAny(new[] { '+', '/', '=' }));
        Assert.Equal("coins=120 ✓", ConvertUtil.Decrypt(a, ConvertUtil.ENC_PASS));
        Assert.Equal("coins=120 ✓", ConvertUtil.Decrypt(b, ConvertUtil.ENC_PASS));
        // The keyed cipher works in 256-bit blocks: 40 UTF-8 bytes make two.
        string encoded = ConvertUtil.Encode(new string('c', 40));
        // 40 UTF-8 bytes round up to two 32-byte blocks, so 64 bytes come out.
        Assert.Equal(64, Convert.FromBase64String(encoded.Replace("-", "+").Replace("_", "/").Replace(",", "=")).Length);
        Assert.Equal(new string('c', 40), ConvertUtil.Decode(encoded));

        // This is the MD5 digest of "abc" as lowercase hex. The string, sum and stream forms must
        // all agree with it.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", ConvertUtil.MD5("abc"));
        Assert.Equal(ConvertUtil.MD5("abc"), ConvertUtil.MD5Sum("abc"));
        Assert.Equal(ConvertUtil.MD5("abc"), ConvertUtil.MD5(new MemoryStream(Encoding.UTF8.GetBytes("abc"))));
        // The nick joins the id's first three and last four characters.
        Assert.Equal("User#c5e8de6", ConvertUtil.CreateNick("c5e620caf316f5f9190bd85077168de6"));
    }

    [Fact]
    public void TimeUtilFormatsDurationsAtTheirBoundaries()
    {
        // 60 seconds still counts as less than a minute. A negative count reads as time from now,
        // and 150 seconds reads as 2 minutes.
        Assert.Equal(" less than a minute ago", TimeUtil.ConvertTimeAgo(60));
        Assert.Equal(" 2 minutes from now", TimeUtil.ConvertTimeAgo(-150));
        Assert.Equal(" about 24 hours ago", TimeUtil.ConvertTimeAgo(86400));
        // 172799 seconds is one second short of two days, yet it reads as 2 days.
        Assert.Equal(" 2 days ago", TimeUtil.ConvertTimeAgo(172799));

        // 90061 s is 25 h 1 min 1 s. Hours do not wrap at 24.
        Assert.Equal("25:01:01", TimeUtil.ConvertTime_HHMMSS(90061));
        // Under an hour the hours field is dropped and the fraction of a second is cut off. With
        // true, -65 loses its sign and the hours field is kept.
        Assert.Equal("00:59", TimeUtil.ConvertTime_HHMMSS(59.9f));
        Assert.Equal("00:01:05", TimeUtil.ConvertTime_HHMMSS(-65, true));

        // The stamp is rounded to the nearest second.
        DateTime back = TimeUtil.ConvertTimeStampToDateTime(TimeUtil.GetTimeStamp());
        // The range allows for rounding to a whole second and for a slow test run.
        Assert.InRange((DateTime.UtcNow - back).TotalSeconds, -1, 5);
    }

    [Fact]
    public void MathUtilTurnsAndMovesByDirectionIndex()
    {
        // Direction indices wrap modulo 4: 0 − 1 gives 3, and 3 + 2 = 5 gives 1.
        Assert.Equal(3, MathUtil.AddDirectionIndex(0, -1));
        Assert.Equal(1, MathUtil.AddDirectionIndex(3, 2));
        // Top is -z, right is +x.
        Vector3 from = new Vector3(1f, 0f, 1f);
        Assert.Equal(new Vector3(1f, 0f, -1f), MathUtil.MoveByDirectionIndex(0, from, 2f));
        Assert.Equal(new Vector3(3f, 0f, 1f), MathUtil.MoveByDirectionIndex(3, from, 2f));
        // Moving by index 0 toward −z, z = −3 is already past z = −2. Under index 2 the same pair
        // is not past.
        Assert.True(MathUtil.IsPast(0, new Vector3(0f, 0f, -3f), new Vector3(0f, 0f, -2f)));
        Assert.False(MathUtil.IsPast(2, new Vector3(0f, 0f, -3f), new Vector3(0f, 0f, -2f)));

        // 350° and 10° are 20° apart across the 0/360 wrap.
        Assert.Equal(20f, MathUtil.BetweeenAngle(350f, 10f));
        Assert.Equal(270f, MathUtil.ToPositiveAngle(-90f));
        Assert.Equal(10f, MathUtil.RoundToNearest(8f, 5f));
        // The expected point (1, 3) matches radius 2 at 90° around (1, 1).
        Vector3 onCircle = MathUtil.CalcPostionOnCircle(2f, 90f, 1f, 1f);
        Assert.Equal(1f, onCircle.x, 4);
        Assert.Equal(3f, onCircle.y, 4);

        // The seeded draw repeats and reaches its maximum; the plain one covers both ends.
        Assert.Equal(6, MathUtil.SeedRandomRange(1, 6, 42));
        Assert.Equal(6, MathUtil.SeedRandomRange(1, 6, 42));
        // A seed near the top of its cycle stays in range.
        Assert.InRange(MathUtil.SeedRandomRange(1, 6, 233279), 1, 6);
        HashSet<int> seen = new HashSet<int>();
        for (int i = 0; i < 300; i++)
        {
            // 300 draws are expected to hit 3, 4 and 5, so the maximum is inclusive.
            seen.Add(MathUtil.RandomRange(3, 5));
        }
        Assert.Equal(new HashSet<int> { 3, 4, 5 }, seen);
        Assert.False(MathUtil.RandomBool(0f));
    }

    [Fact]
    public void EveryEasingStartsAtItsBeginningAndEndsAtItsChange()
    {
        int count = 0;
        foreach (MethodInfo m in typeof(EasingUtil).GetMethods(BindingFlags.Public | BindingFlags.Static))
        {
            ParameterInfo[] ps = m.GetParameters();
            // Only the public static methods with four float parameters count as easings.
            // SpringLerp has that shape but is skipped.
            if (ps.Length != 4 || Array.Exists(ps, p => p.ParameterType != typeof(float)) || m.Name == "SpringLerp")
            {
                continue;
            }
            // t, begin 2, change 10, duration 4; the two-part curves pass the middle at half time.
            Func<float, float> f = t => (float)m.Invoke(null, new object[] { t, 2f, 10f, 4f });
            // With begin 2 and change 10 each curve must run from 2 to 12, within 0.02.
            Assert.True(Math.Abs(f(0f) - 2f) < 0.02f, m.Name + " starts at " + f(0f));
            Assert.True(Math.Abs(f(4f) - 12f) < 0.02f, m.Name + " ends at " + f(4f));
            if (m.Name.EndsWith("InOut") || m.Name.EndsWith("OutIn"))
            {
                Assert.True(Math.Abs(f(2f) - 7f) < 0.02f, m.Name + " halfway at " + f(2f));
            }
            count++;
        }
        // 41 easing methods are expected, so adding or removing one must update this count.
        Assert.Equal(41, count);
        // With 0.5 weights of 0.25, 0.5 and 0.25, the third point is the control: 0.5·(1,2,0) +
        // 0.25·(2,0,0) = (1,1,0).
        Assert.Equal(new Vector3(1f, 1f, 0f), EasingUtil.Bezier2(Vector3.zero, new Vector3(2f, 0f, 0f), new Vector3(1f, 2f, 0f), 0.5f));
    }

    [Fact]
    public void LRUCacheEvictsTheLeastRecentlyUsedKey()
    {
        LRUCache<string, int> cache = new LRUCache<string, int>(2);
        cache.Add("a", 1);
        cache["b"] = 2;
        Assert.Equal(1, cache.Get("a"));    // a is now the most recent
        Assert.True(cache.Has("b"));        // Has is not a use

        cache.Add("c", 3);
        Assert.False(cache.Has("b"));
        // Reading an evicted key through the indexer gives default(int), 0, and does not throw.
        Assert.Equal(0, cache["b"]);

        cache.Add("a", 10);                 // a known key only takes the new value
        Assert.True(cache.Has("c"));
        Assert.Equal(10, cache["a"]);
    }

    [Fact]
    public void ExtensionsGiveTheCallersDefaultForWhatIsMissing()
    {
        Dictionary<string, int> d = new Dictionary<string, int> { { "a", 1 } };
        Assert.Equal(1, d.Get("a", 5));
        // A missing key returns the caller's default, 5.
        Assert.Equal(5, d.Get("b", 5));

        // The same text read without a default and with one, in either order.
        Assert.Equal(new Vector3(1.25f, 0f, 2f), "1.25,,2".ToVector3());
        // A blank field takes the default's component, or 0 when no default is given. The x values
        // differ so that a result carried over from an earlier call would show.
        Assert.Equal(new Vector3(1.25f, 7f, 2f), "1.25,,2".ToVector3(new Vector3(7f, 7f, 7f)));
        Assert.Equal(new Vector3(3.25f, 7f, 2f), "3.25,,2".ToVector3(new Vector3(7f, 7f, 7f)));
        Assert.Equal(new Vector3(3.25f, 0f, 2f), "3.25,,2".ToVector3());
    }

    [Fact]
    public void ReflectionUtilConvertsLooseValuesOrNamesTheFailure()
    {
        Assert.Equal(12, ReflectionUtil.GetValue<int>("12"));
        Assert.True(ReflectionUtil.GetValue<bool>("True"));
        // null converts to default(T): 0 for int and null for string.
        Assert.Equal(0, ReflectionUtil.GetValue<int>(null));
        Assert.Null(ReflectionUtil.GetValue<string>(null));

        InvalidCastException e = Assert.Throws<InvalidCastException>(() => ReflectionUtil.GetValue<int>("twelve"));
        // A failed conversion throws InvalidCastException with the value quoted in its message.
        Assert.Contains("'twelve'", e.Message);
    }

    [Fact]
    public void EventBusChannelsAreTypeAndTagAndParamSubscribersNeedAParam()
    {
        EventBus.Clear();
        List<string> got = new List<string>();
        Action<InGameEventType> plain = e => got.Add("plain " + e);
        Action<InGameEventType> tagged = e => got.Add("tagged " + e);
        Action<InGameEventType> second = e => got.Add("second " + e);
        EventBus.Subscribe(plain);
        // Two handlers of one object (both lambdas close over got) keep a place each.
        EventBus.Subscribe(second);
        // Tags compare by Equals: another string with the same text is the same channel.
        EventBus.Subscribe(new string("lane".ToCharArray()), tagged);
        EventBus.Subscribe<InGameEventType>((e, p) => got.Add("param " + p));

        // With no argument only the two plain handlers run. With 7, the param handler runs after
        // them.
        EventBus.Dispatch(InGameEventType.GamePause);
        EventBus.Dispatch(InGameEventType.GamePause, 7);
        // A tagged dispatch reaches only that tag's handlers. Dispatch(5) finds no int subscribers
        // and adds nothing.
        EventBus.Dispatch("lane", InGameEventType.GameResumeCounter, null);
        EventBus.Dispatch(5);
        Assert.Equal(new[] { "plain GamePause", "second GamePause", "plain GamePause", "second GamePause", "param 7", "tagged GameResumeCounter" }, got);

        // An untagged unsubscribe reaches the default tag only.
        got.Clear();
        // Without a tag this call misses tagged, which stays on "lane". plain is removed from the
        // default tag.
        EventBus.Unsubscribe(tagged);
        EventBus.Unsubscribe(plain);
        EventBus.Dispatch(InGameEventType.GamePause);
        EventBus.Dispatch("lane", InGameEventType.GamePause, null);
        Assert.Equal(new[] { "second GamePause", "tagged GamePause" }, got);
        EventBus.Clear();
    }

    [Fact]
    public void EventBusBindingsEndWithTheirObjectOrWhileItIsDisabled()
    {
        EventBus.Clear();
        List<string> got = new List<string>();
        GameObject kept = new GameObject("disabled");
        GameObject gone = new GameObject("destroyed");
        // The BindUntilDisable binding is on the default tag. The destroyed object's bindings are
        // on "fx" and on InGameEffectType.
        kept.AddComponent<Probe>().BindUntilDisable<InGameEventType>(e => got.Add("disable"));
        Probe goneProbe = gone.AddComponent<Probe>();
        goneProbe.BindUntilDestroy<InGameEventType>("fx", e => got.Add("destroy"));
        // A second binding on the same object ends with it too.
        goneProbe.BindUntilDestroy<InGameEffectType>(e => got.Add("effect"));
        Action dispatch = () =>
        {
            EventBus.Dispatch(InGameEventType.GamePause);
            EventBus.Dispatch("fx", InGameEventType.GamePause, null);
            EventBus.Dispatch(InGameEffectType.GetCoin);
        };

        dispatch();
        // While kept is inactive its handler is skipped. Re-enabling it brings the handler back.
        kept.SetActive(false);
        dispatch();
        kept.SetActive(true);
        Object.Destroy(gone);
        // Object.Destroy only takes effect at the end of a frame, so one frame must run before the
        // destroy bindings are gone.
        PlayerLoop.RunFrame(Frames.TIME);
        dispatch();
        Assert.Equal(new[] { "disable", "destroy", "effect", "destroy", "effect", "disable" }, got);

        // A handler may start a binding on the event being dispatched; it hears the next one.
        got.Clear();
        kept.SetActive(false);
        EventBus.Subscribe<InGameEventType>(e => kept.SetActive(true));
        // The first dispatch re-enables kept but misses its handler. The second dispatch is the
        // one that reaches it.
        EventBus.Dispatch(InGameEventType.GamePause);
        EventBus.Dispatch(InGameEventType.GamePause);
        Assert.Equal(new[] { "disable" }, got);

        Object.DestroyImmediate(kept);
        EventBus.Clear();
    }

    [Fact]
    public void ObjectPoolInstanceHandsOutTheSpawnedObjectsComponent()
    {
        GameObject prefab = new GameObject("P_Probe");
        prefab.AddComponent<Probe>();
        prefab.SetActive(false);
        try
        {
            ObjectPoolInstance<Probe> pool = prefab.CreateObjectPoolInstance<Probe>(1);
            Probe a = pool.Spawn(new Vector3(1f, 0f, 0f));
            // The pool was made with 1 object, yet a second Spawn still returns a different
            // object.
            Probe b = pool.Spawn();
            Assert.NotSame(a, b);
            Assert.NotSame(prefab.GetComponent<Probe>(), a);
            Assert.Equal(new Vector3(1f, 0f, 0f), a.transform.position);

            a.Recycle();
            // A recycled object is the one handed out by the next Spawn.
            Assert.Same(a, pool.Spawn());
        }
        finally
        {
            // RecycleAll runs before the prefab is destroyed.
            prefab.RecycleAll();
            Object.DestroyImmediate(prefab);
        }
    }

    [Fact]
    public void CameraViewportAppliesTheFirstRuleMatchingTheScreenTurnedOrNot()
    {
        ViewportConfig config = SingletonSO<ViewportConfig>.instance;
        ViewportRule[] saved = config.rules;
        int width = Screen.width;
        int height = Screen.height;
        try
        {
            Screen.SetResolution(1200, 1000, true);
            // The screen is 1200×1000. Portrait 1000×1200 fails only because turning is not
            // allowed. Any 1000×1200 matches once the screen is turned and wins over the exact
            // Landscape rule after it.
            config.rules = new ViewportRule[]
            {
                // Portrait is not turned, so it does not match this screen.
                new ViewportRule { orientation = ViewportOrientation.Portrait, width = 1000, height = 1200, isScale = true, offset = new Rect(0f, 0f, 0.5f, 0.5f) },
                new ViewportRule { orientation = ViewportOrientation.Any, width = 1000, height = 1200, offset = new Rect(100f, 50f, 1000f, 800f) },
                new ViewportRule { orientation = ViewportOrientation.Landscape, width = 1200, height = 1000, isScale = true, offset = new Rect(0f, 0f, 0.5f, 0.5f) },
            };
            GameObject go = new GameObject("camera");
            go.AddComponent<CameraViewport>();

            // Turned: 1200 wide, 1000 high; pixel offsets become fractions, y counted from the bottom.
            Rect rect = Serialized.Get<Rect>(go.GetComponent<Camera>(), "m_Rect");
            Assert.Equal(1000f / 1200f, rect.width, 4);
            // The expected x, (1 − 1000/1200)·0.5 ≈ 0.0833, also equals 100/1200.
            Assert.Equal((1f - 1000f / 1200f) * 0.5f, rect.x, 4);
            Assert.Equal(0.8f, rect.height, 4);
            // Counted from the bottom: 1 − (50 + 800)/1000 = 0.15.
            Assert.Equal(0.15f, rect.y, 4);
            Object.DestroyImmediate(go);
        }
        finally
        {
            // The rules and resolution are shared, so they are restored even when an assertion
            // fails.
            config.rules = saved;
            Screen.SetResolution(width, height, true);
        }
    }
}
