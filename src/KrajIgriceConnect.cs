/*
 * Runs the end-of-round screen of a mini game. When it is enabled it fills one slot with a native
 * ad, or with the first cross-promo panel whose app is not installed. If neither applies it hides
 * both and resets the panel layout. It also shows coins and score, keeps the best score in
 * PlayerPrefs and sends it to the "Komunikacija" object if one is present. Start counts finished
 * rounds and asks for an interstitial on every second round. Update turns raycast taps into button
 * actions, and OnDisable clears the score and requests the next native ad.
 */
using UnityEngine;
using System.Collections.Generic; // novi
using System; // novi 
using System.Runtime.InteropServices; // novi 
using UnityEngine.UI;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using System.Diagnostics;

public class KrajIgriceConnect : MonoBehaviour {

	public Camera smashCamera;
	public AudioSource KlikZvuk;
	public AudioSource pozadinskiZvuk;

	/// <summary>
	/// Name of the object hit on mouse press; it is compared with the release hit so that an action
	/// only fires when press and release land on the same object.
	/// </summary>
	private string rez;
	public int KojaIgrica;

	public GameObject loader;
	public Text brojKoina;

	// novi

	public Text score , highScore;

	// ads

	[Header ("NativeAd")]
	public RectTransform panelTransform, darkBackground;

	public GameObject nativeAdCeo;

	public Text callToActionTXT;
	public Text titleTXT;
	public Text descriptionTXT;
	public Image ikonica;

	public GameObject actionButton;
	public GameObject adChoiceButton;

	// ads end

	[Header ("CrossPromo")]
	public GameObject crossPromoCeo;

	/// <summary>
	/// Entries 0 to 3 are shown by OnEnable in the same order as its four install checks.
	/// </summary>
	public GameObject[] games;

	void SetNativeAd () {
		titleTXT.text = Constants.adtitleInterstitial;
		callToActionTXT.text = Constants.adCalltoActionInterstitial;
		descriptionTXT.text = Constants.adDescriptionInterstitial;

		// The action button, icon and ad-choice button are registered as the clickable parts of
		// the ad before the panel is shown.
		UnifiedNativeAdController._instance.RegisterNativeAdForClick (actionButton , ikonica.gameObject , adChoiceButton);

		// Uses the ad's own icon when the controller returns one, otherwise the controller's other
		// texture, so the icon image is always given a sprite.
		if (UnifiedNativeAdController._instance.ReturnIconTexture () != null) {

			UnityEngine.Debug.Log ("Icon Texture is not NULL!");

			Texture2D pomText = UnifiedNativeAdController._instance.ReturnIconTexture ();
			ikonica.sprite = Sprite.Create (pomText , new Rect (0, 0 , pomText.width , pomText.height) , new Vector2 (0.5f , 0.5f));

		} else {

			UnityEngine.Debug.Log ("Icon Texture is NULL!");

			Texture2D pomText = UnifiedNativeAdController._instance.RetunTextures2D () ;
			ikonica.sprite = Sprite.Create (pomText , new Rect (0, 0 , pomText.width , pomText.height) , new Vector2 (0.5f , 0.5f));
		}

		nativeAdCeo.SetActive (true);

		if (GameObject.Find ("Komunikacija") != null) {
			GameObject.Find ("Komunikacija").GetComponent<Komunikacija> ().NativePrikazanUnity ("nativeAdMiniGames");
		}
	}

	public void SkloniNativeAdConnect (){

		// Hides the ad and sets the panel and dark background to the same positions and heights as
		// the last branch of OnEnable.
		nativeAdCeo.SetActive (false);
		panelTransform.anchoredPosition = new Vector2 (panelTransform.anchoredPosition.x, 0f);
		panelTransform.sizeDelta = new Vector2 (panelTransform.sizeDelta.x, 830.8f);

		darkBackground.anchoredPosition = new Vector2 (darkBackground.anchoredPosition.x, 0f);
		darkBackground.sizeDelta = new Vector2 (darkBackground.sizeDelta.x, 665f);
	}
		
