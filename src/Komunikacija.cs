using System;
using UnityEngine;

/// <summary>
/// The game's bridge to the native side, on the object named "Komunikacija". Everything native
/// goes through Binder.
/// </summary>
public class Komunikacija : MonoBehaviour {

    /// <summary>
    /// The native interstitial panel (the object with native_ad_calculations).
    /// </summary>
    public GameObject nativeInterstitial;

    void Start()
    {
        PlayerPrefs.SetInt("Sesija", PlayerPrefs.GetInt("Sesija", 0) + 1);

        if (!PlayerPrefs.HasKey("PrvoPaljenjeIgre"))
        {
            PlayerPrefs.SetString("PrvoPaljenjeIgre", DateTime.Now.ToBinary().ToString());
        }

        UnifiedNativeAdController._instance.CallUniNativeOnStart();
        UnifiedBubbleNativeAdController._instance.CallUniNativeBubbleOnStart();
    }

    public void PodesiAdTitleInterstitial(string arg)
    {
        Constants.adtitleInterstitial = arg;
    }

    public void PodesiCallToActionInterstitial(string arg)
    {
        Constants.adCalltoActionInterstitial = arg;
    }

    public void PodesiDescriptionInterstitial(string arg)
    {
        Constants.adDescriptionInterstitial = arg;
    }

    public void PodesiAdTitleBubble(string arg)
    {
        Constants.adtitle = arg;
    }

    public void PodesiCallToActionBubble(string arg)
    {
        Constants.adCalltoAction = arg;
    }

    public void PodesiDescriptionBubble(string arg)
    {
        Constants.adDescription = arg;
    }

    public void LogujFlurryDogadjaj(string dogadjaj)
    {
        Binder.Flurry(dogadjaj);
    }

    /// <summary>
    /// The native side answers by setting Constants.imaVideoReklame.
    /// </summary>
    public void ProveriVideoReklame(string arg)
    {
        Binder.ProveriVideoReklame(arg);
    }

    public void OtvoriLeaderBoard(int kojaIgrica)
    {
        Binder.OpenLeaderboard(kojaIgrica.ToString());
    }

    public void ScoreZaConnect(int score)
    {
        Binder.PostScoreConnect(score.ToString());
    }

    public void NativePrikazanUnity(string placement)
    {
        Binder.RazneFunkcije(placement);
    }

    /// <summary>
    /// The store completes the purchase on the native side; nothing is granted here.
    /// </summary>
    public void InAppKupovina(string product)
    {
        Binder.RazneFunkcije(product);
    }

    /// <summary>
    /// A loaded native ad opens the native interstitial panel unless ads are blocked; otherwise
    /// the native side shows its own interstitial.
    /// </summary>
    public void PrikaziInterstitalReklamu(string arg)
    {
        if (UnifiedNativeAdController._instance.CheckUniNativeAd() && !PlayerPrefs.HasKey("BlokirajReklame"))
        {
            nativeInterstitial.SetActive(true);
        }
        else
        {
            Binder.Reklame(arg);
        }
    }

    public void SkloniChartboost()
    {
        Constants.Chartboost = false;
        Binder.SkloniNativeAdInterstitial("");
    }

    public void UgasiZvukZaVideoReklame(string arg)
    {
        AudioListener.volume = 0;
    }

    public void UpaliZvukZaVideoReklame(string arg)
    {
        AudioListener.volume = 1;
    }
}
