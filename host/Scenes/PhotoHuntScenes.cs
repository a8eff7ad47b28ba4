using UnityEngine;

namespace Host
{
    public static class PhotoHuntScenes
    {
        public static void Art() { }
        public static void Menu() { Build.Camera(); }
        public static void Game() { Build.Camera(); }
    }
}
