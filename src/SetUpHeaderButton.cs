/*
 * Shows or hides the header button's active-state object.
 */
using UnityEngine;

public class SetUpHeaderButton : MonoBehaviour {

    public GameObject active;

    public void SetActiveButton(bool arg)
    {
        active.SetActive(arg);
    }
}
