/*
 * A static wrapper around the Facebook SDK's FB class that keeps callers' callbacks in static
 * fields and relays SDK results to them. Init makes sure the LCFacebookObject host exists and
 * hands OnInit and OnHideUnity to FB.Init. Login stores its callback and FB.Login reports to
 * OnLogin, which on success loads the player's profile through GetMyInfo into one shared
 * LCFacebookUserInfo and then fires onGetUserInfoCallback. The user* getters read that shared
 * record, and Logout swaps it for an empty one. Graph calls go through API, and picture URLs are
 * built from the SDK's user ID and access token plus stored default size and type.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Facebook;


namespace WELROFEN
{
  public class LCFacebook
  {
    #region FacebookKeys

    /// <summary>
    /// Graph response keys used by GetMyInfo and GetAllFriendList; first_name, last_name, link,
    /// installed and picture are looked up by literal strings instead.
    /// </summary>
    public const string FACEBOOK_KEY_ID = "id";
    public const string FACEBOOK_KEY_NAME = "name";
    public const string FACEBOOK_KEY_USERNAME = "username";
    public const string FACEBOOK_KEY_GENDER = "gender";

    #endregion


    /// <summary>
    /// Private constructor: everything is reached through static members.
    /// </summary>
    private LCFacebook(){ }


    #region Declarations

    /// <summary>
    /// Each field holds a single delegate, so a later Init, Login or Logout call overwrites the
    /// earlier caller's callback.
    /// </summary>
    private static LCFacebookSuccessCallback onInitCallback;
    private static LCFacebookReturnCallback onLoginCallback;
    private static LCFacebookSuccessCallback onLogoutCallback;

    /// <summary>
    /// OnHideUnity calls onHideUnityCallbackInThis when it is set and otherwise
    /// onHideUnityCallback. LCFacebookObject nulls the InThis hook on every level load, so that
    /// hook lasts only until the next scene.
    /// </summary>
    public static LCFacebookSuccessCallback onHideUnityCallback;
    public static LCFacebookSuccessCallback onHideUnityCallbackInThis;
    public static LCFacebookVoidCallback  onGetUserInfoCallback;
    public static LCFacebookResultCallback onAPIResultCallback;


    /// <summary>
    /// Shared profile of the logged-in player, filled field by field by GetMyInfo and replaced with
    /// a fresh empty record by OnLogout.
    /// </summary>
    private static LCFacebookUserInfo lcFacebookMyUserInfo = new LCFacebookUserInfo();

    /// <summary>
    /// Zero means the parameter is left out of picture URLs; the setters clamp negative input to
    /// zero.
    /// </summary>
    private static int lcFacebookDefaultPictureWidth = 0;
    private static int lcFacebookDefaultPictureHeight = 0;
    private static LCFacebookPictureType lcFacebookDefaultPictureType = LCFacebookPictureType.Default;

    private static bool islcFacebookInit = false;

    #endregion


    #region InittialHandler 

    public static void Init()
    {
      Init(null);
    }

    public static void Init(LCFacebookSuccessCallback callback)
    {
      Init(callback, null);
    }

    public static void Init(LCFacebookSuccessCallback callback, LCFacebookVoidCallback infoCallback)
    {
      // Returns before storing anything once the SDK is initialized, so a repeated Init keeps the
      // earlier callbacks and drops the new ones.
      if(FB.IsInitialized) return;
      // Reading instance creates the persistent host GameObject if none exists yet.
      LCFacebookObject LCObject = LCFacebookObject.instance;
      FB.Init(OnInit, OnHideUnity);
      onInitCallback = callback;
      // OnLogin fires this after GetMyInfo completes, whether the profile parse succeeded or
      // failed.
      onGetUserInfoCallback = infoCallback;
    }



    public static bool isInit
    {
      get { return FB.IsInitialized; }
    }

    #endregion


    #region LoginHandler

    public static void Login()
    {
      // The default permission set is a single comma-separated string.
      Login("user_friends,publish_actions,public_profile");
    }

    public static void Login(LCFacebookReturnCallback callback)
    {
      Login("user_friends,publish_actions,public_profile", callback);
    }

    public static void Login(string requestPermissions)
    {
      Login(requestPermissions, null);
    }

    public static void Login(string requestPermissions, LCFacebookReturnCallback callback)
    {
      onLoginCallback = callback;
      // If the SDK is not initialized yet, this calls Init with no callbacks, which sets
      // onInitCallback and onGetUserInfoCallback to null.
      if(!FB.IsInitialized) Init();
      // An existing session is ended first. Through Logout() that also clears the shared profile
      // and sets onLogoutCallback to null, while the login callback stored above stays.
      if(FB.IsLoggedIn) Logout();
      
      FB.Login(requestPermissions, OnLogin);
    }
    /// <summary>
    /// Coroutine form: it waits frame by frame until the SDK reports initialization, then logs in
    /// without storing a callback or ending an existing session. OnLogin therefore reports to
    /// whatever onLoginCallback was stored last. It must be run by a MonoBehaviour, e.g.
    /// LCFacebookObject.instance.StartCoroutine.
    /// </summary>
    public static IEnumerator Co_Login (string requestPermissions)
    {
      while (!FB.IsInitialized)
      {
        yield return null;
      }
      FB.Login(requestPermissions, OnLogin);
      yield return null;
    }

    public static bool isLogin
    {
      get { return FB.IsLoggedIn; }
    }

    #endregion


    #region LogoutHandler

    public static void Logout()
    {
      Logout(null);
    }

    public static void Logout(LCFacebookSuccessCallback callback)
    {
      onLogoutCallback = callback;
      if(FB.IsLoggedIn) FB.Logout();
      // OnLogout runs even when no session existed, so the callback still receives true and the
      // profile is reset.
      OnLogout();
    }

    #endregion


    #region UserIDNameGetter


    /// <summary>
    /// Read from the SDK, unlike the other getters below, which read the shared profile.
    /// </summary>
    public static string userID
    {
      get { return FB.UserId; }
    }

    public static string userName
    {
      // These return empty strings until GetMyInfo has filled the profile, and again after Logout.
      get { return lcFacebookMyUserInfo.name; }
    }

    public static string userFirstName
    {
      get { return lcFacebookMyUserInfo.firstName; }
    }

    public static string userLastName
    {
      get { return lcFacebookMyUserInfo.lastName; }
    }

    public static string userPictureURL
    {
      get { return lcFacebookMyUserInfo.pictureURL; }
    }

    public static string userLinkURL
    {
      get { return lcFacebookMyUserInfo.linkURL; }
    }

    #endregion


    #region API

    /// <summary>
    /// Both overloads log and forward unchanged to FB.API; the type of formData chooses which SDK
    /// overload is called.
    /// </summary>
    public static void API(string query, HttpMethod method, FacebookDelegate resultCallback = null, Dictionary<string, string> formData = null)
    {
      LCDebug.CoreLog("LCFacebook.API Called - Dictionary");
      FB.API(query, method, resultCallback, formData);
    }

    public static void API(string query, HttpMethod method, FacebookDelegate resultCallback, WWWForm formData)
    {
      LCDebug.CoreLog("LCFacebook.API Called - wwwForm");
      FB.API(query, method, resultCallback, formData);
    }

    /// <summary>
    /// Requests the player's own fields and copies them into the shared profile. The callback gets
    /// false for a null result, a JSON decode exception or a non-object response, and true once the
    /// fields are copied. Keys missing from the response are handed to LCStringParser as null,
    /// because a Hashtable lookup of an absent key yields null.
    /// </summary>
    private static void GetMyInfo(LCFacebookReturnCallback callback)
    {
      LCDebug.CoreLog("LCFacebook.OnInit GetMyInfo Called");

      API ("/me/?fields=id,name,last_name,first_name,installed,picture,link", HttpMethod.GET, delegate(FBResult result){
        if(result == null)
        {
          LCDebug.CoreLogError("LCFacebook.GetMyInfo : FBResult = null");
          if(callback != null) callback(false, result);
          return;
        }
        
        LCDebug.CoreLog ("LCFacebook.GetMyInfo : " + result.Text);

        Hashtable dictionary = null;
        try{ dictionary = JSON.JsonDecode(result.Text) as Hashtable; }catch(Exception){ 
          if(callback != null) callback(false, result);
          return;
        }

        // If JsonDecode returns something other than a Hashtable, such as a list, the as-cast
        // gives null and the false branch runs.
        if(dictionary != null && !String.IsNullOrEmpty(dictionary.ToString())){

					LCStringParser.ParseToString(ref lcFacebookMyUserInfo.id,        dictionary[FACEBOOK_KEY_ID]);
					LCStringParser.ParseToString(ref lcFacebookMyUserInfo.name,      dictionary[FACEBOOK_KEY_NAME]);
					LCStringParser.ParseToString(ref lcFacebookMyUserInfo.firstName, dictionary["first_name"]);
					LCStringParser.ParseToString(ref lcFacebookMyUserInfo.lastName,  dictionary["last_name"]);

          LCStringParser.ParseToString(ref lcFacebookMyUserInfo.linkURL, dictionary["link"]);
          LCStringParser.ParseToBool(ref lcFacebookMyUserInfo.isInstalled, dictionary["installed"]);

          // The URL sits at picture.data.url, e.g. {"picture":{"data":{"url":"..."}}}, and each
          // level is checked before descending. A response without it leaves pictureURL at its
          // previous value.
          if(dictionary["picture"] != null && !String.IsNullOrEmpty(dictionary["picture"].ToString()))
          {
            Hashtable pictureDictionary = dictionary["picture"] as Hashtable;
            if(pictureDictionary["data"] != null && !String.IsNullOrEmpty(pictureDictionary["data"].ToString()))
            {
              Hashtable pictureDataDictionary = pictureDictionary["data"] as Hashtable;
              if(pictureDataDictionary["url"] != null && !String.IsNullOrEmpty(pictureDataDictionary["url"].ToString()))
              {
                LCStringParser.ParseToString(ref lcFacebookMyUserInfo.pictureURL, pictureDataDictionary["url"]);
              }
            }
          }

          LCDebug.CoreLog("LCFacebook.GetMyInfo : >> " + lcFacebookMyUserInfo.id + " / " +  lcFacebookMyUserInfo.name + " / " + lcFacebookMyUserInfo.pictureURL);

          if(callback != null) callback(true, result);
        }
        else
        {
          if(callback != null) callback(false, result);
        }
      });
    }

    /// <summary>
    /// Fetches the friend list and builds a new LCFacebookUserInfo per entry, leaving the shared
    /// profile untouched. A null result or a decode exception gives false with a null list. A
    /// response without a data key gives true with an empty list.
    /// </summary>
    public static void GetAllFriendList(LCFacebookReturnCallbackWithUserList callback)
    {
      API ("/me/friends/?fields=id,name,last_name,first_name,installed,picture,link", HttpMethod.GET, delegate(FBResult result){
        if(result == null)
        {
          LCDebug.CoreLogError("LCFacebook.GetAllFriendList : FBResult = null");
          if(callback != null) callback(false, result, null);
          return;
        }
        
        LCDebug.CoreLog ("LCFacebook.GetAllFriendList : " + result.Text);

        Hashtable dictionary = null;
        try{ dictionary = JSON.JsonDecode(result.Text) as Hashtable; }catch(Exception){ 
          LCDebug.CoreLog("LCFacebook.GetAllFriendList : Parsing Error");
          if(callback != null) callback(false, result, null);
          return;
        }
        
        if(dictionary != null && dictionary["data"] != null)
        {
          List<LCFacebookUserInfo> userList = new List<LCFacebookUserInfo>();
          ArrayList dataList = dictionary["data"] as ArrayList;
          // Each element is read as one friend object with the same keys and picture nesting as
          // the player's own profile.
          for(int i = 0; i < dataList.Count; i++)
          {
            Hashtable IDHashTable = dataList[i] as Hashtable;

            LCFacebookUserInfo userItem = new LCFacebookUserInfo();
						LCStringParser.ParseToString(ref userItem.id,        IDHashTable[FACEBOOK_KEY_ID]);
						LCStringParser.ParseToString(ref userItem.name,      IDHashTable[FACEBOOK_KEY_NAME]);
						LCStringParser.ParseToString(ref userItem.firstName, IDHashTable["first_name"]);
						LCStringParser.ParseToString(ref userItem.lastName,  IDHashTable["last_name"]);
						LCStringParser.ParseToBool(ref userItem.isInstalled, IDHashTable["installed"]);
            LCStringParser.ParseToString(ref userItem.linkURL, IDHashTable["link"]);

            if(IDHashTable["picture"] != null && !String.IsNullOrEmpty(IDHashTable["picture"].ToString()))
            {
              Hashtable PictureIDHashTable = IDHashTable["picture"] as Hashtable;

              if(PictureIDHashTable["data"] != null && !String.IsNullOrEmpty(PictureIDHashTable["data"].ToString()))
              {
                Hashtable DataIDHashTable = PictureIDHashTable["data"] as Hashtable;

                if(DataIDHashTable["url"] != null && !String.IsNullOrEmpty(DataIDHashTable["url"].ToString()))
                {
                  LCStringParser.ParseToString(ref userItem.pictureURL, DataIDHashTable["url"]);
                }
              }
            }

            LCDebug.CoreLog("LCFacebook.GetAllFriendList : >> " + userItem.id + " / " +  userItem.name + " / " + userItem.pictureURL);
            userList.Add(userItem);
          }

          if(callback != null) callback(true, result, userList);
        }
        else
        {
          LCDebug.CoreLog("LCFacebook.GetAllFriendList : No Data");
          if(callback != null) callback(true, result, new List<LCFacebookUserInfo>());
        }
        return;
      });
    }

    /// <summary>
    /// Sends an app request carrying only a message. It counts as success when there is no error
    /// text and the response body contains the word request. The list passed to the callback is
    /// null in both branches.
    /// </summary>
    public static void RequestApp(LCFacebookReturnCallbackWithUserList callback, string requestMessage)
    {
#pragma warning disable 0618 // suppress the 'obsolete' warning
      FB.AppRequest(requestMessage, null, string.Empty, null, string.Empty, string.Empty, delegate(FBResult result){
        LCDebug.CoreLog("LCFacebook.RequestApp : " + result.Text);
        if(string.IsNullOrEmpty(result.Error) && result.Text != null && result.Text.Contains("request"))
        {
          if(callback != null) callback(true, result, null);
        }
        else
        {
          if(callback != null) callback(false, result, null);
        }
      });
#pragma warning restore 0618 // suppress the 'obsolete' warning      
    }

    /// <summary>
    /// Posts a feed story. Any null or empty argument is replaced by a fixed default link, name,
    /// caption or description, or by an empty string. It succeeds when there is no error text and
    /// the response contains id.
    /// </summary>
    public static void Post(LCFacebookReturnCallback callback, string toID = null, string link = null, string linkName = null, string linkCaption = null, string linkDescription = null, string picture = null, string mediaSource = null)
    {
      string link_ = "https://play.google.com/store/apps/details?id=com.example.discopanda";
#pragma warning disable 0618 // suppress the 'obsolete' warning
      FB.Feed((!string.IsNullOrEmpty(toID)) ? toID : string.Empty,
        (!string.IsNullOrEmpty(link)) ? link : link_,
        (!string.IsNullOrEmpty(linkName)) ? linkName : "DISCOPANDA",
        (!string.IsNullOrEmpty(linkCaption)) ? linkCaption : "Rhythmic Line-drawing Puzzle",
        (!string.IsNullOrEmpty(linkDescription)) ? linkDescription : "DiscoPanda is AAAAAAAWESOME!!!",
        (!string.IsNullOrEmpty(picture)) ? picture : string.Empty,
        (!string.IsNullOrEmpty(mediaSource)) ? mediaSource : string.Empty,
        "Example Studio Co.,Ltd.", "http://www.studio.example/", string.Empty, null, delegate(FBResult result){
        LCDebug.CoreLog("LCFacebook.Post : " + result.Text);
        // This is a plain substring match on the raw response text.
        if(string.IsNullOrEmpty(result.Error) && result.Text != null && result.Text.Contains("id"))
        {
          if(callback != null) callback(true, result);
        }
        else
        {
          if(callback != null) callback(false, result);
        }
      });
#pragma warning restore 0618 // suppress the 'obsolete' warning
    }
    
    #endregion


    #region UserPicture

    /// <summary>
    /// These overloads fill in whatever is not given (user ID, type, width, height) from userID and
    /// the stored defaults, and all of them end in the four-argument version.
    /// </summary>
    public static string GetUserPictureURL()
    {
      return GetUserPictureURL (userID, lcFacebookDefaultPictureType, lcFacebookDefaultPictureWidth, lcFacebookDefaultPictureHeight);
    }

    public static string GetUserPictureURL(int width, int height)
    {
      return GetUserPictureURL(userID, lcFacebookDefaultPictureType, width, height);
    }

    public static string GetUserPictureURL(LCFacebookPictureType pictureType)
    {
      return GetUserPictureURL(userID, pictureType, lcFacebookDefaultPictureWidth, lcFacebookDefaultPictureHeight);
    }

    public static string GetUserPictureURL(LCFacebookPictureType pictureType, int width, int height)
    {
      return GetUserPictureURL(userID, pictureType, width, height);
    }

    public static string GetUserPictureURL(string userID)
    {
      return GetUserPictureURL(userID, lcFacebookDefaultPictureType, lcFacebookDefaultPictureWidth, lcFacebookDefaultPictureHeight);
    }

    public static string GetUserPictureURL(string userID, int width, int height)
    {
      return GetUserPictureURL(userID, lcFacebookDefaultPictureType, width, height);
    }

    public static string GetUserPictureURL(string userID, LCFacebookPictureType pictureType)
    {
      return GetUserPictureURL(userID, pictureType, lcFacebookDefaultPictureWidth, lcFacebookDefaultPictureHeight);
    }

    /// <summary>
    /// Appends each optional parameter only when it is set; countForParams gives the first one a
    /// leading ? and each later one an &amp;. Example: type Large, width 0, height 100 gives
    /// .../picture?type=large&amp;height=100&amp;access_token=..., and with nothing set the token
    /// alone follows the ?.
    /// </summary>
    public static string GetUserPictureURL(string userID, LCFacebookPictureType pictureType, int width, int height)
    {
      int countForParams = 0;
      string RequestString = "https://graph.facebook.com/" + userID + "/picture";
      if(pictureType != LCFacebookPictureType.Default)
      {
        // The post-increment tests the old count before bumping it, so only the first parameter
        // added sees zero.
        RequestString += (countForParams++ > 0 ? "&" : "?") + "type=" + pictureType.ParseToString();
      }
      if(width > 0)
      {
        RequestString += (countForParams++ > 0 ? "&" : "?") + "width=" + width.ToString();
      }
      if(height > 0)
      {
        RequestString += (countForParams++ > 0 ? "&" : "?") + "height=" + height.ToString();
      }

      RequestString += (countForParams++ > 0 ? "&" : "?") + "access_token=" + FB.AccessToken;

      return RequestString;
    }

    public static void SetDefaultPictureWidth(int width)
    {
      // Negative input becomes 0, which GetUserPictureURL treats as unset.
      lcFacebookDefaultPictureWidth = Mathf.Max(0, width);
    }

    public static void SetDefaultPictureHeight(int height)
    {
      lcFacebookDefaultPictureHeight = Mathf.Max(0, height);
    }

    public static void SetDefaultPictureType(LCFacebookPictureType pictureType)
    {
      lcFacebookDefaultPictureType = pictureType;
    }
    #endregion


    #region Callbacks

    private static void OnInit()
    {
      LCDebug.CoreLog("LCFacebook.OnInit");
      islcFacebookInit = true;

      // Reports true to the stored init callback unconditionally.
      if(onInitCallback != null) onInitCallback(true);

      LCDebug.CoreLog ("LCFacebook.OnInit Finished");
    }

    private static void OnHideUnity(bool isUnityShown)
    {
      LCDebug.CoreLog("LCFacebook.OnHideUnity : " + isUnityShown);

      // The SDK's isUnityShown flag is only logged; whichever hook is chosen receives false.
      if(onHideUnityCallbackInThis != null) onHideUnityCallbackInThis(false);
      else if(onHideUnityCallback != null) onHideUnityCallback(false);
    }

    private static void OnLogin(FBResult fbResult)
    {
      LCDebug.CoreLog("LCFacebook.OnLogin : " + fbResult.Text);

      // Failure is either an SDK error or no session afterwards, even when the error is null.
      if(fbResult.Error != null || isLogin == false)
      {
        if(onLoginCallback != null) onLoginCallback(false, fbResult);
        return;
      }
      else
      {
        // The login callback runs first; the profile request starts afterwards, and
        // onGetUserInfoCallback follows once that request completes with any outcome.
        if(onLoginCallback != null) onLoginCallback(true, fbResult);
        LCDebug.CoreLog("LCFacebook.OnLogin : AccessToken expires >> " + FB.AccessTokenExpiresAt);
        GetMyInfo(delegate {
          if(onGetUserInfoCallback != null) onGetUserInfoCallback();
        });
      }
    }

    private static void OnLogout()
    {
      // The callback runs before the profile is replaced, so it can still read the old user data
      // through the getters.
      if(onLogoutCallback != null) onLogoutCallback(true);
      lcFacebookMyUserInfo = new LCFacebookUserInfo();
    }

    #endregion
  }



  #region ExtentionClass

  public static class LCFacebookPictureTypeExtention
  {
    /// <summary>
    /// Any value not listed, including Default, maps to null; GetUserPictureURL never calls this
    /// for Default.
    /// </summary>
    public static string ParseToString(this LCFacebookPictureType type)
    {
      switch(type)
      {
        case LCFacebookPictureType.Square: return "square"; 
        case LCFacebookPictureType.Small: return "small"; 
        case LCFacebookPictureType.Normal: return "normal"; 
        case LCFacebookPictureType.Large: return "large"; 
      }

      return null;
    }

    /// <summary>
    /// Linear search over the enum's values by their strings. A null typeString equals the null
    /// that unlisted values map to, so it returns the first such value in enum order, and any other
    /// unmatched string returns Default.
    /// </summary>
    public static LCFacebookPictureType ParseFromString(string typeString)
    {
      foreach (LCFacebookPictureType Iterator in Enum.GetValues(typeof(LCFacebookPictureType))) 
      {
        if(ParseToString(Iterator) == typeString)
          return Iterator;
      }
      
      return LCFacebookPictureType.Default;
    }
  }

  #endregion
}
