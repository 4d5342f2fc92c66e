using System;
using System.IO;

/// <summary>
/// Starts the player: `dotnet run --project player -- main|swipethrow|sticktest|util [--prefs file]`,
/// then one typed command a line (call, swipe, tap, key, wait, show, quit).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "main";
        if (Array.IndexOf(Player.SceneNames, scene) < 0)
        {
            Console.WriteLine("Scenes: " + string.Join(", ", Player.SceneNames));
            return 2;
        }
        int p = Array.IndexOf(args, "--prefs");
        string prefs = p >= 0 && p + 1 < args.Length ? args[p + 1] : Path.Combine(Path.GetTempPath(), "stickgame-prefs.txt");
        var player = new Player(scene, prefs);
        Console.Write(player.Execute("show"));
        string line;
        while (!player.Quit && (line = Console.ReadLine()) != null)
            Console.Write(player.Execute(line));
        return 0;
    }
}
