using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WELROFEN
{
  public enum LCRestAPIResultType
  {
    Success,
    Disconnected,
    ParseError
  }

  public delegate void LCRestAPIResultCallback(LCRestAPIResultType resultType, WWW www, string resultString, Hashtable resultTable);
  public delegate void LCRestAPIErrorCallback(string url, string error);
  public delegate void LCRestAPIConnectedCallback(bool isConnected);

  /// <summary>
  /// JSON requests over HTTP. Each request runs as a coroutine on a persistent object and ends in
  /// its result callback; a failed connection is also told to the disconnect callbacks, and a
  /// change between connected and not to the connection callbacks. The ...InThisScene callbacks
  /// win over the others and are cleared on every level load.
  /// </summary>
  public class LCRestAPI : MonoBehaviour
  {
    public static LCRestAPIErrorCallback sendFailedByDisconnectCallback;
    public static LCRestAPIErrorCallback sendFailedByDisconnectCallbackInThisScene;
    public static LCRestAPIConnectedCallback connectionChangeCallback;
    public static LCRestAPIConnectedCallback connectionChangeCallbackInThisScene;

    private static LCRestAPI lcRestAPIInstance = null;
    private static bool isConnected = true;

    private static LCRestAPI instance
    {
      get
      {
        if(lcRestAPIInstance == null)
        {
          GameObject restObject = new GameObject("LCRestAPI(AutoCreated)");
          DontDestroyOnLoad(restObject);
          lcRestAPIInstance = restObject.AddComponent<LCRestAPI>();
        }
        return lcRestAPIInstance;
      }
    }

    void OnLevelWasLoaded(int level)
    {
      sendFailedByDisconnectCallbackInThisScene = null;
      connectionChangeCallbackInThisScene = null;
    }

    /// <summary>
    /// GET with the query's pairs escaped into the URL. isRetry sends once more after a failed
    /// connection.
    /// </summary>
    public static void SendByHTTPGet(string url, LCRestAPIResultCallback callback, Hashtable query, bool isRetry)
    {
      string fullURL = url;
      if(query != null && query.Count > 0)
      {
        List<string> pairs = new List<string>();
        foreach(DictionaryEntry entry in query)
        {
          pairs.Add(WWW.EscapeURL(entry.Key.ToString()) + "=" + WWW.EscapeURL(entry.Value == null ? string.Empty : entry.Value.ToString()));
        }
        fullURL += (url.Contains("?") ? "&" : "?") + string.Join("&", pairs.ToArray());
      }
      instance.StartCoroutine(Co_Send(fullURL, null, callback, isRetry));
    }

    /// <summary>
    /// POST of a form holding the command's fields, then the body's.
    /// </summary>
    public static void SendByHTTPPost(string url, LCRestAPIResultCallback callback, Hashtable command, Hashtable body, bool isRetry)
    {
      WWWForm form = new WWWForm();
      foreach(Hashtable table in new Hashtable[] { command, body })
      {
        if(table == null) continue;
        foreach(DictionaryEntry entry in table) form.AddField(entry.Key.ToString(), entry.Value == null ? string.Empty : entry.Value.ToString());
      }
      instance.StartCoroutine(Co_Send(url, form, callback, isRetry));
    }

    /// <summary>
    /// One callback that calls first, then second.
    /// </summary>
    public static LCRestAPIResultCallback JoinCallback(LCRestAPIResultCallback first, LCRestAPIResultCallback second)
    {
      return delegate(LCRestAPIResultType resultType, WWW www, string resultString, Hashtable resultTable)
      {
        if(first != null) first(resultType, www, resultString, resultTable);
        if(second != null) second(resultType, www, resultString, resultTable);
      };
    }

    private static IEnumerator Co_Send(string url, WWWForm form, LCRestAPIResultCallback callback, bool isRetry)
    {
      WWW www = form == null ? new WWW(url) : new WWW(url, form);
      yield return www;

      if(!string.IsNullOrEmpty(www.error))
      {
        LCDebug.CoreLogError("LCRestAPI : " + url + " : " + www.error);
        SetConnected(false);
        if(isRetry)
        {
          yield return instance.StartCoroutine(Co_Send(url, form, callback, false));
          yield break;
        }
        if(sendFailedByDisconnectCallbackInThisScene != null) sendFailedByDisconnectCallbackInThisScene(url, www.error);
        else if(sendFailedByDisconnectCallback != null) sendFailedByDisconnectCallback(url, www.error);
        if(callback != null) callback(LCRestAPIResultType.Disconnected, www, null, null);
        yield break;
      }

      SetConnected(true);
      string resultString = www.text;
      Hashtable resultTable = JSON.JsonDecode(resultString) as Hashtable;

      if(callback != null) callback(resultTable != null ? LCRestAPIResultType.Success : LCRestAPIResultType.ParseError, www, resultString, resultTable);
    }

    private static void SetConnected(bool isNowConnected)
    {
      if(isConnected == isNowConnected) return;
      isConnected = isNowConnected;
      if(connectionChangeCallbackInThisScene != null) connectionChangeCallbackInThisScene(isConnected);
      else if(connectionChangeCallback != null) connectionChangeCallback(isConnected);
    }
  }
}
