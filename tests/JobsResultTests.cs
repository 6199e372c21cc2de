using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 21-27 (after the run: result screen, reward slots, rating, promotion, ads), each driven
/// through the host's own scene building and commands on a fresh save folder.
/// </summary>
public class JobsResultTests : IDisposable
{
    public void Dispose()
    {
        TestHost.Stop();
    }

    static GameData data
    {
        get { return DataContext<GameData>.instance; }
    }

    static int coins
    {
        get { return (int)data.GetData(BindingDataType.GameMoney).Value; }
    }

    /// <summary>
    /// A fresh save folder, the splash, then the title.
    /// </summary>
    static void Open(int seed)
    {
        string dir = Path.Combine(Path.GetTempPath(), "jobs-result-" + Guid.NewGuid().ToString("N"));
        TestHost.Start(dir, seed);
        Until("[PanelTitle]");
        // A save that has seen the paged tutorial.
        DataContext<GameData>.instance.SetTutorialFlag(1);
    }

    /// <summary>
    /// Lets the game run a second at a time until marker is the top panel; every screen seen on
    /// the way is kept in seen.
    /// </summary>
    static string Until(string marker, StringBuilder seen = null)
    {
        for (int i = 0; i < 90; i++)
        {
            string screen = GameHost.Command("wait 1");
            if (seen != null)
            {
                seen.AppendLine(screen);
            }
            if (screen.StartsWith(marker))
            {
                return screen;
            }
        }
        throw new Exception("never showed " + marker + ":\n" + GameHost.Screen());
    }

    /// <summary>
    /// Start (from the title or the result), a run to its end, and the result panel.
    /// </summary>
    static string Play(StringBuilder seen = null)
    {
        GameHost.Command("tap Start");
        return Until("[PanelGameResult]", seen);
    }

    /// <summary>
    /// Plays runs until a result shows the slot button named button (a tier-2 slot).
    /// </summary>
    static string PlayUntilSlot(string button)
    {
        // Once the free reward is claimed, the tier-1 slots come by chance.
        Play();
        GameHost.Command("tap Free");
        GameHost.Command("back");
        // The slots' chances come from the game's own unseeded generator: about one result in
        // four reaches tier 2, so the bound is wide.
        for (int i = 0; i < 200; i++)
        {
            string screen = Play();
            if (screen.Contains("button " + button + "\n"))
            {
                return screen;
            }
        }
        throw new Exception("no result showed " + button);
    }

    static string Label(string screen, string name)
    {
        foreach (string line in screen.Split('\n'))
        {
            if (line.StartsWith("  label " + name + ": "))
            {
                return line.Substring(("  label " + name + ": ").Length).Trim();
            }
        }
        return null;
    }

