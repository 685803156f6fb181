/*
 * Picks the local text sheet for the device language and hands its parsed rows to LocalTextData
 * for lookups. DataIOManager first calls GetSheetNameByLanguage to name the sheet, then loads it
 * and passes the rows to LoadBaseLocalTextFromTable, with baseLocalTextFirstKey as the first
 * column name. The same row list is also kept in DataContainer.localTextDataInfoTableList.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using WELROFEN;

//----------------------------------------------------------------------
public class LocalTextDataIOManager
{
	//----------------------------------------------------------------------
	// Private.
	//----------------------------------------------------------------------
	private LocalTextDataIOManager()
	{

	}

	/// <summary>
	/// Column headers of the local text sheet; "ID" is also the column LocalTextData.GetLocalText
	/// matches on.
	/// </summary>
	public class BaseLocalTextKey
	{
		public string id = "ID";
		public string system = "system";
		public string episodeName = "episodeName";
		public string stageTitle = "stageTitle";
		public string missionDetailName = "missionDetailName";
		public string missionDescription = "missionDescription";
		public string popup = "popup";
		public string bubble = "bubble";
		public string sceneText = "sceneText";
		public string tip = "tip";
		public string tipTitle = "tipTitle";
	}

	/// <summary>
	/// Overwritten by every GetSheetNameByLanguage call, so it holds the last chosen name.
	/// </summary>
	private static string SHEETNAME_LOCALTEXT = "LocalText_Kor";

	/// <summary>
	/// The same list goes to DataContainer and LocalTextData, so both share the rows; returns true
	/// for any list.
	/// </summary>
	public static bool LoadBaseLocalTextFromTable(List<Hashtable> tableList)
	{
		BaseLocalTextKey baseLocalTextKey = new BaseLocalTextKey();

		int id = 0;
		string system = string.Empty;
		string episodeName = string.Empty;
		string stageTitle = string.Empty;
		string missionDetailName = string.Empty;
		string missionDescription = string.Empty;
		string popup = string.Empty;
		string bubble = string.Empty;
		string sceneText = string.Empty;
		string tip = string.Empty;
		string tipTitle = string.Empty;

		DataContainer.localTextDataInfoTableList = tableList;

		LocalTextData.SetLocalText(tableList);

		foreach (Hashtable hashtable in tableList) {
			// ID is parsed as an int here, while GetLocalText compares it as a string.
			LCStringParser.ParseToInt(ref id, hashtable[baseLocalTextKey.id]);
			LCStringParser.ParseToString(ref system, hashtable[baseLocalTextKey.system]);
			LCStringParser.ParseToString(ref episodeName, hashtable[baseLocalTextKey.episodeName]);
			LCStringParser.ParseToString(ref stageTitle, hashtable[baseLocalTextKey.stageTitle]);
			LCStringParser.ParseToString(ref missionDetailName, hashtable[baseLocalTextKey.missionDetailName]);
			LCStringParser.ParseToString(ref missionDescription, hashtable[baseLocalTextKey.missionDescription]);
			LCStringParser.ParseToString(ref popup, hashtable[baseLocalTextKey.popup]);
			LCStringParser.ParseToString(ref bubble, hashtable[baseLocalTextKey.bubble]);
			LCStringParser.ParseToString(ref sceneText, hashtable[baseLocalTextKey.sceneText]);
			LCStringParser.ParseToString(ref tip, hashtable[baseLocalTextKey.tip]);
			LCStringParser.ParseToString(ref tipTitle, hashtable[baseLocalTextKey.tipTitle]);
		}

		return true;
	}

	public static string GetSheetNameByLanguage()
	{
		// Italian, Portuguese, Russian and Spanish share the English sheet; since CheckLanguage
		// maps unlisted languages to ENGLISH, a Dutch device also gets "LocalText_Eng", and the
		// default branch is reached only for other LC_LANGUAGE values.
		switch (LocalTextData.CheckLanguage()) {
			case LC_LANGUAGE.KOREAN:
				SHEETNAME_LOCALTEXT = "LocalText_Kor";
				break;
			case LC_LANGUAGE.ENGLISH:
				SHEETNAME_LOCALTEXT = "LocalText_Eng";
				break;
			case LC_LANGUAGE.FRENCH:
				SHEETNAME_LOCALTEXT = "LocalText_Fre";
				break;
			case LC_LANGUAGE.GERMAN:
				SHEETNAME_LOCALTEXT = "LocalText_Ger";
				break;
			case LC_LANGUAGE.ITALIAN:
				SHEETNAME_LOCALTEXT = "LocalText_Eng";
				break;
			case LC_LANGUAGE.PORTUGUESE:
				SHEETNAME_LOCALTEXT = "LocalText_Eng";
				break;
			case LC_LANGUAGE.RUSSIAN:
				SHEETNAME_LOCALTEXT = "LocalText_Eng";
				break;
			case LC_LANGUAGE.SPANISH:
				SHEETNAME_LOCALTEXT = "LocalText_Eng";
				break;
			case LC_LANGUAGE.JAPANESE:
				SHEETNAME_LOCALTEXT = "LocalText_Jap";
				break;
			case LC_LANGUAGE.CHINESE:
				SHEETNAME_LOCALTEXT = "LocalText_Chi";
				break;
			default:
				SHEETNAME_LOCALTEXT = "LocalText_Kor";
				break;
		}

		return SHEETNAME_LOCALTEXT;
	}

	public static string baseLocalTextFirstKey
	{
		get
		{
			// Returns "ID", matching the column name LocalTextData reads.
			return (new BaseLocalTextKey()).id;
		}
	}
}
