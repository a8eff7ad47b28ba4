using UnityEngine;

namespace Host
{
    public static class DotScenes
    {
        public static void Art() { }
        public static void Gallery() { Build.Camera(); }
        public static void Game() { Build.Camera(); }
    }
}
