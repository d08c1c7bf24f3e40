/*
 * Once, at startup, resizes every cell in the listed grid layouts and every box collider under the
 * two holder objects to fit the screen aspect ratio, keeping each height at 170.
 */
using UnityEngine;
using UnityEngine.UI;

public class AboutDeveloperScaleFix : MonoBehaviour
{
    public GridLayoutGroup[] buttonGroup;
    public GameObject buttonHolder, bottomButtonHolder;

    // Use this for initialization
    void Start () {
        float aspectRatio = (float)Screen.width / Screen.height;
        // Example: a 1080x1920 screen gives aspect 0.5625, cell width 665 × 0.5625 − 30.9 ≈ 343.2,
        // and collider width 375 − 56.67 ≈ 318.3.
        float newWidth = 665 * aspectRatio - 30.9f;

        for (int index = 0; index < buttonGroup.Length; index++)
        {
            buttonGroup[index].cellSize = new Vector2(newWidth, 170);
        }

        float newWidthCollider = 666.6667F *aspectRatio - 56.666668F;

        var collider = buttonHolder.GetComponentsInChildren<BoxCollider>();
        var bottomCollider = bottomButtonHolder.GetComponentsInChildren<BoxCollider>();
        for (int index = 0; index < collider.Length; index++)
        {
            collider[index].size = new Vector3(newWidthCollider, 170, 1);
        }

        for (int index = 0; index < bottomCollider.Length; index++)
        {
            bottomCollider[index].size = new Vector3(newWidthCollider, 170, 1);
        }

    }
}
