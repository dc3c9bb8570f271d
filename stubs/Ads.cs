// Stand-in for the ad SDK (AdManager, AdWebViewMenu, ActPackage): not the SDK. No ad is shown:
// each call prints a line.
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static bool IsAd = true;
    public static AdManager Instance => (AdManager)FindObjectOfType(typeof(AdManager));

    void Change(string kind, bool show, params string[] slots) =>
        Engine.Print("ad " + kind + (show ? " show " : " hide ") + string.Join(",", slots));

    public void BannerShow(string slot) => Change("banner", true, slot);
    public void BannerHide(params string[] slots) => Change("banner", false, slots);
    public void IconShow(params string[] slots) => Change("icon", true, slots);
    public void IconHide(params string[] slots) => Change("icon", false, slots);
    public void RectangleShow(string slot) => Change("rectangle", true, slot);
    public void RectangleHide(string slot) => Change("rectangle", false, slot);
    public void NendBannerHide(string slot) => Change("nend banner", false, slot);
    public void NendInterstitialShow() => Engine.Print("ad interstitial show");
    public void GoodAdShow() => Engine.Print("ad resume show");
}

/// <summary>The hint web view: shown and hidden with its object.</summary>
public class AdWebViewMenu : MonoBehaviour
{
    public void SetVisibilityOn() { gameObject.SetActive(true); Engine.Print("ad web view show"); }
    public void SetVisibilityOff() { gameObject.SetActive(false); Engine.Print("ad web view hide"); }
}

/// <summary>The promotion package: shown on its object, closed by its close button.</summary>
public class ActPackage : MonoBehaviour
{
    public bool EnableDisplay() => true;
    public void Display() { gameObject.SetActive(true); Engine.Print("ad package show"); }
    public void Close() { gameObject.SetActive(false); Engine.Print("ad package close"); }
}