	void OnEnable (){

		// Everything starts hidden so that at most one of the native ad or promo panels is visible
		// after the checks below.
		for (int i = 0; i < games.Length; i++) {
			games[i].SetActive (false);
		}

		crossPromoCeo.SetActive (false);

		nativeAdCeo.SetActive (false);


		// The native ad wins only if one is ready and the "BlokirajReklame" key is absent.
		// Otherwise the first app, in this order, that is not installed gets its promo panel.
		if (UnifiedNativeAdController._instance.CheckUniNativeAd () && !PlayerPrefs.HasKey ("BlokirajReklame"))  {

			SetNativeAd ();

		} else if (CheckExternalApps._instance.ifAppInstalled (CheckExternalApps.appList.Emma) == false) {
			games [0].SetActive (true);
			crossPromoCeo.SetActive (true);

		} else if (CheckExternalApps._instance.ifAppInstalled (CheckExternalApps.appList.Masha) == false) { 
			games [1].SetActive (true);
			crossPromoCeo.SetActive (true);

		} else if (CheckExternalApps._instance.ifAppInstalled (CheckExternalApps.appList.Oscar) == false) {
			games [2].SetActive (true);
			crossPromoCeo.SetActive (true);

		} else if (CheckExternalApps._instance.ifAppInstalled (CheckExternalApps.appList.LadyDog) == false) {
			games [3].SetActive (true);
			crossPromoCeo.SetActive (true);
		}

		else {

			// With no ad and every listed app installed, the promo area is hidden and the panel is
			// set to its fixed layout.
			crossPromoCeo.SetActive (false);
			panelTransform.anchoredPosition = new Vector2 (panelTransform.anchoredPosition.x, 0f);
			panelTransform.sizeDelta = new Vector2 (panelTransform.sizeDelta.x, 830.8f);

			darkBackground.anchoredPosition = new Vector2 (darkBackground.anchoredPosition.x, 0f);
			darkBackground.sizeDelta = new Vector2 (darkBackground.sizeDelta.x, 665f);
		}

		// novi

		brojKoina.text = "+ " + LevelManager.THIS.CoinsWonREAL;

		score.text = LevelManager.GlobalScore.ToString ();
		
		// Example: stored best 120 and round score 150 saves 150. With a round score of 90 the 120
		// is kept.
		if ( PlayerPrefs.GetInt ("ConnectHighScore", 0 ) < LevelManager.GlobalScore) {
			PlayerPrefs.SetInt ("ConnectHighScore" , LevelManager.GlobalScore);
		} 
		
		
		highScore.text = PlayerPrefs.GetInt ("ConnectHighScore" , 0 ).ToString () ;

		// The stored best score is sent, not this round's score.
		int pomSkor = PlayerPrefs.GetInt ("ConnectHighScore" , 0) ;
		
		if (GameObject.Find ("Komunikacija") != null) {
			GameObject.Find ("Komunikacija").SendMessage ("ScoreZaConnect", pomSkor);
		}
	
	}

	void OnDisable () {
		// Clears the shared score so the next round starts from zero, and asks for a fresh native
		// ad for the next time the screen opens.
		LevelManager.GlobalScore = 0;
		UnifiedNativeAdController._instance.RequestNativeAd ();
	}

	// novi end

	void Start () {
		if (pozadinskiZvuk != null) {
			pozadinskiZvuk.Stop ();
		}

		Constants.odigraoMiniIgricu = true;
		Constants.brojacPartijaMiniGames++;
	
		if (GameObject.Find ("Komunikacija") != null) {
			GameObject.Find ("Komunikacija").SendMessage ("LogujFlurryDogadjaj", "minigame_juicysplash_endgame");
		}
	
		// A round that just played a video skips the interstitial once and clears the flag.
		if (Constants.pustenVideoMiniIgre) {
			Constants.pustenVideoMiniIgre = false;
		} else {
			// The counter is raised first, so with a count of 3 nothing happens and with 4 the ad
			// is requested.
			if (Constants.brojacPartijaMiniGames % 2 == 0) {
				StartCoroutine("PustiReklame");
			}
		}
		
	
	}

	void PustiReklame () {
		if (GameObject.Find ("Komunikacija") != null) {
			GameObject.Find ("Komunikacija").SendMessage ("PrikaziInterstitalReklamu", "juicysplash");
		}
	}

