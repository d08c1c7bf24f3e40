/// <summary>
/// Values shared by the game's scripts.
/// </summary>
public class Constants {

    // Native interstitial ad texts, written by Komunikacija.
    public static string adtitleInterstitial, adCalltoActionInterstitial, adDescriptionInterstitial;
    public static string adAdChoiceUrlInterstitial;

    // Native bubble ad texts, written by Komunikacija.
    public static string adtitle, adCalltoAction, adDescription;

    public static bool odigraoMiniIgricu;
    public static bool pustenVideoMiniIgre;
    public static bool Chartboost;
    public static bool imaVideoReklame;
    public static bool dobijaNovciceDnevneNagrade;
    public static bool sedamDanaTest;
    public static bool prikaziSpecial;
    public static bool dnevniBonustest;
    public static bool wheelOfFortuneActive;
    public static bool pustenVideoNaKutiju;
    public static bool moguNotifikacije;
    public static bool nativeNaContinue;

    public static int brojacPartijaMiniGames;
}
