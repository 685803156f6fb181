using System.Collections.Generic;

namespace WELROFEN
{
  public delegate void LCCallbackOnFinish(bool isSuccess);
  public delegate void LCCallbackVoidFromFinish(LCCallbackOnFinish onFinish);
  public delegate bool LCCallbackBoolFromT<T>(T value);
  public delegate void LCCallbackVoidFromVoid();
  public delegate void LCGameCenterCallback(bool isSuccess);

  /// <summary>
  /// Joins callback-style requests into one.
  /// </summary>
  public class LCCallback
  {
    private LCCallback(){ }

    /// <summary>
    /// Starts every request in order and calls onFinish once, after each request has reported,
    /// with true only if all of them reported true. A request that reports twice counts once, one
    /// that never reports keeps onFinish from being called, and onFinish may be null.
    /// </summary>
    public static void JoinRequest(LCCallbackOnFinish onFinish, params LCCallbackVoidFromFinish[] requests)
    {
      int remainCount = requests.Length;
      bool isAllSuccess = true;

      if(remainCount == 0)
      {
        if(onFinish != null) onFinish(true);
        return;
      }

      foreach(LCCallbackVoidFromFinish request in requests)
      {
        bool isReported = false;

        request(delegate(bool isSuccess)
        {
          if(isReported) return;
          isReported = true;

          isAllSuccess = isAllSuccess && isSuccess;
          remainCount--;

          if(remainCount == 0 && onFinish != null) onFinish(isAllSuccess);
        });
      }
    }
  }
}
