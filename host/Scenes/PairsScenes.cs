using UnityEngine;

namespace Host
{
    public static class PairsScenes
    {
        public static void Art() { }
        public static void Pairs() { Build.Camera(); }
    }
}
