using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 11-20 through the host: a run started from the title's Start, with its door and countdown,
// running, jumping, turning, the super jump, coins and speed items, death, the tutorial, pause and
// continue. Each test starts from a fresh save folder and drives the host's own commands.
public class JobsGameTests : IDisposable
{
    const string Action = "tap Action";

    static readonly List<string> saveFolders = new List<string>();

    // Lets an open ad, a death's delayed game over and the like finish in this test's game, so
    // nothing of it reaches the next test; then removes the test's save folders.
    public void Dispose()
    {
        GameHost.Command("wait 6");
        foreach (string folder in saveFolders)
        {
            Directory.Delete(folder, true);
        }
        saveFolders.Clear();
    }

    static CharacterControl Runner
    {
        get { return Game.character; }
    }

    static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    static string State
    {
        get { return Field<object>(Runner, "actState").ToString(); }
    }

    // The title on a fresh save, then Start. Without the tutorial the save is one whose tutorial
    // has been played (flag 2).
    static string StartGame(bool tutorial = false, int seed = 1)
    {
        string folder = Path.Combine(Path.GetTempPath(), "jobs-game-" + Guid.NewGuid().ToString("N"));
        saveFolders.Add(folder);
        TestHost.Start(folder, seed);
        GameHost.Command("wait 3.5");
        if (!tutorial)
        {
            DataContext<GameData>.instance.SetTutorialFlag(2);
            return GameHost.Command("tap Start");
        }
        // A fresh save: the paged tutorial first, its pages, then Play starts the game.
        Assert.StartsWith("[PanelTutorial]", GameHost.Command("tap Start"));
        Assert.Contains("button Next", GameHost.Command("tap Next"));
        Assert.Contains("button Play", GameHost.Command("tap Next"));
        return GameHost.Command("tap Play");
    }

    // Lets the game run in short steps until done holds; fails after the given game seconds.
    static string Until(Func<bool> done, float seconds = 10f)
    {
        string screen = GameHost.Screen();
        for (float t = 0f; t < seconds && !done(); t += 0.05f)
        {
            screen = GameHost.Command("wait 0.05");
        }
        Assert.True(done(), "not reached in " + seconds + " s:\n" + screen);
        return screen;
    }

    static string UntilRunning()
    {
        return Until(() => Runner != null && Runner.isPlaying);
    }

    // The runner inside a sign it has not acted on, level with or past the sign's middle.
    static bool AtSign()
    {
        SignActionBase sign = Field<SignActionBase>(Runner, "currSign");
        Vector3 dir = Constants.DIRECTIONS[Runner.GetDirectionIndex()];
        return sign != null && Vector3.Dot(sign.transform.position - Runner.transform.position, dir) < 0.1f;
    }

    // A hurdle straight ahead, at the distance a jump takes to clear it.
    static bool BeforeHurdle()
    {
        Vector3 dir = Constants.DIRECTIONS[Runner.GetDirectionIndex()];
        foreach (ObstacleBase hurdle in Object.FindObjectsOfType<ObstacleBase>())
        {
            Vector3 d = hurdle.transform.position - Runner.transform.position;
            float ahead = Vector3.Dot(d, dir);
            if (ahead > 0.5f && ahead < 0.75f && (d - dir * ahead).magnitude < 0.6f && Mathf.Abs(d.y) < 0.05f)
            {
                return true;
            }
        }
        return false;
    }

    // Running on the ground (Door until the first jump) just before a cell with no road.
    static bool BeforeGap()
    {
        Vector3 dir = Constants.DIRECTIONS[Runner.GetDirectionIndex()];
        Vector3 pos = Runner.transform.position;
        Vector3 cell = new Vector3(Mathf.Round(pos.x + dir.x), 0f, Mathf.Round(pos.z + dir.z));
        float edge = Vector3.Dot(cell - pos, dir) - 0.5f;
        RaycastHit hit;
        return (State == "Running" || State == "Door") && Mathf.Abs(pos.y) < 0.05f && edge > 0.05f && edge < 0.35f
            && !Physics.Raycast(cell + Vector3.up * 0.5f, Vector3.down, out hit, 1f);
    }

