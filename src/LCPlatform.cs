/*
 * Holds shared server time and notice or event data, and wraps calls to a native Android helper
 * object. Start creates that helper and calls its init, so the static wrappers need Start to have
 * run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LCPlatform : MonoBehaviour {
	public static bool isDebug = true;
	
	private static double _currentServerUnixTime = 0f;
	public static double currentServerUnixTime {
		get {
			// Stored server time plus whole seconds of real time since startup, minus the startup
			// time recorded with it. For example, 1000 + floor(50.7) - 20 gives 1030.
			return _currentServerUnixTime + Mathf.Floor(Time.realtimeSinceStartup) - currentRealTimeSinceStartUp;
		}
		
		set {
			_currentServerUnixTime = value;
		}
	}
		
	public static List<NOTICEINFO> noticeList = new List<NOTICEINFO>();
	public static List<EVENTINFO> eventList   = new List<EVENTINFO>();
	public static EVENTREWARDINFO eventReward = new EVENTREWARDINFO();

	public static double homeAPIReceiveUnixTime = 0;
	/// <summary>
	/// Real time since startup at the moment the server time was stored; the getter measures
	/// elapsed time from it.
	/// </summary>
	public static double currentRealTimeSinceStartUp = 0;
	
//////////////////////////
// Android Specific
//////////////////////////
	static AndroidJavaObject LCAndorid;
	
	void Start() {
		LCAndorid = new AndroidJavaObject("com.fenvora.Library.LCAndroid");
		LCAndorid.Call("init");
	}
	
	public static void ClearAllNotification() {
		PlayerPrefs.SetInt("DailyNotification", 0);
		PlayerPrefs.SetInt("weeklyNotification", 0);
	}

	public static void CheckDailyNotification() {
	}

	public static void InvokeAndroidLockScreen() {
		LCAndorid.CallStatic("lockScreen");
	}

	public static void ShowGameExitPopup() {
		//java alert
		LCAndorid.Call("alertQuit");
	}
	
	public static void ShowGameExitPopup(string title, string body) {
		//java alert
		LCAndorid.Call("alertQuitWithTitleAndBody", title, body);
	}
	
	public static void ShowGameExitPopupWhenAssetBundleDownloading() {
		LCAndorid.Call("alertQuitWhenAssetDownloading");
	}

	public static void CancelGameExitPopup() {
		LCAndorid.Call("cancelAlertQuit");
	}
	
	//for Debug
	public static void ShowToastLog(string message) {
		// Toast messages are only sent while isDebug is true.
		if(LCPlatform.isDebug == true) {
			LCAndorid.Call("ToastLog", message);
		}
	}
	
	public static void CopyToClipBoard(string message) {
		LCAndorid.Call("CopyToClipBoard", message);
	}
	
	public static int AndroidCheckNetworkStatus() {
		return LCAndorid.Call<int>("checkNetwork");
	}

	public static bool GPGSIsAuthenticated() {
		return LCAndorid.Call<bool>("checkGPGSAuthenticated");
	}
	
	public static string GetDeviceModel() {
		return LCAndorid.Call<string>("GetDeviceInfo");
	}

	public static string GetOSVersion() {
		return LCAndorid.Call<string>("GetOSVersionInfo");
	}
}
