/*
 * Turns rows of the episode sheet into EpisodeDataInfo objects, reading each column by the header
 * names held in BaseEpisodeDataKey. DataIOManager passes the parsed rows to
 * LoadBaseEpisodeDataFromTable and uses baseEpisodeDataFirstKey as the sheet's first column name.
 * The raw row list is kept in DataContainer.episodeDataInfoTableList.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using WELROFEN;

//----------------------------------------------------------------------
public class EpisodeDataIOManager
{
	//----------------------------------------------------------------------
	// Private.
	//----------------------------------------------------------------------
	private EpisodeDataIOManager()
	{

	}

	/// <summary>
	/// Column header names of the episode CSV; they are instance fields, so each use creates a new
	/// object to read them.
	/// </summary>
	public class BaseEpisodeDataKey
	{
		public string id = "episode_id";
		public string peopleTheme = "people_theme";
		public string zombieTheme = "zombie_theme";
		public string bgTheme = "bg_theme";
		public string objectTheme = "object_theme";
		public string artKey = "stage_map_artKey";
		public string stageMapID = "stage_map_id";
		public string necessity_star = "necessity_star";
		public string episodeName = "episode_name";
	}

	/// <summary>
	/// Matches the "EpisodeData" name DataIOManager loads from storage and resources.
	/// </summary>
	public const string SHEETNAME_EPISODE = "EpisodeData";

	/// <summary>
	/// Returns true for any list, empty included, so the episode sheet never fails at this step.
	/// </summary>
	public static bool LoadBaseEpisodeDataFromTable(List<Hashtable> tableList)
	{
		BaseEpisodeDataKey baseEpisodeDataKey = new BaseEpisodeDataKey();

		// These locals sit outside the loop and are filled by ref, so each row starts from the
		// previous row's values, and whatever ParseToString does with a missing column acts on
		// those.
		string id = string.Empty;
		string peopleTheme = string.Empty;
		string zombieTheme = string.Empty;
		string bgTheme = string.Empty;
		string objectTheme = string.Empty;
		string artKey = string.Empty;
		string stageMapID = string.Empty;
		string necessity_star = string.Empty;
		string episodeName = string.Empty;

		// Stores the caller's list reference, not a copy.
		DataContainer.episodeDataInfoTableList = tableList;
		foreach (Hashtable hashtable in tableList) {
			EpisodeDataInfo episodeDataInfo = new EpisodeDataInfo();
			
			LCStringParser.ParseToString(ref id, hashtable[baseEpisodeDataKey.id]);
			LCStringParser.ParseToString(ref peopleTheme, hashtable[baseEpisodeDataKey.peopleTheme]);
			LCStringParser.ParseToString(ref zombieTheme, hashtable[baseEpisodeDataKey.zombieTheme]);
			LCStringParser.ParseToString(ref bgTheme, hashtable[baseEpisodeDataKey.bgTheme]);
			LCStringParser.ParseToString(ref objectTheme, hashtable[baseEpisodeDataKey.objectTheme]);
			LCStringParser.ParseToString(ref artKey, hashtable[baseEpisodeDataKey.artKey]);
			LCStringParser.ParseToString(ref stageMapID, hashtable[baseEpisodeDataKey.stageMapID]);
			LCStringParser.ParseToString(ref necessity_star, hashtable[baseEpisodeDataKey.necessity_star]);
			LCStringParser.ParseToString(ref episodeName, hashtable[baseEpisodeDataKey.episodeName]);

			episodeDataInfo.id = id;
			episodeDataInfo.peopleTheme = peopleTheme;
			episodeDataInfo.zombieTheme = zombieTheme;
			episodeDataInfo.bgTheme = bgTheme;
			episodeDataInfo.objectTheme = objectTheme;
			episodeDataInfo.artKey = artKey;
			episodeDataInfo.stageMapID = stageMapID;
			episodeDataInfo.necessity_star = necessity_star;
			episodeDataInfo.episodeName = episodeName;
		}

		return true;
	}

	public static string baseEpisodeDataFirstKey
	{
		get
		{
			// Returns "episode_id", the column DataIOManager passes to the CSV parser as the first
			// column.
			return (new BaseEpisodeDataKey()).id;
		}
	}
}

//----------------------------------------------------------------------
public class EpisodeDataInfo
{
	public string id = string.Empty;
	public string peopleTheme = string.Empty;
	public string zombieTheme = string.Empty;
	public string bgTheme = string.Empty;
	public string objectTheme = string.Empty;
	public string artKey = string.Empty;
	public string stageMapID = string.Empty;
	public string necessity_star = string.Empty;
	public string episodeName = string.Empty;
}
