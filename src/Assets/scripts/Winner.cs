/*
 * Holds one phrase per locale and appends a level name to it. DictInit must run before GetText,
 * which looks up the phrase for Language.GetLang() and joins the name after one space.
 */
using System.Collections.Generic;
using Assets.scripts.All;

namespace Assets.scripts
{
    static class Winner
    {
        private static Dictionary<C_Enums.Local, string> winDict;

        public static bool IsTarget;

        public static void DictInit()
        {
            winDict = new Dictionary<C_Enums.Local, string>()
            {
                {C_Enums.Local.FR,"Maintenant, vous pouvez jouer le jeu"},
                {C_Enums.Local.PT,"Agora você pode jogar o jogo"},
                {C_Enums.Local.RU,"Теперь ты можешь поиграть в игру"},
                {C_Enums.Local.SP,"Usted sabe ahora jugar el juego"},
                {C_Enums.Local.EN,"Now you can play the game"}
            };
        }

        /// <summary>
        /// Get translate phrase by current language 
        /// </summary>
        /// <param name="level">level level name for all languages</param>
        /// <returns></returns>
        public static  string GetText(string level)
        {
            // Throws if DictInit has not run or if the current locale is not one of the five keys.
            return winDict[Language.GetLang()]+" "+level;
        }
    }
}
