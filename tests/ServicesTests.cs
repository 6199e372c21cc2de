using System;
using System.IO;
using Fabric.Answers;
using UnityEngine;
using Xunit;

// The outside services through the game's own wrappers: sound (AudioToolkitUtil over the Audio
// Toolkit stand-in and its data file) and analytics (AnalyticControl).
public class ServicesTests
{
    public ServicesTests()
    {
        // The shipped Resources folder, found upwards from the test binaries.
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        // With no such folder above the binaries, Parent ends at null and the next check throws
        // rather than looping forever.
        while (!File.Exists(Path.Combine(dir.FullName, "Assets", "Resources", "AudioController.json")))
        {
            dir = dir.Parent;
        }
        Resources.rootPath = Path.Combine(dir.FullName, "Assets", "Resources");
    }

    [Fact]
    public void AudioToolkitUtilPlaysOnlyWhatTheSwitchesAllowAndKnowsItsItems()
    {
        var sfx = new AudioToolkitItemInfo { categoryName = "SFX", itemId = "SFX_GetCoin" };
        var bgm = new AudioToolkitItemInfo { categoryName = "BGM", itemId = "BGM_Title", isMusic = true };
        try
        {
            // Sound left playing by an earlier test would make the two False asserts below fail,
            // so everything is stopped first.
            AudioToolkitUtil.StopMusic();
            AudioToolkitUtil.Stop(sfx);
            // With both checks on, useSFX and useBGM alone decide whether Play starts anything.
            AudioToolkitUtil.checkEnabledSFX = true;
            AudioToolkitUtil.checkEnabledBGM = true;
            AudioToolkitUtil.useSFX = false;
            AudioToolkitUtil.useBGM = false;
            AudioToolkitUtil.Play(sfx);
            AudioToolkitUtil.Play(bgm);
            Assert.False(AudioToolkitUtil.IsPlaying(sfx));
            Assert.False(AudioToolkitUtil.IsPlayingMusic());

            AudioToolkitUtil.useSFX = true;
            AudioToolkitUtil.useBGM = true;
            AudioToolkitUtil.Play(sfx);
            AudioToolkitUtil.Play(bgm);
            Assert.True(AudioToolkitUtil.IsPlaying(sfx));
            Assert.True(AudioToolkitUtil.IsPlaying(bgm));

            // The character sign sound exists for the default character only; others keep the default.
            Assert.True(AudioToolkitUtil.HasAudio("SFX", GameData.GetCharacterSignAudioId(10016)));
            Assert.False(AudioToolkitUtil.HasAudio("SFX", GameData.GetCharacterSignAudioId(10017)));
            Assert.False(AudioToolkitUtil.HasAudio("BGM", "SFX_GetCoin"));
        }
        finally
        {
            AudioToolkitUtil.StopMusic();
            // The switches are static, so they are set back here even when an assert fails.
            AudioToolkitUtil.checkEnabledSFX = true;
            AudioToolkitUtil.checkEnabledBGM = false;
        }
    }

    [Fact]
    public void AnalyticControlSendsABuyWithItsValues()
    {
        AnalyticControl.TrackBuy("character", 3, "result");

        // Answers.events is shared by every test, so FindLast takes the newest BUY, which is the
        // one logged just above.
        var e = Answers.events.FindLast(x => x.name == "LogCustom" && "BUY".Equals(x.values["eventName"]));
        Assert.NotNull(e);
        Assert.Equal("character", e.attributes["cid"]);
        Assert.Equal("result", e.attributes["where"]);
        // The amount is recorded as text: the int 3 arrives as "3".
        Assert.Equal("3", e.attributes["amount"]);
    }
}
