/*
 * Builds each game screen through Scenes, drives it with EngineHost calls such as Frame, Run,
 * Press, Tap and KeyUp, and prints what it then reads back from the screen's objects, PlayerPrefs
 * and statics. Main picks one named job or all of them and calls Scenes.Reset before each one, so
 * no job sees objects, queued ads or Constants values left by the job before it. Jobs that touch
 * ads or other shared controllers first create the Komunikacija object, directly or through
 * Scenes.AdsReady. They feed the ads they need into AdLoader.Queue themselves. Every observation
 * goes through Show as one labelled line, so the output reads as a sequence of observations under
 * each job's header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Runs each job of the game's screens on the engine stand-in and prints what the screen shows.
/// </summary>
public static class Program
{
    /// <summary>
    /// Maps each command-line job name to its method. The keys are also what the usage line lists,
    /// and with no arguments Main runs every key in the order jobs.Keys yields them.
    /// </summary>
    static readonly Dictionary<string, Action> jobs = new Dictionary<string, Action>
    {
        { "about", About }, { "end-screen", EndScreen }, { "end-buttons", EndButtons }, { "bubble", Bubble },
        { "video", Video }, { "daily", Daily }, { "food", Food }, { "header", Header },
        { "seven-days", SevenDays }, { "special-offer", SpecialOffer }, { "wheel", Wheel }, { "square", Square },
        { "native-loading", NativeLoading }, { "bubble-loading", BubbleLoading }, { "native-panel", NativePanel },
        { "foam", Foam }, { "binder", BinderJob },
    };

    public static int Main(string[] args)
    {
        // Only a first argument that is not a job name reaches the usage text. For example "help"
        // is not a key, so it prints usage and returns 0, while a misspelt "wheell" prints the
        // same and returns 1. With no arguments this check is skipped.
        if (args.Length > 0 && !jobs.ContainsKey(args[0]))
        {
            Console.WriteLine("usage: dotnet run --project example -- [job]\njobs: " + string.Join(", ", jobs.Keys));
            return args[0] == "help" ? 0 : 1;
        }
        // With arguments, each one runs as a job in the order given, so "video wheel" runs Video
        // then Wheel, each under its own "== name" header. Without arguments, all keys run.
        foreach (string name in args.Length > 0 ? args : jobs.Keys.ToArray())
        {
            Console.WriteLine("== " + name);
            // Reset comes before each job, so a job starts with a cleared engine, an empty ad
            // queue and Constants at their defaults, whatever the previous job changed.
            Scenes.Reset();
            jobs[name]();
        }
        return 0;
    }

    /// <summary>
    /// Prints one observation as "&gt; label: value". The value goes through string concatenation,
    /// so a null value prints as nothing after the colon.
    /// </summary>
    static void Show(string what, object value) { Console.WriteLine("> " + what + ": " + value); }

    static void About()
    {
        // The screen size is set before the about screen is activated, so anything it computes on
        // activation sees 1080 by 1920.
        Screen.width = 1080;
        Screen.height = 1920;
        AboutDeveloperScaleFix about = Scenes.About();
        about.gameObject.SetActive(true);
        EngineHost.Frame();
        Show("screen", Screen.width + "x" + Screen.height);
        // One cell size per grid, space-separated, in buttonGroup order: Grid, then BottomGrid, as
        // Scenes.About built them.
        Show("cell sizes", string.Join(" ", about.buttonGroup.Select(g => g.cellSize)));
        // Collider sizes from both holders. Scenes.About puts Rate directly under Buttons, Nested
        // one level deeper under Row, and More under BottomButtons, which it leaves inactive, so
        // the list shows which of these colliders are reached and at what size.
        Show("collider sizes", string.Join(" ", about.buttonHolder.GetComponentsInChildren<BoxCollider>().Concat(about.bottomButtonHolder.GetComponentsInChildren<BoxCollider>()).Select(c => c.size)));
    }

    static void EndScreen()
    {
        // First half: an ad with no icon is queued and loaded through AdsReady, which also builds
        // the native interstitial panel, so the end screen opens with an ad available.
        UnifiedNativeAd ad = Scenes.Ad(false);
        native_ad_calculations panel = Scenes.AdsReady(ad);
        // A stored best of 100 against a round of 120 shows how a higher score is handled; the
        // second half uses 80 for the lower case.
        PlayerPrefs.SetInt("ConnectHighScore", 100);
        // The round counter is set to 1 before the end screen opens; it is printed again below,
        // next to the panel's state.
        Constants.brojacPartijaMiniGames = 1;
        KrajIgriceConnect end = Scenes.OpenEndScreen(120, 35);
        Show("native ad shown", end.nativeAdCeo.activeSelf + ", cross-promo " + end.crossPromoCeo.activeSelf);
        Show("ad texts", end.titleTXT.text + " / " + end.callToActionTXT.text + " / " + end.descriptionTXT.text);
        // This ad has no icon texture, so comparing against the first entry of GetImageTextures
        // tells whether the end screen fell back to the ad's image.
        Show("icon from", end.ikonica.sprite.texture == ad.GetImageTextures()[0] ? "the ad's image (no icon)" : "the icon");
        // The ad keeps one set of registered objects, so these names are whichever registration
        // ran last.
        Show("registered (last by the interstitial panel that opened)", ad.CallToActionObject.name + ", " + ad.IconObject.name + ", " + ad.AdChoicesObject.name);
        Show("coins, score, best", end.brojKoina.text + ", " + end.score.text + ", " + end.highScore.text);
        Show("round " + Constants.brojacPartijaMiniGames + ": interstitial panel open", panel.gameObject.activeSelf);
        Show("background music playing", end.pozadinskiZvuk.isPlaying);

        // Second half: a fresh run with Komunikacija but no panel and nothing queued, so the end
        // screen opens with no ad to show.
        Scenes.Reset();
        Scenes.Komunikacija();
        // Set again after the reset so that the round of 80 below is compared with the same stored
        // best of 100.
        PlayerPrefs.SetInt("ConnectHighScore", 100);
        end = Scenes.OpenEndScreen(80, 10);
        // games[0] is the first cross-promotion entry that Scenes.EndScreen built.
        Show("no ad: native ad shown", end.nativeAdCeo.activeSelf + ", cross-promo " + end.crossPromoCeo.activeSelf + ", first game " + end.games[0].activeSelf);
        Show("lower round: score, best", end.score.text + ", " + end.highScore.text);
    }

    static void EndButtons()
    {
        // No interstitial panel and no ad here; the end screen with score 50 and 5 coins serves
        // only as a target for presses, taps and keys.
        Scenes.Komunikacija();
        KrajIgriceConnect end = Scenes.OpenEndScreen(50, 5);
        GameObject leaderboard = GameObject.Find("LeaderboardDugme");
        // Scenes.EndScreen places the end buttons 200 apart on y 0, each with a 100 by 100
        // collider. So (0, 0) hits LeaderboardDugme, (200, 0) RestartDugme and (400, 0) QuitDugme.
        EngineHost.Press(new Vector2(0, 0));
        // Read between Press and Release, so this is the Animator's pressed flag while the pointer
        // is still down.
        Show("pressed: Animator dugmePritisnuto", leaderboard.GetComponent<Animator>().GetBool("dugmePritisnuto"));
        EngineHost.Release(new Vector2(0, 0));
        Show("released: Animator dugmePritisnuto", leaderboard.GetComponent<Animator>().GetBool("dugmePritisnuto") + ", click sound " + end.KlikZvuk.isPlaying);
        // Press on Restart and release on Quit, two different buttons. The LevelLoads value
        // printed next shows whether either of them acted.
        EngineHost.Press(new Vector2(200, 0));
        EngineHost.Release(new Vector2(400, 0));
        Show("press Restart, release on Quit: levels loaded", EngineHost.LevelLoads);
        // From here each button is driven by Tap on the object found by name. Compare each
        // LevelLoads print with the one before it.
        EngineHost.Tap(GameObject.Find("RestartDugme"));
        Show("Restart: levels loaded, score", EngineHost.LevelLoads + ", " + LevelManager.GlobalScore);
        EngineHost.Tap(GameObject.Find("QuitDugme"));
        Show("Quit: levels loaded, loader shown", EngineHost.LevelLoads + ", " + end.loader.activeSelf);
        // The loader is hidden again after each check that may show it, so the next check starts
        // from a hidden loader.
        end.loader.SetActive(false);
        EngineHost.Tap(GameObject.Find("DoubleCoinsDugme"));
        Show("DoubleCoins: coins granted", PlayerPrefs.HasKey("DoubleCoins") ? "yes" : "none (no store here)");
        EngineHost.Tap(GameObject.Find("emmaDugme"));
        Show("emma: URL opened", EngineHost.LastOpenedUrl);
        EngineHost.Tap(GameObject.Find("ReturnToMenuButton"));
        Show("ReturnToMenu: loader shown", end.loader.activeSelf);
        end.loader.SetActive(false);
        // The Constants flag is set before the first Escape and printed after it. The second
        // Escape runs with whatever value the first one left there.
        Constants.Chartboost = true;
        EngineHost.KeyUp(KeyCode.Escape);
        Show("Escape with Chartboost: loader, Chartboost", end.loader.activeSelf + ", " + Constants.Chartboost);
        EngineHost.KeyUp(KeyCode.Escape);
        Show("Escape: loader shown", end.loader.activeSelf);
        // Called directly rather than through a button. Scenes.EndScreen set panelTransform to y
        // 150 and height 1200, so the printed y and height show any change this call made.
        end.SkloniNativeAdConnect();
        Show("SkloniNativeAdConnect: ad, panel y, height", end.nativeAdCeo.activeSelf + ", " + end.panelTransform.anchoredPosition.y + ", " + end.panelTransform.sizeDelta.y);
        // The score and a queued icon ad are set just before deactivation, so the two values
        // printed after it show what the end screen's disable path did to them.
        LevelManager.GlobalScore = 70;
        AdLoader.Queue.Enqueue(Scenes.Ad(true));
        end.gameObject.SetActive(false);
        Show("disabled: score, ads left in queue", LevelManager.GlobalScore + ", " + AdLoader.Queue.Count);
    }

    static void Bubble()
    {
        // An ad with a 128-pixel icon is queued and given two frames through AdsReady before the
        // bubble is built and activated.
        UnifiedNativeAd ad = Scenes.Ad(true);
        Scenes.AdsReady(ad);
        SetBubbleForNativeAd bubble = Scenes.Bubble();
        bubble.gameObject.SetActive(true);
        EngineHost.Frame();
        Show("bubble texts", bubble.titleTXT.text + " / " + bubble.callToActionTXT.text);
        // This ad has an icon, so a match with GetIconTexture shows the bubble used the icon
        // rather than the image.
        Show("icon from", bubble.icon.sprite.texture == ad.GetIconTexture() ? "the icon" : "the ad's image");
        Show("registered", ad.CallToActionObject.name + ", " + ad.IconObject.name + ", " + ad.AdChoicesObject.name);
        // A second, icon-less ad is queued right before the close tap, so the queue count printed
        // after it tells whether closing the bubble takes a new ad.
        AdLoader.Queue.Enqueue(Scenes.Ad(false));
        EngineHost.Tap(GameObject.Find("closeNativeAdBubble"));
        Show("after closeNativeAdBubble: shown, ads left in queue", bubble.gameObject.activeSelf + ", " + AdLoader.Queue.Count);
    }

    static void Video()
    {
        // Komunikacija exists before the video button is built, and Constants.imaVideoReklame
        // starts false from Reset.
        Scenes.Komunikacija();
        SetButtonForVideo video = Scenes.VideoButton();
        video.gameObject.SetActive(true);
        // One check is run by hand at time 0 with no video; later changes come only through
        // EngineHost.Run.
        video.CheckForVideoAds();
        Show("0 s, no video: button", video.videoButton.activeSelf);
        Constants.imaVideoReklame = true;
        // Run advances time cumulatively, which gives the labels: 1, then 1 + 3 = 4, 4 + 3 = 7, 7
        // + 1 = 8 and 8 + 180 = 188 seconds.
        EngineHost.Run(1);
        Show("1 s, video: button", video.videoButton.activeSelf);
        Constants.imaVideoReklame = false;
        EngineHost.Run(3);
        Show("4 s, no video: button", video.videoButton.activeSelf);
        Constants.imaVideoReklame = true;
        EngineHost.Run(3);
        // TriggerCount reports spingTheButton triggers on the button's Animator. Comparing the
        // counts at 7, 8 and 188 seconds shows how often the spin fires.
        Show("7 s, video: button, spins", video.videoButton.activeSelf + ", " + video.videoBtnAnim.TriggerCount("spingTheButton"));
        EngineHost.Run(1);
        Show("8 s: spins", video.videoBtnAnim.TriggerCount("spingTheButton"));
        EngineHost.Run(180);
        Show("188 s: spins", video.videoBtnAnim.TriggerCount("spingTheButton"));
        // ActivateCheck and MopsIsSleeping are called before the video flag goes false. The button
        // state is then printed after 7 more seconds without video.
        video.ActivateCheck();
        video.MopsIsSleeping();
        Constants.imaVideoReklame = false;
        EngineHost.Run(7);
        Show("checks stopped, video gone: button still", video.videoButton.activeSelf);
        // Disabling and re-enabling runs the component's disable and enable paths; the spin count
        // after another 200 seconds can then be compared with the one at 188 s.
        video.gameObject.SetActive(false);
        video.gameObject.SetActive(true);
        EngineHost.Run(200);
        Show("disabled and enabled again, 200 s: spins", video.videoBtnAnim.TriggerCount("spingTheButton"));
    }

    static void Daily()
    {
        // One tile is activated once, then switched through every DailyBonusFieldState, first for
        // coins and then for diamonds.
        SetFieldsDailyBonus tile = Scenes.DailyTile();
        tile.gameObject.SetActive(true);
        foreach (bool coins in new[] { true, false })
        {
            // The coin-or-diamond choice is read from Constants, so it is set before each pass
            // over the states.
            Constants.dobijaNovciceDnevneNagrade = coins;
            foreach (DailyRewardController.DailyBonusFieldState state in Enum.GetValues(typeof(DailyRewardController.DailyBonusFieldState)))
            {
                tile.SetActiveState(state);
                // Lists the names of the active state objects from both arrays, CoinStateN first
                // and then DiamondStateN. It adds +day or +missed when those texts are active and
                // ends with IsActiveField.
                Show((coins ? "coins " : "diamonds ") + state, string.Join(" ", tile.fieldStateC.Concat(tile.fieldStateD).Where(g => g.activeSelf).Select(g => g.name))
                    + (tile.dayText.gameObject.activeSelf ? " +day" : "") + (tile.missedText.gameObject.activeSelf ? " +missed" : "") + ", today's: " + tile.IsActiveField());
            }
        }
        // After the state loop: a reward value of 25, then the reward animation and both check
        // marks are turned on, and each text and flag is printed.
        tile.SetRewardValue(25);
        tile.ActivateRewardAnimation();
        tile.ActivateCheckMark();
        Show("reward texts", string.Join(" ", tile.allRewardFiledTexts.Select(t => t.text)));
        Show("animation, check marks", tile.rewardAnimation.activeSelf + ", " + tile.checkMark.activeSelf + " " + tile.checkMark2.activeSelf);
        tile.DeactivateRewardAnimation();
        Show("animation after deactivate", tile.rewardAnimation.activeSelf);
    }

    static void Food()
    {
        // Built with the locked price text; the second button below is built without it.
        SetUpFoodButton food = Scenes.FoodButton(true);
        food.gameObject.SetActive(true);
        // Every declared BuyingFoodType in value order from Enum.GetValues, then the value 9 cast
        // from an int, so TurnOnButton also receives a value that GetValues did not supply.
        foreach (FoodShop.BuyingFoodType type in Enum.GetValues(typeof(FoodShop.BuyingFoodType)).Cast<FoodShop.BuyingFoodType>().Append((FoodShop.BuyingFoodType)9))
        {
            food.TurnOnButton(type);
            // Prints the names of the food buttons left active among BuyButton, VideoButton and
            // LockedButton.
            Show("type " + type, string.Join(" ", food.foodButtons.Where(g => g.activeSelf).Select(g => g.name)));
        }
        food.SetPrices(40);
        Show("prices", food.prices.text + " " + food.lockedFoodPrices.text);
        food.ResetAllPrices();
        Show("reset prices", food.prices.text + " " + food.lockedFoodPrices.text);
        // This button has no locked price text, so lockedFoodPrices is null, and it is never
        // activated; SetPrices(15) is called on it directly.
        food = Scenes.FoodButton(false);
        food.SetPrices(15);
        Show("no locked price text: price", food.prices.text);
    }

    static void Header()
    {
        SetUpHeaderButton header = Scenes.HeaderButton();
        header.gameObject.SetActive(true);
        // The highlight is turned off, then on, and the Highlight object's state is printed after
        // each.
        header.SetActiveButton(false);
        Show("highlight", header.active.activeSelf);
        header.SetActiveButton(true);
        Show("highlight", header.active.activeSelf);
    }

    static void SevenDays()
    {
        // Online(true) starts a local HTTP listener that answers 200 and points UNITY_WWW_HOST at
        // it, before the screen is built.
        Scenes.Online(true);
        Scenes.Komunikacija();
        SpecialButtonsController buttons = Scenes.SevenDays(false);
        buttons.gameObject.SetActive(true);
        // Runs 2.1 seconds, then prints the button, the timer and whether Vreme7DanaUnapred has
        // been written.
        EngineHost.Run(2.1f);
        Show("online, first check: button, timer, deadline set", buttons.sevenDaysButton.activeSelf + ", " + buttons.buttonWithTimer.activeSelf + ", " + PlayerPrefs.HasKey("Vreme7DanaUnapred"));
        // 90062 s is 1 day 1 h 1 min 2 s (86400 + 3600 + 60 + 2), 3662 s is 1 h 1 min 2 s, and 62
        // s is 1 min 2 s. The printed countdown therefore shows the format with days, with hours
        // and with minutes only.
        foreach (double seconds in new[] { 90062.0, 3662, 62 })
        {
            Scenes.Deadline(seconds);
            // Each new deadline is written to PlayerPrefs without the screen noticing, so a resume
            // through ApplicationPause(false) and 3.5 seconds of running come before the timer
            // text is read.
            EngineHost.ApplicationPause(false);
            EngineHost.Run(3.5f);
            Show("deadline in " + seconds + " s: countdown", buttons.timerTXT.text);
        }
        // A deadline 5 seconds in the past, for the time-up case.
        Scenes.Deadline(-5);
        EngineHost.ApplicationPause(false);
        EngineHost.Run(2.1f);
        Show("time up: with timer, without timer", buttons.buttonWithTimer.activeSelf + ", " + buttons.buttonWithoutTimer.activeSelf);
        // The room was built closed by SevenDays(false) and is opened here before collecting, so
        // the lock state printed below comes from an open room.
        buttons.dressUpRoom.SetActive(true);
        buttons.CollectedRewardAfterSevenDays();
        Show("collected: button, badge, room locks", buttons.sevenDaysButton.activeSelf + ", " + buttons.dressLogic.newElementsBadge.activeSelf + ", " + buttons.dressUpRoom.GetComponent<DressUpRoom>().lockedItems[0].activeSelf);
        // Raising Sesija by one and then disabling and re-enabling the object stands for a later
        // session starting.
        PlayerPrefs.SetInt("Sesija", PlayerPrefs.GetInt("Sesija") + 1);
        buttons.gameObject.SetActive(false);
        buttons.gameObject.SetActive(true);
        EngineHost.Run(2.1f);
        Show("later session: seven-day button, code button", buttons.sevenDaysButton.activeSelf + ", " + buttons.codeSystemButton.activeSelf);
        // Online(false) points UNITY_WWW_HOST at a local port nothing listens on. The earlier
        // listener keeps running but is no longer the target.
        Scenes.Online(false);
        EngineHost.ApplicationPause(false);
        EngineHost.Run(2.1f);
        Show("offline: seven-day button, code button", buttons.sevenDaysButton.activeSelf + ", " + buttons.codeSystemButton.activeSelf);
    }

    static void SpecialOffer()
    {
        Scenes.Komunikacija();
        // Both dates are stored as ToBinary strings of local time: first launch 8 days back,
        // purchase 7 days back.
        PlayerPrefs.SetString("PrvoPaljenjeIgre", DateTime.Now.AddDays(-8).ToBinary().ToString());
        PlayerPrefs.SetString("KupioSpecialOfferDijamanti", DateTime.Now.AddDays(-7).ToBinary().ToString());
        SpecialOfferController offer = Scenes.SpecialOffer();
        offer.gameObject.SetActive(true);
        Show("today", DateTime.Now.DayOfWeek);
        Show("first launch 8 days ago, bought 7 days ago: purchase forgotten", !PlayerPrefs.HasKey("KupioSpecialOfferDijamanti"));
        Show("retention logged", PlayerPrefs.GetString("vratioSeUIgruPosleSedamDana"));
        // Dialog 13 is the last of the 14 dialogs Scenes.SpecialOffer builds.
        Show("offered, button, dialog 13", Constants.prikaziSpecial + ", " + offer.buttonSpecialOffer.activeSelf + ", " + offer.dialogController.dialogs[13].activeSelf);
        offer.BoughtSpecialOfferTurnOffButton();
        Show("bought: button", offer.buttonSpecialOffer.activeSelf);
    }

    static void Wheel()
    {
        Scenes.Komunikacija();
        SpinTheWheelController spin = Scenes.Wheel();
        spin.gameObject.SetActive(true);
        // Prints each of the 8 fields, in field order, as coins or diamonds with the text that
        // field shows.
        Show("fields", string.Join(" ", spin.fields.Select(f => f.GetComponent<FieldSettingsOnWheel>()).Select(f => (f.receivingCoins ? "coins " + f.coinText.text : "diamonds " + f.diamondText.text))));
        // Spins for 1.3 seconds, stops, then runs 4 more seconds before reading where the wheel
        // came to rest.
        EngineHost.Run(1.3f);
        spin.wheel.StopTheWheel();
        Show("stop pressed: stop button", spin.stopSpinButton.activeSelf);
        EngineHost.Run(4);
        float angle = spin.wheel.transform.localEulerAngles.z;
        // Maps the resting angle to a field over 8 slices of 45 degrees. For 100 degrees,
        // CeilToInt(2.22) = 3 and (3 + 7) % 8 = 2; for exactly 0 degrees, (0 + 7) % 8 = 7. Adding
        // 7 before the modulo subtracts one while staying within 0 to 7.
        int field = (Mathf.CeilToInt(angle / 45f) + 7) % 8;
        FieldSettingsOnWheel won = spin.fields[field].GetComponent<FieldSettingsOnWheel>();
        // Prints the angle, the computed field and that field's own reward, for comparison with
        // the reward line below.
        Show("stopped at", angle + " degrees, field " + field + " (" + (won.receivingCoins ? "coins " : "diamonds ") + won.rewardForField + ")");
        Show("reward shown", spin.icoCoin.activeSelf ? "coins " + spin.rewardText[0].text : "diamonds " + spin.rewardText[1].text);
        // The video flag is set before collecting, so the watch-button state printed next is read
        // with video available.
        Constants.imaVideoReklame = true;
        spin.CollectReward();
        // Totals read straight from the Novcici and Dijamanti keys in PlayerPrefs.
        Show("collected: coins, diamonds", PlayerPrefs.GetInt("Novcici") + ", " + PlayerPrefs.GetInt("Dijamanti"));
        Show("video: watch button", spin.watchButton.activeSelf);
        // After resetting for another video, 0.25 seconds are run, then the stop button and the
        // wheel angle are printed.
        spin.ResetStateWhenWatchingVideoAgain();
        EngineHost.Run(0.25f);
        Show("watching again: stop button, angle", spin.stopSpinButton.activeSelf + ", " + spin.wheel.transform.localEulerAngles.z);
        // Scenes.Wheel built MainScene and MainCamera as inactive roots and WheelCamera as an
        // active child of the managers; all four flags are read after QuitScreen.
        spin.QuitScreen();
        Show("quit: main scene, wheel screen, main camera, wheel camera", spin.screenFlowController.mainScene.activeSelf + ", " + spin.gameObject.activeSelf + ", " + spin.mainSceneManager.mainCamera.activeSelf + ", " + spin.mainSceneManager.wheelOfFortuneCamera.activeSelf);
    }

    static void Square()
    {
        // Not a component: constructed with new, and its two fields are printed as they stand
        // after construction.
        SquareBlocks square = new SquareBlocks();
        Show("square block, obstacle", square.block + ", " + square.obstacle);
    }

    static void NativeLoading()
    {
        // No interstitial panel and nothing queued; one frame runs with the queue empty before the
        // first check.
        Scenes.Komunikacija();
        EngineHost.Frame();
        Show("empty queue: ad ready", UnifiedNativeAdController._instance.CheckUniNativeAd());
        // An icon-less ad is queued only after that first check, then 3.1 seconds are run before
        // checking again.
        UnifiedNativeAd ad = Scenes.Ad(false);
        AdLoader.Queue.Enqueue(ad);
        EngineHost.Run(3.1f);
        Show("3 s later, retried: ad ready", UnifiedNativeAdController._instance.CheckUniNativeAd());
        // Reads the ad texts from the Constants interstitial fields.
        Show("texts", Constants.adtitleInterstitial + " / " + Constants.adCalltoActionInterstitial + " / " + Constants.adDescriptionInterstitial);
        // The ad was built without an icon, so a null from ReturnIconTexture prints "none". The
        // image width comes from the 1200 default in Scenes.Ad.
        Show("icon, image", (UnifiedNativeAdController._instance.ReturnIconTexture() == null ? "none" : "icon") + ", " + UnifiedNativeAdController._instance.RetunTextures2D().width);
        // Three fresh objects are registered through the controller; the names read back from the
        // ad show which objects it now holds.
        GameObject a = new GameObject("Cta"), b = new GameObject("Ico"), c = new GameObject("Choices");
        UnifiedNativeAdController._instance.RegisterNativeAdForClick(a, b, c);
        Show("registered", ad.CallToActionObject.name + ", " + ad.IconObject.name + ", " + ad.AdChoicesObject.name);
    }

    static void BubbleLoading()
    {
        Scenes.Komunikacija();
        EngineHost.Frame();
        // Two ads are queued: first the default icon-less one, then one with a 64 by 64 icon and a
        // 600 by 600 image.
        AdLoader.Queue.Enqueue(Scenes.Ad(false));
        AdLoader.Queue.Enqueue(new UnifiedNativeAd("Bubble Bay", "Pop them all", "Play", new Texture2D(64, 64), new List<Texture2D> { new Texture2D(600, 600) }));
        EngineHost.Run(3.1f);
        Show("bubble ad ready", UnifiedBubbleNativeAdController._instance.CheckUniNativeBubbleAd());
        Show("texts", Constants.adtitle + " / " + Constants.adCalltoAction + " / " + Constants.adDescription);
        // Only the second queued ad has an icon, 64 wide, so this width identifies which ad the
        // bubble controller holds.
        Show("icon", UnifiedBubbleNativeAdController._instance.ReturnIconTexture().width);
    }

    static void NativePanel()
    {
        // Runs once with the dialog layout and once full screen, each from a fresh Reset.
        foreach (bool dialog in new[] { true, false })
        {
            Scenes.Reset();
            native_ad_calculations panel = Scenes.AdsReady(Scenes.Ad(true), dialog);
            Komunikacija kom = GameObject.Find("Komunikacija").GetComponent<Komunikacija>();
            // Asks Komunikacija to show the interstitial, passing "level" as it stands.
            kom.PrikaziInterstitalReklamu("level");
            Show((dialog ? "dialog" : "full screen") + ": shown, headline", panel.gameObject.activeSelf + ", " + panel.native_ad_headline.text);
            // Scenes.NativePanel made the canvas 1080 by 1920, the headline 600 by 80 and the
            // content wrapper canvas-sized, so these values show what opening the panel changed.
            Show("image size, headline size, content top", panel.native_ad_largeImage.GetComponent<RectTransform>().sizeDelta + ", " + panel.native_ad_headline.GetComponent<RectTransform>().sizeDelta + ", " + panel.native_ad_contentWrapper.offsetMax.y);
            // Volume and time scale are read right after opening and again after 0.12 s, giving
            // their values while the ad is up.
            Show("sound, time scale", AudioListener.volume + ", " + Time.timeScale);
            EngineHost.Run(0.12f);
            Show("0.1 s later: time scale", Time.timeScale);
            // A second ad is queued before Escape, so the ads-left count shows whether closing the
            // panel took it.
            AdLoader.Queue.Enqueue(Scenes.Ad(false));
            EngineHost.KeyUp(KeyCode.Escape);
            EngineHost.Run(0.25f);
            Show("Escape, 0.2 s later: shown, sound, time scale, ads left", panel.gameObject.activeSelf + ", " + AudioListener.volume + ", " + Time.timeScale + ", " + AdLoader.Queue.Count);
        }
    }

    static void Foam()
    {
        // The foam is activated, then hit by particle collisions sent by message name, with a new
        // object named Kap as the argument.
        proveraKolizijePena foam = Scenes.Foam();
        foam.gameObject.SetActive(true);
        GameObject drop = new GameObject("Kap");
        // Nine hits first, then 0.2 s, then a lookup of the object named Pena, which is the name
        // Scenes.Foam gave this foam object.
        for (int i = 0; i < 9; i++) foam.gameObject.SendMessage("OnParticleCollision", drop);
        EngineHost.Run(0.2f);
        Show("9 hits: foam there", GameObject.Find("Pena") != null);
        // The tenth hit, followed by a check of whether PenaReverse plays on the foam's Animation.
        foam.gameObject.SendMessage("OnParticleCollision", drop);
        Show("10 hits: PenaReverse playing", foam.GetComponent<Animation>().IsPlaying("PenaReverse"));
        EngineHost.Run(0.12f);
        Show("0.1 s later: foam there", GameObject.Find("Pena") != null);
    }

    static void BinderJob()
    {
        Scenes.Komunikacija();
        // Prints the platform and, for each appList value, what ifAppInstalled returns on the
        // CheckExternalApps component that Komunikacija carries.
        Show("platform", Application.platform);
        foreach (CheckExternalApps.appList app in Enum.GetValues(typeof(CheckExternalApps.appList)))
            Show(app + " installed", CheckExternalApps._instance.ifAppInstalled(app));
        Show("cross-promotion", "the end screen promotes the first app not installed (see end-screen)");
    }
}
