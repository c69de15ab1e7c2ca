using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the player does, with its save in a temporary folder, and plays it with the
/// player's typed commands.
/// </summary>
static class Harness
{
    public static readonly List<string> Log = new List<string>();

    static Harness()
    {
        Application.logMessageReceived += (message, stackTrace, type) => Log.Add(type + ": " + message);
    }

    public static string NewPrefsFile()
    {
        return Path.Combine(Path.GetTempPath(), "repair-game-tests", Guid.NewGuid() + ".json");
    }

    /// <summary>
    /// Clears the game's singletons and the stand-ins, as a new process would have them.
    /// </summary>
    public static void Reset(string prefsFile = null, string resources = null)
    {
        foreach (Type type in typeof(Main).Assembly.GetTypes())
        {
            type.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
        }
        ProjectCfg.isShowFullScreen = false;
        Engine.Reset(prefsFile ?? NewPrefsFile(), resources);
        Log.Clear();
    }

    /// <summary>
    /// Starts the player and runs until the level is built. changeConfig runs once Main has read
    /// the config, before the level is built.
    /// </summary>
    public static void Boot(string prefsFile = null, Action<JsonManager> changeConfig = null)
    {
        prefsFile = prefsFile ?? NewPrefsFile();
        Reset(prefsFile);
        Player.Boot(prefsFile);
        Run("frames 1");
        changeConfig?.Invoke(JsonManager.GetInstance());
        Run("frames 9");
    }

    /// <summary>
    /// Starts at the saved level, saved by the game itself on an earlier start.
    /// </summary>
    public static void BootAt(int level, Action<JsonManager> changeConfig = null)
    {
        string prefsFile = NewPrefsFile();
        Boot(prefsFile);
        CurrentUser.curLevel = level;
        DataManager.GetInstance().SaveData();
        Boot(prefsFile, changeConfig);
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Player.Execute(command);
        }
    }

    public static void Run(params string[][] scripts)
    {
        Run(scripts.SelectMany(script => script).ToArray());
    }

    public static GameCtrl Ctrl { get { return GameManager.GetInstance().GetCurGameCtrl(); } }
    public static User CurrentUser { get { return DataManager.GetInstance().user; } }

    public static T Piece<T>(int task, int single, int item = 0) where T : BaseGameStep
    {
        return (T)Ctrl.levelGameStepCtrls[task][single][item];
    }

    public static bool Active(string name)
    {
        return GameObject.Find(name) != null;
    }

    public static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    public static readonly string[] Start = { "click GameCanvas OnStartBtnClick" };
    public static readonly string[] Win = { "wait 1.1" };

    // Level 0, the phone: screws at (-1, 2) and (1, -2), the back over the middle, the recycle
    // bin at x 6 and the new part at x -6.
    public static readonly string[] ScrewsOff = { "press -1 2", "frames 12", "release", "press 1 -2", "frames 12", "release", "wait 1.1" };
    public static readonly string[] BackOff = { "press 0 0", "drag 0 -2", "frames 15", "release", "wait 1.1" };
    public static readonly string[] Swap = { "press 0 0", "drag 6 0 10", "release", "press -6 0", "drag 0 0 10", "release" };
    public static readonly string[] BackOn = { "press 0 0", "drag 0 2", "frames 8", "release" };
    public static readonly string[] ScrewsOn = { "press -1 2", "frames 12", "release", "press 1 -2", "frames 12", "release" };

    // Level 1, the cracked phone: the glass over the middle, the old board's locks at x -0.5 and
    // 0.5, the new board's at x -6.5 and -5.5.
    public static readonly string[] GlassOff = { "press 0 0", "drag 0 -2", "frames 3", "release", "wait 1.1" };
    public static readonly string[] OldLocksOut = { "press -0.5 0", "frames 80", "release", "press 0.5 0", "frames 80", "release" };
    public static readonly string[] OldBoardOut = { "press 0 0.5", "drag 6 0.5 10", "release" };
    public static readonly string[] NewLocksIn = { "press -6.5 0", "release", "press -5.5 0", "release" };
    public static readonly string[] NewBoardIn = { "press -6 0.5", "drag 0 0 10", "release" };
    public static readonly string[] GlassOn = { "wait 1.1", "press 0 0", "drag 0 2", "frames 3", "release" };

    // Level 2, the watch: the case pried by a drag of 6 along z anywhere, the strap at z 4, the
    // rust around the middle.
    public static readonly string[] Pry = { "press 0 -3", "drag 0 3 3", "release", "wait 1.1" };
    public static readonly string[] Strap = { "press -10 4", "drag 12 4 22", "wait 0.6", "drag -12 4 24", "release" };
    public static readonly string[] Scrub = { "press 3 3", "drag 2.8 2.8", "drag 3.3 2.8", "drag 3.3 3.3", "drag 2.8 3.3", "release" };
    public static readonly string[] Close = { "wait 0.6" };

    // Level 3, the console: screws at (±1.5, ±2.5), the back over the middle.
    public static readonly string[] FourScrews =
    {
        "press -1.5 2.5", "frames 12", "release", "press 1.5 2.5", "frames 12", "release",
        "press -1.5 -2.5", "frames 12", "release", "press 1.5 -2.5", "frames 12", "release", "wait 1.1"
    };
    public static readonly string[] ConsoleBackOff = { "press -1 1", "drag -1 -3 4", "release", "wait 1.1" };
    public static readonly string[] ConsoleBackOn = { "press -1 -3", "drag -1 1 4", "release" };
}
