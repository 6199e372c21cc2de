/*
 * Tests GameData and EncryptedPlayerPrefs rules directly; each test gets its own temporary save
 * folder, which the constructor points Application.persistentDataPath at and Dispose deletes with
 * all its contents.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The saved player state's rules that no screen reaches, in a save folder of its own.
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

    /// <summary>
    /// The binding's Value is cast to int, so it must hold an int.
    /// </summary>
    static int Money(GameData data)
    {
        return (int)data.GetData(BindingDataType.GameMoney).Value;
    }

    [Fact]
    public void GatchaWithEveryCharacterOwnedSpendsNothing()
    {
        GameData data = new GameData();
        // Exactly one character's price; with every cubie and cupet owned, BuyGatcha returns -1
        // and the money stays at that price.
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
    public void StringArraysKeepStringsOf256CharactersOrMore()
    {
        // A 300-character string and an empty one are the edge cases; the array must come back
        // equal element by element.
        string[] saved = { "cubie", new string('x', 300), "" };
        EncryptedPlayerPrefs.SetStringArray("_NAMES", saved);
        Assert.Equal(saved, EncryptedPlayerPrefs.GetStringArray("_NAMES"));
    }
}
