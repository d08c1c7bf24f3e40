using UnityEngine;

/// <summary>
/// The dress-up character, as far as the seven-day reward reaches it.
/// </summary>
public class DressUpCharacter : MonoBehaviour {

    /// <summary>
    /// Set once the items kept for the seven-day reward are unlocked.
    /// </summary>
    public const string otkljucaniPredmetiKey = "OtkljucaniPredmetiZa7Dana";

    public GameObject newElementsBadge;

    public void UnlockItemsAfter7Days()
    {
        PlayerPrefs.SetInt(otkljucaniPredmetiKey, 1);
    }

    public void SetNewElementsBadgeMainInterface()
    {
        if (PlayerPrefs.HasKey(otkljucaniPredmetiKey))
        {
            newElementsBadge.SetActive(true);
        }
    }
}
