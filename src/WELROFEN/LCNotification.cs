using UnityEngine;

namespace WELROFEN
{
  public enum LOCALPUSHTYPE
  {
    DailyCheck
  }

  /// <summary>
  /// The device's local notifications, through the Android plugin.
  /// </summary>
  public class LCNotification : MonoBehaviour
  {
    private static AndroidJavaObject lcAndroid;

    private static AndroidJavaObject Plugin
    {
      get
      {
        if(lcAndroid == null) lcAndroid = new AndroidJavaObject("com.fenvora.Library.LCAndroid");
        return lcAndroid;
      }
    }

    public static void AllLocalNotificationCancel()
    {
      Plugin.Call("cancelAllLocalNotification");
    }

    /// <summary>
    /// Shows message after the given seconds; a type has one notification, so a new one replaces
    /// the last of its type.
    /// </summary>
    public static void LocalNotificationSetup(LOCALPUSHTYPE type, string message, int seconds)
    {
      Plugin.Call("setLocalNotification", (int)type, message, seconds);
    }
  }
}
