// The start: registers the game's scenes, loads scene 0 (the main menu) and reads commands from
// standard input, one a line, echoing each and printing the game's log.
// Usage: dotnet run --project example [PREFS_FILE]   (default: save/prefs.json)
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Host.prefsPath = args.Length > 0 ? args[0] : "save/prefs.json";
            PlayerPrefs.Load();
            Scenes.RegisterAll();
            Host.LoadScene(0);
            Host.Step();
            var commands = new Commands(Console.WriteLine);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                Console.WriteLine("> " + line);
                if (!commands.Run(line))
                    break;
            }
            PlayerPrefs.Save();
            return 0;
        }
    }
}
