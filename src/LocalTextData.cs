/*
 * Keeps the active local text rows in a lazily created single instance and serves text lookups by
 * ID and column. SetLocalText replaces the rows by reference, ClearText empties that list, and
 * GetLocalText scans it for a matching ID. CheckLanguage maps Unity's system language to
 * LC_LANGUAGE, with English as fallback.
 */
using UnityEngine;
using System;

using System.Collections;
using System.Collections.Generic;

using WELROFEN;

//----------------------------------------------------------------------
public class LocalTextData
{
	//----------------------------------------------------------------------
	// Private.
	//----------------------------------------------------------------------
	private LocalTextData()
	{

	}

	private static LocalTextData instance = null;
	/// <summary>
	/// Holds the rows given to SetLocalText by reference.
	/// </summary>
	private List<Hashtable> localText = new List<Hashtable>();

	public static void ClearText()
	{
		CheckInit();
		ClearLocalText();
	}

	private static void CheckInit()
	{
		if (instance == null) {
			instance = new LocalTextData();
		}
	}

	private static void ClearLocalText()
	{
		CheckInit();
		instance.localText.Clear();
	}

	public static void SetLocalText(List<Hashtable> tableList)
	{
		CheckInit();
		// Keeps the caller's list, so a later ClearText empties that same object, including
		// DataContainer.localTextDataInfoTableList when loaded through LocalTextDataIOManager.
		instance.localText = tableList;
	}

	/// <summary>
	/// Linear scan comparing ID strings, first match wins: textID 12 matches a row whose ID is "12"
	/// but not "012". The row and field must exist, and literal \n pairs in the text become
	/// newlines.
	/// </summary>
	public static string GetLocalText(int textID, string fieldName)
	{
		CheckInit();

		Hashtable slotTable = null;
		foreach (var localTable in instance.localText) {
			if (localTable["ID"].ToString() == textID.ToString()) {
				slotTable = localTable;
				break;
			}
		}

		string localTextValue = slotTable[fieldName].ToString().Replace("\\n", "\n");
		return localTextValue;
	}

	#region Language

	/// <summary>
	/// Covers ten system languages; any other, e.g. Dutch, returns ENGLISH.
	/// </summary>
	public static LC_LANGUAGE CheckLanguage()
	{
		if (Application.systemLanguage == SystemLanguage.Korean) {
			return LC_LANGUAGE.KOREAN;
		} else if (Application.systemLanguage == SystemLanguage.English) {
			return LC_LANGUAGE.ENGLISH;
		} else if (Application.systemLanguage == SystemLanguage.French) {
			return LC_LANGUAGE.FRENCH;
		} else if (Application.systemLanguage == SystemLanguage.Italian) {
			return LC_LANGUAGE.ITALIAN;
		} else if (Application.systemLanguage == SystemLanguage.German) {
			return LC_LANGUAGE.GERMAN;
		} else if (Application.systemLanguage == SystemLanguage.Spanish) {
			return LC_LANGUAGE.SPANISH;
		} else if (Application.systemLanguage == SystemLanguage.Russian) {
			return LC_LANGUAGE.RUSSIAN;
		} else if (Application.systemLanguage == SystemLanguage.Portuguese) {
			return LC_LANGUAGE.PORTUGUESE;
		} else if (Application.systemLanguage == SystemLanguage.Japanese) {
			return LC_LANGUAGE.JAPANESE;
		} else if (Application.systemLanguage == SystemLanguage.Chinese) {
			return LC_LANGUAGE.CHINESE;
		}

		return LC_LANGUAGE.ENGLISH;
	}

	#endregion
}
