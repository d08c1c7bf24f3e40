using UnityEngine;

/// <summary>
/// The player's coins and diamonds, kept in PlayerPrefs.
/// </summary>
public class CoinsController : MonoBehaviour {

    public void IncreaseNumberOfCoins(int amount)
    {
        PlayerPrefs.SetInt("Novcici", PlayerPrefs.GetInt("Novcici", 0) + amount);
    }

    public void IncreaseNumberOfDiamonds(int amount)
    {
        PlayerPrefs.SetInt("Dijamanti", PlayerPrefs.GetInt("Dijamanti", 0) + amount);
    }
}