    // Plays as a player would until done holds: a tap in the middle of each sign, before each
    // hurdle and before each gap, unless told to miss the turns or the gaps.
    static string Steer(Func<bool> done, float seconds, bool turns = true, bool gaps = true)
    {
        string screen = GameHost.Screen();
        for (float t = 0f; t < seconds && !done(); t += 0.05f)
        {
            bool tap = Runner.isPlaying && ((turns && AtSign()) || BeforeHurdle() || (gaps && BeforeGap()));
            screen = GameHost.Command(tap ? Action : "wait 0.05");
        }
        Assert.True(done(), "not reached in " + seconds + " s:\n" + screen);
        return screen;
    }

    static int Label(string screen, string name)
    {
        string line = screen.Split('\n').First(l => l.Trim().StartsWith("label " + name + ":"));
        return int.Parse(line.Substring(line.IndexOf(':') + 1));
    }

    [Fact]
    public void GameStartBuildsTheTrackShowsTheRunnerThroughTheDoorAndCountsDown()
    {
        string screen = StartGame(tutorial: true);
        Assert.StartsWith("[PanelInGame]", screen);
        Assert.DoesNotContain("button Pause", screen);

        // The first game on a fresh save: the tutorial track, then level-1 tracks of the roulette's
        // world.
        List<TrackInfo> tracks = Field<List<TrackInfo>>(Game.track, "trackInfos");
        Assert.Equal(Constants.TUTORIAL_TRACK_ID, tracks[0].id);
        Assert.All(tracks.Skip(1), t => Assert.Equal(1, t.level));
        int world = Field<WorldRoulette>(Game.track, "world").currId;
        Assert.Contains(Object.FindObjectsOfType<MapBlock>(), b => b.name.StartsWith(string.Format("P_G{0:000}_Road", world)));

        // The door carries the runner in on its pivot, lets it go, then the countdown plays.
        Until(() => Runner != null && Runner.transform.parent != null);
        screen = Until(() => GameHost.Screen().Contains("[StartCounterPanel"));
        Assert.Null(Runner.transform.parent);
        Assert.False(Runner.isPlaying);
        Assert.DoesNotContain("button Pause", screen);

        screen = UntilRunning();
        Assert.Contains("button Pause", screen);
        Assert.DoesNotContain("[StartCounterPanel", screen);
    }

    [Fact]
    public void ActionJumpsAndASecondTapInTheAirJumpsAgain()
    {
        StartGame();
        UntilRunning();
        GameHost.Command(Action);
        Assert.Equal("Jumping", State);
        Assert.Equal(1, Field<int>(Runner, "jumpCount"));
        Assert.True(Runner.transform.position.y > 0.3f);

        GameHost.Command(Action);
        Assert.Equal(2, Field<int>(Runner, "jumpCount"));
        // One jump tops out at jumpSpeed1^2 / (2 fallSpeed), about 0.9; the second goes on from
        // where the first was.
        float top = 0f;
        Until(() =>
        {
            top = Mathf.Max(top, Runner.transform.position.y);
            return State == "Running";
        });
        Assert.True(top > 1.2f, "top " + top);
        Assert.Equal(0f, Runner.transform.position.y, 3);
        Assert.Equal(0, Field<int>(Runner, "jumpCount"));
    }

    [Fact]
    public void ATapInATurnSignTurnsSpeedsUpAndKeepsACheckPointAndAMissedTurnFalls()
    {
        StartGame();
        UntilRunning();
        int heading = Runner.GetDirectionIndex();
        Until(AtSign);
        SignTurn sign = (SignTurn)Field<SignActionBase>(Runner, "currSign");
        Assert.True(sign.isCheckPoint);
        List<MapObjectInfo> checkPoints = Field<List<MapObjectInfo>>(Runner, "checkPoints");
        int kept = checkPoints.Count;

        GameHost.Command(Action);
        Assert.NotEqual(heading, Runner.GetDirectionIndex());
        Assert.Equal(sign.GetDirectionIndex(), Runner.GetDirectionIndex());
        Assert.Equal(1f + CharacterConfig.instance.speedScaleIncrAmount, Field<float>(Runner, "speedScale"), 4);
        Assert.Equal(kept + 1, checkPoints.Count);
        Assert.Equal(sign.info, checkPoints.Last());

        // No tap at the next turn: the runner goes straight on, off the track, and falls.
        Steer(() => Runner.transform.position.y < CharacterConfig.instance.deathZone, 15f, turns: false, gaps: false);
        Assert.Equal(sign.GetDirectionIndex(), Runner.GetDirectionIndex());
        Assert.False(Runner.isPlaying);
    }

