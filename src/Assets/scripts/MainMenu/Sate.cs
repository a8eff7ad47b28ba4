/*
 * Static state shared across menu and game code, plus AddStar, which saves a star result to
 * PlayerPrefs in one of two layouts chosen by IsRandom. PPPath, PPPos and PPVal must be set before
 * calling it.
 */
using UnityEngine;

namespace Assets.scripts.MainMenu
{
    static class Sate
    {
        public static bool IsGame = false;
        public static bool IsRandom;
        public static string LevelType;
        public static string PPPath;
        public static int PPPos;
        public static int PPVal;
        public static bool Example;
        public static Sprite Crutch;
        public static Vector3 ScrolLock;

        public static void AddStar()
        {
            string _savedStars = PlayerPrefs.GetString(PPPath);
            // An empty saved value in random mode starts as three zero digits, giving three slots.
            if (System.String.IsNullOrEmpty(_savedStars))
                if (IsRandom)
                    _savedStars = "000";

            if (!IsRandom)
            {
                // In non-random mode each position has its own int key, PPPath followed by PPPos.
                // A new value is written only when it beats the stored one, so the best result is
                // kept.
                if (PlayerPrefs.GetInt(PPPath + PPPos) < PPVal)
                    PlayerPrefs.SetInt(PPPath + PPPos, PPVal);
            }
            else
            {
                string _PPValCoppy = string.Empty;

                // Rebuilds the digit string with the character at PPPos replaced by PPVal's
                // decimal text. If PPPos is outside the string, nothing is replaced.
                for (int i = 0; i < _savedStars.Length; i++)
                {
                    if (PPPos != i)
                        _PPValCoppy += _savedStars[i];
                    else
                        _PPValCoppy += PPVal;
                }
                PlayerPrefs.SetString(PPPath, _PPValCoppy);
            }
        }
    }
}
