/*
 * Chooses the game language as a C_Enums.Local value and stores it in PlayerPrefs as an integer,
 * so a later SetLang() restores it instead of detecting it again.
 */
using UnityEngine;

namespace Assets.scripts.All
{
    static class Language
    {
        private const string Key = "Language";

        private static C_Enums.Local language = C_Enums.Local.none;

        public static C_Enums.Local GetLang()
        {
            // Until SetLang has run, the device language is mapped again on each call and is not
            // cached.
            if (language != C_Enums.Local.none) return language;
            switch (Application.systemLanguage)
            {
                case SystemLanguage.French:
                    return C_Enums.Local.FR;
                case SystemLanguage.Portuguese:
                    return C_Enums.Local.PT;
                case SystemLanguage.Russian:
                case SystemLanguage.Ukrainian:
                case SystemLanguage.Belarusian:
                    return C_Enums.Local.RU;
                case SystemLanguage.Spanish:
                    return C_Enums.Local.SP;
                default:
                    return C_Enums.Local.EN;
            }
        }

        public static void SetLang()
        {
            Debug.Log(language);
            // GetInt returns 0 for a missing key, which equals Local.none, so 0 means that no
            // language has been saved yet.
            if (PlayerPrefs.GetInt(Key) == 0)
            {
                language = GetLang();
                Debug.Log(language);
                PlayerPrefs.SetInt(Key, (int)language);
            }
            else
            {
                language = (C_Enums.Local)PlayerPrefs.GetInt(Key);
            }
        }

        /// <summary>
        /// Overrides the detected language and persists it for later launches.
        /// </summary>
        public static void SetLang(C_Enums.Local local)
        {
            language = local;
            PlayerPrefs.SetInt(Key, (int)local);
        }
    }
}
