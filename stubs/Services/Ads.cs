// Stand-in for the ad service (AdMob plugin enums in namespace AdmobAd, and the game's ad manager
// ManagerGoogle): it shows no ad, it only reports what it is asked through Engine.Report.
using UnityEngine;

namespace AdmobAd
{
    public enum AdLayout { Top_Left, Bottom_Centered }

    public enum BannerAdType { Universal_Banner_320x50, Universal_SmartBanner }
}

public class ManagerGoogle
{
    static ManagerGoogle instance;

    public static ManagerGoogle Instance => instance ??= new ManagerGoogle();

    ManagerGoogle() { }

    public void ShowFullscreenBanner() => Engine.Report("ad: fullscreen banner");

    public void ShowSmallBanner() => Engine.Report("ad: small banner shown");

    public void HideSmallBanner() => Engine.Report("ad: small banner hidden");

    public void RepositionBanner(AdmobAd.AdLayout layout) => Engine.Report("ad: banner moved to " + layout);

    public void LoadBannerAd(AdmobAd.BannerAdType type, AdmobAd.AdLayout layout) =>
        Engine.Report("ad: banner " + type + " loaded at " + layout);

    public void DestroyBannerAd() => Engine.Report("ad: banner destroyed");

    public void DisableAdmob() => Engine.Report("ad: ads disabled");
}
