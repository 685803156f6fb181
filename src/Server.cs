using UnityEngine;
using System.Collections;
using WELROFEN;

public class Server
{
	#region 서버 정보
	public static string serverURL = string.Empty;
    public static string dlcURL = string.Empty;
    public static string logerURL = string.Empty;
	static ServerType serverType = ServerType.None;
	public static ServerType type { 
        get
        {
            return serverType;
        } 
        set
        {
            switch (value)
            {
                case ServerType.Development:
                    serverURL = string.Empty;
                    dlcURL = string.Empty;
                    logerURL = string.Empty;
                    break;
                case ServerType.Production:
                    serverURL = string.Empty;
                    dlcURL = string.Empty;
                    logerURL = string.Empty;
                    break;
                default:
                    serverURL = string.Empty;
                    dlcURL = string.Empty;
                    logerURL = string.Empty;
                    break;
            }

            serverType = value;
	    }
	}


	public static LCRestAPIErrorCallback sendFailedByDisconnectCallback{ get {return LCRestAPI.sendFailedByDisconnectCallback;}
		set { LCRestAPI.sendFailedByDisconnectCallback = value;} }
	public static LCRestAPIErrorCallback sendFailedByDisconnectCallbackInThisScene{ get {return LCRestAPI.sendFailedByDisconnectCallbackInThisScene;}
		set { LCRestAPI.sendFailedByDisconnectCallbackInThisScene = value;} }

	public static LCRestAPIConnectedCallback connectionChangeCallback{ get {return LCRestAPI.connectionChangeCallback;}
		set { LCRestAPI.connectionChangeCallback = value;} }
	public static LCRestAPIConnectedCallback connectionChangeCallbackInThisScene{ get {return LCRestAPI.connectionChangeCallbackInThisScene;}
		set { LCRestAPI.connectionChangeCallbackInThisScene = value;} }

	private static LCRestAPIConnectedCallback serverErrorCallback = null;
	public static LCRestAPIConnectedCallback errorCallback{ get {return serverErrorCallback;}
		set { serverErrorCallback = value;} }
	private static LCRestAPIConnectedCallback serverErrorCallbackInCurrentScene = null;
	public static LCRestAPIConnectedCallback serverErrorCallbackInThisScene{ get {return serverErrorCallbackInCurrentScene;}
		set { serverErrorCallbackInCurrentScene = value;} }



    #endregion

    private Server()
	{
	}



	public class Request
	{
		#region Data
		public class Data
		{
			public static void SyncDLCData(LCRestAPIResultCallback callback, string filename)
			{
				LCRestAPI.SendByHTTPGet(Server.dlcURL + "/" + filename + ".txt", callback, null, false);
			}

			public static void SendDevLog(LCRestAPIResultCallback callback, string title, string id, string log)
			{
				Hashtable sendTable = new Hashtable();
				sendTable["command"] = "log";

				Hashtable sendLogTable = new Hashtable();
                sendLogTable["title"] = title;
				sendLogTable["id"] = id;
				sendLogTable["text"] = log;

				LCRestAPI.SendByHTTPPost(Server.logerURL, callback, sendTable, sendLogTable, false);
			}

			public static void SyncSheetData(LCRestAPIResultCallback callback, string filename)
			{
				Hashtable sendTable = new Hashtable();
				sendTable["stname"] = filename.Replace("PZ", string.Empty);

				LCRestAPI.SendByHTTPGet(Server.serverURL + "/sheet/csv/", callback, sendTable, false);
			}

			public static void CheckAllSheetWithHash(LCRestAPIResultCallback callback)
            {
				LCRestAPI.SendByHTTPGet(Server.serverURL + "/sheet/csv/sha1/", LCRestAPI.JoinCallback(Server.Response.Data.CheckAllSheetWithHash, callback), null, false);
			}
			

		}
		#endregion
	}


	public class Response
	{
		#region Data

		public class Data
		{
			public static void CheckAllSheetWithHash(LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable)
			{
				switch (returnType)
				{
				case LCRestAPIResultType.Success:
					{
                            string os_type = string.Empty;

#if UNITY_IPHONE
                            os_type = "ios";
#elif UNITY_ANDROID
                            os_type = "android";
#endif

                            if (returnTable != null)
                            {
                                if (returnTable["version"] != null)
                                {
                                    if (returnTable["version"].ToString() != string.Empty)
                                    {
                                        ArrayList newVersionList = returnTable["version"] as ArrayList;
                                        if (newVersionList != null)
                                        {
                                            foreach (Hashtable hash in newVersionList)
                                            {
                                                if (hash["os_type"] != null && hash["os_type"].ToString() == os_type)
                                                {
                                                    if (hash["version"] != null && !string.IsNullOrEmpty(hash["version"].ToString() ))
                                                    {
                                                        Debug.Log("Last Client Version = " + hash["version"].ToString());
                                                        PZGamePlatform.CLIENT_VERSION_FROM_SERVER = hash["version"].ToString();
                                                    }

                                                }
                                            }
                                        }
                                    }
                                }

                                if (returnTable["assetbundle_version"] != null)
                                {
                                    if (returnTable["assetbundle_version"].ToString() != string.Empty)
                                    {
                                        ArrayList newAssetBundleVersionList = returnTable["assetbundle_version"] as ArrayList;
                                        if (newAssetBundleVersionList != null)
                                        {
                                            foreach (Hashtable hash in newAssetBundleVersionList)
                                            {
                                                if (hash["os_type"] != null && hash["os_type"].ToString() == os_type)
                                                {
                                                    if (hash["version"] != null && !string.IsNullOrEmpty(hash["version"].ToString()))
                                                    {
                                                        AssetBundleLoader.assetBundleVersion = hash["version"].ToString();
                                                    }

                                                }
                                            }
                                        }
                                    }
                                }

                            }
					}
					break;
				}
			}
		}
		#endregion
	}
}
