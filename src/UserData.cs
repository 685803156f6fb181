/*
 * Holds the current user's progress and settings in static fields and moves them between loaded
 * sheet rows and CSV storage. SyncUserData reads user rows into the statics and takes over the
 * stage clear and collection row lists from DataContainer. While isFirstGameLaunched is still
 * true, it also assigns the device identifier as the user ID and saves. The save methods turn the
 * statics or those row lists into CSV and store them through DataIOManager.SaveCSVToStorage.
 * SaveUserDataAll runs all three saves and then reloads through DataIOManager.LoadBaseAll.
 */
using System.Collections.Generic;
using System.Collections;
using WELROFEN;

public class UserData
{
    #region 변수
    public static string userID									= string.Empty;
    public static int currentEpisode								= 1;
    public static int currentStage								= 0;
    public static int lastEpisode								= 1;
    public static int lastStage								= 0;
    public static int lastStageWithoutHidden						= 0;
    /// <summary>
    /// Starts true and is cleared only by GenerateUserID. SyncUserData does not read it from the
    /// table, though SaveUserTable writes it under the isFirst key.
    /// </summary>
    static bool isFirstGameLaunched						= true;
    public static bool enableBGM								= true;
    public static bool enableSFX									= true;
    public static bool enableRecode								= false;
    public static bool enableReviewPopup							= true;
    public static int playedCutSceneNum						= 0;
    public static int moveSpeed								= 25;
    public static int costumeNum								= 0;

    #endregion

    /// <summary>
    /// After SyncUserData these are the same list objects as DataContainer's table lists, so edits
    /// to their hashtables are what the save methods write.
    /// </summary>
    public static List<Hashtable> stageClearDataList				= new List<Hashtable>();
    public static List<Hashtable> userCollectionDataList			= new List<Hashtable>();

    private static LCCallbackOnFinish finishCallback                    = null;

	private UserData()
	{
	}

    static public bool IsFirstGameLaunched
	{
		get { return isFirstGameLaunched;}
	}

    /// <summary>
    /// Every row is parsed into the same statics, so with several rows the later rows are applied
    /// over earlier ones.
    /// </summary>
    static public void SyncUserData(List<Hashtable> tableList)
    {

        UserDataIOManager.BaseUserDataKey basekey = new UserDataIOManager.BaseUserDataKey();

        foreach (Hashtable data in tableList)
        {
            LCStringParser.ParseToString(ref userID, data[basekey.userID]);
            LCStringParser.ParseToInt(ref currentEpisode, data[basekey.currentEpisode]);
            LCStringParser.ParseToInt(ref currentStage, data[basekey.currentStage]);
            LCStringParser.ParseToInt(ref lastEpisode, data[basekey.lastEpisode]);
            LCStringParser.ParseToInt(ref lastStage, data[basekey.lastStage]);
            LCStringParser.ParseToInt(ref lastStageWithoutHidden, data[basekey.lastStageWithoutHidden]);
            LCStringParser.ParseToBool(ref enableBGM, data[basekey.enableBGM]);
            LCStringParser.ParseToBool(ref enableSFX, data[basekey.enableSFX]);
            LCStringParser.ParseToBool(ref enableRecode, data[basekey.enableRecode]);
            LCStringParser.ParseToBool(ref enableReviewPopup, data[basekey.enableReviewPopup]);
            LCStringParser.ParseToInt(ref playedCutSceneNum, data[basekey.playedCutSceneNum]);
            LCStringParser.ParseToInt(ref moveSpeed, data[basekey.moveSpeed]);
            LCStringParser.ParseToInt(ref costumeNum, data[basekey.costumeNum]);
               
        }

        // Requires the stage clear and collection loaders to have stored their tables in
        // DataContainer first; the references are taken as they stand at this moment.
        stageClearDataList = DataContainer.stageClearDataInfoTableList;
        userCollectionDataList = DataContainer.userCollectionDataInfoTableList;

        GenerateUserID();
    }

    /// <summary>
    /// Acts only while isFirstGameLaunched is true. It clears the flag before saving, so the saved
    /// row already holds false, then replaces userID with the device identifier and writes the user
    /// table with no callback.
    /// </summary>
    static void GenerateUserID()
    {
        if(isFirstGameLaunched)
        {
            UnityEngine.Debug.Log("User First Launched The GAME");
            isFirstGameLaunched = false;

            // Device ID로 유져 아이디 생성
            userID = UnityEngine.SystemInfo.deviceUniqueIdentifier;

            SaveUserTable(null);
        }
    }

    /// <summary>
    /// Only checks storage for this file name; nothing is loaded.
    /// </summary>
    public static bool IsUserDataExist()
    {
        return LCStorage.IsExist("PZUserData.pzd");
    }

