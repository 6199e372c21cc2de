/*
 * Drives the game through GameHost text commands ("wait", "tap", "back", "pause", "resume",
 * "quit") and checks the screen text each returns, whose first line names the top panel in
 * brackets. Every test starts the host on a new temp save folder, either directly through
 * TestHost.Start or through Title, which also waits past sign-in and marks the paged tutorial as
 * seen. Many steps depend on timing: the waits add up past the splash, the sign-in panel and the
 * loading cover. Social.signInSucceeds is static state shared by all tests, so tests that change
 * it put it back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 2-10 through the host: the title menu, the back key, the long pause, settings, credits and
// characters, each from a fresh save folder, driven by the host's own commands.
public class JobsTitleTests : IDisposable
{
    /// <summary>
    /// xUnit disposes the class after each test, so the host is stopped even when an assertion has
    /// failed partway.
    /// </summary>
    public void Dispose()
    {
        TestHost.Stop();
    }

    static string NewData()
    {
        // A new GUID on each call gives a folder no earlier start has written to, so the game
        // begins with no save.
        return Path.Combine(Path.GetTempPath(), "jobs-title-" + Guid.NewGuid().ToString("N"));
    }

    // A start on the title, past the first sign-in and the promotion check, on a save that has
    // seen the paged tutorial.
    static string Title(string data, int seed = 1)
    {
        TestHost.Start(data, seed);
        // The 3.5 s is the 2.7 s spent under the social-login panel plus the further 0.8 s that
        // other tests wait before the title is free.
        string screen = GameHost.Command("wait 3.5");
        // Only a save that has not seen the paged tutorial is changed; the returned screen was
        // taken before the flag is set, and the flag makes a later Start go into the game rather
        // than to PanelTutorial.
        if (Data.UseTutorialPanel())
        {
            Data.SetTutorialFlag(1);
        }
        return screen;
    }

    static GameData Data
    {
        // Read on every use rather than stored, so each access gets the instance of the current
        // start.
        get { return DataContext<GameData>.instance; }
    }

    [Fact]
    public void StartShowsTheSplashAndATapAfterItsShortestWaitOpensTheTitle()
    {
        TestHost.Start(NewData(), 1);
        Assert.True(G.isInited);
        Assert.StartsWith("[PanelSplash]", GameHost.Command("wait 0.3"));
        // Too early: the tap is ignored.
        Assert.StartsWith("[PanelSplash]", GameHost.Command("tap"));
        // 0.3 s plus 0.5 s puts the second tap 0.8 s after the start, past the splash's shortest
        // wait.
        GameHost.Command("wait 0.5");
        Assert.Contains("[PanelTitle]", GameHost.Command("tap"));
    }

    [Fact]
    public void TitleMenuSignsInChecksPromotionAndOpensSettingRankAndGame()
    {
        // Sign-in fails on the first visit, so the title is free without a signed-in player; the
        // finally block restores the shared flag.
        Social.signInSucceeds = false;
        try
        {
            TestHost.Start(NewData(), 1);
            // The first visit signs in under the social-login panel; the failed sign-in and the
            // promotion check with no network leave the title free.
            Assert.StartsWith("[PanelSocialLogin]", GameHost.Command("wait 2.7"));
            Assert.StartsWith("[PanelTitle]", GameHost.Command("wait 0.8"));

            Assert.StartsWith("[PanelSetting]", GameHost.Command("tap Setting"));
            GameHost.Command("tap Close");

            // With sign-in now succeeding, Rank signs in under the login panel again, and 0.5 s
            // later the leaderboard is the last screen shown.
            Social.signInSucceeds = true;
            Assert.StartsWith("[PanelSocialLogin]", GameHost.Command("tap Rank"));
            Assert.StartsWith("[PanelTitle]", GameHost.Command("wait 0.5"));
            Assert.Equal("Leaderboard", Social.shownScreens.Last());

            // A fresh save's first Start shows the paged tutorial, whose Play starts the game.
            Assert.StartsWith("[PanelTutorial]", GameHost.Command("tap Start"));
        }
        finally
        {
            Social.signInSucceeds = true;
        }
    }

    [Fact]
    public void BackKeyKeepsSignInPopsPanelsPausesGameAndQuitsFromTitle()
    {
        TestHost.Start(NewData(), 1);
        Assert.StartsWith("[PanelSocialLogin]", GameHost.Command("wait 2.7"));
        // While the social-login panel is up, back is ignored.
        Assert.StartsWith("[PanelSocialLogin]", GameHost.Command("back"));
        GameHost.Command("wait 0.8");

        GameHost.Command("tap Setting");
        Assert.StartsWith("[PanelTitle]", GameHost.Command("back"));

        // Back on the title with nothing else open quits the game and sets GameHost.quit, so a new
        // start is needed next.
        Assert.Equal("the game has quit", GameHost.Command("back"));
        Assert.True(GameHost.quit);

        Title(NewData());
        // Back waits for the loading cover that Select opens.
        GameHost.Command("tap Select");
        GameHost.Command("wait 0.2");
        GameHost.Command("back");
        Assert.StartsWith("[PanelSelect]", GameHost.Command("wait 2"));
        Assert.StartsWith("[PanelTitle]", GameHost.Command("back"));

        // Back pauses only a run under way: not during the start or the resume countdown.
        GameHost.Command("tap Start");
        Assert.StartsWith("[PanelInGame]", GameHost.Command("back"));
        // After 4.5 s the start of the run is over, so back pauses it and shows the resume panel;
        // Play then begins the resume countdown, during which back is ignored again.
        GameHost.Command("wait 4.5");
        Assert.StartsWith("[PanelGameResume]", GameHost.Command("back"));
        GameHost.Command("tap Play");
        Assert.StartsWith("[PanelInGame]", GameHost.Command("back"));
    }

    [Fact]
    public void LongPauseReturnsToTitleAndShortPauseDoesNot()
    {
        Title(NewData());
        GameHost.Command("tap Start");
        GameHost.Command("pause");
        // Ten seconds is shorter than the limit, so resuming returns to the run.
        GameHost.Command("wait 10");
        Assert.Contains("[PanelInGame]", GameHost.Command("resume"));

        // Pausing 10 s past timeLimitSceneToTitle makes the resume send the game to the title,
        // which shows within 0.5 s.
        float limit = GameSettings.instance.timeLimitSceneToTitle;
        GameHost.Command("pause");
        GameHost.Command("wait " + (limit + 10f));
        GameHost.Command("resume");
        Assert.StartsWith("[PanelTitle]", GameHost.Command("wait 0.5"));
    }

    [Fact]
    public void SoundTogglesMuteAndRestoreCategoriesAndAreKeptAfterRestart()
    {
        string data = NewData();
        Title(data);
        // The volume before muting, so turning SFX back on can be checked against the same value.
        float sfx = AudioController.GetCategoryVolume("SFX");
        GameHost.Command("tap Setting");

        Assert.Contains("toggle SFX: off", GameHost.Command("tap SFX"));
        Assert.Equal(0f, AudioController.GetCategoryVolume("SFX"));
        Assert.Contains("toggle BGM: off", GameHost.Command("tap BGM"));
        Assert.Equal(0f, AudioController.GetCategoryVolume("BGM"));
        GameHost.Command("tap SFX");
        Assert.Equal(sfx, AudioController.GetCategoryVolume("SFX"));

        // SFX was turned back on and BGM left off; a restart on the same folder shows each toggle
        // was saved separately.
        GameHost.Command("quit");
        Title(data);
        string screen = GameHost.Command("tap Setting");
        Assert.Contains("toggle SFX: on", screen);
        Assert.Contains("toggle BGM: off", screen);
    }

    [Fact]
    public void CreditsReplaceSettingsFallAndWrapAndCloseOrBackPopThem()
    {
        Title(NewData());
        GameHost.Command("tap Setting");
        string screen = GameHost.Command("tap Credits");
        Assert.StartsWith("[PanelCredits]", screen);
        // Credits replace the settings panel rather than opening over it, so closing them goes
        // straight to the title.
        Assert.DoesNotContain("PanelSetting", screen);

        Transform roll = GameObject.Find("Roll").transform;
        GameHost.Command("wait 2");
        // The roll's y is checked at 2 s and again at 8 s after the credits open.
        Assert.True(roll.localPosition.y < -300f);
        GameHost.Command("wait 6");
        Assert.True(roll.localPosition.y > 0f);

        Assert.StartsWith("[PanelTitle]", GameHost.Command("tap Close"));
        GameHost.Command("tap Setting");
        GameHost.Command("tap Credits");
        Assert.StartsWith("[PanelTitle]", GameHost.Command("back"));
    }

    [Fact]
    public void BannerOpensTheDefaultLinkWithoutPromotionData()
    {
        Title(NewData());
        GameHost.Command("tap Setting");
        // The host logs OpenURL calls to Console.Error; the writer is put back in finally so a
        // failing tap leaves later output as it was.
        TextWriter err = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            GameHost.Command("tap Banner");
        }
        finally
        {
            Console.SetError(err);
        }
        Assert.Contains("OpenURL: " + Constants.PROMOTION_DEFAULT_LINK, log.ToString());
    }

    [Fact]
    public void CharacterSelectShowsTabsListAndCountAndSelectSavesAndStarts()
    {
        string data = NewData();
        Title(data);
        // The second key of CUBIES, turned into a character id with its category, gives the save a
        // second owned cubie.
        int second = GameData.GetCharacterId(Constants.CUBIES.Keys.ElementAt(1), CharacterCategory.Cubie);
        Data.AddCharacter(second);

        Assert.StartsWith("[LoadingPanel", GameHost.Command("tap Select"));
        string screen = GameHost.Command("wait 1");
        Assert.StartsWith("[PanelSelect]", screen);
        Assert.Contains("button Cubie (disabled)", screen);
        // Two owned: the starting cubie and the one just added; the list opens on the key-16
        // cubie, upper-cased.
        Assert.Contains("label Count: 2 / " + Constants.CUBIES.Count, screen);
        Assert.Contains("label Name: " + Constants.CUBIES[16].ToUpper(), screen);

        screen = GameHost.Command("tap Prev");
        // Prev from the first cubie reaches the RANDOM entry, which has no Prev because it is
        // first.
        Assert.Contains("label Name: " + Constants.RANDOM, screen);
        Assert.DoesNotContain("button Prev", screen);
        GameHost.Command("tap Next");
        // Two Nexts lead to the added cubie, which can be selected; a third reaches one not owned,
        // whose Select is disabled.
        Assert.Contains("button Select\n", GameHost.Command("tap Next"));
        Assert.Contains("button Select (disabled)", GameHost.Command("tap Next"));

        screen = GameHost.Command("tap Cupet");
        Assert.Contains("button Cupet (disabled)", screen);
        // No cupets are owned on a fresh save, so the count is 0.
        Assert.Contains("label Count: 0 / " + Constants.CUPETS.Count, screen);
        Assert.StartsWith("[PanelTitle]", GameHost.Command("tap Close"));

        GameHost.Command("tap Select");
        GameHost.Command("wait 1");
        GameHost.Command("tap Next");
        GameHost.Command("tap Select");
        // Select saves the added cubie and starts a run within 1 s; the restart below confirms it
        // was kept.
        Assert.StartsWith("[PanelInGame]", GameHost.Command("wait 1"));
        Title(data);
        Assert.Equal(second, Data.GetSelectedCharacter());
    }

    [Fact]
    public void SelectListCentresTheEntryAtTheGivenPlaceAndNumbersAddedViewsOn()
    {
        Title(NewData());
        GameHost.Command("tap Select");
        GameHost.Command("wait 1");
        CharacterSelectList list = UnityEngine.Object.FindObjectOfType<CharacterSelectList>();
        // Entries whose data ids are not their places in the list.
        List<ScrollViewItemBase.DataBase> entries = Constants.CUBIES.Keys.Take(9).Select((id, i) =>
            (ScrollViewItemBase.DataBase)new CharacterSelectItem.Data(10 + i) { cate = CharacterCategory.Cubie, id = id, name = "N" + i, open = true }).ToList();
        // Three entries with 2 as the given place centre the third entry, so its name shows.
        list.Init(Serialized.Get<GameObject>(list, "itemPrefab"), entries.Take(3).ToList(), 2, false);
        Assert.Contains("label Name: N2", GameHost.Command("wait 1"));

        list.SetDataList(entries);
        List<ScrollViewItemBase> views = Serialized.Get<List<ScrollViewItemBase>>(list, "itemList");
        // After nine entries are set, the views are named "00" to "08" and wrapped 0 to 8 by
        // place, not by the entries' data ids.
        Assert.Equal(Enumerable.Range(0, 9).Select(i => i.ToString("00")), views.Select(v => v.name));
        Assert.Equal(Enumerable.Range(0, 9), views.Select(v => v.wrapIndex));
    }

    [Fact]
    public void GatchaBuysAnUnownedCharacterShowsAndSelectsItOnlyWithEnoughCoins()
    {
        Title(NewData());
        int price = GameSettings.instance.characterPrice;
        // One coin short of the price: Buy is disabled and tapping it spends nothing.
        Data.IncrMoney(price - 1);
        GameHost.Command("tap Select");
        Assert.Contains("button Buy (disabled)", GameHost.Command("wait 1"));
        GameHost.Command("tap Buy");
        Assert.Equal(price - 1, (int)Data.GetData(BindingDataType.GameMoney).Value);
        GameHost.Command("tap Close");

        Data.IncrMoney(1);
        GameHost.Command("tap Select");
        Assert.Contains("button Buy\n", GameHost.Command("wait 1"));
        string screen = GameHost.Command("tap Buy");
        Assert.StartsWith("[PanelFeedbackGatcha]", screen);
        // Buying at exactly the price leaves no coins.
        Assert.Equal(0, (int)Data.GetData(BindingDataType.GameMoney).Value);
        int won = Data.GetSelectedCharacter();
        // The winner is not the starting character 10016, the only one owned before, and the owned
        // count becomes 2.
        Assert.NotEqual(10016, won);
        Assert.Equal(2, Data.GetCubies().Count + Data.GetCupets().Count);
        // The shown name is looked up in CUBIES or CUPETS by the winner's category and model id,
        // upper-cased.
        Assert.Contains("label Name: " + (GameData.IsCubie(won) ? Constants.CUBIES : Constants.CUPETS)[GameData.GetModelId(won)].ToUpper(), screen);
    }

    [Fact]
    public void RandomEntryPlaysEachGameWithARandomOwnedCharacter()
    {
        string data = NewData();
        Title(data);
        // A cupet is added so the random entry has two owned characters to pick from.
        Data.AddCharacter(20001);
        GameHost.Command("tap Select");
        GameHost.Command("wait 1");
        GameHost.Command("tap Prev");
        GameHost.Command("tap Select");
        Assert.True(Data.IsRandomCharacter());

        string[] owned = { "P_Cubie_016", "P_Cupet_001" };
        HashSet<string> played = new HashSet<string>();
        // Each seed starts a run on the same save; every model must be one of the two owned
        // prefabs, and over the four seeds both must appear.
        for (int seed = 1; seed <= 4; seed++)
        {
            Title(data, seed);
            GameHost.Command("tap Start");
            GameHost.Command("wait 2");
            CharacterModel model = Game.character.GetComponentsInChildren<CharacterModel>()[0];
            Assert.Contains(model.name, owned);
            played.Add(model.name);
        }
        Assert.Equal(2, played.Count);
    }
}
