using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A launch of the game through the host's command runner, in a fresh data folder. The game's
/// static fields outlive one test in a process, so each launch first puts them back to what they
/// were before any game code ran.
/// </summary>
public sealed class GameSession : IDisposable
{
    static Dictionary<FieldInfo, object> firstValues;

    public readonly string folder;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    int read;
    public Runner runner;

    public GameSession(string lang = "en_US.UTF-8")
    {
        folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Environment.SetEnvironmentVariable("LANG", lang);
        Console.SetOut(output);
    }

    /// <summary>Writes a save file, as an earlier run of the game would have left it.</summary>
    public GameSession WithSave(PlayerData data)
    {
        PlayerData kept = GameManager.playerData;
        GameManager.playerData = data;
        IO.WriteData();
        GameManager.playerData = kept;
        return this;
    }

    public GameSession Launch()
    {
        ResetStatics();
        runner = new Runner();
        return this;
    }

    /// <summary>Runs the commands and returns what the game printed meanwhile.</summary>
    public string Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            runner.Execute(command);
        }
        string all = output.ToString();
        string fresh = all.Substring(read);
        read = all.Length;
        return fresh;
    }

    public string State()
    {
        return Do("state");
    }

    // Taps on the on-screen pad, where `state` shows its buttons.
    public const string Down = "tap 324 176", Left = "tap 252 135", Right = "tap 252 218", Up = "tap 180 176";

    /// <summary>A step on the pad and the time the roll takes.</summary>
    public string Step(string pad)
    {
        return Do(pad, "wait 0.4");
    }

    /// <summary>The first live object of that name, depth first from the scene's roots.</summary>
    public static Transform Find(string name)
    {
        foreach (GameObject root in Engine.Roots())
        {
            Transform found = Find(root.transform, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    static Transform Find(Transform t, string name)
    {
        if (t.name == name)
        {
            return t;
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Transform found = Find(t.GetChild(i), name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>The save file as it is on disk.</summary>
    public PlayerData Saved()
    {
        PlayerData live = GameManager.playerData;
        IO.ReadData(false);
        PlayerData saved = GameManager.playerData;
        GameManager.playerData = live;
        return saved;
    }

    /// <summary>A save whose table holds jxcwh for the ids 0 to clearedUpTo and ltlgd for the others given.</summary>
    public static PlayerData Progress(int clearedUpTo, params int[] unlocked)
    {
        PlayerData data = new PlayerData();
        for (int id = 0; id <= clearedUpTo; id++)
        {
            data.dhthd[id] = PlayerData.dablbh.jxcwh;
        }
        foreach (int id in unlocked)
        {
            data.dhthd[id] = PlayerData.dablbh.ltlgd;
        }
        return data;
    }

    static void ResetStatics()
    {
        Assembly[] game = { typeof(GameManager).Assembly, typeof(GooglePlayGames.PlayGamesPlatform).Assembly };
        if (firstValues == null)
        {
            firstValues = new Dictionary<FieldInfo, object>();
            foreach (Assembly a in game)
            {
                foreach (Type t in a.GetTypes())
                {
                    if (t.IsGenericTypeDefinition)
                    {
                        continue;
                    }
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsLiteral && !f.IsInitOnly)
                        {
                            firstValues[f] = f.GetValue(null);
                        }
                    }
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> pair in firstValues)
        {
            pair.Key.SetValue(null, pair.Value);
        }
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.Empty(Engine.errors);
        try
        {
            Directory.Delete(folder, true);
        }
        catch (IOException)
        {
        }
    }
}
