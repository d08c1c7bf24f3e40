using UnityEngine;

/// <summary>
/// Tells which of the sibling apps are installed on the device.
/// </summary>
public class CheckExternalApps : MonoBehaviour {

    public static CheckExternalApps _instance;

    public enum appList { Emma, Masha, Oscar, LadyDog }

    void Awake()
    {
        _instance = this;
    }

    public bool ifAppInstalled(appList app)
    {
        return Binder.CheckIfExternalGameInstalled(app.ToString());
    }
}
