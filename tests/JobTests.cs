/*
 * Runs each screen script of the game the way the engine would run it, one test per job: sizing
 * the about screen, the end screen after a mini game, the ad bubble, the video button, the daily
 * tile, shop and header buttons, the seven-day and special-offer buttons, the wheel of fortune,
 * the native-ad loaders and panel, and the foam effect. Every test builds its scene through
 * Scenes, drives time and input through EngineHost, and then checks the objects, PlayerPrefs and
 * Constants the scripts wrote. AdLoader.Queue holds the ads the next load requests receive, so a
 * queue that empties after an action shows that the action asked for a new ad.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static: one test at a time, each on a cleared engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base for every test class here: xUnit builds a new instance for each test, so this constructor
/// clears the scene, prefs and static flags before every test.
/// </summary>
public abstract class EngineTest
{
    protected EngineTest() { Scenes.Reset(); }
}

/// <summary>One test a job, started as the engine starts it.</summary>
public class JobTests : EngineTest
{
    /// <summary>
    /// With a 720x1280 screen the aspect is 0.5625, so each grid cell must be 665*0.5625-30.9 =
    /// 343.1625 wide and each of the three button colliders 666.6667*0.5625-56.67 ≈ 318.33 wide and
    /// 170 high, all after a single frame.
    /// </summary>
    [Fact]
    public void AboutScreenSizesCellsAndEveryColliderOnItsFirstFrame()
    {
        Screen.width = 720;
        Screen.height = 1280;
        AboutDeveloperScaleFix about = Scenes.About();
        about.gameObject.SetActive(true);
        EngineHost.Frame();
        float aspect = 720f / 1280f;
        Assert.All(about.buttonGroup, g => Assert.Equal(665 * aspect - 30.9f, g.cellSize.x, 3));
        BoxCollider[] colliders = about.buttonHolder.GetComponentsInChildren<BoxCollider>().Concat(about.bottomButtonHolder.GetComponentsInChildren<BoxCollider>()).ToArray();
        Assert.Equal(3, colliders.Length);
        Assert.All(colliders, c => { Assert.Equal(666.6667f * aspect - 56.666668f, c.size.x, 3); Assert.Equal(170, c.size.y); });
    }

    /// <summary>
    /// With a loaded ad, a stored best of 100 and one round already counted, finishing with 120
    /// points and 35 coins must show the native ad instead of the cross-promo, raise the stored
    /// best to 120, mark a mini game as played and open the interstitial panel.
    /// </summary>
    [Fact]
    public void EndScreenShowsTheLoadedNativeAdTheScoresAndOpensTheInterstitialOnTheSecondRound()
    {
        UnifiedNativeAd ad = Scenes.Ad(true);
        native_ad_calculations panel = Scenes.AdsReady(ad);
        PlayerPrefs.SetInt("ConnectHighScore", 100);
        Constants.brojacPartijaMiniGames = 1;
        KrajIgriceConnect end = Scenes.OpenEndScreen(120, 35);

        Assert.True(end.nativeAdCeo.activeSelf);
        Assert.False(end.crossPromoCeo.activeSelf);
        Assert.Equal(new[] { "Puzzle Park", "Install", "Build your own park" }, new[] { end.titleTXT.text, end.callToActionTXT.text, end.descriptionTXT.text });
        Assert.Same(ad.GetIconTexture(), end.ikonica.sprite.texture);
        Assert.Equal("+ 35", end.brojKoina.text);
        Assert.Equal("120", end.score.text);
        Assert.Equal("120", end.highScore.text);
        Assert.Equal(120, PlayerPrefs.GetInt("ConnectHighScore"));
        Assert.True(Constants.odigraoMiniIgricu);
        Assert.True(panel.gameObject.activeSelf);
    }

    /// <summary>
    /// Walks the end screen's buttons in order; earlier taps leave state (the loader) that later
    /// asserts depend on, so the loader is switched off again before the next step.
    /// </summary>
    [Fact]
    public void EndScreenButtonsActOnTap()
    {
        Scenes.Komunikacija();
        KrajIgriceConnect end = Scenes.OpenEndScreen(50, 5);
        Animator leaderboard = GameObject.Find("LeaderboardDugme").GetComponent<Animator>();
        // A press sets the animator's pressed flag and the release over the same spot clears it
        // and plays the click sound; the leaderboard button sits at the origin in this scene.
        EngineHost.Press(new Vector2(0, 0));
        Assert.True(leaderboard.GetBool("dugmePritisnuto"));
        EngineHost.Release(new Vector2(0, 0));
        Assert.False(leaderboard.GetBool("dugmePritisnuto"));
        Assert.True(end.KlikZvuk.isPlaying);

        // Restart loads a level once and zeroes the global score.
        EngineHost.Tap(GameObject.Find("RestartDugme"));
        Assert.Equal(1, EngineHost.LevelLoads);
        Assert.Equal(0, LevelManager.GlobalScore);

        // Quit loads no level; it only shows the loader, so the load count stays at one.
        EngineHost.Tap(GameObject.Find("QuitDugme"));
        Assert.Equal(1, EngineHost.LevelLoads);
        Assert.True(end.loader.activeSelf);
        end.loader.SetActive(false);

        Assert.Null(GameObject.Find("mashaDugme"));
        EngineHost.Tap(GameObject.Find("emmaDugme"));
        Assert.Equal("https://play.google.com/store/apps/details?id=com.mycatemma.virtualpet", EngineHost.LastOpenedUrl);

        // Counts four currency and ad-block keys before and after, so the double-coins tap must
        // create none of them.
        int prefs = PlayerPrefsCount();
        EngineHost.Tap(GameObject.Find("DoubleCoinsDugme"));
        Assert.Equal(prefs, PlayerPrefsCount());

        EngineHost.Tap(GameObject.Find("ReturnToMenuButton"));
        Assert.True(end.loader.activeSelf);

        // Disabling the end screen must zero the score and ask for a new ad, which takes the
        // queued one.
        LevelManager.GlobalScore = 40;
        AdLoader.Queue.Enqueue(Scenes.Ad(true));
        end.gameObject.SetActive(false);
        Assert.Equal(0, LevelManager.GlobalScore);
        Assert.Empty(AdLoader.Queue);
    }

    /// <summary>
    /// Counts how many of the four keys exist in PlayerPrefs.
    /// </summary>
    static int PlayerPrefsCount()
    {
        return new[] { "DoubleCoins", "Novcici", "Dijamanti", "BlokirajReklame" }.Count(PlayerPrefs.HasKey);
    }

    /// <summary>
    /// An ad built without an icon makes the bubble fall back to the first large image; the bubble
    /// also hands its label button to the ad as the AdChoices object.
    /// </summary>
    [Fact]
    public void BubbleShowsTheAdAndItsCloseButtonHidesItAndAsksForANewAd()
    {
        UnifiedNativeAd ad = Scenes.Ad(false);
        Scenes.AdsReady(ad);
        SetBubbleForNativeAd bubble = Scenes.Bubble();
        bubble.gameObject.SetActive(true);
        EngineHost.Frame();
        Assert.Equal("Puzzle Park", bubble.titleTXT.text);
        Assert.Equal("Install", bubble.callToActionTXT.text);
        Assert.Same(ad.GetImageTextures()[0], bubble.icon.sprite.texture);
        Assert.Same(bubble.labelButton, ad.AdChoicesObject);

        // Closing the bubble hides it and requests another ad, which consumes this queued one.
        AdLoader.Queue.Enqueue(Scenes.Ad(true));
        EngineHost.Tap(GameObject.Find("closeNativeAdBubble"));
        Assert.False(bubble.gameObject.activeSelf);
        Assert.Empty(AdLoader.Queue);
    }

    /// <summary>
    /// Checks a timeline: the flag is re-read within a second, the first spin fires after more than
    /// 6 and at most 7 seconds of the flag being on, a second spin comes within the next 180 s, and
    /// after a disable and enable no more spins come in 200 s.
    /// </summary>
    [Fact]
    public void VideoButtonFollowsTheFlagAndSpinsOnceAVideoIsThere()
    {
        Scenes.Komunikacija();
        SetButtonForVideo video = Scenes.VideoButton();
        video.gameObject.SetActive(true);
        Constants.imaVideoReklame = true;
        video.CheckForVideoAds();
        Assert.True(video.videoButton.activeSelf);
        Constants.imaVideoReklame = false;
        EngineHost.Run(1);
        Assert.False(video.videoButton.activeSelf);
        Constants.imaVideoReklame = true;
        EngineHost.Run(3);
        Assert.True(video.videoButton.activeSelf);
        EngineHost.Run(3);
        Assert.Equal(0, video.videoBtnAnim.TriggerCount("spingTheButton"));
        EngineHost.Run(1);
        Assert.Equal(1, video.videoBtnAnim.TriggerCount("spingTheButton"));
        EngineHost.Run(180);
        Assert.Equal(2, video.videoBtnAnim.TriggerCount("spingTheButton"));

        video.gameObject.SetActive(false);
        video.gameObject.SetActive(true);
        EngineHost.Run(200);
        Assert.Equal(2, video.videoBtnAnim.TriggerCount("spingTheButton"));
    }

    /// <summary>
    /// For both reward kinds and all four field states, exactly one state element must show, taken
    /// from fieldStateC for coins or fieldStateD otherwise at the state's index; state 2 swaps the
    /// day text for the missed text and only state 0 counts as the active field.
    /// </summary>
    [Fact]
    public void DailyTileShowsOneElementForEachState()
    {
        SetFieldsDailyBonus tile = Scenes.DailyTile();
        tile.gameObject.SetActive(true);
        foreach (bool coins in new[] { true, false })
        {
            Constants.dobijaNovciceDnevneNagrade = coins;
            for (int state = 0; state < 4; state++)
            {
                // The state enum is cast from 0 to 3, so this loop relies on its four values being
                // numbered in that order.
                tile.SetActiveState((DailyRewardController.DailyBonusFieldState)state);
                GameObject[] shown = tile.fieldStateC.Concat(tile.fieldStateD).Where(g => g.activeSelf).ToArray();
                Assert.Equal(new[] { (coins ? tile.fieldStateC : tile.fieldStateD)[state] }, shown);
                Assert.Equal(state == 2, tile.missedText.gameObject.activeSelf);
                Assert.Equal(state != 2, tile.dayText.gameObject.activeSelf);
                Assert.Equal(state == 0, tile.IsActiveField());
            }
        }
        // The reward value is written with a leading plus into every reward text.
        tile.SetRewardValue(25);
        Assert.All(tile.allRewardFiledTexts, t => Assert.Equal("+25", t.text));
        tile.ActivateCheckMark();
        Assert.True(tile.checkMark.activeSelf && tile.checkMark2.activeSelf);
        tile.ActivateRewardAnimation();
        Assert.True(tile.rewardAnimation.activeSelf);
        tile.DeactivateRewardAnimation();
        Assert.False(tile.rewardAnimation.activeSelf);
    }

    /// <summary>
    /// Types 0 and 1 share the first button, type 2 shows the second and type 3 the third; an
    /// unknown type such as 9 shows none.
    /// </summary>
    [Fact]
    public void FoodButtonShowsTheButtonOfItsTypeAndItsPrices()
    {
        SetUpFoodButton food = Scenes.FoodButton(true);
        food.gameObject.SetActive(true);
        int[] expected = { 0, 0, 1, 2 };
        for (int type = 0; type < 4; type++)
        {
            food.TurnOnButton((FoodShop.BuyingFoodType)type);
            Assert.Equal(new[] { food.foodButtons[expected[type]] }, food.foodButtons.Where(b => b.activeSelf));
        }
        food.TurnOnButton((FoodShop.BuyingFoodType)9);
        Assert.DoesNotContain(food.foodButtons, b => b.activeSelf);
        food.SetPrices(40);
        Assert.Equal("40", food.lockedFoodPrices.text);
        food.ResetAllPrices();
        Assert.Equal("0", food.prices.text);
        Assert.Equal("0", food.lockedFoodPrices.text);

        // A button built without the locked-price text must still accept prices and reset without
        // error.
        SetUpFoodButton withoutLocked = Scenes.FoodButton(false);
        withoutLocked.SetPrices(15);
        withoutLocked.ResetAllPrices();
        Assert.Equal("0", withoutLocked.prices.text);
    }

    /// <summary>
    /// The highlight object follows the flag passed to SetActiveButton.
    /// </summary>
    [Fact]
    public void HeaderButtonHighlightFollows()
    {
        SetUpHeaderButton header = Scenes.HeaderButton();
        header.gameObject.SetActive(true);
        header.SetActiveButton(false);
        Assert.False(header.active.activeSelf);
        header.SetActiveButton(true);
        Assert.True(header.active.activeSelf);
    }

    /// <summary>
    /// Online, the seven-day button stays hidden at 1.5 s, appears by 4 s with its countdown
    /// starting at six days and 23 hours, and collecting hides it and flags new dress-up items.
    /// </summary>
    [Fact]
    public void SevenDayButtonCountsDownOnlineAndCollectingUnlocksTheItems()
    {
        Scenes.Online(true);
        Scenes.Komunikacija();
        SpecialButtonsController buttons = Scenes.SevenDays(false);
        buttons.gameObject.SetActive(true);
        EngineHost.Run(1.5f);
        Assert.False(buttons.sevenDaysButton.activeSelf);
        EngineHost.Run(2.5f);
        Assert.True(buttons.sevenDaysButton.activeSelf);
        Assert.True(buttons.buttonWithTimer.activeSelf);
        Assert.StartsWith("6d:23h", buttons.timerTXT.text);
        Assert.False(buttons.buttonWithoutTimer.activeSelf);

        buttons.CollectedRewardAfterSevenDays();
        Assert.False(buttons.sevenDaysButton.activeSelf);
        Assert.True(buttons.dressLogic.newElementsBadge.activeSelf);

        // A second controller must not replace the static instance; the new copy compares equal to
        // null afterwards, as a destroyed engine object does.
        SpecialButtonsController second = Scenes.SevenDays(false);
        second.gameObject.SetActive(true);
        Assert.Same(buttons, SpecialButtonsController._instance);
        Assert.True(second == null);
    }

    /// <summary>
    /// A returning player (second session) gets the offer only on Friday, Saturday or Sunday, so
    /// the expectation is worked out from today's date; buying hides the button.
    /// </summary>
    [Fact]
    public void SpecialOfferIsShownOnlyOnWeekendsToReturningPlayers()
    {
        Scenes.Komunikacija();
        PlayerPrefs.SetInt("Sesija", 2);
        SpecialOfferController offer = Scenes.SpecialOffer();
        offer.gameObject.SetActive(true);
        DayOfWeek today = DateTime.Now.DayOfWeek;
        bool weekend = today == DayOfWeek.Friday || today == DayOfWeek.Saturday || today == DayOfWeek.Sunday;
        Assert.Equal(weekend, Constants.prikaziSpecial);
        Assert.Equal(weekend, offer.buttonSpecialOffer.activeSelf);
        // Dialog 13 is the special-offer dialog that opens together with the button.
        Assert.Equal(weekend, offer.dialogController.dialogs[13].activeSelf);
        offer.BoughtSpecialOfferTurnOffButton();
        Assert.False(offer.buttonSpecialOffer.activeSelf);
    }

    /// <summary>
    /// Spins for 1.3 s, stops the wheel and, once it settles within 4 s, reads the angle back to
    /// find the winning field with (ceil(angle/45)+7)%8; for example 135° gives (3+7)%8 = 2.
    /// </summary>
    [Fact]
    public void WheelPaysTheFieldItStopsOn()
    {
        Scenes.Komunikacija();
        SpinTheWheelController spin = Scenes.Wheel();
        spin.gameObject.SetActive(true);
        EngineHost.Run(1.3f);
        spin.wheel.StopTheWheel();
        Assert.False(spin.stopSpinButton.activeSelf);
        EngineHost.Run(4);
        Assert.True(spin.rewardAnimator.GetBool("rewardState"));
        float angle = spin.wheel.transform.localEulerAngles.z;
        FieldSettingsOnWheel won = spin.fields[(Mathf.CeilToInt(angle / 45f) + 7) % 8].GetComponent<FieldSettingsOnWheel>();
        Text shown = won.receivingCoins ? spin.rewardText[0] : spin.rewardText[1];
        Assert.Equal("+" + won.rewardForField, shown.text);
        Assert.True((won.receivingCoins ? spin.icoCoin : spin.icoDiamond).activeSelf);

        // With a video available, collecting credits the prize to coins or diamonds (starting from
        // zero after the reset) and offers the watch button for another spin.
        Constants.imaVideoReklame = true;
        spin.CollectReward();
        Assert.Equal(won.rewardForField, PlayerPrefs.GetInt(won.receivingCoins ? "Novcici" : "Dijamanti"));
        Assert.True(spin.watchButton.activeSelf);

        // Resetting puts the wheel back to 0° and starts it turning again within a quarter second.
        spin.ResetStateWhenWatchingVideoAgain();
        Assert.Equal(0, spin.wheel.transform.localEulerAngles.z);
        EngineHost.Run(0.25f);
        Assert.NotEqual(0, spin.wheel.transform.localEulerAngles.z);
        Assert.True(spin.stopSpinButton.activeSelf);

        spin.QuitScreen();
        Assert.True(spin.screenFlowController.mainScene.activeSelf);
        Assert.False(spin.gameObject.activeSelf);
        Assert.True(spin.mainSceneManager.mainCamera.activeSelf);
        Assert.False(spin.mainSceneManager.wheelOfFortuneCamera.activeSelf);
    }

    /// <summary>
    /// Loading an interstitial ad copies its title, call to action and description into Constants
    /// and exposes its icon and first image; registering three objects makes them the ad's
    /// call-to-action, icon and AdChoices views in that order.
    /// </summary>
    [Fact]
    public void InterstitialAdLoadsIntoConstantsThroughKomunikacija()
    {
        UnifiedNativeAd ad = Scenes.Ad(true);
        Scenes.AdsReady(ad);
        Assert.Equal("Puzzle Park", Constants.adtitleInterstitial);
        Assert.Equal("Install", Constants.adCalltoActionInterstitial);
        Assert.Equal("Build your own park", Constants.adDescriptionInterstitial);
        Assert.True(UnifiedNativeAdController._instance.CheckUniNativeAd());
        Assert.Same(ad.GetIconTexture(), UnifiedNativeAdController._instance.ReturnIconTexture());
        Assert.Same(ad.GetImageTextures()[0], UnifiedNativeAdController._instance.RetunTextures2D());
        GameObject a = new GameObject("a"), b = new GameObject("b"), c = new GameObject("c");
        UnifiedNativeAdController._instance.RegisterNativeAdForClick(a, b, c);
        Assert.Equal(new[] { a, b, c }, new[] { ad.CallToActionObject, ad.IconObject, ad.AdChoicesObject });
    }

    /// <summary>
    /// The bubble ad's text goes to the plain ad fields of Constants while the queued ad fills the
    /// interstitial fields, so the two loaders never overwrite each other. The constructor takes
    /// title, description, call to action, icon and images in that order.
    /// </summary>
    [Fact]
    public void BubbleAdLoadsIntoItsOwnConstants()
    {
        AdLoader.Queue.Enqueue(Scenes.Ad(true));
        UnifiedNativeAd bubbleAd = new UnifiedNativeAd("Bubble Bay", "Pop them all", "Play", new Texture2D(64, 64), new System.Collections.Generic.List<Texture2D>());
        Scenes.AdsReady(bubbleAd);
        Assert.Equal("Bubble Bay", Constants.adtitle);
        Assert.Equal("Play", Constants.adCalltoAction);
        Assert.Equal("Pop them all", Constants.adDescription);
        Assert.Equal("Puzzle Park", Constants.adtitleInterstitial);
        Assert.True(UnifiedBubbleNativeAdController._instance.CheckUniNativeBubbleAd());
        Assert.Same(bubbleAd.GetIconTexture(), UnifiedBubbleNativeAdController._instance.ReturnIconTexture());
    }

    /// <summary>
    /// Showing the interstitial mutes audio and sets Constants.Chartboost at once, but time stops
    /// only after a short delay; Escape then closes the panel within 0.25 s, restores time and
    /// volume, clears the flag and asks for a new ad.
    /// </summary>
    [Fact]
    public void NativeInterstitialPanelOpensPausesAndEscapeClosesIt()
    {
        native_ad_calculations panel = Scenes.AdsReady(Scenes.Ad(true), true);
        GameObject.Find("Komunikacija").GetComponent<Komunikacija>().PrikaziInterstitalReklamu("level");
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal("Puzzle Park", panel.native_ad_headline.text);
        Assert.Equal("Install", panel.native_ad_callToAction.text);
        Assert.NotNull(panel.native_ad_logoImage.sprite);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(Constants.Chartboost);
        EngineHost.Run(0.125f);
        Assert.Equal(0, Time.timeScale);

        AdLoader.Queue.Enqueue(Scenes.Ad(false));
        EngineHost.KeyUp(KeyCode.Escape);
        EngineHost.Run(0.25f);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);
        Assert.False(Constants.Chartboost);
        Assert.Empty(AdLoader.Queue);
    }

    /// <summary>
    /// Nine particle hits leave the foam in place; the tenth starts the reverse animation and the
    /// object is removed within 0.125 s.
    /// </summary>
    [Fact]
    public void FoamGoesAtTheTenthHit()
    {
        proveraKolizijePena foam = Scenes.Foam();
        foam.gameObject.SetActive(true);
        for (int i = 0; i < 9; i++) foam.gameObject.SendMessage("OnParticleCollision", foam.gameObject);
        EngineHost.Run(0.5f);
        Assert.NotNull(GameObject.Find("Pena"));
        Assert.False(foam.GetComponent<Animation>().IsPlaying("PenaReverse"));
        foam.gameObject.SendMessage("OnParticleCollision", foam.gameObject);
        Assert.True(foam.GetComponent<Animation>().IsPlaying("PenaReverse"));
        EngineHost.Run(0.125f);
        Assert.Null(GameObject.Find("Pena"));
    }
}
