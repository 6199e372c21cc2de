using System;
using System.IO;
using UnityEngine;
using Xunit;

// The saved player state: coins, best distance, the tamper check on launch, and the hashed
// preferences under it. Each test gets its own save folder; a new GameData is a new launch.
public class GameDataTests : IDisposable
{
    readonly string saveFolder;

    public GameDataTests()
    {
        saveFolder = Path.Combine(Path.GetTempPath(), "gamedata-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(saveFolder);
        Application.persistentDataPath = saveFolder;
    }

    public void Dispose()
    {
        Directory.Delete(saveFolder, true);
    }

    static int Money(GameData data)
    {
        return (int)data.GetData(BindingDataType.GameMoney).Value;
    }

    [Fact]
    public void RunCoinsAreBankedAndSpendsBeyondTheBalanceAreRefused()
    {
        GameData data = new GameData();
        data.IncrEarnedMoney(30);
        Assert.Equal(0, Money(data));       // earned in the run, not banked yet
        data.FlushInGameData();
        Assert.Equal(30, Money(data));

        Assert.False(data.IncrMoney(-31));
        Assert.Equal(30, Money(data));
        Assert.True(data.IncrMoney(-20));

        // The next launch reads the same coins and finds the secret matching.
        Assert.Equal(10, Money(new GameData()));
    }

    [Fact]
    public void GatchaWithEveryCharacterOwnedSpendsNothing()
    {
        GameData data = new GameData();
        data.IncrMoney(GameSettings.instance.characterPrice);
        foreach (int id in Constants.CUBIES.Keys)
        {
            data.AddCharacter(GameData.GetCharacterId(id, CharacterCategory.Cubie));
        }
        foreach (int id in Constants.CUPETS.Keys)
        {
            data.AddCharacter(GameData.GetCharacterId(id, CharacterCategory.Cupet));
        }
        Assert.Equal(-1, data.BuyGatcha());
        Assert.Equal(GameSettings.instance.characterPrice, Money(data));
    }

    [Fact]
    public void BestDistanceIsSavedOnlyWhenARunBeatsIt()
    {
        GameData data = new GameData();
        data.SetDistance(120);
        data.SetDistance(90);               // distances only grow
        Assert.Equal(120, data.GetDistance());
        data.FlushInGameData();

        data.ResetInGameData();
        data.SetDistance(80);
        data.FlushInGameData();

        Assert.Equal(120, new GameData().GetDistanceMax());
    }

    [Fact]
    public void CoinsWrittenWithTheirHashButNotTheSecretAreReset()
    {
        GameData data = new GameData();
        data.IncrMoney(40);
        data.SetDistance(50);
        data.FlushInGameData();

        EncryptedPlayerPrefs.SetInt("_MONEY", 99999);

        GameData next = new GameData();
        Assert.Equal(0, Money(next));
        Assert.Equal(0, next.GetDistanceMax());
        // The reset writes a new secret, so the launch after it is clean.
        Assert.Equal(0, Money(new GameData()));
    }

    [Fact]
    public void ExtraCharactersInASaveWithNoSecretAreReset()
    {
        EncryptedPlayerPrefs.SetIntArray("_CHARACTERS", new int[] { 10016, 10003, 20005 });

        GameData data = new GameData();
        Assert.Equal(16, Assert.Single(data.GetCubies()));
        Assert.Empty(data.GetCupets());
        Assert.Equal(new int[] { 10016 }, EncryptedPlayerPrefs.GetIntArray("_CHARACTERS"));
    }

    [Fact]
    public void EncryptedPrefsRefuseAValueChangedOutsideThem()
    {
        EncryptedPlayerPrefs.SetInt("coins", 5);
        EncryptedPlayerPrefs.SetString("name", "cubie");
        Assert.Equal(5, EncryptedPlayerPrefs.GetInt("coins", -1));

        PlayerPrefs.SetInt("coins", 500);
        PlayerPrefs.SetString("name", "hacked");

        Assert.Equal(-1, EncryptedPlayerPrefs.GetInt("coins", -1));
        Assert.Equal("none", EncryptedPlayerPrefs.GetString("name", "none"));
    }
}
