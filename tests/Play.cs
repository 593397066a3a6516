using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the scenes the way the player does: its scene code and its commands.</summary>
public static class Play
{
    public static string NewSave()
    {
        return Path.Combine(Path.GetTempPath(), "gem-tests", Guid.NewGuid().ToString("N"));
    }

    /// <summary>Launches the game on the save folder, then runs a frame.</summary>
    public static string Game(string save = null)
    {
        save = save ?? NewSave();
        Scene.BuildGame(save);
        Engine.Frame();
        return save;
    }

    /// <summary>A save that has finished the tutorial and opened the given Desert levels.</summary>
    public static string Veteran(int rubies = 0, params int[] openLevels)
    {
        string save = Game();
        GameManager.Stats.TutorialCompleted = true;
        GameManager.Stats.Ruby = rubies;
        foreach (int level in openLevels) GameManager.Stats.LevelProgress["Desert"].Add(new LevelSave { LevelNumber = level });
        SaveLoadManager.Instance.Save();
        Game(save);
        return save;
    }

    public static string Run(params string[] commands)
    {
        string output = "";
        foreach (string c in commands) output = Program.Command(c);
        return output;
    }

    /// <summary>Runs the commands and returns what they print, as the player's output shows it.</summary>
    public static string Printed(params string[] commands)
    {
        TextWriter output = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        Run(commands);
        Console.SetOut(output);
        return printed.ToString().Trim();
    }

    public static void Tap(string side)
    {
        Run("touch " + side, "frames 1", "release", "frames 24");
    }

    /// <summary>Taps each side in turn: "RL" is right then left.</summary>
    public static void Taps(string sides)
    {
        foreach (char c in sides) Tap(c == 'R' ? "right" : "left");
    }

    /// <summary>The safe path of free-run and mission levels from the start: right, left, right, ...;
    /// from names the steps already taken.</summary>
    public static void Walk(int steps, int from = 0)
    {
        for (int i = from; i < from + steps; i++) Tap(i % 2 == 0 ? "right" : "left");
    }

    public static GameObject Obj(string name)
    {
        return Engine.Objects.First(o => o.name == name);
    }

    public static bool Shown(string screen)
    {
        return Obj(screen).activeInHierarchy;
    }

    public static string Text(string name)
    {
        return Obj(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    public static Vector3 Hero { get { return RunControl.Instance.HeroTransform.position; } }

    public static void NoErrors()
    {
        Assert.Empty(Engine.Errors);
    }
}
