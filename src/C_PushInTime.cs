/*
 * Schedules a local notification for the next occurrence of a set hour and minute when the app
 * quits or the exit button is used; the object survives scene loads.
 */
using UnityEngine;
using System;
public class C_PushInTime : MonoBehaviour
{

    public int mv_WhenShowNotifHour;
    public int mv_WhenShowNotifMinute;

	void Start ()
	{


	    DontDestroyOnLoad(this);
	}

    public void f_ShowNotif()
    {
        DateTime WhenShowNotifTime = new DateTime();
        long mv_TimeToShowNotif = 0;
        // Compares minutes since midnight; at 10:15 with a 19:00 target the wait is 1140 - 615 =
        // 525 minutes, and an equal time gives 0.
        if ((DateTime.Now.Hour * 60 + DateTime.Now.Minute) <= (mv_WhenShowNotifHour * 60 + mv_WhenShowNotifMinute))
        {

            WhenShowNotifTime = DateTime.Now;
            WhenShowNotifTime = new DateTime(WhenShowNotifTime.Year, WhenShowNotifTime.Month, WhenShowNotifTime.Day, mv_WhenShowNotifHour, mv_WhenShowNotifMinute, 0);
            mv_TimeToShowNotif = WhenShowNotifTime.Hour * 60 + mv_WhenShowNotifMinute - (DateTime.Now.Hour * 60 + DateTime.Now.Minute);

        }
        else
        {
            WhenShowNotifTime = DateTime.Now.AddDays(1);
            WhenShowNotifTime = new DateTime(WhenShowNotifTime.Year, WhenShowNotifTime.Month, WhenShowNotifTime.Day, mv_WhenShowNotifHour, mv_WhenShowNotifMinute, 0);
            // Target already passed: at 20:30 with 19:00 the wait is (19 + 24) × 60 - 1230 = 1350
            // minutes.
            mv_TimeToShowNotif = (WhenShowNotifTime.Hour + 24) * 60 + mv_WhenShowNotifMinute - (DateTime.Now.Hour * 60 + DateTime.Now.Minute);

        }
        print(mv_TimeToShowNotif);
        // Stores the target time as text; the push service gets the delay converted to seconds.
        PlayerPrefs.SetString("TimeNextPush",WhenShowNotifTime.ToString());
        ObtavelPushService.Instance.PSShowNotif(mv_TimeToShowNotif * 60, "Masha and the Bear", "Available new levels!",true,true, string.Empty, "icon_app");
    }
    void OnApplicationQuit()
    {
        f_ShowNotif();
        Application.Quit();
    }
    public void f_Exit()
    {
        // Plays the start screen's second menu button sound through C_StartGame.Instance.
        C_StartGame.Instance.mv_menu_buttons.transform.GetChild(1).GetComponent<AudioSource>().Play();
        f_ShowNotif();
        Application.Quit();
    }
 
}
