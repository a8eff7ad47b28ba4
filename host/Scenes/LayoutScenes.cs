using UnityEngine;

namespace Host
{
    public static class LayoutScenes
    {
        public static void Art() { }
        public static void Menu() { Build.Camera(); }
        public static void Levels() { Build.Camera(); }
        public static void Galery() { Build.Camera(); }
    }
}
