using System.Collections;
using System.Collections.Generic;

//----------------------------------------------------------------------
public class BubbleDataIOManager
{
	//----------------------------------------------------------------------
	// Private.
	//----------------------------------------------------------------------
	private BubbleDataIOManager()
	{

	}

	/// <summary>
	/// Column headers of the BubbleData CSV that the loader names; the game reads the other columns
	/// from the rows by their headers.
	/// </summary>
	public class BaseBubbleDataKey
	{
		public string artKey = "art_key";
	}

	/// <summary>
	/// Keeps the table in DataContainer, where the game reads its rows.
	/// </summary>
	public static bool LoadBaseBubbleDataFromTableList(List<Hashtable> tableList)
	{
		DataContainer.bubbleDataInfoTableList = tableList;

		return true;
	}

	public static string baseBubbleDataFirstKey
	{
		get
		{
			return (new BaseBubbleDataKey()).artKey;
		}
	}
}
