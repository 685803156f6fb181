/*
 * Turns rows of the in-game tip sheet into IngameTipData objects and appends them to
 * DataContainer.ingameTipDataInfoList, keeping the raw rows in
 * DataContainer.ingameTipDataInfoTableList. Columns are read by the header names in
 * BaseIngameTipDataKey. baseIngameTipDataFirstKey gives DataIOManager the first column name, and
 * keyList returns all ten headers in a fixed order.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using WELROFEN;

//----------------------------------------------------------------------
public class IngameTipDataIOManager : MonoBehaviour
{
	//----------------------------------------------------------------------
	// Private.
	//----------------------------------------------------------------------
	private IngameTipDataIOManager()
	{

	}

	// CSV에 들어가는 키 값
	public class BaseIngameTipDataKey
	{
		public string stageId = "stageID";
		public string tipGrid1 = "tipGrid1";
		public string tipTitle1 = "tipTitle1";
		public string tipText1 = "tipText1";
		public string tipGrid2 = "tipGrid2";
		public string tipTitle2 = "tipTitle2";
		public string tipText2 = "tipText2";
		public string tipGrid3 = "tipGrid3";
		public string tipTitle3 = "tipTitle3";
		public string tipText3 = "tipText3";

		//키값 리스트
		private List<string> keyList = new List<string>();
		/// <summary>
		/// Clears and refills the same list object on each call, so a list returned earlier from
		/// this instance changes too; order is stageID, then grid, title and text for tips 1 to 3.
		/// </summary>
		public List<string> GetKeyList()
		{
			keyList.Clear();

			keyList.Add(stageId);

			keyList.Add(tipGrid1);
			keyList.Add(tipTitle1);
			keyList.Add(tipText1);
			keyList.Add(tipGrid2);
			keyList.Add(tipTitle2);
			keyList.Add(tipText2);
			keyList.Add(tipGrid3);			
			keyList.Add(tipTitle3);			
			keyList.Add(tipText3);

			return keyList;
		}
	}

	public const string SHEETNAME_INGAMETIPDATA = "IngameTipData";	// CSV 파일 이름

	// 테이블 리스트에서 인게임 팁 데이터를 읽어옴
	public static bool LoadBaseIngameTipDataFromTableList(List<Hashtable> tableList)
	{
		BaseIngameTipDataKey baseIngameTipDataKey = new BaseIngameTipDataKey();

		// Declared outside the loop and filled by ref, so each row starts from the previous row's
		// parsed values.
		int stageId = 0;

		string tipGrid1 = string.Empty;
		int tipTitle1 = 0;
		int tipText1 = 0;
		
		string tipGrid2 = string.Empty;
		int tipTitle2 = 0;
		int tipText2 = 0;
		
		string tipGrid3 = string.Empty;
		int tipTitle3 = 0;
		int tipText3 = 0;


		// Stores the caller's list reference, not a copy.
		DataContainer.ingameTipDataInfoTableList = tableList;
		foreach (Hashtable hashtable in tableList) {
			IngameTipData ingameTipData = new IngameTipData();
			
			LCStringParser.ParseToInt(ref stageId, hashtable[baseIngameTipDataKey.stageId]);

			LCStringParser.ParseToString(ref tipGrid1, hashtable[baseIngameTipDataKey.tipGrid1]);
			LCStringParser.ParseToInt(ref tipTitle1, hashtable[baseIngameTipDataKey.tipTitle1]);
			LCStringParser.ParseToInt(ref tipText1, hashtable[baseIngameTipDataKey.tipText1]);

			LCStringParser.ParseToString(ref tipGrid2, hashtable[baseIngameTipDataKey.tipGrid2]);
			LCStringParser.ParseToInt(ref tipTitle2, hashtable[baseIngameTipDataKey.tipTitle2]);
			LCStringParser.ParseToInt(ref tipText2, hashtable[baseIngameTipDataKey.tipText2]);

			LCStringParser.ParseToString(ref tipGrid3, hashtable[baseIngameTipDataKey.tipGrid3]);
			LCStringParser.ParseToInt(ref tipTitle3, hashtable[baseIngameTipDataKey.tipTitle3]);
			LCStringParser.ParseToInt(ref tipText3, hashtable[baseIngameTipDataKey.tipText3]);


			ingameTipData.stageId = stageId;
			
			ingameTipData.tipGrid1 = tipGrid1;
			ingameTipData.tipTitle1 = tipTitle1;
			ingameTipData.tipText1 = tipText1;
			ingameTipData.tipGrid2 = tipGrid2;
			ingameTipData.tipTitle2 = tipTitle2;
			ingameTipData.tipText2 = tipText2;
			ingameTipData.tipGrid3 = tipGrid3;
			ingameTipData.tipTitle3 = tipTitle3;
			ingameTipData.tipText3 = tipText3;


			// Nothing here clears ingameTipDataInfoList, so loading the sheet twice appends every
			// row a second time.
			DataContainer.ingameTipDataInfoList.Add(ingameTipData);
		}

		// Returns true for any list, empty included.
		return true;
	}

	public static string baseIngameTipDataFirstKey
	{
		get
		{
			return (new BaseIngameTipDataKey()).stageId;
		}
	}


	// 키 값 리스트를 받아옴
	public static List<string> keyList
	{
		get
		{
			// A new key object on each access, so each caller gets its own list.
			return (new BaseIngameTipDataKey()).GetKeyList();
		}
	}
}
