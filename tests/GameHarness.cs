// Test helper: starts the game through the player program on a fresh data folder, as a person
// would, and ticks its frames. Tests run one at a time, since the engine stand-in is one process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    static Dictionary<FieldInfo, object> statics;
    public static readonly List<string> Log = new List<string>();

    /// <summary>A new, empty data folder.</summary>
    public static string NewDataFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "plp-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Starts the player at a scene on a data folder (a fresh one when none is given) and
    /// waits until the game container is ready; returns the data folder.</summary>
    public static string Boot(string scene = "AreaCity", string data = null)
    {
        Engine.Reset();
        ResetStatics();
        Log.Clear();
        Debug.output = s => { Log.Add(s); Console.WriteLine(s); };
        data = data ?? NewDataFolder();
        Player.Boot(data, scene);
        Until(() => PLPGameContainer.Instance != null && PLPGameContainer.Instance.isReady, 10f);
        if (scene == "AreaCity") Until(() => CitySceneManager.Instance != null && CitySceneManager.Instance.isReady, 10f);
        Player.Wait(0.5f);
        return data;
    }

    /// <summary>The folder where the game keeps its tables and saves.</summary>
    public static string SaveFolder(string data) { return Path.Combine(data, "StreamingAssetsPC"); }

    public static void Wait(float seconds) { Player.Wait(seconds); }
    public static void Frames(int n) { Player.Frames(n); }

    /// <summary>Plays lines of an input script.</summary>
    public static void Play(params string[] lines) { foreach (string l in lines) Player.Run(l); }

    /// <summary>Ticks frames until the condition holds; fails the test past the time limit.</summary>
    public static void Until(Func<bool> condition, float maxSeconds)
    {
        float end = Time.time + maxSeconds;
        while (!condition())
        {
            Assert.True(Time.time < end, "timed out waiting for the game");
            Player.Frames(1);
        }
    }

    /// <summary>The logged lines that show an exception thrown inside a message or coroutine.</summary>
    public static List<string> Errors() { return Log.Where(l => l.Contains("Exception:")).ToList(); }

    public static GameObject Find(string path) { return Engine.FindByPath(path); }

    public static PLPPlayerData PlayerData { get { return PLPGameContainer.Instance.plpPlayerData; } }

    /// <summary>Puts the game's static fields back to their first values, as a fresh process has them.</summary>
    static void ResetStatics()
    {
        Assembly game = typeof(PLPGameContainer).Assembly;
        if (statics == null)
        {
            statics = new Dictionary<FieldInfo, object>();
            foreach (Type t in game.GetTypes())
            {
                if (t.ContainsGenericParameters) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) statics[f] = Copy(f.GetValue(null));
            }
            return;
        }
        foreach (var pair in statics) pair.Key.SetValue(null, Copy(pair.Value));
    }

    static object Copy(object v)
    {
        if (v is IList list && v.GetType().IsGenericType)
        {
            var copy = (IList)Activator.CreateInstance(v.GetType());
            foreach (object e in list) copy.Add(e);
            return copy;
        }
        return v;
    }
}