    [Fact]
    public void TutorialSignsOpenTheOverlaySlowTimeAndATapActsAndClosesIt()
    {
        StartGame(tutorial: true);
        Assert.Equal(GamePlayMode.Tutorial, Game.mode);
        UntilRunning();

        // Before the hurdle: the overlay opens a cell ahead of it, the action button is off and time
        // slows down; the tap comes once the hurdle is a jump away.
        string screen = Until(() => GameHost.Screen().Contains("button Tutorial"));
        Assert.Contains("button Action (disabled)", screen);
        Assert.True(Time.timeScale < 1f);
        Until(BeforeHurdle);
        screen = GameHost.Command("tap Tutorial");
        Assert.Equal(1, Field<int>(Runner, "jumpCount"));
        Assert.DoesNotContain("button Tutorial", screen);
        Assert.DoesNotContain("button Action (disabled)", screen);

        // At the turn: fully slowed, then the tap turns the runner and time goes back to normal.
        int heading = Runner.GetDirectionIndex();
        Until(() => GameHost.Screen().Contains("button Tutorial"));
        Until(() => Time.timeScale == GameSettings.instance.tutorialTimeScale);
        GameHost.Command("tap Tutorial");
        Assert.NotEqual(heading, Runner.GetDirectionIndex());
        Until(() => Time.timeScale == 1f);
        Assert.False(Game.isStartedTutorial);
        // Building the tutorial track marked it played: the next game has no tutorial.
        Assert.False(DataContext<GameData>.instance.UseTutorialBlock());
    }

    [Fact]
    public void PauseOrBackStopsTheRunAndPlayResumesItAfterACountdown()
    {
        StartGame();
        UntilRunning();
        GameHost.Command("wait 0.3");
        string screen = GameHost.Command("tap Pause");
        Assert.StartsWith("[PanelGameResume]", screen);
        Assert.False(Runner.isPlaying);
        Vector3 stopped = Runner.transform.position;
        GameHost.Command("wait 1");
        Assert.Equal(stopped, Runner.transform.position);

        screen = GameHost.Command("tap Play");
        Assert.StartsWith("[PanelInGame]", screen);
        Assert.Contains("[StartCounterPanel", screen);
        Assert.DoesNotContain("button Pause", screen);
        screen = UntilRunning();
        Assert.Contains("button Pause", screen);
        GameHost.Command("wait 0.2");
        Assert.True((Runner.transform.position - stopped).magnitude < 1f);
        Assert.NotEqual(stopped, Runner.transform.position);

        Assert.StartsWith("[PanelGameResume]", GameHost.Command("back"));
        Assert.False(Runner.isPlaying);
    }

    // A run steered past continueMinDistance, then left to fall at a turn.
    static string GameOverAfterMinDistance()
    {
        StartGame();
        UntilRunning();
        Steer(() => DataContext<GameData>.instance.GetDistance() >= GameSettings.instance.continueMinDistance, 20f);
        return Until(() => GameHost.Screen().StartsWith("[PanelGameContinue]"), 10f);
    }

    [Fact]
    public void ContinueCountsDownFasterWithTapsAndAVideoPutsTheRunnerBackOrBackGoesToTheResult()
    {
        string screen = GameOverAfterMinDistance();
        // No coins banked yet: Buy is off; taps on the screen around the panel speed the counter.
        Assert.Contains("button Buy (disabled)", screen);
        Assert.Equal(10, Label(screen, "Counter"));
        GameHost.Command("tap");
        GameHost.Command("tap");
        Assert.True(Label(GameHost.Command("tap"), "Counter") <= 7);

        float speed = Field<float>(Runner, "speedScale");
        List<MapObjectInfo> checkPoints = Field<List<MapObjectInfo>>(Runner, "checkPoints");
        MapObjectInfo back = checkPoints[Mathf.Max(0, checkPoints.Count - 3)];
        screen = GameHost.Command("tap Video");
        Assert.True(screen.StartsWith("[PanelAdVideo]"), screen);
        screen = Until(() => GameHost.Screen().Contains("[StartCounterPanel"));
        Assert.StartsWith("[PanelInGame]", screen);
        Assert.Equal(back.pos, Runner.transform.localPosition);
        Assert.Equal(Mathf.Max(1f, speed * (1f - GameSettings.instance.continueSpeedScaleDecr)), Field<float>(Runner, "speedScale"), 4);
        UntilRunning();

        // The offer is made once a game: back on it goes on to the result flow.
        GameOverAfterMinDistance();
        screen = GameHost.Command("back");
        Assert.Contains("[PanelGameResultBefore]", screen);
        Assert.DoesNotContain("[PanelGameContinue]", screen);
    }

