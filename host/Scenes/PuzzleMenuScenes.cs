using UnityEngine;

namespace Host
{
    public static class PuzzleMenuScenes
    {
        public static void Art() { }
        public static void Menu() { Build.Camera(); }
    }
}
