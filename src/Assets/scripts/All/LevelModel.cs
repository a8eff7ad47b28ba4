/*
 * Holds one level's settings as plain properties, which Level reads to configure the menu state.
 */
using UnityEngine;

namespace Assets.scripts.All
{
    public class LevelModel : MonoBehaviour
    {
        public int LevelBlock { get; set; }
        public GameObject clock{ get; set; }
        public GameObject image{ get; set; }
        public int LevelNumber { get; set; }
        public string LevelType { get; set; }
        public string[] LevelImages { get; set; }
        public string[] LevelImages2 { get; set; }
        public Vector2 LevelPartCount { get; set; }
        public override string ToString()
        {
            // Only the first image name is printed, so a null or empty LevelImages makes this
            // throw.
            return string.Format("LevelBlock = {0}\nLevelNumber={1}\nLevelType = {2}\nLevelImages[0] = {3}\nLevelPartCount = {4}", LevelBlock, LevelNumber, LevelType, LevelImages[0], LevelPartCount);
        }
    }
}