	void Update () { 

		if (Input.GetKeyUp (KeyCode.Escape)) {

			// Back key: shows the loader, or sends "SkloniChartboost" when the Chartboost flag in
			// Constants is set.
			if (Constants.Chartboost == false) {
				loader.SetActive (true);
			} else {
				if (GameObject.Find ("Komunikacija") != null) {
					GameObject.Find ("Komunikacija").SendMessage ("SkloniChartboost");
				}
			}
			
		}

		if (Input.GetMouseButtonDown (0)) {
			rez = RaycastFunct (Input.mousePosition);

			if (rez != string.Empty) {
				AnimacijaDugmeta (rez, 0);
			}

		} else if (Input.GetMouseButtonUp (0)) {
			if (rez != string.Empty) {
				string rez2 = RaycastFunct (Input.mousePosition);

				// Taps that slide off the button are ignored; the release hit must match the press
				// hit.
				if (rez == rez2) {
					if (rez2 == "LeaderboardDugme") {
						KlikZvuk.Play ();
						if (GameObject.Find ("Komunikacija") != null) {
							GameObject.Find ("Komunikacija").GetComponent<Komunikacija> ().OtvoriLeaderBoard (KojaIgrica);
						}

					} else if (rez2 == "RestartDugme") {

						PustiReklame();
						UnityEngine.Debug.Log("Klik na restart");
						LevelManager.GlobalScore = 0;
						
						KlikZvuk.Play ();
						// Reloads the current scene after the score is reset and the click sound
						// starts.
						Application.LoadLevel (Application.loadedLevel);

					} else if (rez2 == "QuitDugme") {

						PustiReklame();
						UnityEngine.Debug.Log("Klik na restart");
						LevelManager.GlobalScore = 0;
						
						KlikZvuk.Play ();
						loader.SetActive (true);

					} else if (rez2 == "ReturnToMenuButton") {
						PustiReklame();
						KlikZvuk.Play ();
						loader.SetActive (true);

					} else if (rez2 == "DoubleCoinsDugme") {
						KlikZvuk.Play ();
						if (GameObject.Find ("Komunikacija") != null) {
						GameObject.Find ("Komunikacija").SendMessage ("InAppKupovina", "DoubleCoins");
						}
						
					} else if (rez2 == "emmaDugme") {
						
						Application.OpenURL ("https://play.google.com/store/apps/details?id=com.mycatemma.virtualpet");
						
					} else if (rez2 == "oscarDugme") {
						Application.OpenURL ("https://play.google.com/store/apps/details?id=com.oscarthecat.myvirtualpet");
					} else if (rez2 == "mashaDugme") {
						Application.OpenURL ("https://play.google.com/store/apps/details?id=com.mashathedog.myvirtualpet");
					} else if (rez2 == "ladyDogDugme") {
						Application.OpenURL ("https://play.google.com/store/apps/details?id=com.mytalkingladydog.virtualpet");
				}

			}
		}
			// Runs on every release and resets the animator of the object saved in pom, even when
			// no action fired.
			AnimacijaDugmeta (rez, 1);
	}
}

	/// <summary>
	/// Name of the last pressed object, kept so that the release can find the same animator again.
	/// </summary>
	string pom=string.Empty;

	//Animacija za dugmad u igrici 
	void AnimacijaDugmeta (string arg, int on) {
		
		if (on == 0) {
			pom=arg;
			if (GameObject.Find (pom) != null) {
				if (GameObject.Find (pom).GetComponent<Animator> () != null) {
					GameObject.Find (pom).GetComponent<Animator> ().SetBool ("dugmePritisnuto", true);
				}
				
			}
		} else {
			if (GameObject.Find (pom) != null) {
				if (GameObject.Find (pom).GetComponent<Animator> () != null) {
					GameObject.Find (pom).GetComponent<Animator> ().SetBool ("dugmePritisnuto", false);
				}
				
			}
		}
	} 
	
	//Vraca potreban gameObject preko Raycast-a
	string RaycastFunct(Vector3 touch){
		
		RaycastHit hit;
		Ray ray = smashCamera.ScreenPointToRay (touch+new Vector3(0,0,4.71f));
		// Rays reach 30 units. A miss returns an empty string, which Update treats as "no button".
		if (Physics.Raycast(ray,out hit ,30f)) {
			return hit.transform.name ;
		} else {
			return string.Empty ;
		}
	}
}
