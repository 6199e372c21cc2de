using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using Fabric.Answers;
using UnityEngine;
using Xunit;

// Jobs 28 and 29 through the host: what the saves keep from one start to the next with the same
// data folder, what they refuse, and when sign-in is tried and scores reported. Job 30's values
// are checked on the way.
public class JobsSavesTests : IDisposable
{
    readonly List<string> folders = new List<string>();

    string NewData()
    {
        string data = Path.Combine(Path.GetTempPath(), "jobs-saves-" + Guid.NewGuid().ToString("N"));
        folders.Add(data);
        return data;
    }

    public void Dispose()
    {
        GameHost.Command("quit");
        foreach (string data in folders)
        {
            if (Directory.Exists(data))
            {
                Directory.Delete(data, true);
            }
        }
    }

    // A new start on the title, past sign-in and the promotion check.
    static string Title(string data)
    {
        GameHost.Command("quit");
        TestHost.Start(data, 1);
        return GameHost.Command("wait 3.5");
    }

    static int Money()
    {
        return (int)DataContext<GameData>.instance.GetData(BindingDataType.GameMoney).Value;
    }

    static AnswersEvent LastEvent(string name, string eventName = null)
    {
        return Answers.events.FindLast(e => e.name == name && (eventName == null || eventName.Equals(e.values["eventName"])));
    }

    [Fact]
    public void SavesSurviveARestartAndRefuseOutsideEdits()
    {
        string data = NewData();
        Title(data);
        GameHost.Command("tap Setting");
        GameHost.Command("tap SFX");
        GameHost.Command("back");

        // Coins for a gatcha (a run earns them; here the game's own call gives them), then a
        // character bought and chosen, a run to its result and the free reward.
        DataContext<GameData>.instance.IncrMoney(150);
        GameHost.Command("tap Select");
        GameHost.Command("wait 1");
        GameHost.Command("tap Buy");
        Assert.Equal("title", LastEvent("LogCustom", "BUY").attributes["where"]);
        GameHost.Command("tap Close");
        GameHost.Command("tap Select");
        int bought = DataContext<GameData>.instance.GetSelectedCharacter();
        Assert.Equal(bought.ToString(), LastEvent("LogCustom", "USE").attributes["cid"]);
        GameHost.Command("tap Next");
        GameHost.Command("tap Next");
        GameHost.Command("tap Play");
        for (int i = 0; i < 90 && !GameHost.Screen().StartsWith("[PanelGameResult]"); i++)
        {
            GameHost.Command("wait 1");
        }
        Assert.StartsWith("[PanelGameResult]", GameHost.Screen());
        int before = Money();
        GameHost.Command("tap Free");
        int best = DataContext<GameData>.instance.GetDistanceMax();
        int coins = Money();
        Assert.Equal((double)best, LastEvent("LogLevelEnd").values["score"]);
        Assert.Equal((coins - before).ToString(), LastEvent("LogCustom", "FREE_REWARD_GET").attributes["coin_amount"]);

        // A new start with the same folder reads it all back.
        string title = Title(data);
        Assert.Contains("label Best: " + best, title);
        Assert.Contains("label Coins: " + coins, title);
        Assert.Contains("toggle SFX: off", GameHost.Command("tap Setting"));
        GameHost.Command("back");
        GameHost.Command("tap Select");
        Assert.Contains("label Count: 2 / ", GameHost.Command("wait 1"));
        GameData saved = DataContext<GameData>.instance;
        Assert.Equal(bought, saved.GetSelectedCharacter());
        Assert.True(saved.IsFirstClear() && saved.IsSecondStart());
        Assert.False(saved.UseTutorialPanel() || saved.UseTutorialBlock());

        // Values edited in the file, their hashes left as they were, read as their defaults.
        GameHost.Command("quit");
        string file = Path.Combine(data, "PlayerPrefs.json");
        JsonNode prefs = JsonNode.Parse(File.ReadAllText(file));
        prefs["_DISTANCE_MAX"]["int"] = 9999;
        prefs["_SELECTED_CHARACTER"]["int"] = 10017;
        File.WriteAllText(file, prefs.ToJsonString());
        title = Title(data);
        Assert.Contains("label Best: 0", title);
        Assert.Contains("label Coins: " + coins, title);
        Assert.Equal(10016, DataContext<GameData>.instance.GetSelectedCharacter());

        // Characters written with their hash but not the secret: the start resets coins and
        // characters.
        GameHost.Command("quit");
        EncryptedPlayerPrefs.SetIntArray("_CHARACTERS", new int[] { 10016, bought, 20005 });
        title = Title(data);
        Assert.Contains("label Coins: 0", title);
        GameHost.Command("tap Select");
        Assert.Contains("label Count: 1 / ", GameHost.Command("wait 1"));
    }

    [Fact]
    public void SignInIsTriedAgainOnlyAfterASuccessAndScoresGoOnlyWhenSignedIn()
    {
        // Signed in at the first start: tried again at the next, reported to analytics, and
        // scores and progress are sent.
        string data = NewData();
        Title(data);
        GameHost.Command("quit");
        TestHost.Start(data, 1);
        Assert.StartsWith("[PanelSocialLogin]", GameHost.Command("wait 2.7"));
        Assert.StartsWith("[PanelTitle]", GameHost.Command("wait 0.8"));
        AnswersEvent login = LastEvent("LogLogin");
        Assert.Equal("local-player", login.attributes["user_id"]);
        Assert.Equal("7", login.attributes["platform"]);

        SocialControl.instance.SetScore(Constants.LEADERBOARD_DISTANCE_BEST, 321);
        SocialControl.instance.SetAchievement("ACHIEVE_RUNNER", 50f);
        Assert.Equal(new KeyValuePair<string, long>(Constants.LEADERBOARD_DISTANCE_BEST, 321), Social.reportedScores[Social.reportedScores.Count - 1]);
        Assert.Equal(new KeyValuePair<string, double>("ACHIEVE_RUNNER", 50.0), Social.reportedProgress[Social.reportedProgress.Count - 1]);

        // Failed at the first start: not tried at the next, and nothing is sent.
        Social.signInSucceeds = false;
        try
        {
            data = NewData();
            Title(data);
            Social.signInSucceeds = true;
            GameHost.Command("quit");
            TestHost.Start(data, 1);
            Assert.StartsWith("[PanelTitle]", GameHost.Command("wait 2.7"));
            GameHost.Command("wait 0.8");
            Assert.False(SocialControl.instance.canUse);

            int scores = Social.reportedScores.Count;
            int progress = Social.reportedProgress.Count;
            SocialControl.instance.SetScore(Constants.LEADERBOARD_DISTANCE_BEST, 322);
            SocialControl.instance.SetAchievement("ACHIEVE_RUNNER", 60f);
            Assert.Equal(scores, Social.reportedScores.Count);
            Assert.Equal(progress, Social.reportedProgress.Count);
        }
        finally
        {
            Social.signInSucceeds = true;
        }
    }
}
