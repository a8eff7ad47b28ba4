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
            Application.systemLanguage = DeviceLanguage(Environment.GetEnvironmentVariable("LANG"));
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

        /// <summary>The device's language is the machine's (LANG, as ru_RU.UTF-8), for the languages the game reads; English otherwise.</summary>
        public static SystemLanguage DeviceLanguage(string lang)
        {
            switch ((lang ?? "").Split('_', '.')[0])
            {
                case "ru": return SystemLanguage.Russian;
                case "uk": return SystemLanguage.Ukrainian;
                case "be": return SystemLanguage.Belarusian;
                case "fr": return SystemLanguage.French;
                case "pt": return SystemLanguage.Portuguese;
                case "es": return SystemLanguage.Spanish;
                default: return SystemLanguage.English;
            }
        }
    }
}
