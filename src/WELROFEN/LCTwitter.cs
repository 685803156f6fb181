using UnityEngine;

namespace WELROFEN
{
  /// <summary>
  /// Holds the app's Twitter keys; tweets themselves go out through the web intent URL.
  /// </summary>
  public class LCTwitter : MonoBehaviour
  {
    private string consumerKey = string.Empty;
    private string consumerSecret = string.Empty;
    private bool isInitialized = false;

    public void SetKeys(string consumerKey, string consumerSecret)
    {
      this.consumerKey = consumerKey;
      this.consumerSecret = consumerSecret;
    }

    public void Initialize()
    {
      isInitialized = !string.IsNullOrEmpty(consumerKey) && !string.IsNullOrEmpty(consumerSecret);
      LCDebug.CoreLog("LCTwitter.Initialize : " + isInitialized);
    }
  }
}
