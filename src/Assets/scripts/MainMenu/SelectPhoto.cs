/*
 * Static, auto-implemented properties that any code can read or set, so a selection made in one
 * scene is still there in the next. The class has no logic, and each value stays until it is
 * overwritten.
 */
using UnityEngine;

namespace Assets.scripts.MainMenu
{
    static class SelectPhoto
    {

        public static int N { get; set; }
        public static int M { get; set; }
        public static bool IsPhoto { get; set; }
        public static bool IsCompany { get; set; }
        public static Texture2D UsingImage { get; set; }
        public static Texture2D UsingImageSecond { get; set; }
        public static string LevelBlockName { get; set; }
        public static bool HasNext { get; set; }
        public static int MaxCurrent { get; set; }
        public static string Path { get; set; }
        public static string Path2 { get; set; }
    }
}
