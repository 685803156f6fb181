/*
 * Loads the game's CSV data sheets from local storage, falling back to a bundled resource under
 * DataStorage/ and writing that resource back into storage so later loads read the stored copy.
 * Each LoadBase* method wraps one sheet in a LoadForBaseParameters. LoadForBaseMulti loads the
 * CSV, parses it into row tables with LCStringParser and passes the rows to that sheet's loader,
 * reporting true only when every sheet succeeds. Every storage read and write goes through
 * LoadFileFromStorage and SaveFileToStorage, which build the key as prefix + path + extension and
 * apply LCSecurity decryption or encryption.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using System.Threading;


using WELROFEN;



public class DataIOManager
{
	// DataStorage folder will be added DataIOManager.PATH_RESOURCE automatically.
	private const string PATH_RESOURCE = "DataStorage/";
	/// <summary>
	/// Put before every storage key for CSV (.pzd) and XML (.pzx) files, so the "ArtData" sheet is
	/// stored as "PZArtData.pzd".
	/// </summary>
	private const string PATH_LCSTORAGE_PREFIX = "PZ";
	
	/// <summary>
	/// Private, so the class is used only through its static members.
	/// </summary>
	private DataIOManager()
	{
	}

	/// <summary>
	/// Read on every SaveFileToStorage call: true stores bytes encrypted and false stores them
	/// plain, whichever form they arrive in.
	/// </summary>
	public static bool isEncryptWhenSave = true;
	

	/// <summary>
	/// Holds what LoadForBaseMulti needs for one sheet: the name used as both storage key and
	/// resource name, the loader that takes the parsed rows, and the first column name handed to
	/// the CSV parser.
	/// </summary>
	private class LoadForBaseParameters
	{
		/// <summary>
		/// Receives the parsed rows of one sheet; returning false makes LoadForBaseMulti count that
		/// sheet as failed.
		/// </summary>
		public delegate bool LoadForBaseCallback(List<Hashtable> tableList);

		public string sheetname = string.Empty;
		public LoadForBaseCallback loadForBase;
		public string firstColumnName = string.Empty;

		/// <summary>
		/// Private, so every instance carries a sheet name and a loader.
		/// </summary>
		private LoadForBaseParameters()
		{
		}
		
		/// <summary>
		/// Leaves firstColumnName as an empty string, which the parser then receives instead of a
		/// column name.
		/// </summary>
		public LoadForBaseParameters(string sheetname, LoadForBaseCallback loadForBase)
		{
			this.sheetname = sheetname;
			this.loadForBase = loadForBase;
		}
		
		public LoadForBaseParameters(string sheetname, LoadForBaseCallback loadForBase, string firstColumnName)
		{
			this.sheetname = sheetname;
			this.loadForBase = loadForBase;
			this.firstColumnName = firstColumnName;
		}
	}
	
	// 1) Base Data.
	private static void LoadBaseArtData(LCCallbackOnFinish successCallback)
	{		
		// The sheet name serves as storage key and resource file name; the first key names the
		// column passed to the CSV parser.
		LoadForBaseMulti(successCallback,
		                 new LoadForBaseParameters("ArtData", ArtDataIOManager.LoadBaseArtDataFromTable, ArtDataIOManager.baseArtDataFirstKey));
	}
	
	private static void LoadBaseEpisodeData(LCCallbackOnFinish successCallback)
	{		
		LoadForBaseMulti(successCallback,
		                 new LoadForBaseParameters("EpisodeData", EpisodeDataIOManager.LoadBaseEpisodeDataFromTable, EpisodeDataIOManager.baseEpisodeDataFirstKey));
	}
	
	private static void LoadBaseMissionData(LCCallbackOnFinish successCallback)
	{		
		LoadForBaseMulti(successCallback,
		                 new LoadForBaseParameters("MissionData", MissionDataIOManager.LoadBaseMissionDataFromTable, MissionDataIOManager.baseMissionDataFirstKey));
	}
	
	private static void LoadBaseLocalText(LCCallbackOnFinish successCallback)
	{
		// The sheet name is chosen from the system language at call time, so an English device
		// loads and stores "LocalText_Eng".
		LoadForBaseMulti(successCallback,
		                 new LoadForBaseParameters(LocalTextDataIOManager.GetSheetNameByLanguage(),
		                                           LocalTextDataIOManager.LoadBaseLocalTextFromTable, LocalTextDataIOManager.baseLocalTextFirstKey));
	}
	
	private static void LoadBaseStageClearData(LCCallbackOnFinish successCallback)
	{
		LoadForBaseMulti(successCallback,
		                 new LoadForBaseParameters("StageClearData", StageClearDataIOManager.LoadBaseStageClearDataFromTable, StageClearDataIOManager.baseStageClearDataFirstKey));
	}
	
	private static void LoadBaseCollectionData(LCCallbackOnFinish successCallback)
	{
		LoadForBaseMulti(successCallback,
		                 new LoadForBaseParameters("CollectionData", CollectionDataIOManager.LoadBaseCollectionDataFromTable, CollectionDataIOManager.baseCollectionDataFirstKey));
	}

	private static void LoadBaseUserCollectionData(LCCallbackOnFinish successCallback)
	{
		LoadForBaseMulti(successCallback,
		                 new LoadForBaseParameters("UserCollectionData", UserCollectionDataIOManager.LoadBaseUserCollectionDataFromTableList, UserCollectionDataIOManager.baseUserCollectionDataFirstKey));
	}
	
	private static void LoadBaseUserData(LCCallbackOnFinish successCallback)
	{
		LoadForBaseMulti(successCallback,
		                 new LoadForBaseParameters("UserData", UserDataIOManager.LoadBaseUserData, UserDataIOManager.baseUserDataFirstKey));
	}

	// CSV파일 읽어서 벽에 붙는 말풍선 테이블 읽어오기
	private static void LoadBaseBubbleData(LCCallbackOnFinish successCallback)
	{
		LoadForBaseMulti(successCallback,
		                 new LoadForBaseParameters("BubbleData", BubbleDataIOManager.LoadBaseBubbleDataFromTableList, BubbleDataIOManager.baseBubbleDataFirstKey));
	}

	// CSV파일 읽어서 인게임꿀팁 테이블 읽어오기
	private static void LoadBaseIngameTipData(LCCallbackOnFinish successCallback)
	{
		LoadForBaseMulti(successCallback,
		                 new LoadForBaseParameters("IngameTipData", IngameTipDataIOManager.LoadBaseIngameTipDataFromTableList, IngameTipDataIOManager.baseIngameTipDataFirstKey));
	}

	// CSV파일 읽어서 인게임 업적 테이블 읽어오기
	private static void LoadBaseAchieveData(LCCallbackOnFinish successCallback)
	{
		LoadForBaseMulti(successCallback,
		                 new LoadForBaseParameters("AchieveData", AchieveDataIOManager.LoadBaseAchieveDataFromTableList, AchieveDataIOManager.baseAchieveDataFirstKey));
	}

	// CSV파일 읽어서 Cut Scene 테이블 읽어오기
	private static void LoadBaseCutSceneData(LCCallbackOnFinish successCallback)
	{
		LoadForBaseMulti(successCallback,
		                 new LoadForBaseParameters("CutSceneData", CutSceneDataIOManager.LoadBaseCutSceneDataFromTableList, CutSceneDataIOManager.baseCutSceneDataFirstKey));
	}
	
	// 2) All Data after Setting.
	public static void LoadBaseAll()
	{
		LoadBaseAll(null);
	}
	
	public static void LoadBaseAll(LCCallbackOnFinish successCallback)
	{
		// All loaders go to JoinRequest with the one callback; each loader reports its own sheet's
		// result through the callback it receives.
		LCCallback.JoinRequest(successCallback,
						LoadBaseArtData,
						LoadBaseEpisodeData,
						LoadBaseMissionData,
	                    LoadBaseLocalText,
		                LoadBaseStageClearData,
		                LoadBaseCollectionData,
		                LoadBaseUserCollectionData,
		                LoadBaseUserData,
						LoadBaseBubbleData,		//CSV파일 읽어서 벽에 붙는 말풍선 테이블 읽어오기
						LoadBaseIngameTipData,	//CSV파일 읽어서 인게임꿀팁 테이블 읽어오기
		                LoadBaseAchieveData,	//CSV파일 읽어서 업적 테이블 읽어오기
						LoadBaseCutSceneData	//CSV파일 읽어서 Cut Scene 테이블 읽어오기
		                );
	}
	
	// Base Data.
	private static bool LoadForBase(string storagePath, string resourcePath, out List<Hashtable> csvTableList)
	{
		return LoadForBase(storagePath, resourcePath, out csvTableList, null);
	}
	
	/// <summary>
	/// Returns false only when neither storage nor resources give a non-empty string; otherwise the
	/// result is what the CSV parser returns, with the rows in csvTableList.
	/// </summary>
	private static bool LoadForBase(string storagePath, string resourcePath, out List<Hashtable> csvTableList, string firstColumnName)
	{
		string csvString = string.Empty;
		csvTableList = null;
		
		// 1. Load Csv String from Storage.
		csvString = DataIOManager.LoadCSVFromStorage(storagePath);
		
		// A missing or empty storage copy falls back to the bundled resource.
		if(string.IsNullOrEmpty(csvString) == true)
		{
			csvString = LoadFileFromResources(resourcePath);

			if(string.IsNullOrEmpty(csvString) == true)
			{
				LCDebug.LogWarning("DataIOManager.LoadForBase : Can't Read Init Data( " + resourcePath + " )");
				return false;
			}
			
			// Writes the resource text into storage so the next load takes the storage branch;
			// parsing continues from the in-memory text whatever the save returns.
			DataIOManager.SaveCSVToStorage(storagePath, csvString);

		}
		
		// 3. Convert to List<Hashtable> by csv.
		return LCStringParser.ParseCSVToTableList(csvString, out csvTableList, firstColumnName);
	}
	
	/// <summary>
	/// Processes the sheets one after another on the calling thread and counts successes; with no
	/// sheets, 0 &gt;= 0 also reports true.
	/// </summary>
	private static void LoadForBaseMulti(LCCallbackOnFinish successCallback, params LoadForBaseParameters[] loadForBaseParameters)
	{
		object thisLock = new object();
		int successCount = 0;
		int totalCount = loadForBaseParameters.Length;
		
		// The lock object is created per call, so it only orders calls of this one closure.
		LCCallbackBoolFromT<LoadForBaseParameters> loadForBaseMulti = (loadForBaseParameter) =>
		{
			lock(thisLock)
			{
				bool successResult = false;

				LCDebug.CoreLog("DataIOManager.LoadForBaseMulti : " + loadForBaseParameter.sheetname + " : Try !!!");

				List<Hashtable> tableList;
				// Storage key and resource name are both the sheet name, e.g. storage
				// "PZArtData.pzd" and resource "DataStorage/ArtData".
				bool loadForBaseResult = DataIOManager.LoadForBase(loadForBaseParameter.sheetname, loadForBaseParameter.sheetname, out tableList, loadForBaseParameter.firstColumnName);

				if (loadForBaseResult == false)
				{
					LCDebug.CoreLog("DataIOManager.LoadForBaseMulti : " + loadForBaseParameter.sheetname + " : Fail Load Table.");
					successResult = false;
				}
				else
				{
					// Reached only when the CSV loaded and parsed, so the loader always gets a
					// list produced by the parser.
					bool parserResult = loadForBaseParameter.loadForBase(tableList);

					if (parserResult == false)
					{
						LCDebug.CoreLog("DataIOManager.LoadForBaseMulti : " + loadForBaseParameter.sheetname + " : Fail Parse Info");
						successResult = false;
					}
					else
					{
						successResult = true;
					}
				}
				
				return successResult;
			}
		};

		foreach(LoadForBaseParameters loadForBaseParameter in loadForBaseParameters)
		{
			if(loadForBaseMulti(loadForBaseParameter) == true)
			{
				successCount++;
			}
		}
		
		// Result to success/fail
		if(successCount >= totalCount)
		{
			if(successCallback != null)
			{
				successCallback(true);
				// Clearing only resets the local parameter, not the caller's delegate.
				successCallback = null;
			}
		}
		else
		{
			// Example: three sheets with two successes gives 2 >= 3 false, so false is reported.
			if(successCallback != null)
			{
				successCallback(false);
				successCallback = null;
			}
		}
	}
	
	private static bool SaveForBase(string filename, string csvString)
	{
		return DataIOManager.SaveCSVToStorage(filename, csvString);
	}
	
	/// <summary>
	/// Stores raw bytes under the CSV key; SaveFileToStorage still applies the isEncryptWhenSave
	/// rule.
	/// </summary>
	private static bool SaveForBase(string filename, byte[] csvBytes)
	{
		return DataIOManager.SaveFileToStorage(filename, csvBytes, PATH_LCSTORAGE_PREFIX, ".pzd");
	}

	// Upload -> Download
	private static void SyncForBase(string sheetname, LCCallbackOnFinish onFinish)
	{
		SyncForBase(sheetname, onFinish, null);
	}
	
	private static void SyncForBase(string sheetname, LCCallbackOnFinish onFinish, LCCallbackVoidFromVoid onWriteFailCallback)
	{
	}

	/// <summary>
	/// Merges per-file reports into one result: the first false is reported at once, and true only
	/// when the count reaches the number of files with no failure before; isFinishSyncing lets the
	/// callback fire at most once.
	/// </summary>
	private static void SyncForBaseMulti(LCCallbackOnFinish successCallback, params string[] filenames)
	{
		// Thread safe execution set.
		object thisLock = new object();
		bool isFinishSyncing = false;
		
		int syncCount = 0;
		int syncTargetCount = filenames.Length;
		LCCallbackOnFinish onFinish = (isSuccess) =>
		{
			lock(thisLock)
			{
				// Every report is counted, failed or not, so the count can reach the target after
				// a failure; isFinishSyncing then blocks a second report.
				syncCount++;
				
				LCDebug.CoreLog("DataIOManager.SyncForBaseMulti : " + string.Join(",", filenames) + " >> " + syncCount + " / " + syncTargetCount + " : " + isSuccess);
				
				if(isSuccess == true)
				{
					if(isFinishSyncing == false && syncCount >= syncTargetCount)
					{
						// Example: three files reporting true, true, true reach 3 >= 3 on the
						// third call and report true; true, false, true reports false on the
						// second call and nothing after.
						successCallback(true);
						successCallback = null;
						
						isFinishSyncing = true;
					}
				}
				else
				{
					if(isFinishSyncing == false)
					{
						successCallback(false);
						successCallback = null;
						
						isFinishSyncing = true;
					}
				}
			}
		};
		
		foreach(string filename in filenames)
		{
			SyncForBase(filename, onFinish);
		}
	}

	// User.
	private static bool LoadForUser(string storagePath, out List<Hashtable> csvTableList)
	{
		// Unlike LoadForBase there is no resource fallback: a missing or empty storage copy
		// returns false with csvTableList left null.
		string csvString = string.Empty;
		csvTableList = null;
		
		// 1. Load Csv String from Storage.
		csvString = DataIOManager.LoadCSVFromStorage(storagePath);
		
		if(string.IsNullOrEmpty(csvString) == true)
		{
			return false;
		}
		
		// 3. Convert to List<Hashtable> by csv.
		return LCStringParser.ParseCSVToTableList(csvString, out csvTableList);
	}
	
	private static bool SaveForUser(string storagePath, List<Hashtable> csvTableList, List<string> sortOrderList)
	{
		// Returns false when conversion fails or yields an empty string; otherwise saves under the
		// .pzd key and returns true.
		string csvString = string.Empty;
		
		// 1. Convert to Csv String by List<Hashtable>.
		bool parserResult = LCStringParser.ParseTableListToCSV(csvTableList, out csvString, sortOrderList);

		if(parserResult == false || string.IsNullOrEmpty(csvString) == true)
		{
			LCDebug.LogWarning("DataIOManager.SaveForUser : Fail Parse Table to CSV ");
			return false;
		}

		// 2. Save Csv String to FileStorage.
		DataIOManager.SaveCSVToStorage(storagePath, csvString);

		return true;
	}

	// Low Level.
	// 1) File I/O to StreamingAssets.
	// StreamingAssets no need to Write/Append permission
	private static string LoadFileFromResources(string resourcePath)
	{
		byte[] csvBytes = null;
		
		// Keeps only the decoded string and drops the bytes.
		return LoadFileFromResources(resourcePath, out csvBytes);
	}
	
	// Access Csv with out csv string, to handle Encrypted Problem.
	private static string LoadFileFromResources(string resourcePath, out byte[] csvBytes)
	{
		// Cleared first so csvBytes is null on every early return.
		csvBytes = null;
		
		// Looks up DataStorage/<resourcePath>; null results when the asset is missing, is not a
		// TextAsset or has no bytes.
		TextAsset textAsset = Resources.Load(PATH_RESOURCE + resourcePath) as TextAsset;
		
		if(textAsset == null)
		{
			return null;
		}
		
		if(textAsset.bytes == null || textAsset.bytes.Length <= 0)
		{
			return null;
		}
		
		csvBytes = textAsset.bytes;
		
		// Assets may be stored encrypted or plain; detected encryption is removed before UTF-8
		// decoding, and csvBytes then holds the decrypted bytes.
		if(LCSecurity.IsEncryptedByLCAES(csvBytes) == true)
		{
			csvBytes = LCSecurity.DecryptBytesByLCAES(csvBytes);
		}

        return Encoding.UTF8.GetString(csvBytes);
	}

	// 2) Interface & Tools.
	public static string LoadCSVFromStorage(string storagePath)
	{
		byte[] csvBytes = null;

		// Reads only the stored .pzd copy and returns null when nothing is stored.
		return LoadFileFromStorage(storagePath, out csvBytes, PATH_LCSTORAGE_PREFIX, ".pzd");
	}

	/// <summary>
	/// Same fallback as LoadForBase for XML: storage key PZ&lt;path&gt;.pzx, resource
	/// DataStorage/&lt;path&gt;, with the resource copy saved back under the .pzx key; null when
	/// both are empty.
	/// </summary>
	public static string LoadXMLFromStorage(string storagePath)
	{
		byte[] xmlBytes = null;
		string xmlString = LoadFileFromStorage(storagePath, out xmlBytes, PATH_LCSTORAGE_PREFIX, ".pzx");
		if(string.IsNullOrEmpty(xmlString))
		{
			xmlString = LoadFileFromResources(storagePath);
			if(string.IsNullOrEmpty(xmlString) == true)
			{
				LCDebug.LogWarning("DataIOManager.LoadXMLFromStorage : Can't Read Init Data( " + storagePath + " )");
				return null;
			}
			SaveXmlToStorage(storagePath, xmlString);
		}
		return xmlString;
	}

	private static string LoadFileFromStorage(string storagePath, out byte[] fileBytes, string prefix, string extension)
	{
		// Key example: "PZ" + "UserData" + ".pzd" = "PZUserData.pzd"; null or zero-length bytes
		// give null, so callers test with IsNullOrEmpty.
		fileBytes = LCStorage.LoadToBytes(prefix + storagePath + extension);

		if(fileBytes != null && fileBytes.Length > 0)
		{
			if(LCSecurity.IsEncryptedByLCAES(fileBytes) == true)
			{
				fileBytes = LCSecurity.DecryptBytesByLCAES(fileBytes);
			}

			return Encoding.UTF8.GetString(fileBytes);
		}
		else
		{
			return null;
		}
	}

	public static bool SaveCSVToStorage(string storagePath, string csvString)
	{
        return SaveFileToStorage(storagePath, Encoding.UTF8.GetBytes(csvString), PATH_LCSTORAGE_PREFIX, ".pzd");
	}

	public static bool SaveCSVToStorageForFullName(string storagePath, string csvString)
	{
		// Empty prefix and extension make storagePath the whole storage key, so it is saved under
		// exactly that name.
		return SaveFileToStorage(storagePath, Encoding.UTF8.GetBytes(csvString), string.Empty, string.Empty);
	}

	public static bool SaveXmlToStorage(string storagePath, string xmlString)
	{
		return SaveFileToStorage(storagePath, Encoding.UTF8.GetBytes(xmlString), PATH_LCSTORAGE_PREFIX, ".pzx");
	}

	public static bool SaveXmlToStorageForFullName(string storagePath, string xmlString)
	{
		// Like the CSV full-name save: the XML text is stored under storagePath unchanged.
		return SaveFileToStorage(storagePath, Encoding.UTF8.GetBytes(xmlString), string.Empty, string.Empty);
	}

	public static bool SaveFileToStorage(string storagePath, byte[] csvBytes, string prefix, string extension)
	{
		// The stored form follows this flag, not the input: encrypted input is not encrypted
		// twice, and with the flag off encrypted input is decrypted before saving.
		if(isEncryptWhenSave == true)
		{
			if(LCSecurity.IsEncryptedByLCAES(csvBytes) == true)
			{
				return LCStorage.SaveFromBytes(csvBytes, prefix + storagePath + extension);
			}
			else
			{
				return LCStorage.SaveFromBytes(LCSecurity.EncryptBytesByLCAES(csvBytes), prefix + storagePath + extension);
			}
		}
		else
		{
			if(LCSecurity.IsEncryptedByLCAES(csvBytes) == true)
			{
				return LCStorage.SaveFromBytes(LCSecurity.DecryptBytesByLCAES(csvBytes), prefix + storagePath + extension);
			}
			else
			{
				return LCStorage.SaveFromBytes(csvBytes, prefix + storagePath + extension);
			}
		}
	}

	// 3) Using Utility.

	private static bool IsExistCSVFromStorage(string storagePath)
	{
		// These literals equal PATH_LCSTORAGE_PREFIX and the CSV extension, so this checks the
		// same key LoadCSVFromStorage reads.
		string prefix = "PZ";
		string extension = ".pzd";

		return LCStorage.IsExist(prefix + storagePath + extension);
	}

	private static bool IsExistXMLFromStorage(string storagePath)
	{
		// Same key form that LoadXMLFromStorage and SaveXmlToStorage use.
		string prefix = "PZ";
		string extension = ".pzx";

		return LCStorage.IsExist(prefix + storagePath + extension);
	}
}
