using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the host's scene as the program does, with the calls its commands make.</summary>
static class Play
{
    const string Colors = "RGBPCOYV";

    static string file;

    /// <summary>Piece 0 fits only cell 8 of this board; after it the other two fit nowhere.</summary>
    public const string DeadTray = "R.. ..G ..B", DeadBoard = "G.Y B.Y P.Y C.Y G.Y B.Y P.Y C.Y ..Y";

    /// <summary>
    /// A fresh start of the app: the game's statics as a new process has them, a storage file
    /// holding these key=value lines, then the scene. Returns what it printed.
    /// </summary>
    public static string Start(params string[] prefs)
    {
        file = Path.GetTempFileName();
        File.WriteAllLines(file, prefs);
        return Restart();
    }

    /// <summary>Quits the app, which saves the storage file, and starts it again on that file.</summary>
    public static string Restart(bool quit = false)
    {
        if (quit)
            Engine.Quit();
        GameConfig.isGuiding = false;
        GameConfig.guideStep = 0;
        GameConfig.Mode_Game = EMode.Basic;
        GameConfig.Mode_Bright = false;
        GameConfig.skinId = GameConfig.nextSkinId = 0;
        GameConfig.playedVideoComplete = false;
        return Capture(() => Host.Start(file));
    }

    /// <summary>
    /// Starts on a saved Basic game, the tutorial done: cells and pieces written as three
    /// letters for the S, M and L slots, R G B P C O Y V a colour and '.' an empty slot.
    /// </summary>
    public static void StartSaved(string tray, string board, params string[] prefs)
    {
        var lines = new List<string> { "guide_new=false", "guide_first_new=false", "Basic_new=false", "Basic=" + Map(tray) + "@" + Map(board) };
        lines.AddRange(prefs);
        Start(lines.ToArray());
    }

    /// <summary>StartSaved, then the menu's classic button restores the game.</summary>
    public static string Saved(string tray, string board, params string[] prefs)
    {
        StartSaved(tray, board, prefs);
        return Do("click modeBasic_btn");
    }

    /// <summary>A 3 x 3 board with these cells set, the others empty.</summary>
    public static string Cells(params (int cell, string rings)[] set)
    {
        var cells = new string[9];
        Array.Fill(cells, "...");
        foreach (var (cell, rings) in set)
            cells[cell] = rings;
        return string.Join(" ", cells);
    }

    public static string Map(string groups)
    {
        var parts = new List<string>();
        foreach (string g in groups.Split(' '))
            parts.Add(string.Join("_", Array.ConvertAll(g.ToCharArray(), c => Colors.IndexOf(c).ToString())));
        return string.Join("#", parts);
    }

    /// <summary>The rings of a cell or piece in the same letters.</summary>
    public static string Letters(RingGroup rg)
    {
        var s = "";
        for (int i = 0; i < 3; i++)
            s += rg.GetRingColor(i) < 0 ? '.' : Colors[rg.GetRingColor(i)];
        return s;
    }

    public static string Board() => string.Join(" ", GameGroup.instance.ringGroups.ConvertAll(Letters));
    public static string Tray() => string.Join(" ", Array.ConvertAll(PlayerGroup.instance.ringGroups, Letters));

    /// <summary>Carries out a host command; returns what it printed.</summary>
    public static string Do(string command) => Capture(() => Assert.Null(Host.Do(command)));

    /// <summary>What the action printed; no script may have thrown.</summary>
    public static string Capture(Action action)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Empty(Engine.errors);
        return output.ToString();
    }

    public static string Screen => Host.Screen();

    public static bool Active(string name) => GameObject.Find(name) != null;

    public static string Pref(string key) => PlayerPrefs.GetString(key, null);
}
