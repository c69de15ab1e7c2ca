/*
 * Checks the resource loader and the save store without booting the game. Each test first calls
 * Harness.Reset to clear the singletons and point PlayerPrefs at a prefs file. Asynchronous loads
 * are then driven by advancing engine frames. The save tests reuse one prefs file across two
 * resets, so a fresh DataManager reads what an earlier one wrote.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void LoadResAsyncCountsLoadedMissingAndCachedPathsAndCallsBackOnce()
    {
        Harness.Reset();
        Engine.AddPrefab("Pieces/A", new GameObject("A"));
        Engine.AddPrefab("Pieces/B", new GameObject("B"));
        ResouresManager manager = ResouresManager.GetInstance();
        // Preloads Pieces/A so the second request finds it cached. The next assertions expect a
        // cached path to be counted in total but listed in neither success nor fail.
        manager.LoadResAsync(new List<string> { "Pieces/A" }, result => { });
        Engine.Frames(3);

        var results = new List<ResLoadResult>();
        manager.LoadResAsync(new List<string> { "Pieces/A", "Pieces/B", "Pieces/Missing" }, results.Add);
        Engine.Frames(10);

        // Assert.Single proves the callback fires once for the whole batch of three paths, not
        // once per path.
        ResLoadResult loaded = Assert.Single(results);
        Assert.Equal(3, loaded.total);
        Assert.Equal(new[] { "Pieces/B" }, loaded.success);
        Assert.Equal(new[] { "Pieces/Missing" }, loaded.fail);
        Assert.False(loaded.IsLoadSuccess("Pieces/A"));
        Assert.Equal("B", manager.GetRes("Pieces/B").name);
    }

    [Fact]
    public void OverlappingLoadsOfOnePathBothCallBackAndRemoveResReleasesThePrefab()
    {
        Harness.Reset();
        Engine.AddPrefab("Pieces/A", new GameObject("A"));
        ResouresManager manager = ResouresManager.GetInstance();
        var results = new List<ResLoadResult>();
        manager.LoadResAsync(new List<string> { "Pieces/A" }, results.Add);
        // The same path is requested again before the first load finishes, and both callbacks must
        // still report success.
        manager.LoadResAsync(new List<string> { "Pieces/A" }, results.Add);
        Engine.Frames(3);

        Assert.Equal(2, results.Count);
        Assert.All(results, result => Assert.True(result.IsLoadSuccess("Pieces/A")));

        manager.RemoveRes("Pieces/A");

        Assert.Null(manager.GetRes("Pieces/A"));
        // Log is cleared by Reset, so no line logged anywhere in this test, including during
        // RemoveRes, may start with Error.
        Assert.DoesNotContain(Harness.Log, line => line.StartsWith("Error"));
    }

    [Fact]
    public void SavedUserComesBackOnAFreshDataManager()
    {
        string prefs = Harness.NewPrefsFile();
        Harness.Reset(prefs);
        DataManager.GetInstance().user = new User { curLevel = 2, money = 350, shelves = 1, workbenchs = 2, buildObjs = 3 };
        DataManager.GetInstance().SaveData();

        // Clears the singletons but keeps the same prefs file, so the next DataManager behaves as
        // after a restart.
        Harness.Reset(prefs);
        DataManager.GetInstance().LoadData();

        User user = DataManager.GetInstance().user;
        Assert.Equal(new[] { 2, 350, 1, 2, 3 }, new[] { user.curLevel, user.money, user.shelves, user.workbenchs, user.buildObjs });
    }

    [Fact]
    public void SaveMissingKeysKeepsUserDefaults()
    {
        string prefs = Harness.NewPrefsFile();
        Harness.Reset(prefs);
        // Save JSON with only money set: fields absent from the JSON must keep their zero defaults
        // after LoadData.
        PlayerPrefs.SetString("UserData", "{\"money\":70}");

        Harness.Reset(prefs);
        DataManager.GetInstance().LoadData();

        Assert.Equal(70, DataManager.GetInstance().user.money);
        Assert.Equal(0, DataManager.GetInstance().user.curLevel);
        Assert.Equal(0, DataManager.GetInstance().user.shelves);
    }
}
