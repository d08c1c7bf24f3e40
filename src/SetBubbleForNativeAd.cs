/*
 * Fills a native ad bubble from UnifiedNativeAdController each time it is enabled, and handles
 * taps on it through its own raycasts. OnEnable writes the title and call-to-action from
 * Constants, registers three objects for ad clicks, picks an icon texture and tells the
 * Komunikacija object the bubble was shown. Update pairs each mouse press with its release. The
 * collider name hit on press is kept in res2dCamera, and only a release over the same name counts
 * as a click. Closing deactivates the object, which runs OnDisable and requests the next ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetBubbleForNativeAd : MonoBehaviour
{

    public Camera hudCamera;

    /// <summary>
    /// Collider name under the last press, compared with the name under the release so that
    /// dragging off a button is not a click.
    /// </summary>
    private string res2dCamera;

    public ScreenFlowController screenFlowController;

    public Text callToActionTXT;
    public Text titleTXT;
    public Image icon;
    public GameObject installButton;
    public GameObject iconButton;
    public GameObject labelButton;

    /// <summary>
    /// Name of the object whose Animator was set pressed; the release clears that same object,
    /// whatever name is passed in.
    /// </summary>
    private string pom = string.Empty;


    void OnEnable()
    {
        titleTXT.text = Constants.adtitleInterstitial;
        callToActionTXT.text = Constants.adCalltoActionInterstitial;

        UnifiedNativeAdController._instance.RegisterNativeAdForClick(installButton, iconButton, labelButton);

        // Uses the ad icon when there is one, otherwise falls back to the controller's other
        // texture; a null fallback fails at Sprite.Create.
        if (UnifiedNativeAdController._instance.ReturnIconTexture() != null)
        {
            Debug.Log("Icon Texture is not NULL!");

            Texture2D tekstura = UnifiedNativeAdController._instance.ReturnIconTexture();
            Sprite iconSprite = Sprite.Create(tekstura, new Rect(0.0f, 0.0f, tekstura.width, tekstura.height), new Vector2(0.5f, 0.5f));
            icon.sprite = iconSprite;
        }
        else
        {
            Debug.Log("Icon Texture is NULL!");

            Texture2D tekstura = UnifiedNativeAdController._instance.RetunTextures2D();
            Sprite iconSprite = Sprite.Create(tekstura, new Rect(0.0f, 0.0f, tekstura.width, tekstura.height), new Vector2(0.5f, 0.5f));
            icon.sprite = iconSprite;
        }

        // Sent only when an object named Komunikacija exists in the scene; otherwise no message
        // goes out.
        if (GameObject.Find("Komunikacija") != null)
        {
            GameObject.Find("Komunikacija").GetComponent<Komunikacija>().NativePrikazanUnity("nativeAd");
        }
    }

    void OnDisable()
    {
        UnifiedNativeAdController._instance.RequestNativeAd();
    }



    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            res2dCamera = RaycastFunct2DCamera(Input.mousePosition);
            ButtonAnimation2D(res2dCamera, 0);
        }
        else
            if (Input.GetMouseButtonUp(0))
        {
            string res = RaycastFunct2DCamera(Input.mousePosition);

            // Example: press and release both on closeNativeAdBubble close it, while a press on it
            // with the release elsewhere does nothing. Two misses compare equal as empty strings
            // and match no button name.
            if (res2dCamera == res)
            {
                ClickOn2DObject(res);
            }

            ButtonAnimation2D(res2dCamera, 1);
        }
    }

    private void ClickOn2DObject(string objName)
    {
     
            if (objName == "nativeAdDugme")
            {
                return;
            }

            if (objName == "adchoiceDugme")
            {                
                return;
            }

            if (objName == "closeNativeAdBubble")
            {                
                this.gameObject.SetActive(false);
                return;
            }

    }

    private void ButtonAnimation2D(string arg, int on)
    {
        if (on == 0)
        {
            pom = arg;
            if (GameObject.Find(pom) != null && GameObject.Find(pom).GetComponent<Animator>() != null)
                GameObject.Find(pom).GetComponent<Animator>().SetBool("dugmePritisnuto", true);
        }
        else
        {
            if (GameObject.Find(pom) != null && GameObject.Find(pom).GetComponent<Animator>() != null)
                GameObject.Find(pom).GetComponent<Animator>().SetBool("dugmePritisnuto", false);
        }
    }


    private string RaycastFunct2DCamera(Vector3 touch)
    {
        RaycastHit hit;
        var ray = hudCamera.ScreenPointToRay(touch + new Vector3(0, 0, 4.71f));

        // Casts up to 30 units from hudCamera; a miss returns an empty string.
        if (Physics.Raycast(ray, out hit, 30f))
        {
            return hit.transform.name;
        }
        return string.Empty;
    }
}
