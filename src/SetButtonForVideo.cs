/*
 * Shows or hides the video button from the Constants.imaVideoReklame flag, and when the flag is
 * set makes the button spin every three minutes. Either public starter runs the CheckForChest
 * coroutine by its name, which lets MopsIsSleeping stop it by the same name. The coroutine asks
 * Komunikacija three times and reads the flag one second after each ask.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetButtonForVideo : MonoBehaviour {

    public GameObject videoButton;
    public Animator videoBtnAnim;

    

    public void CheckForVideoAds()
    {
        // Calling this twice starts two coroutines that run side by side to their end.
        StartCoroutine("CheckForChest");
    }

    public void MopsIsSleeping()
    {
        StopCoroutine("CheckForChest");
    }


    public void ActivateCheck()
    {
        StartCoroutine("CheckForChest");
    }

    /// <summary>
    /// Cancels every Invoke on this component, so the repeating spin stops until a new check
    /// schedules it again.
    /// </summary>
    private void OnDisable()
    {
        CancelInvoke();
    }





    /// <summary>
    /// Timeline: set at 0 s, ask at 0 s, set at 1 s, ask at 3 s, set at 4 s, ask at 6 s, set at 7
    /// s, then schedule the spin.
    /// </summary>
    IEnumerator CheckForChest()

    {
        if (Constants.imaVideoReklame)
        {
            videoButton.SetActive(true);
        }
        else
        {
            videoButton.SetActive(false);
        }

        if (GameObject.Find("Komunikacija") != null)
        {
            GameObject.Find("Komunikacija").GetComponent<Komunikacija>().ProveriVideoReklame("ostalo");
        }

        yield return new WaitForSeconds(1.0f);

        if (Constants.imaVideoReklame)
        {
            
            videoButton.SetActive(true);
        }
        else
        {
            videoButton.SetActive(false);
        }

        yield return new WaitForSeconds(2.0f);
       
        if (GameObject.Find("Komunikacija") != null)
        {
            GameObject.Find("Komunikacija").GetComponent<Komunikacija>().ProveriVideoReklame("ostalo");
        }

        yield return new WaitForSeconds(1.0f);

        if (Constants.imaVideoReklame)
        {
            
            videoButton.SetActive(true);
        }
        else
        {
            videoButton.SetActive(false);
        }

        yield return new WaitForSeconds(2.0f);

        if (GameObject.Find("Komunikacija") != null)
        {
            GameObject.Find("Komunikacija").GetComponent<Komunikacija>().ProveriVideoReklame("ostalo");
        }

        yield return new WaitForSeconds(1.0f);

        if (Constants.imaVideoReklame)
        {
            
            videoButton.SetActive(true);
        }
        else
        {
            videoButton.SetActive(false);
        }
        

        if (Constants.imaVideoReklame)
        {
            // First spin after 1 second, then every 180 seconds; a new check replaces the
            // repeating invoke.
            CancelInvoke("ActivateButtonAnimation");
            InvokeRepeating("ActivateButtonAnimation", 1.0f, 180f);
        }
    }

    void ActivateButtonAnimation()
    {
        videoBtnAnim.SetTrigger("spingTheButton");
        Debug.Log("Spinning the WHEEL OF FORTUNE button!");
    }

}
