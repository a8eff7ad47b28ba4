using UnityEngine;

namespace Host
{
    public static class KidsPuzzleScenes
    {
        public static void Art() { }
        public static void Gallery() { Build.Camera(); }
        public static void Swap() { Build.Camera(); }
        public static void Hex() { Build.Camera(); }
    }
}
