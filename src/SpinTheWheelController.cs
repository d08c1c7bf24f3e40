/*
 * Runs a fortune-wheel screen that pays coins or diamonds. On enable it stops other sounds and
 * fills the fields alternately with random coin and diamond amounts. It also shows the stop button
 * and starts a repeating hint hand. BeginSlowingDown and WheelStoped react to the wheel:
 * WheelStoped maps the resting angle to a field and shows its prize. CollectReward pays through
 * coinsController and allows another spin only if a video ad is reported.
 * ResetStateWhenWatchingVideoAgain reruns the setup for that spin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpinTheWheelController : MonoBehaviour {

    public ScreenFlowController screenFlowController;
    public MainSceneManager mainSceneManager;
    public EnergyController energyController;
    public CoinsController coinsController;

    public Transform[] fields;
    public WheelOfFortune wheel;

    private bool receivingCoins;
    private bool receivingDiamonds;
    private bool allowedToQuit;

    private int winField;
    private int coinsAmountReceived;
    private int diamondsAmountReceived;

    public GameObject watchButton;
    public GameObject closeVideoButton;
    public GameObject stopSpinButton;

    public Animator rewardAnimator;
    public GameObject handForStop;

    public GameObject icoCoin;
    public GameObject icoDiamond;
    public Text[] rewardText;
    public GameObject[] rewardTxtObjects;

    /// <summary>
    /// Persists across SetFields calls and is never reset, so the coin-or-diamond alternation
    /// continues where the previous fill ended. With an even field count, each fill starts with
    /// coins.
    /// </summary>
    private int counter = 0;

    private void OnEnable()
    {
        SoundController.soundController.StopAllSounds();
        MusicController._instance.HappyMusicTheme();
        MusicController._instance.ResetAllBools();

        // Set here and cleared in OnDisable, so the flag is true while this screen is enabled.
        Constants.wheelOfFortuneActive = true;
        allowedToQuit = false;
        RotateFields();

        SetOnStart();
        SetButtons(false);
        stopSpinButton.SetActive(true);
        StartCoroutine("HandPointingToStop");
    }

    private void OnDisable()
    {
        Constants.wheelOfFortuneActive = false;
    }

    /// <summary>
    /// Shows the hand after three seconds and hides it three seconds later. TurnOffHand then
    /// restarts this coroutine, so the hint repeats every six seconds until BeginSlowingDown stops
    /// it.
    /// </summary>
    IEnumerator HandPointingToStop()
    {
        yield return new WaitForSeconds(3f);
        handForStop.SetActive(true);
        yield return new WaitForSeconds(3f);
        TurnOffHand();
    }

    private void TurnOffHand()
    {
        handForStop.SetActive(false);
        StopCoroutine("HandPointingToStop");
        StartCoroutine("HandPointingToStop");
    }

    private void RotateFields()
    {
        for (int i = 0; i < fields.Length; i++)
        {
            // Each field is rotated a further -45 degrees around z, so field index i matches the
            // 45-degree sector SetWinnings maps to i.
            fields[i].localEulerAngles = new Vector3(0,0, i * -45);
        }
    }

    private void SetOnStart()
    {
        // The reward panel is hidden first. Then both reward markers on every field are cleared,
        // and SetFields turns one marker back on per field.
        rewardAnimator.SetBool("rewardState", false);
        TurnOffRewardsDisplayedOnFields();
        SetFields();
    }

    private void SetButtons(bool spinActive)
    {
        watchButton.SetActive(spinActive);
        closeVideoButton.SetActive(spinActive);
    }

    private void SetWinnings()
    {
        // The wheel's z angle selects a 45-degree sector. For example, 100 degrees lies in (90,
        // 135] and gives field 2, and 350 gives field 7.
        float angleOfObject = Mathf.Abs(wheel.transform.localEulerAngles.z);
        if (angleOfObject > 0 && angleOfObject <= 45)
        {
            winField = 0;
        }else
        if (angleOfObject > 45 && angleOfObject <= 90)
        {
            winField = 1;
        }else
        if (angleOfObject > 90 && angleOfObject <= 135)
        {
            winField = 2;
        }else
        if (angleOfObject > 135 && angleOfObject <= 180)
        {
            winField = 3;
        }
        else if (angleOfObject > 180 && angleOfObject <= 225)
        {
            winField = 4;
        }
        else if (angleOfObject > 225 && angleOfObject <= 270)
        {
            winField = 5;
        }
        else if (angleOfObject > 270 && angleOfObject <= 315)
        {
            winField = 6;
        }
        else if (angleOfObject > 315 && angleOfObject <= 360)
        {
            winField = 7;
        }
        

        Debug.Log("Wheel stops at: " + angleOfObject + " field: "+winField);
        // The field's own flags decide the currency. Index 1 of rewardTxtObjects and rewardText is
        // used for diamonds and index 0 for coins. The amount shown is the one SetFields stored on
        // that field.
        if (fields[winField].GetComponent<FieldSettingsOnWheel>().receivingDiamonds)
        {
            rewardTxtObjects[1].SetActive(true);
            rewardTxtObjects[0].SetActive(false);
            icoCoin.SetActive(false);
            icoDiamond.SetActive(true);
            diamondsAmountReceived = fields[winField].GetComponent<FieldSettingsOnWheel>().rewardForField;
            rewardText[1].text = "+" + diamondsAmountReceived.ToString();
        }else
        if (fields[winField].GetComponent<FieldSettingsOnWheel>().receivingCoins)
        {
            rewardTxtObjects[0].SetActive(true);
            rewardTxtObjects[1].SetActive(false);
            icoDiamond.SetActive(false);
            icoCoin.SetActive(true);
            coinsAmountReceived = fields[winField].GetComponent<FieldSettingsOnWheel>().rewardForField;
            rewardText[0].text = "+" + coinsAmountReceived.ToString();
        }
    }

    public void WheelStoped()
    {
        allowedToQuit = false;
        SetWinnings();
        SoundController.soundController.PlayInterfaceSound(12);
        rewardAnimator.SetBool("rewardState", true);
        stopSpinButton.SetActive(false);
    }

    public void CollectReward()
    {
        SoundController.soundController.PlaySound(10);
        // The payout is read from fields[winField] as set by SetWinnings, so WheelStoped has to
        // run before this.
        CollectRewards();
        CheckVideoAds();
        allowedToQuit = true;
        wheel.LightAnimation(0);
        rewardAnimator.SetBool("rewardState", false);
    }

    public void QuitScreen()
    {
        if (Constants.pustenVideoNaKutiju)
        {
            Constants.pustenVideoNaKutiju=false;
        }
        screenFlowController.TurnOnMainScene();
        mainSceneManager.WheelOfFortuneCamera();
    }
    

    /// <summary>
    /// Constants.imaVideoReklame is read right after ProveriVideoReklame is called. Without a
    /// Komunikacija object, the flag is read as it already stands.
    /// </summary>
    private void CheckVideoAds()
    {

        if (GameObject.Find("Komunikacija")!=null)
        {
            GameObject.Find("Komunikacija").GetComponent<Komunikacija>().ProveriVideoReklame("sss");
        }
        

        if (Constants.imaVideoReklame)
        {
            VideoAdsChecked(true);
        }
        else {
            VideoAdsChecked(false);
        }
    }

    /// <summary>
    /// The close button is shown in both cases. Only the watch button and the wheel's permission to
    /// spin follow the ad result.
    /// </summary>
    private void VideoAdsChecked(bool videoFound)
    {
        if (videoFound)
        {
            SetButtons(true);
            closeVideoButton.SetActive(true);
            wheel.SetIfWheelCanSpin(true);
        }
        else
        {
            SetButtons(false);
            closeVideoButton.SetActive(true);
            wheel.SetIfWheelCanSpin(false);
        }
    }

    public void ResetStateWhenWatchingVideoAgain()
    {
        SetButtons(false);
        SetOnStart();
        // Toggling the wheel's game object off and on makes Unity send it disable and enable
        // callbacks again before the stop button returns.
        wheel.gameObject.SetActive(false);
        wheel.gameObject.SetActive(true);
        stopSpinButton.SetActive(true);
    }


    public void BeginSlowingDown()
    {
        stopSpinButton.SetActive(false);
        handForStop.SetActive(false);
        StopCoroutine("HandPointingToStop");
    }

    private void SetFields()
    {
        for (int i = 0; i < fields.Length; i++)
        {

            // Sets receivingCoins or receivingDiamonds for this field. The branches below read
            // that flag and clear it again.
            ReturnChildForActivation();

            if (receivingCoins)
            {
                receivingCoins = false;
                int coinsAmount = ReturnRewardCoins();
                fields[i].GetComponent<FieldSettingsOnWheel>().SetCoinValue(coinsAmount);
                fields[i].GetComponent<FieldSettingsOnWheel>().SetRewardForField(coinsAmount);
                fields[i].GetComponent<FieldSettingsOnWheel>().SetCoinFieldState(true);
                fields[i].GetComponent<FieldSettingsOnWheel>().receivingCoins = true;
                fields[i].GetComponent<FieldSettingsOnWheel>().receivingDiamonds = false;
            }else 
            if (receivingDiamonds)
            {
                receivingDiamonds = false;
                int diamondsAmount = ReturnRewardDiamonds();
                fields[i].GetComponent<FieldSettingsOnWheel>().SetDiamondValue(diamondsAmount);
                fields[i].GetComponent<FieldSettingsOnWheel>().SetRewardForField(diamondsAmount);
                fields[i].GetComponent<FieldSettingsOnWheel>().SetDiamondFieldState(true);
                fields[i].GetComponent<FieldSettingsOnWheel>().receivingCoins = false;
                fields[i].GetComponent<FieldSettingsOnWheel>().receivingDiamonds = true;
            }
        }
    }

    private void TurnOffRewardsDisplayedOnFields()
    {
        for (int i = 0; i < fields.Length; i++)
        {
            fields[i].GetComponent<FieldSettingsOnWheel>().SetCoinFieldState(false);
            fields[i].GetComponent<FieldSettingsOnWheel>().SetDiamondFieldState(false);
        }
    }
 
    private void CollectRewards()
    {
        if (fields[winField].GetComponent<FieldSettingsOnWheel>().receivingDiamonds)
        {
            int reward = fields[winField].GetComponent<FieldSettingsOnWheel>().rewardForField;
            coinsController.IncreaseNumberOfDiamonds(reward);
        }else
        if (fields[winField].GetComponent<FieldSettingsOnWheel>().receivingCoins)
        {
            int reward = fields[winField].GetComponent<FieldSettingsOnWheel>().rewardForField;
            coinsController.IncreaseNumberOfCoins(reward);
        }
    }

    private int ReturnRewardCoins()
    {
        // Unity's integer Random.Range excludes the upper bound, so coins range from 100 to 299.
        int reward = Random.Range(100, 300);

        return reward;
    }

    private int ReturnRewardDiamonds()
    {
        // For the same reason, diamonds range from 2 to 11.
        int reward = Random.Range(2, 12);

        return reward;
    }

    private int ReturnChildForActivation()
    {
        int child = 0;
        // Even counter values give coins and child 0, and odd values give diamonds and child 1, so
        // fields alternate coin, diamond, coin.
        if(counter % 2 == 0)
        {
            receivingCoins = true;
            receivingDiamonds = false;
            child = 0;
        }
        else
        {
            receivingCoins = false;
            receivingDiamonds = true;
            child = 1;
        }
        counter++;
        return child;
    }
}
