/*
 * Builds the object trees for each screen the runner drives. Screen builders create their root
 * inactive, add components, point their fields at child objects and hand the root back, so nothing
 * activates while fields are half wired. Komunikacija, Level and the Wheel managers are
 * exceptions: they activate themselves. Obj, Add, Rect, Ui and Button are the builders every
 * screen method goes through, and Komunikacija and AdsReady set up the shared ad controllers and
 * feed AdLoader.Queue. Online and Deadline change what the game reads from outside: the host
 * behind UNITY_WWW_HOST and the stored seven-day deadline.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out each screen as its scene would: objects created inactive, components added and
/// wired, then handed back for the caller to activate. Screen and world x, y are one to one.
/// </summary>
public static class Scenes
{
    /// <summary>A new run: the engine cleared, the ad queue empty, the game's statics as at launch.</summary>
    public static void Reset()
    {
        // Engine state is cleared first, then the ad queue, then the public static fields of
        // Constants and LevelManager.GlobalScore.
        EngineHost.Reset();
        AdLoader.Queue.Clear();
        // Reflection sets every public static field of Constants to its type's default.
        // Activator.CreateInstance on a value type gives 0 for an int and false for a bool, and
        // reference-type fields such as strings become null. A new field on Constants is covered
        // without editing this loop.
        foreach (FieldInfo field in typeof(Constants).GetFields(BindingFlags.Public | BindingFlags.Static))
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        // Not a field of Constants, so it is reset separately.
        LevelManager.GlobalScore = 0;
    }

    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        // A root (no parent) starts inactive, so the caller can add and wire components before
        // anything activates. A child keeps its own active flag and follows the parent it is
        // given, so one added under an already active parent is live at once.
        GameObject g = new GameObject(name);
        if (parent == null) g.SetActive(false);
        else g.transform.SetParent(parent.transform);
        // Set after parenting and in world space, so x and y are the same screen coordinates
        // whatever the parent's position.
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    public static T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        // The object comes from Obj, so a call without a parent gives an inactive root, and the
        // component is added before anything activates it.
        return Obj(name, parent).AddComponent<T>();
    }

    public static RectTransform Rect(string name, GameObject parent, float width = 0, float height = 0)
    {
        // Width and height go to sizeDelta; Ui keeps the 0 by 0 default.
        RectTransform rect = Obj(name, parent).AddComponent<RectTransform>();
        rect.sizeDelta = new Vector2(width, height);
        return rect;
    }

    public static T Ui<T>(string name, GameObject parent) where T : Component, new()
    {
        // A 0 by 0 RectTransform object carrying T, used for UI parts such as Text, Image and
        // RawImage.
        return Rect(name, parent).gameObject.AddComponent<T>();
    }

    /// <summary>A tappable button: a box collider and the Animator that shows it pressed.</summary>
    public static GameObject Button(string name, GameObject parent, float x, float y)
    {
        // The collider is 100 by 100 around (x, y), so a press lands on it within 50 of the centre
        // on each axis. With EndScreen's 200 spacing, neighbouring buttons cover 150 to 250, 350
        // to 450 and so on, with no overlap.
        GameObject button = Obj(name, parent, x, y);
        button.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        // The runner reads the pressed flag from this Animator.
        button.AddComponent<Animator>();
        return button;
    }

    public static Camera Camera(GameObject parent)
    {
        Camera camera = Add<Camera>("Camera", parent);
        // At z = -10, in front of the z = 0 plane where Obj places everything.
        camera.transform.position = new Vector3(0, 0, -10);
        return camera;
    }

    public static UnifiedNativeAd Ad(bool withIcon, int imageWidth = 1200, int imageHeight = 628)
    {
        // The defaults give a 1200 by 628 image; the icon is 128 by 128, or null when withIcon is
        // false.
        return new UnifiedNativeAd("Puzzle Park", "Build your own park", "Install",
            withIcon ? new Texture2D(128, 128) : null, new List<Texture2D> { new Texture2D(imageWidth, imageHeight) });
    }

    /// <summary>The "Komunikacija" object with the two native ad controllers and CheckExternalApps, active.</summary>
    public static Komunikacija Komunikacija(GameObject nativeInterstitial = null)
    {
        // Built inactive, wired, and activated last, so activation happens only after
        // nativeInterstitial and kom are set.
        GameObject g = Obj("Komunikacija");
        Komunikacija kom = g.AddComponent<Komunikacija>();
        // Null when no panel is passed, as in the jobs that run without an interstitial.
        kom.nativeInterstitial = nativeInterstitial;
        g.AddComponent<UnifiedNativeAdController>().kom = kom;
        g.AddComponent<UnifiedBubbleNativeAdController>();
        g.AddComponent<CheckExternalApps>();
        g.SetActive(true);
        return kom;
    }

    /// <summary>Komunikacija with a native interstitial panel, an ad queued (or none), one frame to load it.</summary>
    public static native_ad_calculations AdsReady(UnifiedNativeAd ad, bool dialog = false)
    {
        // The panel is built first so that Komunikacija can be handed its object; its canvas is
        // 1080 by 1920.
        native_ad_calculations panel = NativePanel(dialog, 1080, 1920);
        Komunikacija(panel.gameObject);
        // A null ad leaves the queue untouched, so Komunikacija starts with no ad. Either way, two
        // frames run before returning.
        if (ad != null) AdLoader.Queue.Enqueue(ad);
        EngineHost.Frame();
        EngineHost.Frame();
        return panel;
    }

    /// <summary>The native interstitial panel, left inactive: Komunikacija opens it.</summary>
    public static native_ad_calculations NativePanel(bool dialog, float canvasWidth, float canvasHeight)
    {
        // Left as an inactive root; the caller does not activate it.
        GameObject g = Obj("NativeInterstitial");
        native_ad_calculations panel = g.AddComponent<native_ad_calculations>();
        panel.nativeDialog = dialog;
        // The canvas and the content wrapper share the canvas size, and of the rest only the
        // headline gets a size, 600 by 80. Any other size the runner prints therefore comes from
        // the panel's own layout.
        panel.canvasRect = Rect("Canvas", g, canvasWidth, canvasHeight);
        panel.native_ad_largeImage_source = Ui<RawImage>("LargeImageSource", g);
        panel.native_ad_largeImage = Ui<RawImage>("LargeImage", g);
        panel.native_ad_logoImage = Ui<Image>("Logo", g);
        panel.native_ad_contentWrapper = Rect("Content", g, canvasWidth, canvasHeight);
        panel.native_ad_headline = Ui<Text>("Headline", g);
        panel.native_ad_headline.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 80);
        panel.native_ad_description = Ui<Text>("Description", g);
        panel.native_ad_callToAction = Ui<Text>("CallToAction", g);
        // Three plain objects serve as the install, icon and AdChoices click targets.
        panel.actionButton = Obj("ActionButton", g);
        panel.iconButton = Obj("IconButton", g);
        panel.labelButton = Obj("AdChoices", g);
        return panel;
    }

    public static AboutDeveloperScaleFix About()
    {
        GameObject g = Obj("AboutDeveloper");
        AboutDeveloperScaleFix about = g.AddComponent<AboutDeveloperScaleFix>();
        about.buttonGroup = new[] { Add<GridLayoutGroup>("Grid", g), Add<GridLayoutGroup>("BottomGrid", g) };
        about.buttonHolder = Obj("Buttons", g);
        Button("Rate", about.buttonHolder, 0, 0);
        // Nested sits one level deeper than Rate, under Row, so the holder has a button that is
        // not a direct child.
        Button("Nested", Obj("Row", about.buttonHolder), 0, 200);
        about.bottomButtonHolder = Obj("BottomButtons", g);
        Button("More", about.bottomButtonHolder, 0, -200);
        // The bottom holder is switched off after its button is added, so the screen starts with
        // one inactive branch.
        about.bottomButtonHolder.SetActive(false);
        return about;
    }

    /// <summary>The mini-game's level manager, active; the run sets its scores as the mini-game would.</summary>
    public static LevelManager Level(int score, int coinsWon)
    {
        // Activated before the scores are set, so its own startup runs first, and then
        // CoinsWonREAL and the static GlobalScore receive the round's values.
        GameObject g = Obj("LevelManager");
        LevelManager level = g.AddComponent<LevelManager>();
        g.SetActive(true);
        level.CoinsWonREAL = coinsWon;
        LevelManager.GlobalScore = score;
        return level;
    }

    /// <summary>
    /// The order gives each end button its x: index times 200 on y 0, so LeaderboardDugme is at 0
    /// and DoubleCoinsDugme at 800.
    /// </summary>
    public static readonly string[] EndButtons = { "LeaderboardDugme", "RestartDugme", "QuitDugme", "ReturnToMenuButton", "DoubleCoinsDugme" };
    /// <summary>
    /// Cross-promotion buttons at x = index times 200 on y 400, each under its own Game object.
    /// </summary>
    public static readonly string[] PromoButtons = { "emmaDugme", "mashaDugme", "oscarDugme", "ladyDogDugme" };

    public static KrajIgriceConnect EndScreen()
    {
        GameObject g = Obj("KrajIgrice");
        KrajIgriceConnect end = g.AddComponent<KrajIgriceConnect>();
        end.smashCamera = Camera(g);
        end.KlikZvuk = Add<AudioSource>("Klik", g);
        end.pozadinskiZvuk = Add<AudioSource>("Muzika", g);
        // The music starts while the screen is still inactive, so the end-screen job's isPlaying
        // check shows whether opening the screen stops it.
        end.pozadinskiZvuk.Play();
        end.loader = Obj("Loader", g);
        // The loader starts hidden; the button job reads it after taps and hides it again.
        end.loader.SetActive(false);
        end.brojKoina = Add<Text>("Koini", g);
        end.score = Add<Text>("Score", g);
        end.highScore = Add<Text>("HighScore", g);
        // A 900 by 1200 panel at y 150, and below it a 1000 by 900 dark background, also at y 150.
        end.panelTransform = Rect("Panel", g, 900, 1200);
        end.panelTransform.anchoredPosition = new Vector2(0, 150);
        end.darkBackground = Rect("DarkBackground", g, 1000, 900);
        end.darkBackground.anchoredPosition = new Vector2(0, 150);
        end.nativeAdCeo = Obj("NativeAd", g);
        end.titleTXT = Add<Text>("Title", end.nativeAdCeo);
        end.callToActionTXT = Add<Text>("CallToAction", end.nativeAdCeo);
        end.descriptionTXT = Add<Text>("Description", end.nativeAdCeo);
        end.ikonica = Add<Image>("Icon", end.nativeAdCeo);
        end.actionButton = Obj("Install", end.nativeAdCeo);
        end.adChoiceButton = Obj("AdChoice", end.nativeAdCeo);
        for (int i = 0; i < EndButtons.Length; i++) Button(EndButtons[i], g, 200 * i, 0);
        // One Game object per promo button under CrossPromo, in PromoButtons order, so games[i]
        // holds PromoButtons[i].
        end.crossPromoCeo = Obj("CrossPromo", g);
        end.games = new GameObject[PromoButtons.Length];
        for (int i = 0; i < PromoButtons.Length; i++)
        {
            end.games[i] = Obj("Game" + i, end.crossPromoCeo);
            Button(PromoButtons[i], end.games[i], 200 * i, 400);
        }
        return end;
    }

    /// <summary>The end screen after a round with that score and those coins: opened, one frame run.</summary>
    public static KrajIgriceConnect OpenEndScreen(int score, int coinsWon)
    {
        // Level first, so the level manager and the round's scores exist before the end screen is
        // activated; then one frame runs.
        Level(score, coinsWon);
        KrajIgriceConnect end = EndScreen();
        end.gameObject.SetActive(true);
        EngineHost.Frame();
        return end;
    }

    public static SetBubbleForNativeAd Bubble()
    {
        GameObject g = Obj("NativeAdBubble");
        SetBubbleForNativeAd bubble = g.AddComponent<SetBubbleForNativeAd>();
        bubble.hudCamera = Camera(g);
        bubble.titleTXT = Add<Text>("Title", g);
        bubble.callToActionTXT = Add<Text>("CallToAction", g);
        bubble.icon = Add<Image>("Icon", g);
        // Install and AdChoices are tappable Buttons at x 0 and 200; the icon button is a plain
        // object with no collider.
        bubble.installButton = Button("nativeAdDugme", g, 0, 0);
        bubble.iconButton = Obj("IconButton", g);
        bubble.labelButton = Button("adchoiceDugme", g, 200, 0);
        // The close button at x 400 is not stored on the component; the bubble job finds it by
        // name.
        Button("closeNativeAdBubble", g, 400, 0);
        return bubble;
    }

    public static SetButtonForVideo VideoButton()
    {
        GameObject g = Obj("VideoButtonHolder");
        SetButtonForVideo video = g.AddComponent<SetButtonForVideo>();
        video.videoButton = Obj("VideoButton", g);
        // The Animator sits on the button itself, where TriggerCount reads the spins.
        video.videoBtnAnim = video.videoButton.AddComponent<Animator>();
        return video;
    }

    public static SetFieldsDailyBonus DailyTile()
    {
        GameObject g = Obj("DailyTile");
        SetFieldsDailyBonus tile = g.AddComponent<SetFieldsDailyBonus>();
        // Four state objects each for diamonds and coins, named DiamondStateN and CoinStateN with
        // N from 0 to 3.
        tile.fieldStateD = new GameObject[4];
        tile.fieldStateC = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            tile.fieldStateD[i] = Obj("DiamondState" + i, g);
            tile.fieldStateC[i] = Obj("CoinState" + i, g);
        }
        tile.valueText = Add<Text>("Value", g);
        tile.rewardAnimation = Obj("RewardAnimation", g);
        tile.checkMark = Obj("CheckMark", g);
        tile.checkMark2 = Obj("CheckMark2", g);
        // Coin reward text first, diamond second.
        tile.allRewardFiledTexts = new[] { Add<Text>("RewardCoin", g), Add<Text>("RewardDiamond", g) };
        tile.dayText = Add<Text>("Day", g);
        tile.missedText = Add<Text>("Missed", g);
        return tile;
    }

    public static SetUpFoodButton FoodButton(bool withLockedPrice)
    {
        GameObject g = Obj("FoodButton");
        SetUpFoodButton food = g.AddComponent<SetUpFoodButton>();
        // Three buttons, in the order BuyButton, VideoButton, LockedButton.
        food.foodButtons = new[] { Obj("BuyButton", g), Obj("VideoButton", g), Obj("LockedButton", g) };
        food.prices = Add<Text>("Price", g);
        // Without withLockedPrice, lockedFoodPrices stays null.
        if (withLockedPrice) food.lockedFoodPrices = Add<Text>("LockedPrice", g);
        return food;
    }

    public static SetUpHeaderButton HeaderButton()
    {
        GameObject g = Obj("HeaderButton");
        SetUpHeaderButton header = g.AddComponent<SetUpHeaderButton>();
        header.active = Obj("Highlight", g);
        return header;
    }

    public static SpecialButtonsController SevenDays(bool roomOpen)
    {
        GameObject g = Obj("SpecialButtons");
        SpecialButtonsController buttons = g.AddComponent<SpecialButtonsController>();
        buttons.dressLogic = Add<DressUpCharacter>("DressUpCharacter", g);
        buttons.dressLogic.newElementsBadge = Obj("NewElementsBadge", g);
        // The badge starts hidden, so any later showing of it comes from the code being run.
        buttons.dressLogic.newElementsBadge.SetActive(false);
        DressUpRoom room = Add<DressUpRoom>("DressUpRoom", g);
        // Two lock objects inside the room; whether the room starts active depends on roomOpen.
        room.lockedItems = new[] { Obj("Lock0", room.gameObject), Obj("Lock1", room.gameObject) };
        buttons.dressUpRoom = room.gameObject;
        room.gameObject.SetActive(roomOpen);
        buttons.sevenDaysButton = Obj("SevenDaysButton", g);
        // The timer text sits two levels under SevenDaysButton, inside WithTimer; WithoutTimer is
        // its sibling.
        buttons.buttonWithTimer = Obj("WithTimer", buttons.sevenDaysButton);
        buttons.timerTXT = Add<Text>("Timer", buttons.buttonWithTimer);
        buttons.buttonWithoutTimer = Obj("WithoutTimer", buttons.sevenDaysButton);
        buttons.codeSystemButton = Obj("CodeButton", g);
        return buttons;
    }

    /// <summary>Stores the seven-day reward's deadline that many seconds from now.</summary>
    public static void Deadline(double seconds)
    {
        // UTC now plus the offset, stored as the ToBinary long in text form. A negative value such
        // as -5 puts the deadline in the past.
        PlayerPrefs.SetString("Vreme7DanaUnapred", DateTime.UtcNow.AddSeconds(seconds).ToBinary().ToString());
    }

    public static SpecialOfferController SpecialOffer()
    {
        GameObject g = Obj("SpecialOffer");
        SpecialOfferController offer = g.AddComponent<SpecialOfferController>();
        offer.dialogController = Add<DialogController>("Dialogs", g);
        // 14 dialogs, indices 0 to 13, each a child of the DialogController object.
        offer.dialogController.dialogs = new GameObject[14];
        for (int i = 0; i < 14; i++) offer.dialogController.dialogs[i] = Obj("Dialog" + i, offer.dialogController.gameObject);
        offer.buttonSpecialOffer = Obj("SpecialOfferButton", g);
        return offer;
    }

    /// <summary>The wheel's screen with the sound, music, flow and camera managers it reaches.</summary>
    public static SpinTheWheelController Wheel()
    {
        GameObject managers = Obj("Managers");
        SoundController sound = Add<SoundController>("Sound", managers);
        sound.sounds = Sources("Sound", sound.gameObject, 11);
        sound.interfaceSounds = Sources("InterfaceSound", sound.gameObject, 13);
        MusicController music = Add<MusicController>("Music", managers);
        music.happyTheme = Add<AudioSource>("HappyTheme", music.gameObject);
        // The managers are activated before the wheel screen exists, so the flow, camera and
        // currency components added under them afterwards are live as soon as they are added.
        managers.SetActive(true);

        GameObject g = Obj("WheelOfFortuneScreen");
        SpinTheWheelController spin = g.AddComponent<SpinTheWheelController>();
        spin.screenFlowController = Add<ScreenFlowController>("ScreenFlow", managers);
        // MainScene and MainCamera have no parent, so Obj leaves them inactive; WheelCamera sits
        // under the active managers.
        spin.screenFlowController.mainScene = Obj("MainScene");
        // The wheel screen is the only entry in otherScreens.
        spin.screenFlowController.otherScreens = new[] { g };
        spin.mainSceneManager = Add<MainSceneManager>("MainSceneManager", managers);
        spin.mainSceneManager.mainCamera = Obj("MainCamera");
        spin.mainSceneManager.wheelOfFortuneCamera = Obj("WheelCamera", managers);
        spin.energyController = Add<EnergyController>("Energy", managers);
        spin.coinsController = Add<CoinsController>("Coins", managers);
        spin.wheel = Add<WheelOfFortune>("Wheel", g);
        spin.wheel.spinTheWheelController = spin;
        spin.wheel.gameObject.AddComponent<Animator>();
        // Eight fields under the wheel, each with a coin part, a diamond part and their texts. The
        // runner maps angles to fields with 45-degree slices and % 8, which matches this count.
        spin.fields = new Transform[8];
        for (int i = 0; i < 8; i++)
        {
            FieldSettingsOnWheel field = Add<FieldSettingsOnWheel>("Field" + i, spin.wheel.gameObject);
            field.coinField = Obj("Coin", field.gameObject);
            field.coinText = Add<Text>("CoinText", field.coinField);
            field.diamondField = Obj("Diamond", field.gameObject);
            field.diamondText = Add<Text>("DiamondText", field.diamondField);
            spin.fields[i] = field.transform;
        }
        spin.watchButton = Obj("WatchVideo", g);
        spin.closeVideoButton = Obj("CloseVideo", g);
        spin.stopSpinButton = Obj("StopSpin", g);
        spin.rewardAnimator = Add<Animator>("Reward", g);
        spin.handForStop = Obj("Hand", g);
        spin.icoCoin = Obj("IcoCoin", g);
        spin.icoDiamond = Obj("IcoDiamond", g);
        spin.rewardText = new[] { Add<Text>("CoinReward", g), Add<Text>("DiamondReward", g) };
        // Holds the same two objects as rewardText, coins first.
        spin.rewardTxtObjects = new[] { spin.rewardText[0].gameObject, spin.rewardText[1].gameObject };
        return spin;
    }

    static AudioSource[] Sources(string name, GameObject parent, int count)
    {
        AudioSource[] sources = new AudioSource[count];
        // Named with the index appended, for example Sound0 to Sound10 for a count of 11.
        for (int i = 0; i < count; i++) sources[i] = Add<AudioSource>(name + i, parent);
        return sources;
    }

    public static proveraKolizijePena Foam()
    {
        GameObject g = Obj("Pena");
        proveraKolizijePena foam = g.AddComponent<proveraKolizijePena>();
        // The Animation sits on the foam object itself, where the foam job checks PenaReverse.
        g.AddComponent<Animation>();
        return foam;
    }

    /// <summary>
    /// Points WWW at this machine: a local listener that answers 200 (online) or a closed local
    /// port (offline).
    /// </summary>
    public static void Online(bool online)
    {
        // The listener is made once per process and kept in a static that Reset does not touch, so
        // later online calls reuse listenerUrl.
        if (online && listener == null)
        {
            int port = FreePort();
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            listenerUrl = "http://127.0.0.1:" + port;
            listener.BeginGetContext(Answer, null);
        }
        // Offline points at a port FreePort has just released, so nothing is listening there.
        Environment.SetEnvironmentVariable("UNITY_WWW_HOST", online ? listenerUrl : "http://127.0.0.1:" + FreePort());
    }

    static HttpListener listener;
    static string listenerUrl;

    static void Answer(IAsyncResult result)
    {
        // Re-arming before answering keeps the listener ready for the next request while this one
        // is closed. Every request gets status 200 and an empty body.
        HttpListenerContext context = listener.EndGetContext(result);
        listener.BeginGetContext(Answer, null);
        context.Response.StatusCode = 200;
        context.Response.Close();
    }

    static int FreePort()
    {
        // Port 0 lets the system choose any free loopback port. The probe is stopped at once so
        // that the caller can bind the port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
