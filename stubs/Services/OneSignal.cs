// Stand-in for the OneSignal push SDK (OneSignal, as PushNotifyManager in src/Assets/OneSignal
// would use it): Init keeps the handler the game registers; there is no push service, so a
// notification arrives only when the host or a test calls DeliverNotification.
// Host.onReset forgets the handler.
using System.Collections.Generic;
using UnityEngine;

public static class OneSignal
{
    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

    private static NotificationReceived _notificationDelegate;

    static OneSignal()
    {
        Host.onReset += () => _notificationDelegate = null;
    }

    // Registers the game's notification handler.
    public static void Init(string appId, NotificationReceived inNotificationDelegate)
    {
        _notificationDelegate = inNotificationDelegate;
        Debug.Log("OneSignal: Init " + appId);
    }

    // Host/test hook: hands a notification to the registered handler; false if none is registered.
    public static bool DeliverNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
        if (_notificationDelegate == null)
        {
            Debug.Log("OneSignal: notification '" + message + "' dropped: no handler registered");
            return false;
        }
        _notificationDelegate(message, additionalData, isActive);
        return true;
    }
}