    /// <summary>
    /// What the game logs (Application.OpenURL among it) while action runs.
    /// </summary>
    static string Log(Action action)
    {
        TextWriter old = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetError(old);
        }
        return log.ToString();
    }

    [Fact]
    public void Job21_ResultAfterTheInterstitialBanksTheRun()
    {
        Open(21);
        int scores = Social.reportedScores.Count;
        GameHost.Command("tap Start");
        // Before the first clear the interstitial comes first, with the ads flag up.
        Until("[PanelAdInterstitial]");
        Assert.True(Game.isOpenedAds);
        string screen = Until("[PanelGameResult]");
        Assert.True(data.IsFirstClear());
        Assert.Contains("label Best: " + data.GetDistanceMax(), screen);
        Assert.Equal(coins.ToString(), Label(screen, "Coins"));
        Assert.Equal(scores + 1, Social.reportedScores.Count);
        Assert.True(UnityEngine.Object.FindObjectOfType<PanelResult>().GetComponentsInChildren<CharacterModel>()[0].IsPlaying(CharacterAnimationType.Cry));
        Assert.StartsWith("[PanelSetting]", GameHost.Command("tap Setting"));
        GameHost.Command("back");
        GameHost.Command("tap Select");
        Until("[PanelSelect]");
        Assert.StartsWith("[PanelGameResult]", GameHost.Command("tap Close"));
        Assert.Contains("Social.ShowLeaderboardUI", Log(() => GameHost.Command("tap Rank")));

        // One play after the first clear is not enough for the interstitial counter.
        StringBuilder seen = new StringBuilder();
        int best = data.GetDistanceMax();
        Play(seen);
        Assert.DoesNotContain("[PanelAdInterstitial]", seen.ToString());
        Assert.True(data.GetDistanceMax() >= best);
        GameHost.Command("back");
        screen = Until("[PanelTitle]");
        Assert.Equal(data.GetDistanceMax().ToString(), Label(screen, "Best"));
    }

    [Fact]
    public void Job22_FreeRewardPaysTwiceThenWaitsItsStep()
    {
        Open(22);
        Play();
        int before = coins;
        int amount = SingletonSO<GameSettings>.instance.rewardMoneyFree;
        Assert.StartsWith("[PanelFeedbackRewardMore]", GameHost.Command("tap Free"));
        Assert.Equal(before + amount, coins);
        GameHost.Command("tap Video");
        Assert.StartsWith("[PanelFeedbackReward]", Until("[PanelFeedbackReward]"));
        Assert.Equal(before + 2 * amount, coins);

        // The next claim waits the slot's second step (60 s), counted on the wall clock.
        GameHost.Command("tap Close");
        string screen = GameHost.Command("wait 0.2");
        Assert.Contains("button Free (disabled)", screen);
        string remain = Label(screen, "Remain");
        Assert.InRange(string.CompareOrdinal(remain, "00:55"), 0, int.MaxValue);
        Thread.Sleep(1100);
        string later = Label(GameHost.Command("wait 0.2"), "Remain");
        Assert.True(string.CompareOrdinal(later, remain) < 0, remain + " -> " + later);
    }

    [Fact]
    public void Job23_AdRewardSlotOnTheFifthOnlineResult()
    {
        Open(23);
        for (int i = 1; i < 5; i++)
        {
            Assert.DoesNotContain("button Video", Play());
        }
        Assert.Contains("button Video", Play());
        int before = coins;
        GameHost.Command("tap Video");
        string screen = Until("[PanelFeedbackReward]");
        Assert.StartsWith("[PanelFeedbackReward]", screen);
        Assert.Equal(before + SingletonSO<GameSettings>.instance.rewardMoneyAd, coins);
    }

    [Fact]
    public void Job24_CharacterSlotBuysWhenCoinsAllow()
    {
        Open(24);
        string screen = Play();
        int price = SingletonSO<GameSettings>.instance.characterPrice;
        Assert.Contains("button Character (disabled)", screen);
        Assert.Equal(coins + "/" + price, Label(screen, "Need"));

        // Coins a user would gather over many runs.
        data.IncrMoney(price);
        Assert.Contains("button Character\n", Play());
        int before = coins;
        int owned = data.GetCubies().Count + data.GetCupets().Count;
        screen = GameHost.Command("tap Character");
        Assert.StartsWith("[PanelFeedbackGatcha]", screen);
        Assert.Equal(before - price, coins);
        Assert.Equal(owned + 1, data.GetCubies().Count + data.GetCupets().Count);
    }

    [Fact]
    public void Job25_RatingSlotOpensTheReviewPageOnce()
    {
        Open(25);
        // A Time rule, a minute after the first launch with no prompt yet, is met.
        EncryptedPlayerPrefs.SetInt("_RATE_FIRST_LAUNCH_TIME", TimeUtil.GetTimeStamp() - 60);
        RatePromptRule rule = new RatePromptRule { condition = RateCondition.Time, amount = 60 };
        Assert.True(SingletonMB<RateControl>.instance.ShouldPrompt(RatePromptType.Rules, RatePromptRepeatType.Rated, new List<RatePromptRule> { rule }));
        PlayUntilSlot("Rate");
        string log = Log(() => GameHost.Command("tap Rate"));
        // The store's review page, as the game computes it (a desktop player has no store).
        Assert.Contains("OpenURL: " + UnityUtil.GetMarketReviewURL(UnityUtil.GetApplicationID()) + Environment.NewLine, log);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("_RATE_ASKED", 0));
        Assert.Contains("button Rate (disabled)", GameHost.Screen());
    }

    [Fact]
    public void Job26_PromotionFromTheServedList()
    {
        Open(26);
        // No network: no popup, and the settings banner opens the default link.
        GameHost.Command("tap Setting");
        Assert.Contains("OpenURL: " + Constants.PROMOTION_DEFAULT_LINK, Log(() => GameHost.Command("tap Banner")));
        GameHost.Command("back");

        TcpListener server = Serve();
        try
        {
            string root = "http://" + server.LocalEndpoint + "/";
            bool? loaded = null;
            PromotionControl.CheckData(root + "list", ok => loaded = ok);
            // The title's own address, cached today as the game caches it.
            RequestUtil.Text(root + "list", RequestUtil.GetCacheFilepath(G.GetPromotionURL()), null);
            GameHost.Command("wait 0.5");
            Assert.True(loaded);

            GameHost.Command("tap Setting");
            Assert.Contains("OpenURL: " + root + "app", Log(() => GameHost.Command("tap Banner")));
            GameHost.Command("wait 0.5");
            Texture banner = Serialized.Get<Texture>(UnityEngine.Object.FindObjectOfType<PanelSetting>().GetComponentsInChildren<UITexture>()[0], "mTexture");
            Assert.Equal(3, Serialized.Get<int>(banner, "m_Width"));
            GameHost.Command("back");

            // The next title visit shows the popup, the one after that (same day) does not.
            PlayUntilSlot("Promotion");
            Assert.Contains("OpenURL: " + root + "app", Log(() => GameHost.Command("tap Promotion")));
            GameHost.Command("back");
            Assert.StartsWith("[PanelPromotion]", Until("[PanelPromotion]"));
            GameHost.Command("back");
            Play();
            GameHost.Command("back");
            Assert.StartsWith("[PanelTitle]", Until("[PanelTitle]"));
            Assert.DoesNotContain("[PanelPromotion]", GameHost.Command("wait 1"));
        }
        finally
        {
            server.Stop();
        }
    }

    /// <summary>
    /// A loopback server: "list" answers the promotion list (one app, no store id), any other
    /// path a 3x2 PNG.
    /// </summary>
    static TcpListener Serve()
    {
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        string root = "http://" + server.LocalEndpoint + "/";
        byte[] list = Encoding.UTF8.GetBytes("[{\"n\":\"Other\",\"l\":\"" + root + "app\",\"t\":\"" + root + "t.png\",\"b\":\"" + root + "b.png\",\"p\":\"" + root + "p.png\"}]");
        byte[] png = new Texture2D(3, 2).EncodeToPNG();
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = server.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        StreamReader reader = new StreamReader(stream);
                        string request = reader.ReadLine();
                        while (!string.IsNullOrEmpty(reader.ReadLine()))
                        {
                        }
                        byte[] body = request.Contains(" /list") ? list : png;
                        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        stream.Write(body, 0, body.Length);
                    }
                }
            }
            catch (Exception)
            {
                // Stopped.
            }
        }) { IsBackground = true }.Start();
        return server;
    }

    [Fact]
    public void Job27_AdsPanelsAndTheBanner()
    {
        Open(27);
        GameHost.Command("tap Start");
        string screen = Until("[PanelAdInterstitial]");
        Assert.DoesNotContain("[banner ad]", screen);
        // The ad panel pauses sound and takes no back key.
        string music = AudioController.GetCurrentMusic().audioID;
        Assert.False(AudioController.IsPlaying(music));
        Assert.StartsWith("[PanelAdInterstitial]", GameHost.Command("back"));
        screen = Until("[PanelGameResult]");
        Assert.False(Game.isOpenedAds);
        Assert.True(AudioController.IsPlaying(AudioController.GetCurrentMusic().audioID));
        // First clear and second start are set: the result and the title ask for the banner,
        // the settings popup does not.
        Assert.Contains("[banner ad]", screen);
        Assert.DoesNotContain("[banner ad]", GameHost.Command("tap Setting"));
        Assert.Contains("[banner ad]", GameHost.Command("back"));

        GameHost.Command("tap Free");
        GameHost.Command("tap Video");
        Assert.True(Game.isOpenedAds);
        Assert.StartsWith("[PanelAdVideo]", GameHost.Command("back"));
        Assert.StartsWith("[PanelFeedbackReward]", Until("[PanelFeedbackReward]"));
        Assert.False(Game.isOpenedAds);
    }
}
