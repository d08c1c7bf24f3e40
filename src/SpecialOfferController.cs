/*
 * Decides whether the special offer may show and stores the result in Constants.prikaziSpecial.
 * Awake first clears a purchase marker older than six days. Each enable or resume then requires
 * two things. At least 24 whole hours must have passed since the stored first-launch time, or
 * Sesija must exceed 1. Today must also be an offer day with no purchase marker.
 */
using System;
using UnityEngine;

public class SpecialOfferController : MonoBehaviour {

    public DialogController dialogController;

    public GameObject buttonSpecialOffer;
    private bool pause;
    private void Awake()
    {
        pause = true;

        // Local time is compared with the purchase time. With the key missing, the default is now,
        // so the difference is zero and nothing is deleted.
        DateTime now = DateTime.Now;
        long deserTime = Convert.ToInt64(PlayerPrefs.GetString("KupioSpecialOfferDijamanti", DateTime.Now.ToBinary().ToString()));

        DateTime storedTime = DateTime.FromBinary(deserTime);

        TimeSpan diff = now.Subtract(storedTime);
        if (diff.TotalDays > 6)
        {
            PlayerPrefs.DeleteKey("KupioSpecialOfferDijamanti");
        }
    }

	void OnEnable () {
        CheckSpecialOffer();
	}

    private void CheckSpecialOffer()
    {
        if (CheckTimeSinceStartup() && CheckDay())
        {
            Constants.prikaziSpecial = true;
        }
        else
        {
            Constants.prikaziSpecial = false;
            buttonSpecialOffer.SetActive(false);
            // Failing either check also hides the offer button and closes dialog 13.
            dialogController.QuitDialog(13);
        }
    }

    public void BoughtSpecialOfferTurnOffButton()
    {
        buttonSpecialOffer.SetActive(false);
    }

    private bool CheckDay()
    {
        DateTime currentTime = DateTime.Now;
        Debug.Log("Today is: " + currentTime.DayOfWeek);

        // The test flag narrows offer days to Tuesday; otherwise they are Friday to Sunday. In
        // both cases an existing purchase marker blocks the offer.
        if (Constants.dnevniBonustest)
        {
            if (currentTime.DayOfWeek == DayOfWeek.Tuesday)
            {
                if (!PlayerPrefs.HasKey("KupioSpecialOfferDijamanti"))
                {
                    return true;
                }

                return false;
            }
            return false;
        }
        else
        {
            if (currentTime.DayOfWeek == DayOfWeek.Friday ||
            currentTime.DayOfWeek == DayOfWeek.Saturday ||
            currentTime.DayOfWeek == DayOfWeek.Sunday)
            {
                if (!PlayerPrefs.HasKey("KupioSpecialOfferDijamanti"))
                {
                    return true;
                }

                return false;
            }

            return false;
        }
            
            
        
    }



    private bool CheckTimeSinceStartup()
    {
        DateTime currentTime = DateTime.Now;

        long deserTime = Convert.ToInt64(PlayerPrefs.GetString("PrvoPaljenjeIgre", DateTime.Now.ToBinary().ToString()));

        DateTime storedTime = DateTime.FromBinary(deserTime);

        TimeSpan diff = currentTime.Subtract(storedTime);
        int hours = (int)diff.TotalHours;
        int days = (int)diff.TotalDays;
        // Setting the key makes the 7_days_retention event log at most once, and only if a
        // Komunikacija object is found.
        if (days > 6 && !PlayerPrefs.HasKey("vratioSeUIgruPosleSedamDana"))
        {
            PlayerPrefs.SetString("vratioSeUIgruPosleSedamDana", "back");
            if (GameObject.Find("Komunikacija") != null)
            {
                GameObject.Find("Komunikacija").GetComponent<Komunikacija>().LogujFlurryDogadjaj("7_days_retention");
            }
        }
        // TotalHours is truncated, so 23.9 hours gives 23 and fails unless Sesija is above 1,
        // while 24.0 hours passes.
        if (hours > 23 || PlayerPrefs.GetInt("Sesija")>1)
        {
            return true;
        }

        return false;
    }

    private void OnApplicationPause(bool arg)
    {
        if (pause)
        {
            if (!arg)
            {
                CheckSpecialOffer();
            }
        }
    }
}
