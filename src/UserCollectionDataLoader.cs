/*
 * Converts user collection sheet rows into UserCollectionData objects and exposes the column order
 * for saving them. Each row's episode and stage IDs are parsed as ints, three flags as bools and
 * the art key as text. The raw rows go to DataContainer.userCollectionDataInfoTableList. UserData
 * takes that list in SyncUserData, and SaveUserCollectionTable writes it to CSV in keyList order.
 */
using System.Collections.Generic;
using System.Collections;
using WELROFEN;

/// <summary>
/// One row per episode and stage, with defaults of 0, false and an empty art key.
/// </summary>
public class UserCollectionData
{
    public int episodeID = 0;
    public int stageID = 0;
    public bool isCollection = false;
    public bool userHaveCollection = false;
    public bool isNewCollection = false;
    public string collectionArtKey = string.Empty;
}


public class UserCollectionDataIOManager
{
	public const string SHEETNAME_USERCOLLECTIONDATA = "UserCollectionData";

	public class BaseUserCollectionDataKey
	{
		public string episodeID	    = "episodeID";
		public string stageID 	    = "stageID"; 
		public string isCollection  = "isCollection"; 
		public string userHaveCollection = "userHaveCollection"; 
        public string isNewCollection = "isNewCollection";
        public string collectionArtKey = "collectionArtKey";

		private List<string> keyList = new List<string>();

		/// <summary>
		/// Refills and returns the same list instance on every call, in CSV column order.
		/// </summary>
		public List<string> GetKeyList()
		{
			keyList.Clear();

			keyList.Add(episodeID);
			keyList.Add(stageID);
			keyList.Add(isCollection);
			keyList.Add(userHaveCollection);
            keyList.Add(isNewCollection);
            keyList.Add(collectionArtKey);
            
			return keyList;
        }
	}
	#region 함수
	private UserCollectionDataIOManager()
	{
	}

	/// <summary>
	/// Always returns true; an empty list only replaces the stored table list.
	/// </summary>
	public static bool LoadBaseUserCollectionDataFromTableList(List<Hashtable> tableList)
	{
		BaseUserCollectionDataKey basekey = new BaseUserCollectionDataKey();

		// Declared before the loop and not reset, so each row gets whatever the parser last left
		// in these.
		int replaceEpisodeID = 0;
		int replaceStageID = 0;
		bool replaceIsCollection = false;
		bool replaceUserHaveCollection	= false;
        bool replaceIsNewCollection = false;
        string replaceCollectionArtKey = string.Empty;


		DataContainer.userCollectionDataInfoTableList = tableList;

		foreach (Hashtable data in tableList)
		{
            UserCollectionData instancialization = new UserCollectionData();

			LCStringParser.ParseToInt(ref replaceEpisodeID, data[basekey.episodeID]);
			LCStringParser.ParseToInt(ref replaceStageID, data[basekey.stageID]);
			LCStringParser.ParseToBool(ref replaceIsCollection, data[basekey.isCollection]);
			LCStringParser.ParseToBool(ref replaceUserHaveCollection, data[basekey.userHaveCollection]);
            LCStringParser.ParseToBool(ref replaceIsNewCollection, data[basekey.isNewCollection]);
            LCStringParser.ParseToString(ref replaceCollectionArtKey, data[basekey.collectionArtKey]);
            

            instancialization.episodeID = replaceEpisodeID;
			instancialization.stageID = replaceStageID;
			instancialization.isCollection = replaceIsCollection;
			instancialization.userHaveCollection = replaceUserHaveCollection;
            instancialization.isNewCollection = replaceIsNewCollection;
            instancialization.collectionArtKey = replaceCollectionArtKey;

            // Appends without clearing, so a second load adds duplicate entries.
            DataContainer.userCollectionDataInfoList.Add(instancialization);
		}
		return true;
	}

	public static string baseUserCollectionDataFirstKey
	{
		get{ return new BaseUserCollectionDataKey().episodeID;}
	}

	/// <summary>
	/// A fresh key object is built per access, so callers never share the returned list.
	/// </summary>
	public static List<string> keyList
	{
		get { return new BaseUserCollectionDataKey().GetKeyList();}
	}

	#endregion
}
