/*
 * Loads stage clear rows into StagelearDataInfo objects and supplies the column order used to
 * write those rows back. Episode and stage IDs are parsed as ints, and the enable and
 * mission-clear flags as bools. The raw row list is kept in
 * DataContainer.stageClearDataInfoTableList. UserData.SyncUserData copies that list, and
 * SaveMissionClearTable serialises it in keyList order.
 */
using System.Collections.Generic;
using System.Collections;
using WELROFEN;


public class StageClearDataIOManager
{
	public const string SHEETNAME_STAGE_CLEAR_DATA = "StageClearData";

	public class BaseStageClearDataKey
	{
		public string episodeID			= "episode_id";
		public string stageID 		= "stage_id"; 
		public string stageEnable	= "stage_enable"; 
		public string missionClear_01= "mission1_clear"; 
		public string missionClear_02= "mission2_clear"; 
		public string missionClear_03= "mission3_clear"; 

		private List<string> keyList = new List<string>();

		/// <summary>
		/// Clears and refills the same private list on every call, so a list returned earlier from
		/// this object changes too. The order here is the CSV column order.
		/// </summary>
		public List<string> GetKeyList()
		{
			keyList.Clear();

			keyList.Add(episodeID);
			keyList.Add(stageID);
			keyList.Add(stageEnable);
			keyList.Add(missionClear_01);
			keyList.Add(missionClear_02);
			keyList.Add(missionClear_03);
			return keyList;
		}
	}


	#region 함수
	private StageClearDataIOManager()
	{
	}

	public static bool LoadBaseStageClearDataFromTable(List<Hashtable> tableList)
	{
		BaseStageClearDataKey basekey = new BaseStageClearDataKey();

		// Scratch values live outside the loop and are not reset between rows.
		int replaceEpisodeID = 0;
		int replaceStageID = 0;
		bool replaceStageEnable = false;
		bool replaceMissionClear_01	= false;
		bool replaceMissionClear_02 = false;
		bool replaceMissionClear_03 = false;

		DataContainer.stageClearDataInfoTableList = tableList;

		foreach (Hashtable data in tableList)
		{
			StagelearDataInfo instancialization = new StagelearDataInfo();

			LCStringParser.ParseToInt(ref replaceEpisodeID, data[basekey.episodeID]);
			LCStringParser.ParseToInt(ref replaceStageID, data[basekey.stageID]);
			LCStringParser.ParseToBool(ref replaceStageEnable, data[basekey.stageEnable]);
			LCStringParser.ParseToBool(ref replaceMissionClear_01, data[basekey.missionClear_01]);
			LCStringParser.ParseToBool(ref replaceMissionClear_02, data[basekey.missionClear_02]);
			LCStringParser.ParseToBool(ref replaceMissionClear_03, data[basekey.missionClear_03]);

			instancialization.episodeID = replaceEpisodeID;
			instancialization.stageID = replaceStageID;
			instancialization.stageEnable = replaceStageEnable;
			instancialization.missionClear_01 = replaceMissionClear_01;
			instancialization.missionClear_02 = replaceMissionClear_02;
			instancialization.missionClear_03 = replaceMissionClear_03;

			DataContainer.stageClearDataInfoList.Add(instancialization);
		}
		return true;
	}

	public static string baseStageClearDataFirstKey
	{
		get{ return new BaseStageClearDataKey().episodeID;}
	}

	/// <summary>
	/// A new key object is built on every get, so each caller receives its own list.
	/// </summary>
	public static List<string> keyList
	{
		get { return new BaseStageClearDataKey().GetKeyList();}
	}

	#endregion
}