    /// <summary>
    /// Logs the combined save result, then reloads everything through LoadBaseAll whether or not
    /// the save succeeded.
    /// </summary>
    public static void SaveUserDataAll()
    {
        SaveUserData(
             delegate(bool isSuccess)
             {
                 if (isSuccess)
                 {
                     UnityEngine.Debug.Log("User Data Save Success");
                 }
                 else
                 {
                     UnityEngine.Debug.Log("User Data Save Failed");
                 }

                 DataIOManager.LoadBaseAll();
             }
        );
    }

    /// <summary>
    /// The save result is not passed on; successCallback is handed to LoadBaseAll instead.
    /// </summary>
    public static void SaveUserDataAll(LCCallbackOnFinish successCallback)
    {
        SaveUserData(
             delegate(bool isSuccess)
             {
                 DataIOManager.LoadBaseAll(successCallback);
             }
        );
    }

    /// <summary>
    /// JoinRequest receives successCallback and the three save methods, each of which takes an
    /// LCCallbackOnFinish and reports a bool through it.
    /// </summary>
    static void SaveUserData(LCCallbackOnFinish successCallback)
    {
        LCCallback.JoinRequest(successCallback, SaveUserTable, SaveMissionClearTable, SaveUserCollectionTable);
    }

    public static void SaveUserTable(LCCallbackOnFinish successCallback = null)
    {
        UserDataIOManager.BaseUserDataKey basekey = new UserDataIOManager.BaseUserDataKey();

        // Builds a single-row table: one Hashtable keyed by BaseUserDataKey headers that holds
        // boxed ints, bools and the ID string.
        List<Hashtable> sourceList = new List<Hashtable>();
        Hashtable sourceTable = new Hashtable();

        sourceTable[basekey.userID] = userID;
        sourceTable[basekey.currentEpisode] = currentEpisode;
        sourceTable[basekey.currentStage] = currentStage;
        sourceTable[basekey.lastEpisode] = lastEpisode;
        sourceTable[basekey.lastStage] = lastStage;
        sourceTable[basekey.lastStageWithoutHidden] = lastStageWithoutHidden;
        sourceTable[basekey.isFirst] = isFirstGameLaunched;
        sourceTable[basekey.enableBGM] = enableBGM;
        sourceTable[basekey.enableSFX] = enableSFX;
        sourceTable[basekey.enableRecode] = enableRecode;
        sourceTable[basekey.enableReviewPopup] = enableReviewPopup;
        sourceTable[basekey.playedCutSceneNum] = playedCutSceneNum;
        sourceTable[basekey.moveSpeed] = moveSpeed;
		sourceTable[basekey.costumeNum] = costumeNum;

        sourceList.Add(sourceTable);

        string targetString = string.Empty;

        // UserDataIOManager.keyList supplies the CSV column order.
        LCStringParser.ParseTableListToCSV(sourceList, out targetString, UserDataIOManager.keyList);

        bool saveSucceed = DataIOManager.SaveCSVToStorage(UserDataIOManager.SHEETNAME_USERDATA, targetString);

        if (saveSucceed)
        {
            UnityEngine.Debug.Log("User Data Save Success");
        }
        else
        {
            UnityEngine.Debug.Log("User Data Save FAILED");
        }

        // The callback is optional; when it is null the result is only logged.
        if (successCallback != null)
        {
            successCallback.Invoke(saveSucceed);
        }
    }

    public static void SaveMissionClearTable(LCCallbackOnFinish successCallback)
    {
        string stringToSave = string.Empty;

        // Writes stageClearDataList, the shared raw rows, not the typed StagelearDataInfo objects.
        LCStringParser.ParseTableListToCSV(stageClearDataList, out stringToSave, StageClearDataIOManager.keyList);

        bool saveSucceed = DataIOManager.SaveCSVToStorage(StageClearDataIOManager.SHEETNAME_STAGE_CLEAR_DATA, stringToSave);

        if (saveSucceed)
        {
            UnityEngine.Debug.Log("Mission clear Data Save Success");
        }
        else
        {
            UnityEngine.Debug.Log("Mission clear Data Save FAILED");
        }

        if (successCallback != null)
        {
            successCallback.Invoke(saveSucceed);
        }
    }

    public static void SaveUserCollectionTable(LCCallbackOnFinish successCallback)
	{
		string stringToSave = string.Empty;

        // Follows the same steps as SaveMissionClearTable, using the collection rows and the
        // collection sheet name.
        LCStringParser.ParseTableListToCSV(userCollectionDataList, out stringToSave, UserCollectionDataIOManager.keyList);

        bool saveSucceed = DataIOManager.SaveCSVToStorage(UserCollectionDataIOManager.SHEETNAME_USERCOLLECTIONDATA, stringToSave);

        if (saveSucceed)
        {
            UnityEngine.Debug.Log("User Collection Data Save Success");
        }
        else
        {
            UnityEngine.Debug.Log("User Collection Data Save FAILED");
        }

        if (successCallback != null)
        {
            successCallback.Invoke(saveSucceed);
        }
	}
}
