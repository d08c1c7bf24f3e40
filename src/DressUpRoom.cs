using UnityEngine;

public class DressUpRoom : MonoBehaviour {

    /// <summary>
    /// Lock marks over the items kept for the seven-day reward.
    /// </summary>
    public GameObject[] lockedItems;

    public void PodesiStanjeOtkljucavanja()
    {
        bool zakljucano = !PlayerPrefs.HasKey(DressUpCharacter.otkljucaniPredmetiKey);

        for (int i = 0; i < lockedItems.Length; i++)
        {
            lockedItems[i].SetActive(zakljucano);
        }
    }
}
