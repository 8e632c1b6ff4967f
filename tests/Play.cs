// Starts the player as `dotnet run --project player` does, on a temporary prefs file, and acts through its commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// PlayerPrefs is static and shared, so the assembly runs tests one at a time rather than letting
/// runs overwrite each other's prefs.
/// </summary>
public class Play : IDisposable
{
    /// <summary>
    /// Each Play gets its own file, which Dispose deletes.
    /// </summary>
    public readonly string prefs = Path.GetTempFileName();
    public Player player;
    public string output = "";

    // A returning player's save, written before the run starts.
    public Play Save(string key, int value)
    {
        // Points PlayerPrefs at this run's file and reloads before writing, so keys left from an
        // earlier test are not saved with it.
        PlayerPrefs.path = prefs;
        PlayerPrefs.Reload();
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
        return this;
    }

    public Play Start(string scene = "01.Intro")
    {
        player = new Player(prefs, "English", 1);
        output += player.Start(scene);
        return this;
    }

    public string Do(params string[] commands)
    {
        string said = "";
        foreach (string c in commands) said += player.Do(c);
        output += said;
        return said;
    }

    public string Screen() { return player.Do("screen"); }

    // What the save holds now, read as the next run would.
    public int Saved(string key, int otherwise = 0)
    {
        // Flushes and rereads, so the value is the one on disk, not one held only in memory.
        PlayerPrefs.Save();
        PlayerPrefs.Reload();
        return PlayerPrefs.GetInt(key, otherwise);
    }

    public void Dispose() { File.Delete(prefs); }
}
