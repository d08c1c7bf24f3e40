/*
 * Hides the dialog object at the given index of the dialogs array.
 */
using UnityEngine;

public class DialogController : MonoBehaviour {

    public GameObject[] dialogs;

    public void QuitDialog(int index)
    {
        dialogs[index].SetActive(false);
    }
}
