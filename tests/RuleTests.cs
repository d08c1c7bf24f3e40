/*
 * Checks the rules and edge cases under the jobs tested in JobTests: end-screen fallbacks and
 * round counting, drag-off taps and Escape order, ad retry timing and blocking, native panel
 * layout arithmetic, the seven-day countdown and reward lifecycle, special-offer eligibility, and
 * wheel field ranges and angle bands. Small helpers build a scene and advance time so each test
 * starts from the state the controllers expect; SevenDays and Recheck share the 2.25 s wait that
 * lets the seven-day controller settle.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : EngineTest
{
    /// <summary>
    /// With no ad the end screen shows cross-promo with only the first of four games and keeps the
    /// stored best of 100 over a score of 80; with an ad but BlokirajReklame set, the native ad
    /// still stays hidden.
    /// </summary>
    [Fact]
    public void EndScreenPromotesTheFirstAppBinderReportsMissingWhenThereIsNoAdOrAdsAreBlocked_AndKeepsTheBestScore()
    {
        Scenes.Komunikacija();
        PlayerPrefs.SetInt("ConnectHighScore", 100);
        KrajIgriceConnect end = Scenes.OpenEndScreen(80, 0);
        Assert.False(end.nativeAdCeo.activeSelf);
        Assert.True(end.crossPromoCeo.activeSelf);
        Assert.Equal(new[] { true, false, false, false }, end.games.Select(g => g.activeSelf));
        Assert.Equal("80", end.score.text);
        Assert.Equal("100", end.highScore.text);

        Scenes.Reset();
        Scenes.AdsReady(Scenes.Ad(true));
        PlayerPrefs.SetInt("BlokirajReklame", 1);
        end = Scenes.OpenEndScreen(10, 0);
        Assert.False(end.nativeAdCeo.activeSelf);
        Assert.True(end.games[0].activeSelf);
    }

    /// <summary>
    /// The panel opens only when one round was already counted and no video played this round; the
    /// video flag is cleared in every case.
    /// </summary>
    [Theory]
    [InlineData(0, false, false)]
    [InlineData(1, false, true)]
    [InlineData(1, true, false)]
    public void InterstitialIsAskedForOnEverySecondRoundButNotAfterAVideo(int roundsBefore, bool video, bool opened)
    {
        native_ad_calculations panel = Scenes.AdsReady(Scenes.Ad(true));
        Constants.brojacPartijaMiniGames = roundsBefore;
        Constants.pustenVideoMiniIgre = video;
        Scenes.OpenEndScreen(5, 0);
        Assert.Equal(opened, panel.gameObject.activeSelf);
        Assert.False(Constants.pustenVideoMiniIgre);
    }

    /// <summary>
    /// Pressing Restart and releasing over Quit only clears the pressed flag: no level load, no
    /// score change, no sound.
    /// </summary>
    [Fact]
    public void EndScreenIgnoresATapDraggedOffAButtonAndEscapeClosesChartboostBeforeTheLoader()
    {
        Scenes.Komunikacija();
        KrajIgriceConnect end = Scenes.OpenEndScreen(30, 0);
        EngineHost.Press(GameObject.Find("RestartDugme").transform.position);
        Assert.True(GameObject.Find("RestartDugme").GetComponent<Animator>().GetBool("dugmePritisnuto"));
        EngineHost.Release(GameObject.Find("QuitDugme").transform.position);
        Assert.False(GameObject.Find("RestartDugme").GetComponent<Animator>().GetBool("dugmePritisnuto"));
        Assert.Equal(0, EngineHost.LevelLoads);
        Assert.Equal(30, LevelManager.GlobalScore);
        Assert.False(end.KlikZvuk.isPlaying);

        // Escape first only clears Constants.Chartboost; a second Escape is needed to show the
        // loader.
        Constants.Chartboost = true;
        EngineHost.KeyUp(KeyCode.Escape);
        Assert.False(Constants.Chartboost);
        Assert.False(end.loader.activeSelf);
        EngineHost.KeyUp(KeyCode.Escape);
        Assert.True(end.loader.activeSelf);

        // Hiding the native ad moves panel and background to y 0 and sets their heights to 830.8
        // and 665.
        end.SkloniNativeAdConnect();
        Assert.Equal(0, end.panelTransform.anchoredPosition.y);
        Assert.Equal(830.8f, end.panelTransform.sizeDelta.y);
        Assert.Equal(0, end.darkBackground.anchoredPosition.y);
        Assert.Equal(665f, end.darkBackground.sizeDelta.y);
    }

    /// <summary>
    /// After a no-fill the loader waits about three seconds before asking again: at 2.75 s the
    /// queued ad is still there, by 3.25 s it was taken. That ad has no icon, so the icon comes
    /// back null.
    /// </summary>
    [Fact]
    public void AdLoaderAsksAgainThreeSecondsAfterNoFill()
    {
        Scenes.Komunikacija();
        EngineHost.Frame();
        Assert.False(UnifiedNativeAdController._instance.CheckUniNativeAd());
        AdLoader.Queue.Enqueue(Scenes.Ad(false));
        EngineHost.Run(2.75f);
        Assert.Single(AdLoader.Queue);
        EngineHost.Run(0.5f);
        Assert.Empty(AdLoader.Queue);
        Assert.True(UnifiedNativeAdController._instance.CheckUniNativeAd());
        Assert.Null(UnifiedNativeAdController._instance.ReturnIconTexture());
    }

    /// <summary>
    /// A null ad, or ads blocked in PlayerPrefs, must keep the panel closed.
    /// </summary>
    [Fact]
    public void NativeInterstitialOpensOnlyWithAReadyAdAndAdsNotBlocked()
    {
        native_ad_calculations panel = Scenes.AdsReady(null);
        Komunikacija kom = GameObject.Find("Komunikacija").GetComponent<Komunikacija>();
        kom.PrikaziInterstitalReklamu("level");
        Assert.False(panel.gameObject.activeSelf);

        Scenes.Reset();
        panel = Scenes.AdsReady(Scenes.Ad(true));
        PlayerPrefs.SetInt("BlokirajReklame", 1);
        GameObject.Find("Komunikacija").GetComponent<Komunikacija>().PrikaziInterstitalReklamu("level");
        Assert.False(panel.gameObject.activeSelf);
    }

    /// <summary>
    /// Builds the scene with an ad of the given image size, in dialog or full-screen layout, and
    /// asks for the interstitial.
    /// </summary>
    static native_ad_calculations OpenPanel(bool dialog, int width, int height, bool withIcon = true)
    {
        native_ad_calculations panel = Scenes.AdsReady(Scenes.Ad(withIcon, width, height), dialog);
        GameObject.Find("Komunikacija").GetComponent<Komunikacija>().PrikaziInterstitalReklamu("level");
        return panel;
    }

    /// <summary>
    /// The dialog layout scales the image to 1080 width and caps the height at 500: 1080*500/1300 =
    /// 415.3846 stays, while 1080*628/1200 = 565.2 is cut to 500; the content starts just below the
    /// image.
    /// </summary>
    [Theory]
    [InlineData(1200, 628, -40, 500, 780, -500)]
    [InlineData(1300, 500, -40, 415.3846f, 780, -415.3846f)]
    public void DialogPanelFitsTheImageToTheCanvasWidthUpTo500(int width, int height, float imageX, float imageY, float headlineX, float contentTop)
    {
        native_ad_calculations panel = OpenPanel(true, width, height);
        Vector2 image = panel.native_ad_largeImage.GetComponent<RectTransform>().sizeDelta;
        Assert.Equal(imageX, image.x, 3);
        Assert.Equal(imageY, image.y, 3);
        Assert.Equal(headlineX, panel.native_ad_headline.GetComponent<RectTransform>().sizeDelta.x);
        Assert.Equal(contentTop, panel.native_ad_contentWrapper.offsetMax.y, 3);
    }

    /// <summary>
    /// The full-screen layout scales the image to 1080 width without enlarging small images, then
    /// caps the height at 768: 600x800 becomes 576x768, 450x600 stays as it is. With no icon the
    /// logo reuses the large image.
    /// </summary>
    [Theory]
    [InlineData(1200, 628, 1080, 565.2f, -728)]
    [InlineData(2000, 1000, 1080, 540, -868)]
    [InlineData(450, 600, 450, 600, -700)]
    [InlineData(600, 800, 576, 768, -868)]
    public void FullScreenPanelCapsTheImageAt40PercentOfTheCanvasHeight(int width, int height, float imageX, float imageY, float contentTop)
    {
        native_ad_calculations panel = OpenPanel(false, width, height, false);
        Vector2 image = panel.native_ad_largeImage.GetComponent<RectTransform>().sizeDelta;
        Assert.Equal(imageX, image.x, 2);
        Assert.Equal(imageY, image.y, 2);
        Assert.Equal(1020, panel.native_ad_headline.GetComponent<RectTransform>().sizeDelta.x);
        Assert.Equal(contentTop, panel.native_ad_contentWrapper.offsetMax.y, 2);
        Assert.Same(panel.native_ad_largeImage.texture, panel.native_ad_logoImage.sprite.texture);
    }

    /// <summary>
    /// The close button restores time immediately but hides the panel only after a short delay.
    /// </summary>
    [Fact]
    public void PanelCloseButtonResumesTimeAtOnceAndHidesTheCountAfterATenth()
    {
        native_ad_calculations panel = OpenPanel(false, 1200, 628);
        EngineHost.Run(0.25f);
        Assert.Equal(0, Time.timeScale);
        panel.SkloniNativeAD("close");
        Assert.Equal(1, Time.timeScale);
        Assert.True(panel.gameObject.activeSelf);
        EngineHost.Run(0.125f);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(1, AudioListener.volume);
    }

    /// <summary>
    /// Sets online state, builds the seven-day controller and waits 2.25 s, past the delay before
    /// it first shows its button.
    /// </summary>
    static SpecialButtonsController SevenDays(bool online, bool roomOpen = false)
    {
        Scenes.Online(online);
        Scenes.Komunikacija();
        SpecialButtonsController buttons = Scenes.SevenDays(roomOpen);
        buttons.gameObject.SetActive(true);
        EngineHost.Run(2.25f);
        return buttons;
    }

    /// <summary>
    /// Sends an application resume and waits 2.25 s so the controller re-evaluates its buttons.
    /// </summary>
    static void Recheck()
    {
        EngineHost.ApplicationPause(false);
        EngineHost.Run(2.25f);
    }

    /// <summary>
    /// Resuming must not move the stored deadline. 90062 s is 1d 1h 1m 2s and shows "1d:01h"; 3662
    /// s shows "01h:01m"; 62 s shows "01m:01s", so only the two largest units appear. A deadline
    /// 1.5 s away turns the button into its no-timer form within 2 s.
    /// </summary>
    [Fact]
    public void CountdownTicksOnceASecondInItsThreeFormsThenTimeIsUp()
    {
        SpecialButtonsController buttons = SevenDays(true);
        string deadline = PlayerPrefs.GetString("Vreme7DanaUnapred");
        Recheck();
        Assert.Equal(deadline, PlayerPrefs.GetString("Vreme7DanaUnapred"));
        foreach (var (seconds, text) in new[] { (90062.0, "1d:01h"), (3662.0, "01h:01m"), (62.0, "01m:01s") })
        {
            Scenes.Deadline(seconds);
            Recheck();
            EngineHost.Run(1.25f);
            Assert.Equal(text, buttons.timerTXT.text);
        }
        EngineHost.Run(2);
        Assert.Equal("00m:59s", buttons.timerTXT.text);
        Scenes.Deadline(1.5);
        Recheck();
        Assert.True(buttons.buttonWithTimer.activeSelf);
        EngineHost.Run(2);
        Assert.False(buttons.buttonWithTimer.activeSelf);
        Assert.True(buttons.buttonWithoutTimer.activeSelf);
    }

    /// <summary>
    /// Offline both buttons hide; past the deadline with the room open the reward is collected at
    /// once and all items unlocked; a resume keeps both buttons hidden, a new session shows the
    /// code button, and a collected code hides it again.
    /// </summary>
    [Fact]
    public void SevenDayRewardIsHiddenOfflineCollectedWithTheRoomOpenAndMadeFinalInALaterSession()
    {
        SpecialButtonsController buttons = SevenDays(false);
        Assert.False(buttons.sevenDaysButton.activeSelf);
        Assert.False(buttons.codeSystemButton.activeSelf);

        Scenes.Reset();
        Scenes.Deadline(-1);
        buttons = SevenDays(true, true);
        DressUpRoom room = buttons.dressUpRoom.GetComponent<DressUpRoom>();
        Assert.True(PlayerPrefs.HasKey(DressUpCharacter.otkljucaniPredmetiKey));
        Assert.DoesNotContain(room.lockedItems, l => l.activeSelf);
        Assert.False(buttons.sevenDaysButton.activeSelf);

        Recheck();
        Assert.False(buttons.sevenDaysButton.activeSelf);
        Assert.False(buttons.codeSystemButton.activeSelf);

        PlayerPrefs.SetInt("Sesija", PlayerPrefs.GetInt("Sesija") + 1);
        buttons.gameObject.SetActive(false);
        buttons.gameObject.SetActive(true);
        EngineHost.Run(2.25f);
        Assert.True(buttons.codeSystemButton.activeSelf);

        PlayerPrefs.SetString("PokupioNagradaZaChestCode", "code");
        Recheck();
        Assert.False(buttons.codeSystemButton.activeSelf);
        Assert.False(buttons.sevenDaysButton.activeSelf);
    }

    /// <summary>
    /// Each case sets first launch, session count and purchase age: the offer needs a day since
    /// first launch or a second session, no purchase in the last six days, and a weekend. A
    /// purchase older than six days is forgotten, and a first launch over six days ago marks the
    /// player as returning.
    /// </summary>
    [Fact]
    public void SpecialOfferNeedsADayOrASecondSessionAndNoRecentPurchase()
    {
        DayOfWeek today = DateTime.Now.DayOfWeek;
        bool weekend = today == DayOfWeek.Friday || today == DayOfWeek.Saturday || today == DayOfWeek.Sunday;
        var cases = new (int firstLaunchDays, int sessions, int boughtDays, bool offered)[] { (0, 1, -1, false), (2, 1, -1, weekend), (0, 2, 2, false), (8, 1, 7, weekend) };
        foreach (var c in cases)
        {
            Scenes.Reset();
            Scenes.Komunikacija();
            PlayerPrefs.SetInt("Sesija", c.sessions);
            PlayerPrefs.SetString("PrvoPaljenjeIgre", DateTime.Now.AddDays(-c.firstLaunchDays).ToBinary().ToString());
            if (c.boughtDays >= 0) PlayerPrefs.SetString("KupioSpecialOfferDijamanti", DateTime.Now.AddDays(-c.boughtDays).ToBinary().ToString());
            SpecialOfferController offer = Scenes.SpecialOffer();
            offer.gameObject.SetActive(true);
            Assert.Equal(c.offered, Constants.prikaziSpecial);
            Assert.Equal(c.offered, offer.buttonSpecialOffer.activeSelf);
            Assert.Equal(c.boughtDays >= 0 && c.boughtDays <= 6, PlayerPrefs.HasKey("KupioSpecialOfferDijamanti"));
            Assert.Equal(c.firstLaunchDays > 6, PlayerPrefs.HasKey("vratioSeUIgruPosleSedamDana"));
        }
    }

    /// <summary>
    /// Across two spins even fields pay 100 to 299 coins and odd fields 2 to 11 diamonds; then each
    /// angle band pays its field, for example 315.5° gives ceil(7.01)+7 = 15, so field 7, and 0°
    /// also gives field 7.
    /// </summary>
    [Fact]
    public void WheelFieldsAlternateCoinsAndDiamondsInTheirRangesAndEachAngleBandPaysItsField()
    {
        Scenes.Komunikacija();
        SpinTheWheelController spin = Scenes.Wheel();
        spin.gameObject.SetActive(true);
        for (int round = 0; round < 2; round++)
        {
            FieldSettingsOnWheel[] fields = spin.fields.Select(f => f.GetComponent<FieldSettingsOnWheel>()).ToArray();
            for (int i = 0; i < 8; i++)
            {
                Assert.Equal(i % 2 == 0, fields[i].receivingCoins);
                Assert.Equal(i % 2 == 0, fields[i].coinField.activeSelf);
                Assert.Equal(i % 2 == 1, fields[i].diamondField.activeSelf);
                Assert.InRange(fields[i].rewardForField, i % 2 == 0 ? 100 : 2, i % 2 == 0 ? 299 : 11);
                Assert.Equal(fields[i].rewardForField.ToString(), (i % 2 == 0 ? fields[i].coinText : fields[i].diamondText).text);
            }
            spin.ResetStateWhenWatchingVideoAgain();
        }

        foreach (var (angle, field) in new[] { (45f, 0), (135f, 2), (315.5f, 7), (0f, 7) })
        {
            spin.wheel.transform.localEulerAngles = new Vector3(0, 0, angle);
            spin.WheelStoped();
            FieldSettingsOnWheel won = spin.fields[field].GetComponent<FieldSettingsOnWheel>();
            Assert.Equal("+" + won.rewardForField, spin.rewardText[won.receivingCoins ? 0 : 1].text);
        }

        // Without a video the last prize, field 7's diamonds, is credited and only the close
        // button remains.
        Constants.imaVideoReklame = false;
        spin.CollectReward();
        Assert.Equal(spin.fields[7].GetComponent<FieldSettingsOnWheel>().rewardForField, PlayerPrefs.GetInt("Dijamanti"));
        Assert.False(spin.watchButton.activeSelf);
        Assert.True(spin.closeVideoButton.activeSelf);
    }
}