    [Fact]
    public void AContinueToACheckPointWhoseRoadWasReleasedPutsTheRunnerOnRebuiltGround()
    {
        StartGame();
        UntilRunning();
        // Steered to distance 20, then left to fall: the continue goes back three check points,
        // to one whose road lies behind and is released.
        Steer(() => DataContext<GameData>.instance.GetDistance() >= 20, 20f);
        Until(() => GameHost.Screen().StartsWith("[PanelGameContinue]"), 10f);
        List<MapObjectInfo> checkPoints = Field<List<MapObjectInfo>>(Runner, "checkPoints");
        Vector3 back = checkPoints[checkPoints.Count - 3].pos;
        Assert.DoesNotContain(Field<Queue<MapObjectBase>>(Game.track, "createdMapObject"), m => m.info.type == MapObjectType.Road && m.info.pos == back);

        GameHost.Command("tap Video");
        Until(() => GameHost.Screen().Contains("[StartCounterPanel"));
        Assert.Equal(back, Runner.transform.localPosition);
        UntilRunning();
        // Untouched, the runner runs on to the next gap.
        Until(BeforeGap, 5f);
    }

    [Fact]
    public void AContinueAfterDyingOnAWorldsFirstTrackPutsTheRunnerBackAtThatTracksStart()
    {
        StartGame();
        UntilRunning();
        // A world's first check point is its start, when the run starts and when a super jump lands.
        Assert.Equal(Vector3.zero, Field<List<MapObjectInfo>>(Runner, "checkPoints").Single().pos);
        Steer(() => State == "SuperJump", 60f);
        Until(() => State == "Running", 3f);
        Vector3 start = Game.track.worldStartPos;

        // No tap at the first turn (or gap), which lies on the world's first track: the runner falls.
        Steer(() => !Runner.isPlaying, 10f, turns: false, gaps: false);
        Until(() => GameHost.Screen().StartsWith("[PanelGameContinue]"), 10f);
        GameHost.Command("tap Video");
        Until(() => GameHost.Screen().Contains("[StartCounterPanel"));
        Assert.Equal(start, Runner.transform.localPosition);
    }

    [Fact]
    public void RunningRaisesTheDistanceLabelsPlacesPiecesAheadReleasesThoseBehindAndParsesTheNextWorld()
    {
        StartGame();
        string screen = UntilRunning();
        Assert.Equal(0, Label(screen, "Distance"));
        SignDoor door = Object.FindObjectOfType<SignDoor>();
        TrackBuilder track = Game.track;
        Assert.Equal(1, Field<int>(track, "level"));

        // The next world is parsed once the last track of this one is placed.
        screen = Steer(() => Field<int>(track, "level") == 2, 40f);
        int distance = DataContext<GameData>.instance.GetDistance();
        Assert.True(distance > 30);
        Assert.Equal(distance, Label(screen, "Distance"));
        Assert.Equal(distance, Label(screen, "Best"));
        Assert.Equal(Mathf.FloorToInt(G.CalcDistance(Runner.transform.localPosition)), distance);

        // The door, first placed, is released far behind; nothing is placed beyond visibleForward.
        Assert.False(door.gameObject.activeInHierarchy);
        int ahead = Mathf.RoundToInt(Runner.transform.localPosition.x) - GameSettings.instance.visibleForward;
        float furthest = Object.FindObjectsOfType<MapObjectBase>().Min(m => m.transform.localPosition.x);
        Assert.InRange(furthest, ahead, ahead + 2);
    }

    [Fact]
    public void PiecesBehindAreStillReleasedWhileCoinsAreCollected()
    {
        StartGame();
        UntilRunning();
        // Collected coins do not go back to their pool while the queue of placed pieces still holds
        // them, so it keeps emptying behind the runner.
        Queue<MapObjectBase> placed = Field<Queue<MapObjectBase>>(Game.track, "createdMapObject");
        int most = 0;
        Steer(() =>
        {
            most = Mathf.Max(most, placed.Count);
            return DataContext<GameData>.instance.GetDistance() >= 100;
        }, 60f);
        Assert.True((int)DataContext<GameData>.instance.GetData(BindingDataType.GameMoneyNow).Value > 20);
        Assert.InRange(most, 30, 100);
    }

