/*
 * Keeps the loaded data in static lists shared by all code. Each loader assigns the list it is
 * given straight into its field, replacing the reference, so code that kept the earlier list will
 * not see a later load. Every field starts as an empty list, so a read before any load finds zero
 * rows.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The loaded tables, one list of rows (column header to cell) per sheet, set by the
/// *DataIOManager loaders; the typed lists gather the rows the loaders parse.
/// </summary>
public class DataContainer
{
	/// <summary>
	/// Private, so no instance is ever made; all members are static.
	/// </summary>
	private DataContainer()
	{
	}

	/// <summary>
	/// A loader stores its argument as it is: the list is shared with the caller, and a null
	/// argument leaves the field null.
	/// </summary>
	public static List<Hashtable> artDataInfoTableList				= new List<Hashtable>();
	public static List<Hashtable> episodeDataInfoTableList			= new List<Hashtable>();
	public static List<Hashtable> missionDataInfoTableList			= new List<Hashtable>();
	public static List<Hashtable> localTextDataInfoTableList		= new List<Hashtable>();
	public static List<Hashtable> stageClearDataInfoTableList		= new List<Hashtable>();
	public static List<Hashtable> collectionDataInfoTableList		= new List<Hashtable>();
	public static List<Hashtable> userCollectionDataInfoTableList	= new List<Hashtable>();
	public static List<Hashtable> bubbleDataInfoTableList			= new List<Hashtable>();
	public static List<Hashtable> ingameTipDataInfoTableList		= new List<Hashtable>();
	public static List<Hashtable> achieveDataInfoTableList			= new List<Hashtable>();
	public static List<Hashtable> cutSceneDataInfoTableList			= new List<Hashtable>();

	public static List<MissionDataInfo> missionDataInfoList				= new List<MissionDataInfo>();
	public static List<StagelearDataInfo> stageClearDataInfoList		= new List<StagelearDataInfo>();
	public static List<UserCollectionData> userCollectionDataInfoList	= new List<UserCollectionData>();
	public static List<IngameTipData> ingameTipDataInfoList				= new List<IngameTipData>();
}
