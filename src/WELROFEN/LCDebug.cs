using UnityEngine;

namespace WELROFEN
{
  /// <summary>
  /// The library's log; every line goes to Debug.Log.
  /// </summary>
  public class LCDebug
  {
    private LCDebug(){ }

    public static void Log(object message)
    {
      Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
      Debug.LogWarning(message);
    }

    /// <summary>
    /// Lines of the library itself.
    /// </summary>
    public static void CoreLog(object message)
    {
      Debug.Log("[LC] " + message);
    }

    public static void CoreLogError(object message)
    {
      Debug.LogError("[LC] " + message);
    }
  }
}
