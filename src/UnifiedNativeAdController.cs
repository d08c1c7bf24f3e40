using System.Collections.Generic;
using UnityEngine;

public class UnifiedNativeAdController : MonoBehaviour {

    public static UnifiedNativeAdController _instance;

#if UNITY_ANDROID
    
    public Komunikacija kom;
    public GameObject ctaButton;
    public GameObject iconButton;
    public GameObject adchoicesButton;
    GoogleMobileAds.Api.UnifiedNativeAd nativeAd;

    private bool unifiedNativeAdLoaded;
    private bool unifiedNativeAdFullyLoaded;

    public List<Texture2D> textures;

    public Texture2D icon;

    private string nativeInterstitial = "YOUR_NATIVE_INTERSTITIAL_AD_UNIT_ID";

    private void Awake()
    {
        _instance = this;
    }

    public void CallUniNativeOnStart()
    {
        string appId = "YOUR_ADMOB_APP_ID";
        GoogleMobileAds.Api.MobileAds.Initialize(appId);
        RequestNativeAd();
    }

    public void RequestNativeAd()
    {
        GoogleMobileAds.Api.AdLoader loader = new GoogleMobileAds.Api.AdLoader.Builder(nativeInterstitial)
            .ForUnifiedNativeAd()
            .Build();

        Debug.Log(" ===+++++===== Request Native Interstitial Ad +======++=======");

        loader.OnUnifiedNativeAdLoaded += this.HandleUnifiedNativeAdLoaded;
        loader.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;

        loader.LoadAd(new GoogleMobileAds.Api.AdRequest.Builder().Build());
    }

    private void HandleOnAdFailedToLoad(object sender,
        GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
    {
        Debug.Log("Native ad failed to load: " + args.Message);

        unifiedNativeAdLoaded = false;
        unifiedNativeAdFullyLoaded = false;
        CancelInvoke("RequestNativeAd");
        Invoke("RequestNativeAd", 3.0f);
    }

    private void HandleUnifiedNativeAdLoaded(object sender, GoogleMobileAds.Api.UnifiedNativeAdEventArgs e)
    {
        Debug.Log("Native ad LOADED !!!!!! " + e.nativeAd.GetHeadlineText());


        this.nativeAd = e.nativeAd;
        unifiedNativeAdLoaded = true;
        unifiedNativeAdFullyLoaded = true;
        CancelInvoke("RequestNativeAd");
    }

    private void Update()
    {

        if (unifiedNativeAdLoaded)
        {
            Debug.Log("Ad loaded!");

            unifiedNativeAdLoaded = false;

            try
            {
                icon = nativeAd.GetIconTexture();
            }
            catch (System.Exception ex)
            {
                Debug.Log("Native Ad ICON is not loaded due to:  " + ex.ToString());
                icon = null;
            }
            textures = nativeAd.GetImageTextures();

            kom.PodesiAdTitleInterstitial(nativeAd.GetHeadlineText());
            kom.PodesiCallToActionInterstitial(nativeAd.GetCallToActionText());
            kom.PodesiDescriptionInterstitial(nativeAd.GetBodyText());
        }

    }

    public Texture2D RetunTextures2D()
    {
        return textures[0];
    }

    public Texture2D ReturnIconTexture()
    {
        return icon;
    }

    public void RegisterNativeAdForClick(GameObject installButton, GameObject icoButton, GameObject labelButton)
    {
        UnregisterNative();

        ctaButton = installButton;
        iconButton = icoButton;
        adchoicesButton = labelButton;

        if (!nativeAd.RegisterCallToActionGameObject(ctaButton))
        {
            return;
        }

        if (!nativeAd.RegisterIconImageGameObject(iconButton))
        {
            return;
        }
        if (!nativeAd.RegisterAdChoicesLogoGameObject(adchoicesButton))
        {
            return;
        }
        Debug.Log("Registered native ad for click! ===>" + installButton.name + ", "+ iconButton.name + ", " + adchoicesButton.name);
    }

    private void UnregisterNative()
    {
        ctaButton = null;
        iconButton = null;
        adchoicesButton = null;
    }

    public bool CheckUniNativeAd()
    {
        if (!string.IsNullOrEmpty(Constants.adtitleInterstitial) && unifiedNativeAdFullyLoaded && !string.IsNullOrEmpty(Constants.adCalltoActionInterstitial) && !string.IsNullOrEmpty(Constants.adDescriptionInterstitial))
        {
            return true;
        }
        return false;
    }
#endif
}
