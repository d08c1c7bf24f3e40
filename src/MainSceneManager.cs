/*
 * Turns the wheel-of-fortune camera object off and the main camera object on.
 */
using UnityEngine;

public class MainSceneManager : MonoBehaviour {

    public GameObject wheelOfFortuneCamera;
    public GameObject mainCamera;

    public void WheelOfFortuneCamera()
    {
        wheelOfFortuneCamera.SetActive(false);
        mainCamera.SetActive(true);
    }
}
