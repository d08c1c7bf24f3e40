using UnityEngine;

/// <summary>
/// The wheel itself: spins at full speed from 0 degrees each time it is enabled, slows down after
/// the stop button and tells the controller where it stood.
/// </summary>
public class WheelOfFortune : MonoBehaviour {

    public SpinTheWheelController spinTheWheelController;

    // Degrees per second, and how fast the speed falls while slowing.
    public float maxSpeed = 720f;
    public float slowDownRate = 240f;

    private float speed;
    private bool slowingDown;
    private bool stopped;

    void OnEnable()
    {
        transform.localEulerAngles = Vector3.zero;
        speed = maxSpeed;
        slowingDown = false;
        stopped = false;
    }

    /// <summary>
    /// Called by the stop button.
    /// </summary>
    public void StopTheWheel()
    {
        slowingDown = true;
        spinTheWheelController.BeginSlowingDown();
    }

    void Update()
    {
        if (stopped)
        {
            return;
        }

        transform.localEulerAngles = new Vector3(0, 0, transform.localEulerAngles.z + speed * Time.deltaTime);

        if (slowingDown)
        {
            speed -= slowDownRate * Time.deltaTime;

            if (speed <= 0)
            {
                speed = 0;
                stopped = true;
                LightAnimation(1);
                spinTheWheelController.WheelStoped();
            }
        }
    }

    public void LightAnimation(int state)
    {
        GetComponent<Animator>().SetBool("lights", state == 1);
    }

    public void SetIfWheelCanSpin(bool arg)
    {
        GetComponent<Animator>().SetBool("canSpin", arg);
    }
}
