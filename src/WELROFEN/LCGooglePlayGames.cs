using UnityEngine;

namespace WELROFEN
{
  /// <summary>
  /// Thin wrappers over UnityEngine.Social for the Android game service, as LCGameCenter is for
  /// iOS.
  /// </summary>
  public class LCGooglePlayGames
  {
    private LCGooglePlayGames(){ }

    private static bool isInit = false;

    public static void Init()
    {
      if(isInit) return;
      isInit = true;
      Debug.Log("LCGooglePlayGames.Init()");
    }

    public static bool isLoggedIn()
    {
      return Social.localUser.authenticated;
    }

    /// <summary>
    /// Asks the service to sign the player in; the callback gets the service's answer. With
    /// isSilent, a failure is not logged as an error.
    /// </summary>
    public static void SignIn(LCGameCenterCallback callback, bool isSilent)
    {
      Init();
      Social.localUser.Authenticate(delegate(bool isSuccess)
      {
        if(!isSuccess && !isSilent) LCDebug.CoreLogError("LCGooglePlayGames.SignIn : failed");
        if(callback != null) callback(isSuccess);
      });
    }

    public static void ShowAchievementUI()
    {
      Debug.Log("LCGooglePlayGames.ShowAchievementUI()");
      Social.ShowAchievementsUI();
    }

    public static void ShowLeaderboardUI()
    {
      Debug.Log("LCGooglePlayGames.ShowLeaderboardUI()");
      Social.ShowLeaderboardUI();
    }

    public static void ReportProgressAchievement(string id, float percent)
    {
      Social.ReportProgress(id, percent, delegate(bool isSuccess)
      {
        LCDebug.CoreLog("LCGooglePlayGames.ReportProgressAchievement : " + id + " " + percent + " >> " + isSuccess);
      });
    }

    public static void ReportScore(int score, string leaderboardID)
    {
      Social.ReportScore(score, leaderboardID, delegate(bool isSuccess)
      {
        LCDebug.CoreLog("LCGooglePlayGames.ReportScore : " + leaderboardID + " " + score + " >> " + isSuccess);
      });
    }
  }
}
