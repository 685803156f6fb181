/*
 * Checks the server's content version at startup and, when it differs from the stored one,
 * downloads stage lists, stage and spot XML files and twelve data files, while driving a loading
 * bar. Start resets the bar and launches DownloadAll, which runs VersionCheck and then, only if
 * bReload is set, every download strictly one after another. Each finished download increments
 * nLoadCount, and Update turns nLoadCount / nFileCount into a smoothed displayed percent. Loading
 * finishes once the display reaches 100% and every counted file is in. Any request that fails
 * three times shows a popup and suspends its coroutine for good, which halts the chain.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class LoadCMS : MonoBehaviour
{
    // FTP FOLDER
    private string FTP_URL = "http://cdn.puzzle-content.example/";
    /// <summary>
    /// Base address for the twelve data files fetched by FileDownload.
    /// </summary>
    private string FTP_PZD_URL = "http://cdn.puzzle-content.example/pzd/";
    /// <summary>
    /// Base address for the stage count file, the spot count file and every stage and spot XML
    /// file.
    /// </summary>
    private string FTP_XML_URL = "http://cdn.puzzle-content.example/pzx/";
    
    // FTP File Name
    private string SUFFIX = string.Empty;

    private string VERSION_FILE_LOCAL_NAME = "Version";
    private string VERSION_FILE_NAME = "PZVersion.pzd";
    private string ART_FILE_NAME = "PZArtData.pzd";
    private string EPISODE_FILE_NAME = "PZEpisodeData.pzd";
    private string MISSION_FILE_NAME = "PZMissionData.pzd";
    private string BUBBLE_FILE_NAME = "PZBubbleData.pzd";
    private string CUTSCENE_FILE_NAME = "PZCutSceneData.pzd";
    private string INGAME_TIP_FILE_NAME = "PZIngameTipData.pzd";
    private string LANG_KOR_FILE_NAME = "PZLocalText_Kor.pzd";
    private string LANG_ENG_FILE_NAME = "PZLocalText_Eng.pzd";
    private string LANG_CHI_FILE_NAME = "PZLocalText_Chi.pzd";
    private string LANG_JAP_FILE_NAME = "PZLocalText_Jap.pzd";
    private string LANG_FRE_FILE_NAME = "PZLocalText_Fre.pzd";
    private string LANG_GER_FILE_NAME = "PZLocalText_Ger.pzd";


    // 파일
    private int nFileCount = 12;

    // 스테이지 Count 파일
    private string STAGE_NUM_NAME = "PZStageData.pzx";

    private int nStageNum = 0;


    // 스테이지 정보 이름
    private string STAGE_XML_NAME = "PZStageData_{0}.pzx";

    /// <summary>
    /// Lines of the stage count file; each entry fills the {0} slot of one stage file name.
    /// </summary>
    private string[] stageList;

    

    // 스테이지 스팟 Count 파일
    private string STAGE_SPOT_NUM_NAME = "PZStageSpotData.pzx";

    private int nStageSpotNum = 0;


    // 스테이지 스팟 정보 이름
    private string STAGE_SPOT_XML_NAME = "PZStageSpotData_{0}.pzx";




    // Loading Bar
    public GameObject loadingBar = null;
    public Text textPercent = null;


    public bool bLoadComplete = false;
    /// <summary>
    /// Counts finished downloads, plus stage entries skipped as invalid; it is the numerator of
    /// progress and also paces the XML dispatch loops.
    /// </summary>
    private int nLoadCount = 0;

    public GameObject popupNoNetwork, popupUnstableNetwork, popupNoResponseNetwork;
    private bool bReload = false;
    /// <summary>
    /// Set only after both counts have been added to nFileCount, so the bar never shows progress
    /// against the base twelve alone.
    /// </summary>
    private bool bLoadStart = false;

    private Vector3 orginPosition;

    /// <summary>
    /// Displayed progress as a fraction from 0 to 1, trailing the real fraction by a small step
    /// each frame.
    /// </summary>
    private float fakePercent = 0.0f;


    private string versionText = "";

    /// <summary>
    /// Threshold drawn in Start; an unlicensed build quits once the displayed percent passes it.
    /// </summary>
    private float randomPercent = 50.0f;


    public Text loading = null;
    private float fFade = 0.0f;
    private bool bFade = false;

    // Use this for initialization
    void Start()
    {
        // The bar starts at zero width and the stored text position marks where the label rests at
        // 100%.
        loadingBar.transform.localScale = new Vector3(0f, loadingBar.transform.localScale.y, loadingBar.transform.localScale.z);
        textPercent.text = "0.00%";

        orginPosition = textPercent.transform.localPosition;

        randomPercent = UnityEngine.Random.Range(50f, 85.5f);

        StartCoroutine(DownloadAll());
    }

    // Update is called once per frame
    void Update()
    {


        // When VersionCheck finds the version unchanged, or offline play is allowed, bLoadComplete
        // is already set and the bar never appears.
        if (bLoadComplete)
        {
            return;
        }

        if (!bLoadStart)
        {
            return;
        }

        loadingBar.SetActive(true);
        textPercent.gameObject.SetActive(true);

        // Fades the loading message in by 0.02 alpha per frame, about fifty frames, then pins it
        // at 1.
        if (bFade)
        {
            loading.color = new Vector4(loading.color.r, loading.color.g, loading.color.b, fFade);
            fFade += 0.02f;
            if (fFade >= 1.0f)
            {
                loading.color = new Vector4(loading.color.r, loading.color.g, loading.color.b, 1.0f);
                fFade = 1.0f;
                bFade = false;
            }
        }

        float per = 0.0f;
        if (nLoadCount == 0)
        {
            per = 0.0f;
        }
        else
        {
            // With 6 of 20 files loaded, the real fraction is 0.3.
            per = (float)nLoadCount / nFileCount;
        }

        
        if(per >= 1.0f)
        {
            per = 1.0f;
        }
        else if(per <= 0.0f)
        {
            per = 0.0f;
        }
        
        // The display only moves upward, by 0.01 per frame while more than 0.1 behind and by 0.001
        // when closer. For example, from 0.2 toward 0.3 it climbs 0.01 each frame until the gap is
        // 0.1 or less.
        if (fakePercent < per)
        {
            if (per - fakePercent > 10.0f)
            {
                fakePercent += 1.0f;
            }
            else if (per - fakePercent > 1.0f)
            {
                fakePercent += 0.1f;
            }
            else if (per - fakePercent > 0.1f)
            {
                fakePercent += 0.01f;
            }
            else
            {
                fakePercent += 0.001f;
            }
        }

        UpdateFacePercent();

        // With randomPercent at 60, an unlicensed build quits on the first frame the display
        // exceeds 60%.
        if (GameManager.bLicensed == false && randomPercent < fakePercent * 100.0f)
        {
            Application.Quit();
        }

        // Both checks are needed: the smoothed display must reach 1 and every counted file must be
        // in. Only then is the new version text stored, so an interrupted download leaves the old
        // version behind and forces another download next launch.
        if(fakePercent >= 1.0f && nLoadCount >= nFileCount)
        {
            DataIOManager.SaveCSVToStorageForFullName(VERSION_FILE_NAME, versionText);

            bLoadComplete = true;
            loadingBar.SetActive(false);
            loading.gameObject.SetActive(false);
            textPercent.gameObject.SetActive(false);
        }
    }

    void UpdateFacePercent()
    {
        loadingBar.transform.localScale = new Vector3(fakePercent, loadingBar.transform.localScale.y, loadingBar.transform.localScale.z);

        // Slides the label left by 199 units times the unfilled part, so it follows the bar's end.
        // At 0.25 it sits 149.25 units left of its rest point and reads "25.00%".
        textPercent.transform.localPosition = new Vector3(orginPosition.x - (199.0f) * (1.0f - fakePercent), orginPosition.y, orginPosition.z);

        textPercent.text = (fakePercent * 100.0f).ToString("0.00") + "%";
    }

    IEnumerator DownloadAll()
    {

        // VersionCheck decides the path: bReload leads to downloading, while an unchanged version
        // or offline play sets bLoadComplete and ends here.
        yield return StartCoroutine(VersionCheck(VERSION_FILE_NAME));

        if (bReload)
        {
            bFade = true;
            var localTextDataInfoTableList = DataContainer.localTextDataInfoTableList;
            if (UserData.IsFirstGameLaunched)
            {
                // The message depends on whether this is the first launch and comes from the
                // system column of the localized text table.
                loading.text = localTextDataInfoTableList[(int)LOCALTEXT_ENUM.REQUEST_DOWNLOAD_BY_FIRST_PLAY]["system"].ToString();
            }
            else
            {
                loading.text = localTextDataInfoTableList[(int)LOCALTEXT_ENUM.REQUEST_DOWNLOAD_BY_RUNNING_GAME]["system"].ToString();
            }

            // Stage and spot XML files go first; their counts enlarge nFileCount before the data
            // files below add to nLoadCount.
            yield return StartCoroutine(StageAndSpotXmlDownload());

            yield return StartCoroutine(FileDownload(ART_FILE_NAME));
            yield return StartCoroutine(FileDownload(EPISODE_FILE_NAME));

            yield return StartCoroutine(FileDownload(MISSION_FILE_NAME));
            yield return StartCoroutine(FileDownload(BUBBLE_FILE_NAME));
            yield return StartCoroutine(FileDownload(CUTSCENE_FILE_NAME));
            yield return StartCoroutine(FileDownload(INGAME_TIP_FILE_NAME));

            yield return StartCoroutine(FileDownload(LANG_ENG_FILE_NAME));
            yield return StartCoroutine(FileDownload(LANG_KOR_FILE_NAME));
            yield return StartCoroutine(FileDownload(LANG_JAP_FILE_NAME));
            yield return StartCoroutine(FileDownload(LANG_CHI_FILE_NAME));
            yield return StartCoroutine(FileDownload(LANG_FRE_FILE_NAME));
            yield return StartCoroutine(FileDownload(LANG_GER_FILE_NAME));
        }
    }

    IEnumerator VersionCheck(string filename)
    {
        // With retryCount 2, iRetry runs 0, 1, 2, giving three attempts. A success breaks with
        // iRetry at most 2, and three failures leave it at 3, which the check after the switch
        // treats as exhausted.
        int retryCount = 2;
        int iRetry = 0;

        Debug.Log("internet >> " + Application.internetReachability);

        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork:

                string version = DataIOManager.LoadCSVFromStorage(VERSION_FILE_LOCAL_NAME);

                iRetry = 0;
                while (iRetry <= retryCount)
                {
                    WWW www = new WWW(FTP_URL + filename + SUFFIX);
                    yield return www;

                    while (!www.isDone && string.IsNullOrEmpty(www.error))
                    {
                        UpdateFacePercent();
                        yield return null;
                    }

                    // LOAD FAIL
                    if (www.error != null)
                    {
                        Debug.Log("LOAD VERSION ERROR : " + filename);
                    }
                    else
                    {
                        // FILE SUCCESS
                        string sVersion = GetTextFromWWW(www);

                        // A missing local version or any difference from the server text triggers
                        // a reload; the server text is kept so Update can store it only after
                        // loading completes.
                        if ((version == null) || (!version.Equals(sVersion)))
                        {
                            bReload = true;

                            versionText = sVersion;
                        }
                        else
                        {
                            bLoadComplete = true;
                        }
                        break;
                    }
                    iRetry++;
                }

                break;

            case NetworkReachability.ReachableViaCarrierDataNetwork:

                Debug.Log("internet 11 >> " + Application.internetReachability);

                version = DataIOManager.LoadCSVFromStorage(VERSION_FILE_LOCAL_NAME);

                iRetry = 0;
                while (iRetry <= retryCount)
                {
                    WWW www = new WWW(FTP_URL + filename + SUFFIX);
                    yield return www;

                    while (!www.isDone && string.IsNullOrEmpty(www.error))
                    {
                        UpdateFacePercent();
                        yield return null;
                    }

                    // LOAD FAIL
                    if (www.error != null)
                    {
                        Debug.Log("www error >> " + www.error);
                        Debug.Log("LOAD VERSION ERROR : " + filename);
                    }
                    else
                    {
                        // FILE SUCCESS
                        string sVersion = GetTextFromWWW(www);

                        if ((version == null) || (!version.Equals(sVersion)))
                        {
                            bReload = true;

                            versionText = sVersion;
                        }
                        else
                        {
                            bLoadComplete = true;
                        }
                        break;
                    }
                    iRetry++;
                }
                break;

            // With no network, a first launch cannot continue: the popup is shown and the
            // coroutine yields forever. Later launches go on with data already stored.
            case NetworkReachability.NotReachable:

                Debug.Log("internet 22 >> " + Application.internetReachability);

                if (UserData.IsFirstGameLaunched)
                {
                    NoNetwork();
                    while (true)
                    {
                        yield return null;
                    }
                }
                else
                {
                    bLoadComplete = true;
                }
                break;
        }

        // For the network cases, three failed attempts are handled like no network. In the
        // NotReachable case iRetry stays 0, so this check is skipped.
        if(iRetry > retryCount)
        {
            if (UserData.IsFirstGameLaunched)
            {
                NoNetwork();
                while (true)
                {
                    yield return null;
                }
            }
            else
            {
                bLoadComplete = true;
            }
        }

        yield return null;
    }

    /// <summary>
    /// Besides showing the popup, deletes the stored user data file from WELROFEN.LCStorage.
    /// </summary>
    void NoNetwork()
    {
        Debug.LogError("No NETWORK");
        popupNoNetwork.SetActive(true);
        WELROFEN.LCStorage.Remove("PZUserData.pzd");
    }

    /// <summary>
    /// Deletes stored user data only on a first launch, so existing players keep their save when a
    /// later download fails.
    /// </summary>
    void UnstableNetwork()
    {
        Debug.LogError("Unstable NETWORK");
        popupUnstableNetwork.SetActive(true);
        if (UserData.IsFirstGameLaunched)
        {
            WELROFEN.LCStorage.Remove("PZUserData.pzd");
        }
    }


    string GetTextFromWWW(WWW www)
    {
        return www.text;
    }

    /// <summary>
    /// Rejects null, any path separator or colon, and "..", so a list entry can only fill the
    /// file-name slot. For example, "3" passes and "../x" fails.
    /// </summary>
    private static bool IsPlainFileNamePart(string name)
    {
        return name != null
            && name.IndexOfAny(new char[] { '/', '\\', ':' }) < 0
            && !name.Contains("..");
    }

    /// <summary>
    /// Saves the response text under the same file name. nLoadCount grows only after a save,
    /// because a failure leaves the coroutine suspended forever.
    /// </summary>
    IEnumerator FileDownload(string filename)
    {
        int retryCount = 2;
        int iRetry = 0;

        iRetry = 0;
        while (iRetry <= retryCount)
        {
            WWW www = new WWW(FTP_PZD_URL + filename + SUFFIX);
            yield return www;

            while (!www.isDone && string.IsNullOrEmpty(www.error))
            {
                UpdateFacePercent();
                yield return null;
            }

            // LOAD FAIL
            if (www.error != null)
            {
                Debug.Log("LOAD FILE ERROR : " + filename);
            }
            else
            {
                // FILE SUCCESS
                string text = GetTextFromWWW(www);
                DataIOManager.SaveCSVToStorageForFullName(filename, text);
                break;
            }
            iRetry++;
        }

        // 로딩 실패
        if (iRetry > retryCount)
        {
            UnstableNetwork();
            while (true)
            {
                yield return null;
            }
        }

        nLoadCount++;
    }

    IEnumerator StageAndSpotXmlDownload()
    {
        int retryCount = 2;
        int iRetry = 0;

        iRetry = 0;
        while(iRetry <= retryCount)
        {
            WWW www = new WWW(FTP_XML_URL + STAGE_NUM_NAME + SUFFIX);
            yield return www;

            while (!www.isDone && string.IsNullOrEmpty(www.error))
            {
                yield return null;
            }

            // LOAD FAIL
            if (www.error != null)
            {
                Debug.LogError("LOAD XML ERROR : " + STAGE_NUM_NAME);
            }
            else
            {
                // FILE SUCCESS
                string text = GetTextFromWWW(www);

                // Splits on both CR and LF and drops empty entries, so "1\r\n2\r\n" yields two
                // stage names.
                stageList = text.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

                nStageNum = stageList.Length;
                nFileCount += nStageNum;

                break;
            } 
            iRetry++;
        }

        // 로딩 실패
        if (iRetry > retryCount)
        {
            UnstableNetwork();
            while (true)
            {
                yield return null;
            }
        }

        iRetry = 0;
        while (iRetry <= retryCount)
        {
            WWW www = new WWW(FTP_XML_URL + STAGE_SPOT_NUM_NAME + SUFFIX);
            yield return www;

            while (!www.isDone && string.IsNullOrEmpty(www.error))
            {
                yield return null;
            }

            // LOAD FAIL
            if (www.error != null)
            {
                Debug.LogError("LOAD XML ERROR : " + STAGE_SPOT_NUM_NAME);
            }
            else
            {
                // FILE SUCCESS
                string text = GetTextFromWWW(www);

                // The spot count file must hold a single integer; int.Parse throws on any other
                // text, which ends this coroutine.
                nStageSpotNum = int.Parse(text);
                nFileCount += nStageSpotNum;

                break;
            } 
            iRetry++;
        }

        // 로딩 실패
        if (iRetry > retryCount)
        {
            UnstableNetwork();
            while (true)
            {
                yield return null;
            }
        }

        bLoadStart = true;

        // PZStageData_1 ~ PZStageData_n
        int nCurrent = 0;
        while(true)
        {
            UpdateFacePercent();
            if(nLoadCount < nCurrent)
            {
                yield return null;
                continue;
            }

            // 스테이지 정보는 모두 불러옵니다
            if (nLoadCount < nStageNum)
            {
                // An entry that fails the name check is logged and counted as loaded at once,
                // which keeps nLoadCount in step with nCurrent.
                if (IsPlainFileNamePart(stageList[nCurrent]))
                {
                    string stageName = STAGE_XML_NAME.Replace("{0}", stageList[nCurrent]);

                    StartCoroutine(XMLDownload(stageName));
                }
                else
                {
                    Debug.LogError("INVALID STAGE NAME : " + stageList[nCurrent]);
                    nLoadCount++;
                }

                nCurrent++;
            }
            // 스테이지 정보는 모두 불러왔으므로 종료합니다
            else
            {
                break;
            }
        }

        // PZStageSpotData_1 ~ PZStageSpotData_n
        int spotnum = 0;
        while(true)
        {
            UpdateFacePercent();
            if (nLoadCount < nCurrent)
            {
                yield return null;
                continue;
            }

            // 스테이지 정보는 모두 불러옵니다
            if (nLoadCount < nStageSpotNum + nStageNum)
            {
                string stageSpotName = STAGE_SPOT_XML_NAME.Replace("{0}", (spotnum+1).ToString());

                StartCoroutine(XMLDownload(stageSpotName));

                nCurrent++;
                spotnum++;
            }
            // 스테이지 정보는 모두 불러왔으므로 종료합니다
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Works like FileDownload but stores the text as XML, and it disposes each failed request
    /// before retrying.
    /// </summary>
    IEnumerator XMLDownload(string filename)
    {
        int retryCount = 2;
        int iRetry = 0;

        iRetry = 0;
        while(iRetry <= retryCount)
        {
            WWW www = new WWW(FTP_XML_URL + filename + SUFFIX);
            yield return www;

            while (!www.isDone && string.IsNullOrEmpty(www.error))
            {
                UpdateFacePercent();
                yield return null;
            }

            // LOAD FAIL
            if (www.error != null)
            {
                Debug.Log("LOAD XML ERROR : " + filename + " " + www.error);
            }
            else
            {
                // FILE SUCCESS
                string text = GetTextFromWWW(www);

                DataIOManager.SaveXmlToStorageForFullName(filename, text);
                break;
            }

            www.Dispose();

            iRetry++;
        }

        if(iRetry > retryCount)
        {
            UnstableNetwork();
            while (true)
            {
                yield return null;
            } 
        }

        nLoadCount++;
    }
}
