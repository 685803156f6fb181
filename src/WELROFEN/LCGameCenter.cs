/*
 * A static helper over Unity's Social API. It reports whether the local user is authenticated,
 * opens the platform achievement and leaderboard screens, and holds the fixed leaderboard ID and
 * the achievement ID and point tables. Shorter SignIn, ReportScore and ReportProgressAchievement
 * overloads fill in the default leaderboard and a null callback and forward to the full overloads.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace WELROFEN
{
  public class LCGameCenter
  {
    private LCGameCenter(){ }

    #region GameCenter

    /*
     * Please use same names with iTunesConnect forever!!!
     */
    private static  string   gamecenterLeaderboardID = "Dead_80stage_fast";
    /// <summary>
    /// Index i here pairs with index i of gamecenterAchievementScores, and both hold 26 entries:
    /// index 0, Dead_1stage, is worth 5, and index 11, Dead_Allstar, is worth 50.
    /// </summary>
    private static  string[] gamecenterAchievementIDs = new string[]
    {
      "Dead_1stage",
      "Dead_13stage",
      "Dead_28stage",
      "Dead_77stage",
      "Dead_Episode1 ",
      "Dead_Episode2 ",
      "Dead_Episode3 ",
      "Dead_Episode4 ",
      "Dead_10star",
      "Dead_100star",
      "Dead_200star",
      "Dead_Allstar",
      "Dead_collection",
      "Dead_Allcollection",
      "Dead_Citizen1",
      "Dead_Citizen2",
      "Dead_Citizen3",
      "Dead_item1",
      "Dead_item2",
      "Dead_item3",
      "Dead_Die1",
      "Dead_Die2",
      "Dead_Zombie1",
      "Dead_Zombie2",
      "Dead_Zombie3",
      "Dead_Zombie4"
    };

    /*
     * Needs same order with AchievementIDs
     */
    private static  int[] gamecenterAchievementScores = new int[]
    {
      5,
      10,
      15,
      25,
      15,
      15,
      15,
      15,
      10,
      25,
      35,
      50,
      5,
      50,
      10,
      10,
      10,
      10,
      10,
      10,
      25,
      25,
      25,
      25,
      25,
      25
    };
    #endregion

    public static bool isLoggedIn()
    {
      return Social.localUser.authenticated;
    }    

    public static void SignIn()
    {
      SignIn(null);
    }

    /// <summary>
    /// Both getters return the stored array itself, so a caller writing into it changes the table
    /// for every later call.
    /// </summary>
    public static string[] GetAchievementIDArray()
    {
      return gamecenterAchievementIDs;
    }

    public static int[] GetAchievementScoreArray()
    {
      return gamecenterAchievementScores;
    }

    public static string GetLeaderboardID()
    {
      return gamecenterLeaderboardID;
    }

    public static void SignIn(LCGameCenterCallback callback)
    {
    }



    public static void ShowAchievementUI()
    {
      Debug.Log ("LCGameCenter.ShowAchievementUI()");
      Social.ShowAchievementsUI();
    }
    public static void ShowLeaderboardUI()
    {
      Debug.Log ("LCGameCenter.ShowLeaderboardUI()");
      Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Uses the class's leaderboard ID; the next overload adds a null callback.
    /// </summary>
    public static void ReportScore(long score)
    {
      ReportScore (score, gamecenterLeaderboardID);
    }
    public static void ReportScore(long score, string leaderboardID)
    {
      ReportScore (score, leaderboardID, null);
    }
    public static void ReportScore(long score, string leaderboardID, LCGameCenterCallback callback)
    {
    }
    /// <summary>
    /// Logs each score with a one-based rank, so scores[0] prints as Rank 1. An empty array logs an
    /// error line instead, and a null array throws at the Length check.
    /// </summary>
    private static void LoadScores(IScore[] scores)
    {
      if (scores.Length == 0)
      {
        Debug.Log ("LCGameCenter.Error : no scores found");
      }
      else
      {
        for (int i = 0; i < scores.Length; i++)
        {
          Debug.Log ("LCGameCenter : Got Rank " + (i + 1) + " " + scores[i].value);
        }
      }
    }

    public static void ReportProgressAchievement(string id, float percent)
    {
      ReportProgressAchievement(id, percent, null);
    }
    public static void ReportProgressAchievement(string id, float percent, LCGameCenterCallback callback)
    {
    }
    /// <summary>
    /// Logs only how many achievements came back, or an error line when none did.
    /// </summary>
    private static void LoadAchievements(IAchievement[] achievements)
    {
      if (achievements.Length == 0)
      {
        Debug.Log ("LCGameCenter.Error : no achievement found");
      }
      else
      {
        Debug.Log ("LCGameCenter : Got " + achievements.Length + " achievements");
      }
    }
  }
}
