// Stand-in for the analytics service (GoogleAnalytics): nothing is sent, each screen is reported
// through Engine.Report.
using UnityEngine;

public class GoogleAnalytics
{
    static GoogleAnalytics instance;

    public static GoogleAnalytics Instance => instance ??= new GoogleAnalytics();

    GoogleAnalytics() { }

    public void LogScreen(string name) => Engine.Report("analytics: screen " + name);
}
