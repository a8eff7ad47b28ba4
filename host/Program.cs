using System;
using System.IO;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Starts one of the three programs at its boot scene and plays the engine's part: one typed
    /// command a line drives the frames and the input (see `help`).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string program = args.Length > 0 ? args[0] : "";
            if (program != "kids" && program != "puzzles" && program != "layout")
            {
                Console.WriteLine("usage: dotnet run --project host -- kids|puzzles|layout");
                return 2;
            }
            Engine.PrefsPath = Environment.GetEnvironmentVariable("GAME_PREFS") ?? Path.Combine(Directory.GetCurrentDirectory(), program + ".prefs");
            PlayerPrefs.Read(Engine.PrefsPath);
            Console.WriteLine("prefs: " + Engine.PrefsPath);
            Commands.Start(program);
            Console.WriteLine("type 'help' for the commands");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Commands.Run(line)) break;
            }
            Engine.Quit();
            return 0;
        }
    }
}
