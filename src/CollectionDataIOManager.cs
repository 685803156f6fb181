using System.Collections;
using System.Collections.Generic;

//----------------------------------------------------------------------
public class CollectionDataIOManager
{
	//----------------------------------------------------------------------
	// Private.
	//----------------------------------------------------------------------
	private CollectionDataIOManager()
	{

	}

	/// <summary>
	/// Column headers of the CollectionData CSV that the loader names; the game reads the other columns
	/// from the rows by their headers.
	/// </summary>
	public class BaseCollectionDataKey
	{
		public string setID = "setID";
	}

	/// <summary>
	/// Keeps the table in DataContainer, where the game reads its rows.
	/// </summary>
	public static bool LoadBaseCollectionDataFromTable(List<Hashtable> tableList)
	{
		DataContainer.collectionDataInfoTableList = tableList;

		return true;
	}

	public static string baseCollectionDataFirstKey
	{
		get
		{
			return (new BaseCollectionDataKey()).setID;
		}
	}
}
