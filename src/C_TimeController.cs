/*
 * Sets up level unlocks at startup from PlayerPrefs. The first launch writes the starting number
 * of open levels for each game and resets the unlock counter. A later launch checks whether the
 * time stored under TimeNextPush has passed and whether fewer than mv_MaxOpening unlocks have
 * happened. If both hold, it unlocks one more level per game and counts the unlock.
 */
using UnityEngine;
using System;

public class C_TimeController : MonoBehaviour {

    public int mv_MaxOpening;
    /// <summary>
    /// Inspector switches that clear the first-start or unlock-count keys before the checks, so
    /// those states can be reset.
    /// </summary>
    public bool del_pref, del_alreadyOpen;
    /// <summary>
    /// Static, so it lasts across scene loads within one run. After one unlock, later Start calls
    /// in that run skip the check.
    /// </summary>
    static bool enter;

    void Start()
    {
		GoogleAnalytics.Instance.LogScreen ("start");
        if (del_pref) PlayerPrefs.DeleteKey("FirstStart");
        if (del_alreadyOpen) PlayerPrefs.DeleteKey("AlreadyOpen");

        if (!PlayerPrefs.HasKey("FirstStart"))
        {
            f_SetInitData();
            PlayerPrefs.SetInt("FirstStart", 1);
            PlayerPrefs.SetInt("AlreadyOpen", 0);
            


        }
        else
        {
            if (!enter)
                if (PlayerPrefs.GetInt("AlreadyOpen") < mv_MaxOpening)
                {//Ограничение числа открытий
                    // TotalDays is not negative once the current time has reached the stored time.
                    // That is the only case that unlocks.
                    double _timeCoppy = DateTime.Now.Subtract(DateTime.Parse(PlayerPrefs.GetString("TimeNextPush"))).TotalDays;
                    print(_timeCoppy);
                    if (_timeCoppy >= 0)
                    {
                        f_Open(1);//Открытие уровней
                        PlayerPrefs.SetInt("AlreadyOpen", PlayerPrefs.GetInt("AlreadyOpen") + 1);
                        enter = true;
                    }
                }
        }

    }

    /// <summary>
    /// Starting count of open levels for each game, written only on first launch.
    /// </summary>
    void f_SetInitData()
    {
        PlayerPrefs.SetInt("CarteLevelsOpen", 2);
        PlayerPrefs.SetInt("BubbleLevelsOpen", 1);
        PlayerPrefs.SetInt("ContoursLevelsOpen", 6);
        PlayerPrefs.SetInt("CleaningLevelsOpen", 6);
        PlayerPrefs.SetInt("PuzzleLevelsOpen", 6);
    }
    /// <summary>
    /// For each game that still has levels left, passes the smaller of partsForOpen and the
    /// remaining count to that game's f_SetLoadParams. With a max of 10, 9 open and a request of 3,
    /// it passes 1. With all 10 open, it skips that game.
    /// </summary>
    void f_Open(int partsForOpen)
    {
        if (C_BubbleGC.maxOpenLevels > PlayerPrefs.GetInt("BubbleLevelsOpen"))
            if (partsForOpen > (C_BubbleGC.maxOpenLevels - PlayerPrefs.GetInt("BubbleLevelsOpen")))
                C_BubbleGC.f_SetLoadParams(C_BubbleGC.maxOpenLevels - PlayerPrefs.GetInt("BubbleLevelsOpen"));
            else
                C_BubbleGC.f_SetLoadParams(partsForOpen);

        if (C_ChoiseImage.maxOpenLevels > PlayerPrefs.GetInt("PuzzleLevelsOpen"))
            if (partsForOpen > (C_ChoiseImage.maxOpenLevels - PlayerPrefs.GetInt("PuzzleLevelsOpen")))
                C_ChoiseImage.f_SetLoadParams(C_ChoiseImage.maxOpenLevels - PlayerPrefs.GetInt("PuzzleLevelsOpen"));
            else
                C_ChoiseImage.f_SetLoadParams(partsForOpen);

        if (Carte.maxOpenLevels > PlayerPrefs.GetInt("CarteLevelsOpen"))
            if (partsForOpen > (Carte.maxOpenLevels - PlayerPrefs.GetInt("CarteLevelsOpen")))
                Carte.f_SetLoadParams(Carte.maxOpenLevels - PlayerPrefs.GetInt("CarteLevelsOpen"));
            else
                Carte.f_SetLoadParams(partsForOpen);

        if (Cleaning.maxOpenLevels > PlayerPrefs.GetInt("CleaningLevelsOpen"))
            if (partsForOpen > (Cleaning.maxOpenLevels - PlayerPrefs.GetInt("CleaningLevelsOpen")))
                Cleaning.f_SetLoadParams(Cleaning.maxOpenLevels - PlayerPrefs.GetInt("CleaningLevelsOpen"));
            else
                Cleaning.f_SetLoadParams(partsForOpen);

        if (Contours.maxOpenLevels > PlayerPrefs.GetInt("ContoursLevelsOpen"))
            if (partsForOpen > (Contours.maxOpenLevels - PlayerPrefs.GetInt("ContoursLevelsOpen")))
                Contours.f_SetLoadParams(Contours.maxOpenLevels - PlayerPrefs.GetInt("ContoursLevelsOpen"));
            else
                Contours.f_SetLoadParams(partsForOpen);
    }

}