    [Fact]
    public void ATapInTheJumpSignFliesTheRunnerToTheNextWorldsStartAndTheBackgroundMovesOn()
    {
        StartGame();
        UntilRunning();
        IList backgrounds = Field<IList>(Object.FindObjectOfType<BackgroundControl>(), "infos");
        object firstWorld = backgrounds[0];

        Steer(() => State == "SuperJump", 60f);
        Assert.False(Runner.canControl);
        Vector3 start = Game.track.worldStartPos;
        Until(() => State == "Running", 3f);
        // Landed there within the last step (0.05 s).
        Assert.True((Runner.transform.localPosition - start).magnitude < 0.2f, Runner.transform.localPosition + " " + start);
        Assert.Equal(Quaternion.Euler(Game.track.worldStartRot).ToDirIndex(), Runner.GetDirectionIndex());
        Assert.Equal(Game.track.firstSignInfo, Field<List<MapObjectInfo>>(Runner, "checkPoints").Single());

        // The first world's background goes by below; the next world's fills the screen.
        Steer(() => !backgrounds.Contains(firstWorld), 10f);
        UISprite next = Field<UISprite>(backgrounds[0], "bgSprite");
        Assert.Equal("bg_game_" + Field<WorldRoulette>(Game.track, "world").currId, Serialized.Get<string>(next, "mSpriteName"));
        Assert.InRange(next.transform.localPosition.y, -100f, 100f);
    }

    [Fact]
    public void CoinsAddToTheRunsCoinsAndSpeedItemsSlowTheRunnerOnlyPastItemDistance()
    {
        StartGame();
        UntilRunning();
        float speed = 1f;
        float slowed = 0f;
        string screen = Steer(() =>
        {
            float now = Field<float>(Runner, "speedScale");
            if (now < speed)
            {
                slowed = now / speed;
            }
            speed = now;
            return slowed > 0f;
        }, 60f);
        Assert.True(DataContext<GameData>.instance.GetDistance() > GameSettings.instance.itemDistance);
        // Items take 10, 20 or 30 percent off.
        Assert.Contains(new[] { 0.9f, 0.8f, 0.7f }, f => Mathf.Abs(f - slowed) < 0.001f);
        Assert.All(Object.FindObjectsOfType<ItemSpeed>(), i => Assert.True(G.CalcDistance(i.info.pos) > GameSettings.instance.itemDistance));

        int coins = (int)DataContext<GameData>.instance.GetData(BindingDataType.GameMoneyNow).Value;
        Assert.True(coins > 10);
        Assert.Equal(coins, Label(screen, "Coins"));
    }

    // After a death: the runner cries, the camera shakes and comes back, then the game is over (the
    // continue offer past continueMinDistance).
    static void AssertDeathFlow()
    {
        Assert.False(Runner.isPlaying);
        Assert.Equal(CharacterAnimationType.Cry, Field<CharacterModel>(Runner, "model").animType);
        Transform camera = Camera.main.transform;
        Vector3 last = camera.position;
        int moves = 0;
        Until(() =>
        {
            moves += (camera.position != last) ? 1 : 0;
            last = camera.position;
            return GameHost.Screen().Contains("[PanelGameResultBefore]") || GameHost.Screen().Contains("[PanelGameContinue]");
        }, 3f);
        Assert.True(moves > 5);
        GameHost.Command("wait 0.2");
        Assert.Equal(last, camera.position);
    }

    [Fact]
    public void AHurdleOrABlocksSideEndsTheRunWithCryShakeAndGameOver()
    {
        StartGame(seed: 2);
        UntilRunning();
        Steer(BeforeHurdle, 20f);
        Until(() => !Runner.isPlaying, 1f);
        Assert.Equal(0f, Runner.transform.position.y, 3);
        AssertDeathFlow();

        // A missed jump over a gap (seed 1 starts on g1_03, whose gap comes before any jump): the
        // runner falls against the far road's side, well above the death zone.
        StartGame();
        UntilRunning();
        Steer(() => !Runner.isPlaying, 20f, gaps: false);
        Assert.InRange(Runner.transform.position.y, -1f, -0.05f);
        AssertDeathFlow();
    }
}
