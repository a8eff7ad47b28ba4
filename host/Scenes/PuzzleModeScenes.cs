using UnityEngine;

namespace Host
{
    public static class PuzzleModeScenes
    {
        public static void Art() { }
        public static void Fifteen() { Build.Camera(); }
        public static void Combined() { Build.Camera(); }
        public static void Exchange() { Build.Camera(); }
        public static void Turn() { Build.Camera(); }
        public static void TwoPhotosChange() { Build.Camera(); }
        public static void HexCombined() { Build.Camera(); }
        public static void HexExchange() { Build.Camera(); }
        public static void HexTurns() { Build.Camera(); }
    }
}
