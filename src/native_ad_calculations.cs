/*
 * Shows a native interstitial ad in dialog or fullscreen layout and pauses the game while it is
 * up. On enable it calls into the Komunikacija object when one exists, sets Constants.Chartboost,
 * and fills texts, textures and click targets from UnifiedNativeAdController._instance. It then
 * sizes the large image, logs an event by mode, and sets Time.timeScale to 0 after 0.1 s. Escape
 * or SkloniNativeAD restores time and deactivates the object 0.1 s later. OnDisable then resets
 * the flags and requests the next ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.IO;

public class native_ad_calculations : MonoBehaviour {
    /// <summary>
    /// True gives the dialog layout (500-unit cap, 20-unit side insets); false gives fullscreen
    /// (cap at 40% of canvas height). It also chooses the logged event names.
    /// </summary>
    public bool nativeDialog;

    public RectTransform canvasRect;
    private float screenMaxHeight;

    /// <summary>
    /// setNativeAdBounds reads its texture size from this image, so the texture must be set before
    /// sizing runs.
    /// </summary>
    public RawImage native_ad_largeImage_source;  // NativeAD Raw Image

    public RawImage native_ad_largeImage;   // NativeAD Raw Image
    public Image native_ad_logoImage;   // NativeAD Logo Image
    public RectTransform native_ad_contentWrapper;
    public Text native_ad_headline; // NativeAD Title
    public Text native_ad_description;  // NativeAD Body
    public Text native_ad_callToAction; // NativeAD CTA
    public GameObject actionButton;
    public GameObject iconButton;
    public GameObject labelButton;

    // Use this for initialization
    void Start() {

    }
    private void OnEnable() {
        // Each Find searches the scene again. The null check skips these calls when no
        // Komunikacija object exists.
        if (GameObject.Find("Komunikacija") != null) {
            GameObject.Find("Komunikacija").GetComponent<Komunikacija>().UgasiZvukZaVideoReklame("sss");
            GameObject.Find("Komunikacija").GetComponent<Komunikacija>().NativePrikazanUnity("nativeAdInterstitial");
        }
        Constants.Chartboost = true;
        PodesiNativeAd();
        if (GameObject.Find("Komunikacija") != null) {
            if (nativeDialog) {
                GameObject.Find("Komunikacija").GetComponent<Komunikacija>().LogujFlurryDogadjaj("native_interstitial_dialog_prikazan");
            } else {
                GameObject.Find("Komunikacija").GetComponent<Komunikacija>().LogujFlurryDogadjaj("native_interstitial_fullscreen_prikazan");
            }
        }
        // Cancelling first stops a quick re-enable from queuing a second freeze. Invoke counts
        // scaled time, so the game runs on for 0.1 s before pausing.
        CancelInvoke("PodesiTimeSkale");
        Invoke("PodesiTimeSkale", 0.1f);
    }
    void PodesiTimeSkale() {
        Time.timeScale = 0;
    }
    private void OnDisable() {
        // Runs however the ad closed, so time, flags and sound are always restored. The request
        // needs UnifiedNativeAdController._instance to be set.
        Time.timeScale = 1.0f;
        Constants.Chartboost = false;
        Constants.moguNotifikacije = true;
        if (GameObject.Find("Komunikacija") != null) {
            GameObject.Find("Komunikacija").GetComponent<Komunikacija>().UpaliZvukZaVideoReklame("sss");
        }
        UnifiedNativeAdController._instance.RequestNativeAd();
    }
    void Update() {
        // timeScale returns to 1 before the coroutine starts, because WaitForSeconds counts scaled
        // time and would never finish at 0.
        if (Input.GetKeyUp(KeyCode.Escape)) {
            CancelInvoke("PodesiTimeSkale");
            Time.timeScale = 1;
            StartCoroutine("UgasiNativeNaBackDugme");
        }
    }
    IEnumerator UgasiNativeNaBackDugme() {
        yield return new WaitForSeconds(0.1f);
        SkloniNativeAD("sss");
    }
    private void PodesiNativeAd() {
        native_ad_headline.text = Constants.adtitleInterstitial;
        native_ad_callToAction.text = Constants.adCalltoActionInterstitial;
        native_ad_description.text = Constants.adDescriptionInterstitial;
        UnifiedNativeAdController._instance.RegisterNativeAdForClick(actionButton, iconButton, labelButton);
        // If the controller has no large texture, both images keep whatever texture they held
        // before.
        if (UnifiedNativeAdController._instance.RetunTextures2D() != null) {
            native_ad_largeImage_source.texture = UnifiedNativeAdController._instance.RetunTextures2D();
            native_ad_largeImage.texture = UnifiedNativeAdController._instance.RetunTextures2D();
        }
        // When there is no icon, the large texture becomes the logo: a sprite over the whole
        // texture with a centred pivot.
        if (UnifiedNativeAdController._instance.ReturnIconTexture() != null) {
            Debug.Log("Icon Texture is not NULL!");
            Texture2D nativeTexture = UnifiedNativeAdController._instance.ReturnIconTexture();
            native_ad_logoImage.sprite = Sprite.Create(nativeTexture, new Rect(0f, 0f, nativeTexture.width, nativeTexture.height), new Vector2(0.5f, 0.5f));

        } else {
            Debug.Log("Icon Texture is NULL!");
            Texture2D nativeTexture = UnifiedNativeAdController._instance.RetunTextures2D();   // Puci nativa se koristi kao logo
            native_ad_logoImage.sprite = Sprite.Create(nativeTexture, new Rect(0f, 0f, nativeTexture.width, nativeTexture.height), new Vector2(0.5f, 0.5f));

        }
        setNativeAdBounds();
    }
    private void setNativeAdBounds() {
        // Dialog mode sets height = canvas width / texture aspect, capped at 500. Example: width
        // 720 with a 1200x628 texture gives ≈377, while an 800x800 texture gives 720, capped to
        // 500.
        if (nativeDialog) {
            screenMaxHeight = 500;
            Debug.Log("Screen Max Height: " + screenMaxHeight);
            Debug.Log("(float)Screen.width: " + canvasRect.rect.width);

            float NativeAdLargeImageAspectRatio = (float)native_ad_largeImage_source.mainTexture.width / native_ad_largeImage_source.mainTexture.height;

            float NativeAdLargeImageHeight = canvasRect.rect.width / NativeAdLargeImageAspectRatio;
            Debug.Log("Native Ad Large Image Height: " + NativeAdLargeImageHeight);

            if (NativeAdLargeImageHeight > screenMaxHeight) {
                NativeAdLargeImageHeight = screenMaxHeight;
                Debug.Log("Veca slika od ocekivane: " + NativeAdLargeImageHeight);
            }



            // The inset lines that follow override this width, leaving 20 units on each side of
            // the anchors and keeping the vertical offsets.
            native_ad_largeImage.GetComponent<RectTransform>().sizeDelta = new Vector2(0, NativeAdLargeImageHeight);
            native_ad_largeImage.GetComponent<RectTransform>().offsetMax = new Vector2(-20, native_ad_largeImage.GetComponent<RectTransform>().offsetMax.y);
            native_ad_largeImage.GetComponent<RectTransform>().offsetMin = new Vector2(20, native_ad_largeImage.GetComponent<RectTransform>().offsetMin.y);

            native_ad_headline.GetComponent<RectTransform>().sizeDelta = new Vector2(canvasRect.rect.width - (2 * 150), native_ad_headline.GetComponent<RectTransform>().sizeDelta.y);
            // Moves the wrapper's top edge down by the image height, so the text starts below the
            // image.
            native_ad_contentWrapper.offsetMax = new Vector2(0, -NativeAdLargeImageHeight);

        } else {

            // Fullscreen mode caps the height at 40% of the canvas, e.g. 1280 gives 512.
            screenMaxHeight = canvasRect.rect.height * 40 / 100;
            Debug.Log("Screen Max Height: " + screenMaxHeight);
            Debug.Log("(float)Screen.width: " + canvasRect.rect.width);
            float NativeAdLargeImageAspectRatio = (float)native_ad_largeImage_source.mainTexture.width / native_ad_largeImage_source.mainTexture.height;
            Debug.Log("Native Ad Large Image AspectRation: " + NativeAdLargeImageAspectRatio);

            // This value is only logged, because the branch below overwrites it.
            float NativeAdLargeImageHeight = canvasRect.rect.width / NativeAdLargeImageAspectRatio;

            float NativeAdLargeImageWidth = canvasRect.rect.width;
            Debug.Log("Native Ad Large Image Height: " + NativeAdLargeImageHeight);

            // Compares the texture's pixel height with the cap: with a 512 cap, a 400-high texture
            // keeps 400 and an 800-high one becomes 512.
            if (native_ad_largeImage_source.mainTexture.height > screenMaxHeight) {
                NativeAdLargeImageHeight = screenMaxHeight;
                Debug.Log("Veca slika od ocekivane: " + NativeAdLargeImageHeight);
            } else {
                NativeAdLargeImageHeight = native_ad_largeImage_source.mainTexture.height;
            }

            // Landscape textures keep the canvas width, and their height becomes width / aspect.
            // Portrait or square ones are fitted by height, with width = height × aspect. Example:
            // a 600x800 texture under a 768 cap stays 600 high and 450 wide.
            if (native_ad_largeImage_source.mainTexture.height < native_ad_largeImage_source.mainTexture.width) {
                native_ad_largeImage.GetComponent<RectTransform>().sizeDelta = new Vector2(NativeAdLargeImageWidth, NativeAdLargeImageWidth / NativeAdLargeImageAspectRatio);
            } else {
                native_ad_largeImage.GetComponent<RectTransform>().sizeDelta = new Vector2(NativeAdLargeImageHeight * NativeAdLargeImageAspectRatio, NativeAdLargeImageHeight);
            }


            native_ad_headline.GetComponent<RectTransform>().sizeDelta = new Vector2(canvasRect.rect.width - 60, native_ad_headline.GetComponent<RectTransform>().sizeDelta.y);
            native_ad_contentWrapper.offsetMax = new Vector2(0, -NativeAdLargeImageHeight - 100);
        }
    }
    /// <summary>
    /// Only logs a click event chosen by mode. It neither closes the ad nor opens a link.
    /// </summary>
    public void OtvoriNativeAD(string arg) {
        if (nativeDialog) {
            if (GameObject.Find("Komunikacija") != null) {
                GameObject.Find("Komunikacija").GetComponent<Komunikacija>().LogujFlurryDogadjaj("native_interstitial_dialog_click");
            }
        } else {
            if (GameObject.Find("Komunikacija") != null) {
                GameObject.Find("Komunikacija").GetComponent<Komunikacija>().LogujFlurryDogadjaj("native_interstitial_fullscreen_click");
            }
        }
        Debug.Log("Otvaram Native Ad");
    }
    public void OtvoriAdChoice(string arg) {
        Debug.Log("OtvoriAdChoice NI");
        Application.OpenURL(Constants.adAdChoiceUrlInterstitial);
    }
    /// <summary>
    /// Restores time first, because the wait in AllowClick would stall at timeScale 0.
    /// </summary>
    public void SkloniNativeAD(string arg) {
        Debug.Log("Skloni native ad NI");
        CancelInvoke("PodesiTimeSkale");
        Time.timeScale = 1.0f;
        StartCoroutine("AllowClick");
    }

    /// <summary>
    /// After 0.1 s of game time, clears Constants.nativeNaContinue and deactivates the object,
    /// which triggers OnDisable.
    /// </summary>
    IEnumerator AllowClick() {
        yield return new WaitForSeconds(0.1f);
        Constants.nativeNaContinue = false;
        if (this.gameObject.activeInHierarchy) {
            this.gameObject.SetActive(false);
        }
    }

}
