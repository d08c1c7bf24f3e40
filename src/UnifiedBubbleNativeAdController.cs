using System.Collections.Generic;
using UnityEngine;

public class UnifiedBubbleNativeAdController : MonoBehaviour {

    public static UnifiedBubbleNativeAdController _instance;

#if UNITY_ANDROID


    private Komunikacija kom;
    public GameObject ctaButton;
    public GameObject iconButton;
    public GameObject adchoicesButton;
    GoogleMobileAds.Api.UnifiedNativeAd nativeAd;

    private bool unifiedNativeAdLoaded;
    private bool unifiedNativeAdFullyLoaded;

    public List<Texture2D> textures;

    public Texture2D icon;


    private string nativeBubble = "YOUR_NATIVE_BUBBLE_AD_UNIT_ID";
    private void Awake()
    {
        _instance = this;
        kom = GameObject.Find("Komunikacija").GetComponent<Komunikacija>();
    }

    public void CallUniNativeBubbleOnStart()
    {
        string appId = "YOUR_ADMOB_APP_ID";
        GoogleMobileAds.Api.MobileAds.Initialize(appId);
        RequestBubbleNativeAd();
    }

    public void RequestBubbleNativeAd()
    {
        GoogleMobileAds.Api.AdLoader loader = new GoogleMobileAds.Api.AdLoader.Builder(nativeBubble)
            .ForUnifiedNativeAd()
            .Build();

        Debug.Log(" ===+++++===== Request Native Bubble Ad +======++=======");

        loader.OnUnifiedNativeAdLoaded += this.HandleUnifiedNativeAdLoaded;
        loader.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;

        loader.LoadAd(new GoogleMobileAds.Api.AdRequest.Builder().Build());
    }

    private void HandleOnAdFailedToLoad(object sender,
        GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
    {
        Debug.Log("Native bubble ad failed to load: " + args.Message);

        unifiedNativeAdLoaded = false;
        unifiedNativeAdFullyLoaded = false;
        CancelInvoke("RequestBubbleNativeAd");
        Invoke("RequestBubbleNativeAd", 3.0f);
    }

    private void HandleUnifiedNativeAdLoaded(object sender, GoogleMobileAds.Api.UnifiedNativeAdEventArgs e)
    {
        Debug.Log("Native bubble ad LOADED !!!!!! " + e.nativeAd.GetHeadlineText());


        this.nativeAd = e.nativeAd;
        unifiedNativeAdLoaded = true;
        unifiedNativeAdFullyLoaded = true;
        CancelInvoke("RequestBubbleNativeAd");
    }

    private void Update(){

        if (unifiedNativeAdLoaded){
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

            kom.PodesiAdTitleBubble(nativeAd.GetHeadlineText());
            kom.PodesiCallToActionBubble(nativeAd.GetCallToActionText());
            kom.PodesiDescriptionBubble(nativeAd.GetBodyText());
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

    public void RegisterNativeBubbleAdForClick(GameObject installButton, GameObject icoButton, GameObject labelButton)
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
        Debug.Log("Registered native ad for click! ===>" + installButton.name + ", " + iconButton.name + ", " + adchoicesButton.name);
    }

    private void UnregisterNative()
    {
        ctaButton = null;
        iconButton = null;
        adchoicesButton = null;
    }

    public bool CheckUniNativeBubbleAd()
    {
        if (!string.IsNullOrEmpty(Constants.adtitle) && unifiedNativeAdFullyLoaded && !string.IsNullOrEmpty(Constants.adCalltoAction) && !string.IsNullOrEmpty(Constants.adDescription))
        {
            return true;
        }
        return false;
    }
#endif
}
