using UnityEngine;

namespace Host
{
    public static class BubbleScenes
    {
        public static void Art() { }
        public static void Bubble() { Build.Camera(); }
    }
}
