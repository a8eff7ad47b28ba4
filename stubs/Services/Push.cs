// Stand-in for the push notification service (ObtavelPushService): nothing is scheduled on the
// machine, the notification that would be scheduled is reported through Engine.Report.
using UnityEngine;

public class ObtavelPushService
{
    static ObtavelPushService instance;

    public static ObtavelPushService Instance => instance ??= new ObtavelPushService();

    ObtavelPushService() { }

    public void PSShowNotif(long delaySeconds, string title, string text, bool sound, bool vibrate, string largeIcon, string smallIcon)
    {
        Engine.Report("push: in " + delaySeconds + " s \"" + title + "\" \"" + text + "\"");
    }
}
