/*
 * Defines the user data column headers and their save order, and passes loaded user rows to
 * UserData. LoadBaseUserData only delegates to UserData.SyncUserData and always returns true.
 * keyList supplies the CSV column order that UserData.SaveUserTable uses.
 */
using System.Collections.Generic;
using System.Collections;
using WELROFEN;

public class UserDataIOManager
{
	public const string SHEETNAME_USERDATA = "UserData";

    #region Class
    /// <summary>
    /// Header strings for each user setting. SyncUserData reads all of them except isFirst, which
    /// SaveUserTable still writes.
    /// </summary>
    public class BaseUserDataKey
	{
		public string userID		            = "userID";
        public string currentEpisode            = "currentEpisode";
        public string currentStage              = "currentStage";
        public string lastEpisode               = "lastEpisode";
        public string lastStage                 = "lastStage";
        public string lastStageWithoutHidden    = "lastStageWithoutHidden";
        public string isFirst                   = "isFirst";
        public string enableBGM                 = "enableBGM";
        public string enableSFX                 = "enableSFX";
        public string enableRecode              = "enableRecode";
        public string enableReviewPopup         = "enableReviewPopup";
        public string playedCutSceneNum         = "playedCutSceneNum";
        public string moveSpeed                 = "moveSpeed";
		public string costumeNum 				= "costumeNum";

		private List<string> keyList = new List<string>();

		/// <summary>
		/// Rebuilds and returns the same private list on every call on this object; this order
		/// becomes the saved column order.
		/// </summary>
		public List<string> GetKeyList()
		{
			keyList.Clear();
			keyList.Add(userID);
            keyList.Add(currentEpisode);
            keyList.Add(currentStage);
            keyList.Add(lastEpisode);
            keyList.Add(lastStage);
            keyList.Add(lastStageWithoutHidden);
            keyList.Add(isFirst);
            keyList.Add(enableBGM);
            keyList.Add(enableSFX);
            keyList.Add(enableRecode);
            keyList.Add(enableReviewPopup);
            keyList.Add(playedCutSceneNum);
            keyList.Add(moveSpeed);
			keyList.Add(costumeNum);
            return keyList;
        }
	}

    #endregion


    #region 함수
    private UserDataIOManager()
    {
    }


    public static bool LoadBaseUserData(List<Hashtable> tableList)
    {
        UserData.SyncUserData(tableList);

        return true;
    }

    public static string baseUserDataFirstKey
    {
        get{ return new BaseUserDataKey().userID;}
    }

    /// <summary>
    /// A new key object is built per access, so each caller gets a separate list.
    /// </summary>
    public static List<string> keyList
	{
		get { return new BaseUserDataKey().GetKeyList();}
	}

    #endregion
}
