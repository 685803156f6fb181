using System.Collections;
using System.Collections.Generic;

//----------------------------------------------------------------------
public class AchieveDataIOManager
{
	//----------------------------------------------------------------------
	// Private.
	//----------------------------------------------------------------------
	private AchieveDataIOManager()
	{

	}

	/// <summary>
	/// Column headers of the AchieveData CSV; rows are read by position, one per achievement.
	/// </summary>
	public class BaseAchieveDataKey
	{
		public string id = "ID";
		public string clear = "Clear";
		public string count = "Count";

		/// <summary>
		/// The column order AchieveManager saves the table in.
		/// </summary>
		public List<string> GetKeyList()
		{
			return new List<string> { id, clear, count };
		}
	}

	/// <summary>
	/// Keeps the table in DataContainer, where the game reads its rows.
	/// </summary>
	public static bool LoadBaseAchieveDataFromTableList(List<Hashtable> tableList)
	{
		DataContainer.achieveDataInfoTableList = tableList;

		return true;
	}

	public static string baseAchieveDataFirstKey
	{
		get
		{
			return (new BaseAchieveDataKey()).id;
		}
	}

	public static List<string> keyList
	{
		get
		{
			return (new BaseAchieveDataKey()).GetKeyList();
		}
	}
}
