using System.Collections;
using System.Collections.Generic;

//----------------------------------------------------------------------
public class CutSceneDataIOManager
{
	//----------------------------------------------------------------------
	// Private.
	//----------------------------------------------------------------------
	private CutSceneDataIOManager()
	{

	}

	/// <summary>
	/// Column headers of the CutSceneData CSV that the loader names; the game reads the other columns
	/// from the rows by their headers.
	/// </summary>
	public class BaseCutSceneDataKey
	{
		public string episodeID = "episodeID";
	}

	/// <summary>
	/// Keeps the table in DataContainer, where the game reads its rows.
	/// </summary>
	public static bool LoadBaseCutSceneDataFromTableList(List<Hashtable> tableList)
	{
		DataContainer.cutSceneDataInfoTableList = tableList;

		return true;
	}

	public static string baseCutSceneDataFirstKey
	{
		get
		{
			return (new BaseCutSceneDataKey()).episodeID;
		}
	}
}
