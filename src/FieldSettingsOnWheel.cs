/*
 * Holds one wheel field's reward amount and lets callers switch its coin and diamond faces and set
 * the number each shows.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the wheel's eight fields: pays coins or diamonds.
/// </summary>
public class FieldSettingsOnWheel : MonoBehaviour {

    /// <summary>
    /// Nothing here sets these flags.
    /// </summary>
    public bool receivingCoins;
    public bool receivingDiamonds;
    public int rewardForField;

    public GameObject coinField;
    public GameObject diamondField;
    public Text coinText;
    public Text diamondText;

    public void SetCoinValue(int value)
    {
        coinText.text = value.ToString();
    }

    public void SetDiamondValue(int value)
    {
        diamondText.text = value.ToString();
    }

    /// <summary>
    /// Changes only the stored amount, not the number shown on the field.
    /// </summary>
    public void SetRewardForField(int value)
    {
        rewardForField = value;
    }

    public void SetCoinFieldState(bool state)
    {
        coinField.SetActive(state);
    }

    public void SetDiamondFieldState(bool state)
    {
        diamondField.SetActive(state);
    }
}
