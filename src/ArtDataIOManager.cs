using System.Collections;
using System.Collections.Generic;

//----------------------------------------------------------------------
public class ArtDataIOManager
{
	//----------------------------------------------------------------------
	// Private.
	//----------------------------------------------------------------------
	private ArtDataIOManager()
	{

	}

	/// <summary>
	/// Column headers of the ArtData CSV that the loader names; the game reads the other columns
	/// from the rows by their headers.
	/// </summary>
	public class BaseArtDataKey
	{
		public string artKey = "art_key";
	}

	/// <summary>
	/// Keeps the table in DataContainer, where the game reads its rows.
	/// </summary>
	public static bool LoadBaseArtDataFromTable(List<Hashtable> tableList)
	{
		DataContainer.artDataInfoTableList = tableList;

		return true;
	}

	public static string baseArtDataFirstKey
	{
		get
		{
			return (new BaseArtDataKey()).artKey;
		}
	}
}
