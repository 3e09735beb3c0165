/*
 * Starts OneSignal push setup on Start with the inspector-assigned APP_ID.
 */
using UnityEngine;

public class PushNotificationService : MonoBehaviour
{
    public string APP_ID;

    void Start()
    {
        OneSignal.StartInit(APP_ID).EndInit();
    }
}
