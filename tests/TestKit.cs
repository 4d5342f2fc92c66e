using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time, each from a clean engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestKit
{
    /// <summary>Starts a scene with a fresh prefs file (optionally filled first) and quiet logging.</summary>
    public static Player Start(string scene, Action prefs = null)
    {
        Debug.echo = false;
        string path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        PlayerPrefs.path = path;
        prefs?.Invoke();
        return new Player(scene, path);
    }

    public static bool Logged(string text) { return Player.Log.Any(l => l.Contains(text)); }

    /// <summary>The text a UI label shows, by its path on screen, or null when it is not shown.</summary>
    public static string Shown(string path)
    {
        var line = Player.Snapshot().FirstOrDefault(l => l == path || l.StartsWith(path + ":") || l.StartsWith(path + " "));
        if (line == null) return null;
        int colon = line.IndexOf(": ", StringComparison.Ordinal);
        return colon < 0 ? "" : line.Substring(colon + 2);
    }
}
