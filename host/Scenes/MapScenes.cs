using UnityEngine;

namespace Host
{
    public static class MapScenes
    {
        public static void Art() { }
        public static void Map(string block) { Build.Camera(); }
    }
}
