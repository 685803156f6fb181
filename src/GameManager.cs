/*
 * Holds game-wide static state: the selected episode and stage, flags, fonts, and the popup and
 * scene lists. Init does its work only on the first call while isInit is false. It sets episode 1
 * and stage 1, seeds loadedSceneList with a "NULL" entry, picks fonts, and saves default progress
 * when no user data exists. StartCoroutine lets this plain class run coroutines on a host object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;

public class GameManager 
{
	public enum FontType
	{
		ETC,
		ENG
	}

	public static bool isInit = false;
	public static bool isDebugMode = true;
	public static int selectedStageNumber = 0;
	public static int selectedEpisodeNumber = 0;
	public static int gamePlayNumber = 0;

	public static bool isGetCollection = false;

	public static bool bRockStage = false;
	public static bool bNextStage = false;
	public static bool bgmStart = false;
	public static bool bLicensed = true;

	public static Font FONT_ENG;
	public static Font FONT_ETC;
	public static Font FONT_NOW;

	public static FontType FONT_TYPE;

	public static List<Modal> popupList = new List<Modal>();
	public static List<string> loadedSceneList = new List<string>();

	public static string nextScene = string.Empty;

	public static void Init()
	{
		if(isInit) return;
		isInit = true;

		selectedEpisodeNumber = 1;
		selectedStageNumber = 1;
		gamePlayNumber = 0;
		popupList.Clear();
		loadedSceneList.Clear();
		loadedSceneList.Add("NULL");

		isGetCollection = false;

		FontInit();

		bool isUserDataExist = UserData.IsUserDataExist();

		if(!isUserDataExist)
		{
			UserData.currentEpisode = 1;
			UserData.currentStage = 1;
			// The empty delegate ignores the save result.
			UserData.SaveUserTable(delegate{});
		}

	}


	public static void FontInit()
	{
		FONT_ENG = (Font)Resources.Load("Font/font_eng");

		// Japanese gets font_etc and every other language gets font_japan. FONT_NOW then uses
		// FONT_ETC for Korean, Japanese and Chinese, and FONT_ENG for all other languages.
		if(LocalTextData.CheckLanguage() == LC_LANGUAGE.JAPANESE)
		{
			FONT_ETC = (Font)Resources.Load("Font/font_etc");
		}
		else
		{
			FONT_ETC = (Font)Resources.Load("Font/font_japan");
		}

		switch(LocalTextData.CheckLanguage())
		{
			case LC_LANGUAGE.KOREAN:
			case LC_LANGUAGE.JAPANESE:
			case LC_LANGUAGE.CHINESE:
    			  FONT_NOW = FONT_ETC;
    	    	  FONT_TYPE = FontType.ETC;
				break; 
			case LC_LANGUAGE.ENGLISH:
			case LC_LANGUAGE.FRENCH:
			case LC_LANGUAGE.ITALIAN:
			case LC_LANGUAGE.GERMAN:
			case LC_LANGUAGE.SPANISH:
			case LC_LANGUAGE.RUSSIAN:
			case LC_LANGUAGE.PORTUGUESE:
				FONT_NOW = FONT_ENG;			
				FONT_TYPE = FontType.ENG;
				break;
			default:
				FONT_NOW = FONT_ENG;			
				FONT_TYPE = FontType.ENG;
				break;
		}
	}

	/// <summary>
	/// Starts a coroutine outside any scene object, on a host object kept across scene loads.
	/// </summary>
	public static Coroutine StartCoroutine(IEnumerator iterator)
	{
		// The host is created on the first call only; later calls reuse it. Its coroutines stop if
		// the host is destroyed.
		if(coroutineHost == null)
		{
			GameObject hostObject = new GameObject("GameManager(Coroutine)");
			Object.DontDestroyOnLoad(hostObject);
			coroutineHost = hostObject.AddComponent<CoroutineHost>();
		}
		return coroutineHost.StartCoroutine(iterator);
	}

	private static CoroutineHost coroutineHost;

	private class CoroutineHost : MonoBehaviour
	{
	}
}
