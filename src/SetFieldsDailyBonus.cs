/*
 * Drives one field of the daily bonus display. Two parallel arrays hold the field's state visuals:
 * fieldStateC is used when Constants.dobijaNovciceDnevneNagrade is set and fieldStateD otherwise,
 * indexed 0 current, 1 completed, 2 skipped and 3 other. SetActiveState hides them all and shows
 * the one that matches the state and the flag. The other methods toggle the reward animation, the
 * check marks and the reward texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetFieldsDailyBonus : MonoBehaviour {

    public GameObject[] fieldStateD;
    public GameObject[] fieldStateC;
    public Text valueText;
    public GameObject rewardAnimation;
    public GameObject checkMark;
    public GameObject checkMark2;

    public Text[] allRewardFiledTexts;

    public Text dayText, missedText;


    

    public bool IsActiveField()
    {
        // Index 0 is the current-state visual, so this is true for the current day's field;
        // activeInHierarchy also requires every parent to be active.
        if (fieldStateD[0].activeInHierarchy || fieldStateC[0].activeInHierarchy)
        {
            return true;
        }

        return false;
    }

    public void ActivateRewardAnimation()
    {
        rewardAnimation.SetActive(true);
    }

    public void DeactivateRewardAnimation()
    {
        rewardAnimation.SetActive(false);
    }

    public void ActivateCheckMark()
    {
        checkMark.SetActive(true);
        checkMark2.SetActive(true);
    }
    
    public void SetRewardValue(int value)
    {

        for (int i = 0; i < allRewardFiledTexts.Length; i++)
        {
            // Example: 25 gives "+25" in every reward text, and 0 gives "+0".
            allRewardFiledTexts[i].text = "+" + value.ToString();
        }
    }


    public void SetActiveState(DailyRewardController.DailyBonusFieldState state)
    {
        // Ugasi sve!

        for (int i = 0; i < fieldStateD.Length; i++)
        {
            // fieldStateC is indexed with fieldStateD's length, so it needs at least as many
            // entries.
            fieldStateD[i].SetActive(false);
            fieldStateC[i].SetActive(false);
        }


        // A state that matches none of the four branches leaves every visual hidden and both
        // labels as they were.
        if (state == DailyRewardController.DailyBonusFieldState.CurrentState)
        {
            if (Constants.dobijaNovciceDnevneNagrade)
            {
                fieldStateC[0].SetActive(true);
            }
            else
            {
                fieldStateD[0].SetActive(true);
            }

            dayText.gameObject.SetActive(true);
            missedText.gameObject.SetActive(false);
        }
        else
            if (state == DailyRewardController.DailyBonusFieldState.CompletedState)
        {
            if (Constants.dobijaNovciceDnevneNagrade)
            {
                fieldStateC[1].SetActive(true);
            }
            else
            {
                fieldStateD[1].SetActive(true);
            }

            dayText.gameObject.SetActive(true);
            missedText.gameObject.SetActive(false);
        
        }
        else
            if (state == DailyRewardController.DailyBonusFieldState.SkippedState)
        {
            if (Constants.dobijaNovciceDnevneNagrade)
            {
                fieldStateC[2].SetActive(true);
            }
            else
            {
                fieldStateD[2].SetActive(true);
            }

            // Only a skipped day swaps the day label for the missed label; every other state shows
            // the day label.
            dayText.gameObject.SetActive(false);
            missedText.gameObject.SetActive(true);
        }
        else if (state == DailyRewardController.DailyBonusFieldState.OtherState)
        {
            if (Constants.dobijaNovciceDnevneNagrade)
            {
                fieldStateC[3].SetActive(true);
            }
            else
            {
                fieldStateD[3].SetActive(true);
            }

            dayText.gameObject.SetActive(true);
            missedText.gameObject.SetActive(false);
        }
    }
}
