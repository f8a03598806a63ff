/*
 * Schedules and cancels local notifications through an Android Java class, reached using the Unity
 * player's current activity. Each call creates its Java handles fresh and disposes them before
 * returning, so no Java references outlive a call.
 */
using Core.Base;
using UnityEngine;

public class MobileLocalNotification : MonoSingleton<MobileLocalNotification>
{
    public void Show(int second, string Id, string tickerText, string contentTitle, string contentText, string icon_name = "ic_app", string largeicon_name = "app_icon", string package_name = "jp.co.example.celebrity")
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass localNotification = new AndroidJavaClass("jp.co.visualize.unitypush.NotificationManager");

        if (localNotification != null)
        {
            localNotification.CallStatic("SetLocalNotification", activity, second, Id, tickerText, contentTitle, contentText, icon_name, largeicon_name, package_name);
        }
        // Disposal runs whether or not the static call was made, releasing each handle created
        // above.
        localNotification.Dispose();
        activity.Dispose();
        UnityPlayer.Dispose();
    }

    /// <summary>
    /// With the default argument, an empty string is passed to CancelLocalNotification as the id.
    /// </summary>
    public void Cancel(string id = "")
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass notificationManager = new AndroidJavaClass("jp.co.visualize.unitypush.NotificationManager");

        if (notificationManager != null)
        {
            notificationManager.CallStatic("CancelLocalNotification", activity, id);
        }
        notificationManager.Dispose();
        activity.Dispose();
        UnityPlayer.Dispose();
    }
}
