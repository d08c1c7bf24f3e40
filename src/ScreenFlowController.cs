/*
 * Deactivates each object in otherScreens, then activates mainScene, so mainScene ends active even
 * if it is also listed.
 */
using UnityEngine;

public class ScreenFlowController : MonoBehaviour {

    public GameObject mainScene;
    public GameObject[] otherScreens;

    public void TurnOnMainScene()
    {
        for (int i = 0; i < otherScreens.Length; i++)
        {
            otherScreens[i].SetActive(false);
        }

        mainScene.SetActive(true);
    }
}
