/*
 * Decides, after a connectivity check, which of two reward buttons to show, and counts down to a
 * seven-day reward. Each enable, or each resume after Start has run, restarts
 * checkInternetConnection. That coroutine waits two seconds and requests a web page. On success it
 * picks buttons from PlayerPrefs flags; on failure both stay hidden. The deadline is stored as a
 * DateTime binary string. SetTimer and HaveSevenDaysPassed read it into the shared timeLeft field,
 * which StartTimer lowers every second until TimesUp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpecialButtonsController : MonoBehaviour {

    public static SpecialButtonsController _instance;

    public DressUpCharacter dressLogic;
    public GameObject dressUpRoom;
    /// <summary>
    /// Stays false until Start, so OnApplicationPause ignores resume events that arrive before
    /// Start has run.
    /// </summary>
    private bool pause;

    public Text timerTXT;
    private double timeLeft = -1;

    public GameObject buttonWithTimer;
    public GameObject buttonWithoutTimer;

    public GameObject codeSystemButton;
    public GameObject sevenDaysButton;

    /// <summary>
    /// The singleton is claimed in Awake; a second instance destroys its own game object.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        pause = true;
    }

    private void OnEnable()
    {
        // The temp flag marks a reward collected in the session recorded in TrenutnaSesija. Once
        // Sesija has grown past that value, the flag is promoted to the permanent
        // PokupioNagradaZa7dana key, which checkInternetConnection treats as collected.
        if (PlayerPrefs.HasKey("PokupioNagradaZa7danaTemp"))
        {
            int sesije = PlayerPrefs.GetInt("Sesija", 0);
            int tekucaSesija = PlayerPrefs.GetInt("TrenutnaSesija", 0);
            if (sesije > tekucaSesija)
            {
                PlayerPrefs.SetString("PokupioNagradaZa7dana","seven");
            }
        }

        // Both buttons stay hidden until the coroutine decides. Stopping it by name before
        // starting means repeated enables never run two checks at once.
        TurnOffBothButtons();
        StopCoroutine("checkInternetConnection");
        StartCoroutine("checkInternetConnection");

    }

    private void OnDisable()
    {
        CancelInvoke("TurnOffCodeSystemButtonWithDelay");
    }

    IEnumerator checkInternetConnection()
    {
        yield return new WaitForSeconds(2.0f);
        WWW www = new WWW("https://google.com");
        yield return www;
        if (www.error == null)
        {
            // Branch order matters. Both keys present hides everything. Only the seven-day key
            // shows the code button. A temp flag alone, from the current session, falls through to
            // the final else.
            if (PlayerPrefs.HasKey("PokupioNagradaZa7dana") && PlayerPrefs.HasKey("PokupioNagradaZaChestCode"))
            {
                TurnOffBothButtons();
            }
            else if (PlayerPrefs.HasKey("PokupioNagradaZa7dana"))
            {
                sevenDaysButton.SetActive(false);
                codeSystemButton.SetActive(true);
            }
            else if (!PlayerPrefs.HasKey("PokupioNagradaZa7danaTemp"))
            {
                sevenDaysButton.SetActive(true);
                codeSystemButton.SetActive(false);

                // The deadline is written only once, so later launches count down to the same
                // moment instead of restarting the week.
                if (!PlayerPrefs.HasKey("Vreme7DanaUnapred"))
                {
                    DateTime now = DateTime.UtcNow;


                    DateTime deadline = now.AddDays(7);
                    PlayerPrefs.SetString("Vreme7DanaUnapred", deadline.ToBinary().ToString());
                    if (Constants.sedamDanaTest)
                    {
                        now = DateTime.UtcNow;

                        deadline = now.AddMinutes(1);
                        PlayerPrefs.SetString("Vreme7DanaUnapred", deadline.ToBinary().ToString());
                    }

                }

                if (HaveSevenDaysPassed())
                {
                    TimesUp();
                }
                else
                {
                    SetTimer();
                }
            }
            else
            {
                TurnOffBothButtons();
            }
            
        }
        else
        {
            Debug.Log("No Internet Connection: " + www.error);
            TurnOffBothButtons();
        }
    }

    /// <summary>
    /// Stores the temp flag and the current Sesija so that OnEnable in a later session makes the
    /// collection permanent. It then unlocks items through dressLogic and refreshes the dress-up
    /// room's lock state only while that room is active.
    /// </summary>
    public void CollectedRewardAfterSevenDays()
    {
        PlayerPrefs.SetString("PokupioNagradaZa7danaTemp", "temp");
        PlayerPrefs.SetInt("TrenutnaSesija", PlayerPrefs.GetInt("Sesija", 0));
        sevenDaysButton.SetActive(false);


        dressLogic.UnlockItemsAfter7Days();
        dressLogic.SetNewElementsBadgeMainInterface();

        if (dressUpRoom.activeInHierarchy)
        {
            dressUpRoom.GetComponent<DressUpRoom>().PodesiStanjeOtkljucavanja();
        }
    }
    

    public void TurnOffBothButtons()
    {
        sevenDaysButton.SetActive(false);
        codeSystemButton.SetActive(false);
    }

    /// <summary>
    /// Stops the ticking and swaps the timer button for the plain one. The reward is granted
    /// immediately only when the dress-up room is active.
    /// </summary>
    public void TimesUp()
    {
        CancelInvoke("StartTimer");
        buttonWithTimer.SetActive(false);
        buttonWithoutTimer.SetActive(true);
        if (dressUpRoom.activeInHierarchy)
        {
            CollectedRewardAfterSevenDays();
        }
    }

    private void SetTimer()
    {
        DateTime now = DateTime.UtcNow;
        long deserTime = Convert.ToInt64(PlayerPrefs.GetString("Vreme7DanaUnapred", DateTime.UtcNow.ToBinary().ToString()));

        DateTime storedTime = DateTime.FromBinary(deserTime);

        TimeSpan diff = storedTime.Subtract(now);
        timeLeft = diff.TotalSeconds;
        
        if (timeLeft > 0)
        {
            buttonWithTimer.SetActive(true);
            buttonWithoutTimer.SetActive(false);

            CancelInvoke("StartTimer");
            InvokeRepeating("StartTimer",1,1);
        }
        else
        {
            TimesUp();
        }
    }

    /// <summary>
    /// Lowers timeLeft by one and renders it with integer division. For 90061 seconds, days is 1,
    /// hours is 25 % 24 = 1 and minutes is 1501 % 60 = 1, giving 1d:01h. Below a day it shows hours
    /// and minutes, and below an hour minutes and seconds. At zero it calls TimesUp and shows
    /// 00m:00s.
    /// </summary>
    private void StartTimer()
    {
        timeLeft -= 1;
        if (timeLeft <= 0)
        {
            timeLeft = 0;
            TimesUp();
        }
        int zbirRazlike = Mathf.CeilToInt((float)timeLeft);
        float days = zbirRazlike / 86400;
        float hours = (zbirRazlike / 3600) % 24;
        float minutes = zbirRazlike / 60 % 60;
        float seconds = (zbirRazlike) % 60;

        if (days >= 1)
        {
            timerTXT.text = string.Format("{0}d:{1:00}h", days, hours);
        }
        else if (hours >= 1)
        {
            timerTXT.text = string.Format("{0:00}h:{1:00}m", hours, minutes);
        }
        else
        {
            timerTXT.text = string.Format("{0:00}m:{1:00}s", minutes, seconds);
        }
    }
    /// <summary>
    /// Also refreshes timeLeft as a side effect. With no stored key, the default is the current
    /// time, so the difference is not positive and it reports true.
    /// </summary>
    public bool HaveSevenDaysPassed()
    {
        DateTime now = DateTime.UtcNow;
        long deserTime = Convert.ToInt64(PlayerPrefs.GetString("Vreme7DanaUnapred", DateTime.UtcNow.ToBinary().ToString()));

        DateTime storedTime = DateTime.FromBinary(deserTime);

        TimeSpan diff = storedTime.Subtract(now);
        timeLeft = diff.TotalSeconds;
        
        if (timeLeft <= 0)
        {
            return true;
        }
        return false;
    }

    private void OnApplicationPause(bool arg)
    {
        if (pause)
        {
            // arg is false on resume, so returning from the background redoes the check and the
            // button choice.
            if (!arg)
            {
                StopCoroutine("checkInternetConnection");
                StartCoroutine("checkInternetConnection");
            }
        }
    }
}
