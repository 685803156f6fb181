/*
 * Runs the end-of-stage result screen as a per-frame state machine driven from Update.
 * SetGameClear picks the path: an expanding white flash for a clear, or a black fade for a fail.
 * Update then swaps in the result image, reveals earned stars one after another on a clear, and
 * scales in the buttons. Finally it stops any Everyplay recording with stage metadata. The button
 * handlers set one of three fade flags and reset the shared fClearFade, which Update ramps to
 * opaque before loading the Loading scene with GameManager.nextScene set. SetGameClear relies on
 * bExistNextStage, which Awake computes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;
using UnityEngine.UI;
public class ClearModal : Modal {
    public GameObject clearImage;							
    public GameObject clearAni;
    public GameObject failImage;
    public Image failTextImage;
    public InGameMission missionInClear;
    public GameObject inGameMissionUI;
    public GameObject pauseButton;
    public GameObject mission;
    public Image blackFront;
    public Image whiteFront;
    private bool bWhiteEffecting;
    private bool bBlackEffecting;
    private bool bSetClearImage;
    private float fWhiteScale;
    private float fWhiteFade;
    private float fBlackFadeIn;
    private float fBlackFadeOut;
    public Animation[] starAnimation;
    public Animation[] buttonAnimation;
    public ParticleSystem[] effectStar;
    private bool bStarAnimationPlaying;
    private bool bButtonAnimationPlaying;
    /// <summary>
    /// Marks which star particle effect has already triggered a shake and star sound, so each fires
    /// once.
    /// </summary>
    private bool[] bShakeClear = new bool[3];
    public Animation shakeClear;
    /// <summary>
    /// Which of the three stars were earned, captured in Awake from the mission stars' active state
    /// after Init.
    /// </summary>
    private bool[] bStar = new bool[3];
    /// <summary>
    /// True once a star's GetStar animation has started or is not needed; unearned stars start as
    /// true so the reveal sequence passes over them.
    /// </summary>
    private bool[] bStarAnimation = new bool[3];
    /// <summary>
    /// One flag per button: 1 appears first, then 0, then either 2 (clear with a next stage) or 3
    /// (fail with a check point).
    /// </summary>
    private bool[] bButtonAnimation = new bool[4];
    private bool bClear;
    private bool bMenuFade;
    private bool bRetryFade;
    private bool bNextFade;
    /// <summary>
    /// Alpha of the exit fade on blackFront, reset to 0 by each button handler and stepped by
    /// Update.
    /// </summary>
    private float fClearFade;
    private float fFailTextImage;
    /// <summary>
    /// Public array that needs at least three entries, since Awake and Update index 0 to 2.
    /// </summary>
    public float[] fStarAlpha;
    /// <summary>
    /// Per-frame alpha step for revealed stars: 14 frames reach 0.98, and the 15th passes 1 and is
    /// clamped.
    /// </summary>
    private float fStarFade = 0.07f;
    private bool bExistNextStage;
    public GameObject hiddenStagePopup;
    public GameObject collectionPopup;
    public GameObject clearEffect;
    public GameObject[] perfectEffect;
    private bool bPerfectStar;
    public GameObject everyplay;
    public GameObject gradationUp;

    /// <summary>
    /// Timing helpers for the button scale-in; entry 2 serves both button 2 and button 3, because
    /// at most one of those two appears.
    /// </summary>
    private IndependentAnimationPlay[] independentAnimationPlay = new IndependentAnimationPlay[3];

    public GameObject perfectStar;

    public Text tip;
    private bool bExit;

    public void Awake() {
        missionInClear.bClear = true;

        missionInClear.Init();

        gradationUp.SetActive(false);

        for (int i = 0;i < 3; ++i) {
            // Records whether Init left this star active (earned), then hides it at alpha 0 so it
            // can fade in later.
            bStar[i] = missionInClear.missionStar[i].gameObject.activeSelf;
            bStarAnimation[i] = !bStar [i];
            missionInClear.missionStar[i].gameObject.SetActive(false);
            bButtonAnimation[i] = false;
            bShakeClear[i] = false;
            fStarAlpha[i] = 0.0f;
            missionInClear.missionStar[i].color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
        }

        bButtonAnimation[3] = false;

        inGameMissionUI.SetActive(false);

        bWhiteEffecting = false;
        bBlackEffecting = false;
        fWhiteScale = 0.0f;
        fWhiteFade = 1.0f;
        fBlackFadeIn = 0.0f;
        fBlackFadeOut = 1.0f;
        bSetClearImage = false;
        bStarAnimationPlaying = false;
        bButtonAnimationPlaying = false;
        
        Time.timeScale = 1.0f;

        // Stages numbered 10000 and above never get a next-stage button.
        if (GameManager.selectedStageNumber >= 10000) {
            bExistNextStage = false;
        } else {
            List<Hashtable> stageDataList = DataContainer.stageClearDataInfoTableList;
            
            for (int i = 0; i < stageDataList.Count; ++i) {
                // Table values are compared as strings; for stage 5 this looks for "6", and
                // failing that, episode 2 looks for "201" below.
                if (stageDataList[i]["stage_id"].Equals((GameManager.selectedStageNumber + 1).ToString())) {
                    bExistNextStage = true;
                    break;
                }
            }

            if (!bExistNextStage) {
                for (int i = 0; i < stageDataList.Count; ++i) {
                    if (stageDataList[i]["stage_id"].Equals((GameManager.selectedEpisodeNumber * 100 + 1).ToString())) {
                        bExistNextStage = true;
                        break;
                    }
                }
            }
        }

        for (int i = 0; i < 3; ++i) {
            // Creates a helper only where the slot is empty, so existing helpers are kept.
            if (independentAnimationPlay[i] == null) {
                independentAnimationPlay[i] = new IndependentAnimationPlay();
            }
        }
    }
    
    private void Update() {
        // Escape returns to stage select only while no effect or animation sequence runs; setting
        // bExit stops a second press and the button handlers' exits from overlapping with it.
        if (!bExit && !bWhiteEffecting && !bBlackEffecting && !bStarAnimationPlaying && !bButtonAnimationPlaying && Input.GetKeyDown(KeyCode.Escape)) {
            bExit = true;
            Time.timeScale = 1.0f;
            
            try {
                BGMManager.instance.PlayBGM(BGMManager.BGMType.MENU);
            } catch {
                Debug.Log("BGMManager null exception");
            }

            GameManager.loadedSceneList.Add(Application.loadedLevelName);
            GameManager.nextScene = "StageSelect";

            Application.LoadLevelAsync("Loading");
        }

        // White path, one step per frame: grow whiteFront by 4 until 80 (20 frames), swap the
        // result images once, then lower alpha by 0.05 until 0. After that it hides the flash and
        // starts the star reveal.
        if (bWhiteEffecting) {
            if (fWhiteScale < 80.0f) {
                fWhiteScale += 4.0f;
                whiteFront.transform.localScale = new Vector3(fWhiteScale, fWhiteScale, fWhiteScale);

                if (!clearEffect.activeSelf) {
                    clearEffect.SetActive(true);
                }
            }
            else if (!bSetClearImage) {
                SetClearImage();
                bSetClearImage = true;
            }
            else if (fWhiteFade > 0.0f) {
                fWhiteFade -= 0.05f;
                whiteFront.color = new Vector4(1.0f, 1.0f, 1.0f, fWhiteFade);
            }
            else if (fWhiteFade <= 0.0f) {
                whiteFront.gameObject.SetActive(false);
                bWhiteEffecting = false;
                clearAni.SetActive(true);
                bStarAnimationPlaying = true;
            }
        }
        else if (bBlackEffecting) {
            // Black path: fade in by 0.02 per frame, swap the images once, fade out by 0.05 per
            // frame, then go straight to the buttons with no star reveal.
            if (fBlackFadeIn < 1.0f) {
                fBlackFadeIn += 0.02f;
                blackFront.color = new Vector4(1.0f, 1.0f, 1.0f, fBlackFadeIn);
            }
            else if (!bSetClearImage) {
                SetClearImage();
                bSetClearImage = true;
            }
            else if (fBlackFadeOut > 0.0f) {
                fBlackFadeOut -= 0.05f;
                blackFront.color = new Vector4(1.0f, 1.0f, 1.0f, fBlackFadeOut);
            }
            else if (fBlackFadeOut <= 0.0f) {
                blackFront.gameObject.SetActive(false);
                bBlackEffecting = false;
                bButtonAnimationPlaying = true;
            }
        }
        else if (bStarAnimationPlaying) {
            // Stars play strictly in order, each waiting until earlier ones stop. Example with
            // stars 0 and 2 earned: star 0 plays, then the star 1 branch is passed over because
            // its flag is already true, then star 2 starts once star 0 has stopped.
            if (!bStarAnimation[0] && bStar[0]) {
                starAnimation[0].Play("GetStar");
                bStarAnimation[0] = true;
            }
            else if (bStarAnimation[0] && !bStarAnimation[1] && bStar[1] && !starAnimation[0].isPlaying) {
                starAnimation[1].Play("GetStar");
                bStarAnimation[1] = true;
            }
            else if (bStarAnimation[0] && bStarAnimation[1] && !bStarAnimation[2] && bStar[2] && !starAnimation[0].isPlaying && !starAnimation[1].isPlaying) {
                starAnimation[2].Play("GetStar");
                bStarAnimation[2] = true;
            }
            else if (bStarAnimation[0] && bStarAnimation[1] && bStarAnimation[2] && !starAnimation[0].isPlaying && !starAnimation[1].isPlaying && !starAnimation[2].isPlaying) {
                bStarAnimationPlaying = false;
                bButtonAnimationPlaying = true;

                if (UserData.lastStage == 10) {
                    hiddenStagePopup.SetActive(true);
                }

                // A full three-star clear plays the stronger ShakeClear2 animation.
                if (bStar[0] && bStar[1] && bStar[2]) {
                    shakeClear.Play("ShakeClear2");
                }

                //collection
                if (UserData.currentStage >= 10000 && bStar[0] && bStar[1] && bStar[2]) {
                    var userCollectionDataInfoTableList = DataContainer.userCollectionDataInfoTableList;

                    for (int i = 0; i < userCollectionDataInfoTableList.Count; ++i) {
                        if (userCollectionDataInfoTableList[i]["stageID"].Equals(UserData.currentStage.ToString())) {
                            if (userCollectionDataInfoTableList[i]["userHaveCollection"].Equals("false")) {
                                userCollectionDataInfoTableList[i]["userHaveCollection"] = "true";
                                userCollectionDataInfoTableList[i]["isNewCollection"] = "true";

                                string userCollectionDataString = string.Empty;
                                LCStringParser.ParseTableListToCSV(userCollectionDataInfoTableList, out userCollectionDataString, UserCollectionDataIOManager.keyList);

                                DataIOManager.SaveCSVToStorage("UserCollectionData", userCollectionDataString);

                                collectionPopup.SetActive(true);
                                AchieveManager.instance.GoalAchieve(AchieveManager.AchieveType.Collection);
                            }
                            break;
                        }
                    }
                }
            }
        }
        else if (bButtonAnimationPlaying) {
            // Buttons scale in one at a time. Button 1 starts first, and each next button waits
            // until the previous track's progressTime exceeds a third of its lastTime; with
            // lastTime 0.9, that is after 0.3.
            if (!bButtonAnimation[1]) {
                buttonAnimation[1].gameObject.SetActive(true);
                StartCoroutine(independentAnimationPlay[1].Play(buttonAnimation[1], "ButtonScaleUpSlow", false));
                bButtonAnimation[1] = true;
            }
            else if (!bButtonAnimation[0] && independentAnimationPlay[1].lastTime / 3.0f < independentAnimationPlay[1].progressTime) {
                buttonAnimation[0].gameObject.SetActive(true);
                StartCoroutine(independentAnimationPlay[0].Play(buttonAnimation[0], "ButtonScaleUpSlow", false));
                bButtonAnimation[0] = true;
            }
            else if (bClear && bExistNextStage && bButtonAnimation[0] && !bButtonAnimation[2] && independentAnimationPlay[0].lastTime / 3.0f < independentAnimationPlay[0].progressTime) {
                buttonAnimation[2].gameObject.SetActive(true);
                StartCoroutine(independentAnimationPlay[2].Play(buttonAnimation[2], "ButtonScaleUpSlow", false));
                bButtonAnimation[2] = true;
            }
            else if (!bClear && CheckPointManager.existCheckPoint && bButtonAnimation[0] && !bButtonAnimation[3] && independentAnimationPlay[0].lastTime / 3.0f < independentAnimationPlay[0].progressTime) {
                buttonAnimation[3].gameObject.SetActive(true);
                // Button 3 is driven by track 2, so the finishing check below reads track 2 for
                // either final button.
                StartCoroutine(independentAnimationPlay[2].Play(buttonAnimation[3], "ButtonScaleUpSlow", false));
                bButtonAnimation[3] = true;
            }
            else if (((bExistNextStage && bClear && bButtonAnimation[2]
                            || !bExistNextStage && bClear && bButtonAnimation[0]
                            || !bClear && CheckPointManager.existCheckPoint && bButtonAnimation[3]
                            || !bClear && !CheckPointManager.existCheckPoint && bButtonAnimation[0])
                        && (independentAnimationPlay[0].lastTime <= independentAnimationPlay[0].progressTime && !CheckPointManager.existCheckPoint && (!bExistNextStage || !bClear) || independentAnimationPlay[2].lastTime <= independentAnimationPlay[2].progressTime && (CheckPointManager.existCheckPoint || bExistNextStage && bClear)))) {
                bButtonAnimationPlaying = false;

                // Recording is closed here only with fewer than three stars; the three-star case
                // is handled at the end of Update, after the perfect sound and shake.
                if (!bStar[0] || !bStar[1] || !bStar[2]) {
                    if (Everyplay.IsRecording()) {
                        Everyplay.StopRecording();

                        Everyplay.SetMetadata("episode", UserData.currentEpisode);

                        // Example: currentStage 203 gives 203 / 10 * 2 = 40, plus 203 % 100 = 3,
                        // so 43.
                        int stageNum = UserData.currentStage / 10 * 2 + UserData.currentStage % 100;
                        Everyplay.SetMetadata("stage", stageNum);

                        if (bClear) {
                            int starNum = 0;

                            if (bStar[0]) {
                                ++starNum;
                            }

                            if (bStar[1]) {
                                ++starNum;
                            }

                            if (bStar[2]) {
                                ++starNum;
                            }

                            Everyplay.SetMetadata("clear", "Clear");
                            Everyplay.SetMetadata("star", starNum);
                            Everyplay.SetMetadata("starNum", starNum);
                        }
                        else {
                            Everyplay.SetMetadata("clear", "Fail");
                            Everyplay.SetMetadata("star", 0);
                            Everyplay.SetMetadata("starNum", 0);
                        }

                        everyplay.SetActive(true);
                    }
                }
            }
        }
        
        // Exit fade: alpha is applied, then raised by 0.05, so it passes 1 after about 21 frames.
        // The load then starts once and all three flags are cleared so it is not repeated.
        if (bMenuFade || bRetryFade || bNextFade) {
            blackFront.color = new Vector4(1.0f, 1.0f, 1.0f, fClearFade);
            fClearFade += 0.05f;

            if (fClearFade > 1.0f) {
                blackFront.color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);

                if (bMenuFade) {
                    try {
                        BGMManager.instance.PlayBGM(BGMManager.BGMType.MENU);
                    } catch {
                        Debug.Log("BGMManager null exception");
                    }

                    GameManager.nextScene = "StageSelect";

                    Application.LoadLevelAsync("Loading");
                }
                else if (bRetryFade) {
                    GameManager.nextScene = "Stage";

                    Application.LoadLevelAsync("Loading");
                }
                else if (bNextFade) {
                    GameManager.bNextStage = true;
                    GameManager.nextScene = "StageSelect";

                    Application.LoadLevelAsync("Loading");
                }

                bMenuFade = false;
                bRetryFade = false;
                bNextFade = false;
            }
        }

        // Each mission star fades in by fStarFade per frame from the moment its object becomes
        // active, clamped at 1.
        if (missionInClear.missionStar[0].gameObject.activeSelf && fStarAlpha[0] < 1.0f) {
            fStarAlpha[0] += fStarFade;
            if (fStarAlpha[0] >= 1.0f) fStarAlpha[0] = 1.0f;
            missionInClear.missionStar[0].color = new Vector4(1.0f, 1.0f, 1.0f, fStarAlpha[0]);
        }

        if (missionInClear.missionStar[1].gameObject.activeSelf && fStarAlpha[1] < 1.0f) {
            fStarAlpha[1] += fStarFade;
            if (fStarAlpha[1] >= 1.0f) fStarAlpha[1] = 1.0f;
            missionInClear.missionStar[1].color = new Vector4(1.0f, 1.0f, 1.0f, fStarAlpha[1]);
        }

        if (missionInClear.missionStar[2].gameObject.activeSelf && fStarAlpha[2] < 1.0f) {
            fStarAlpha[2] += fStarFade;
            if (fStarAlpha[2] >= 1.0f) fStarAlpha[2] = 1.0f;
            missionInClear.missionStar[2].color = new Vector4(1.0f, 1.0f, 1.0f, fStarAlpha[2]);
        }

        // On the first frame a star effect is playing, one shake and one star sound are triggered.
        // The else-if chain handles at most one star per frame; a star that starts in the same
        // frame is picked up on a later frame.
        if (!bShakeClear[0] && effectStar[0].isPlaying) {
            bShakeClear[0] = true;
            shakeClear.Play("ShakeClear");

            try {
                BGMManager.instance.PlayUIClip(BGMManager.UIType.STAR);
            } catch {
                Debug.Log("BGMManager null exception");
            }
        }
        else if (!bShakeClear[1] && effectStar[1].isPlaying) {
            bShakeClear[1] = true;
            shakeClear.Play("ShakeClear");

            try {
                BGMManager.instance.PlayUIClip(BGMManager.UIType.STAR);
            } catch {
                Debug.Log("BGMManager null exception");
            }
        }
        else if (!bShakeClear[2] && effectStar[2].isPlaying) {
            bShakeClear[2] = true;
            shakeClear.Play("ShakeClear");

            try {
                BGMManager.instance.PlayUIClip(BGMManager.UIType.STAR);
            } catch {
                Debug.Log("BGMManager null exception");
            }
        }
        // The fail text fades in at 0.005 per frame (about 200 frames), starting once the result
        // images are swapped, whichever the outcome.
        if (bSetClearImage && fFailTextImage < 1.0f) {
            failTextImage.color = new Vector4(1.0f, 1.0f, 1.0f, fFailTextImage);
            fFailTextImage += 0.005f;
            if (fFailTextImage >= 1.0f) failTextImage.color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
        }

        // The perfect sound plays once, on the first frame perfectStar is active.
        if (perfectStar.activeSelf && !bPerfectStar)
        {
            bPerfectStar = true;

            try
            {
                BGMManager.instance.PlayUIClip(BGMManager.UIType.PERFECT);
            }
            catch
            {
                Debug.Log("BGMManager null exception");
            }
        }

        // Three-star case: once the shake animation stops, the recording is closed with a fixed
        // star count of 3.
        if (bPerfectStar && !shakeClear.isPlaying && Everyplay.IsRecording())
        {
            Everyplay.StopRecording();

            Everyplay.SetMetadata("episode", UserData.currentEpisode);

            int stageNum = UserData.currentStage / 10 * 2 + UserData.currentStage % 100;
            Everyplay.SetMetadata("stage", stageNum);

            Everyplay.SetMetadata("clear", "Clear");
            Everyplay.SetMetadata("star", 3);
            Everyplay.SetMetadata("starNum", 3);

            everyplay.SetActive(true);
        }
    }
    
    /// <summary>
    /// The first two ifs shift buttons 0 and 1 right by 99 units when only two buttons will show: a
    /// fail with no check point, or a clear with no next stage.
    /// </summary>
    public void SetGameClear(bool isClear) {
        bClear = isClear;

        if (!bClear && !CheckPointManager.existCheckPoint) {
            buttonAnimation[0].transform.localPosition = new Vector3(buttonAnimation[0].transform.localPosition.x + 99.0f, buttonAnimation[0].transform.localPosition.y, buttonAnimation[0].transform.localPosition.z);
            buttonAnimation[1].transform.localPosition = new Vector3(buttonAnimation[1].transform.localPosition.x + 99.0f, buttonAnimation[1].transform.localPosition.y, buttonAnimation[1].transform.localPosition.z);
        }

        if (bClear && !bExistNextStage) {
            buttonAnimation[0].transform.localPosition = new Vector3(buttonAnimation[0].transform.localPosition.x + 99.0f, buttonAnimation[0].transform.localPosition.y, buttonAnimation[0].transform.localPosition.z);
            buttonAnimation[1].transform.localPosition = new Vector3(buttonAnimation[1].transform.localPosition.x + 99.0f, buttonAnimation[1].transform.localPosition.y, buttonAnimation[1].transform.localPosition.z);
        }

        if (bClear) {
            whiteFront.gameObject.SetActive(true);
            bWhiteEffecting = true;
        }
        else {
            blackFront.gameObject.SetActive(true);
            bBlackEffecting = true;
            
            List<Hashtable> missionDataList = DataContainer.missionDataInfoTableList;
            
            for (int i = 0; i < missionDataList.Count; ++i) {
                if (missionDataList[i]["stageID"].Equals(GameManager.selectedStageNumber.ToString())) {
                    // The integer Random.Range excludes its upper bound, so this gives 1 or 2;
                    // with a check point and 2 the key is "aftercpTip2".
                    int multiTip = UnityEngine.Random.Range(1, 3);
                    string key;
                    
                    if (CheckPointManager.existCheckPoint) {
                        key = "aftercpTip" + multiTip.ToString();
                    }
                    else {
                        key = "beforecpTip" + multiTip.ToString();
                    }
                    
                    // The mission row stores a row index into the local text table, not the tip
                    // text itself.
                    int numberInTable = int.Parse(missionDataList[i][key].ToString());
                    
                    List<Hashtable> localTextDataList = DataContainer.localTextDataInfoTableList;
                    
                    tip.text = localTextDataList[numberInTable]["tip"].ToString();
                    // Tip width is estimated per character: 15 units for the Korean, Japanese and
                    // Chinese font, 11 otherwise; e.g. 20 characters give 300 or 220.
                    if(GameManager.FONT_TYPE == GameManager.FontType.ETC) {
                        tip.rectTransform.sizeDelta = new Vector2(tip.text.Length * 15, tip.rectTransform.sizeDelta.y);
                    }else {
                        tip.rectTransform.sizeDelta = new Vector2(tip.text.Length * 11, tip.rectTransform.sizeDelta.y);
                    }

                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Called once by Update when the flash or fade is fully opaque, so the swap is hidden. On a
    /// fail the stars are hidden, so the star fade-in never starts.
    /// </summary>
    public void SetClearImage() {
        mission.SetActive(true);
        pauseButton.SetActive(false);

        if (bClear) {
            clearImage.SetActive(true);
            failImage.SetActive(false);
        }
        else {
            clearImage.SetActive(false);
            failImage.SetActive(true);

            missionInClear.missionStar[0].gameObject.SetActive(false);
            missionInClear.missionStar[1].gameObject.SetActive(false);
            missionInClear.missionStar[2].gameObject.SetActive(false);
        }
    }
    
    public void NextStage() {
        // The analytics event is sent before the guard, so repeated taps during a fade each log an
        // event.
        GA.API.Design.NewEvent("Stage:Clear:NextStage:" + UserData.currentStage.ToString(), 1f);

        if (bMenuFade || bRetryFade || bNextFade) {
            return;
        }

        try {
            BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
        } catch {
            Debug.Log("BGMManager null exception");
        }

        Time.timeScale = 1.0f;
        
        ++GameManager.gamePlayNumber;
        
        GameManager.loadedSceneList.Add(Application.loadedLevelName);

        bool bFind = false;
        bool bHiddenStage = false;
        bool bEnable = false;
        List<Hashtable> stageDataList = DataContainer.stageClearDataInfoTableList;
        
        // Looks for the next stage number first. If it is absent, the episode's hidden stage is
        // used: episode 2 gives "201".
        for (int i = 0; i < stageDataList.Count; ++i) {
            if (!bFind && stageDataList[i]["stage_id"].Equals((GameManager.selectedStageNumber + 1).ToString())) {
                bFind = true;
                break;
            }
        }

        if (!bFind) {
            for (int i = 0; i < stageDataList.Count; ++i) {
                if (!bHiddenStage && stageDataList[i]["stage_id"].Equals((GameManager.selectedEpisodeNumber * 100 + 1).ToString())) {
                    bHiddenStage = true;
                    bEnable = bool.Parse(stageDataList[i]["stage_enable"].ToString());
                    break;
                }
            }
        }
        
        if (bHiddenStage && bEnable) {
            // Example: episode 2 selects stage 201 and the episode becomes 3. Progress records
            // below only ever move forward.
            GameManager.selectedStageNumber = GameManager.selectedEpisodeNumber * 100 + 1;
            UserData.currentStage = GameManager.selectedStageNumber;
            ++GameManager.selectedEpisodeNumber;
            UserData.currentEpisode = GameManager.selectedEpisodeNumber;

            if (UserData.lastStage < UserData.currentStage) {
                UserData.lastStage = UserData.currentStage;
                UserData.lastEpisode = UserData.currentEpisode;

                // lastStageWithoutHidden only follows stages below 10000.
                if (UserData.currentStage < 10000 && UserData.lastStageWithoutHidden < UserData.currentStage) {
                    UserData.lastStageWithoutHidden = UserData.currentStage;
                }
            }
        }
        else if (bHiddenStage && !bEnable) {
            // The hidden stage exists but is disabled; only the flag is set, and the selected
            // stage is left unchanged.
            GameManager.bRockStage = true;
        }
        else if (bFind) {
            ++GameManager.selectedStageNumber;
        }

        //save
        UserData.SaveUserTable(null);

        fClearFade = 0.0f;
        bNextFade = true;

        bExit = true;

        blackFront.gameObject.SetActive(true);
    }
    
    public void Retry() {
        // Blocked while the collection popup is open, before any event is logged.
        if (collectionPopup.activeSelf) {
            return;
        }

        if (bClear) GA.API.Design.NewEvent("Stage:Clear:Retry:" + UserData.currentStage.ToString(), 1f);
        else        GA.API.Design.NewEvent("Stage:Fail:Retry:" + UserData.currentStage.ToString(), 1f);

        if (bMenuFade || bRetryFade || bNextFade) {
            return;
        }

        try {
            BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
            BGMManager.instance.PlayBGM(BGMManager.BGMType.EPISODE);
        } catch {
            Debug.Log("BGMManager null exception");
        }

        Time.timeScale = 1.0f;
        
        ++GameManager.gamePlayNumber;
        
        GameManager.loadedSceneList.Add(Application.loadedLevelName);

        fClearFade = 0.0f;
        bRetryFade = true;

        bExit = true;
        
        blackFront.gameObject.SetActive(true);
        
        // Retry restarts from the beginning by dropping the check point; CheckPoint below leaves
        // both check point fields untouched.
        CheckPointManager.resetCheckPoint = true;
        CheckPointManager.existCheckPoint = false;
    }
    
    /// <summary>
    /// Same exit as Retry, minus the collection-popup guard and the check point reset.
    /// </summary>
    public void CheckPoint() {
        GA.API.Design.NewEvent("Stage:Fail:CheckPoint:" + UserData.currentStage.ToString(), 1f);

        if (bMenuFade || bRetryFade || bNextFade) {
            return;
        }

        try {
            BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
            BGMManager.instance.PlayBGM(BGMManager.BGMType.EPISODE);
        } catch {
            Debug.Log("BGMManager null exception");
        }

        Time.timeScale = 1.0f;
        
        ++GameManager.gamePlayNumber;
        
        GameManager.loadedSceneList.Add(Application.loadedLevelName);

        fClearFade = 0.0f;
        bRetryFade = true;

        bExit = true;

        blackFront.gameObject.SetActive(true);
    }
    
    public void Menu() {
        if (collectionPopup.activeSelf) {
            return;
        }

        if (bClear) GA.API.Design.NewEvent("Stage:Clear:Menu:" + UserData.currentStage.ToString(), 1f);
        else        GA.API.Design.NewEvent("Stage:Fail:Menu:" + UserData.currentStage.ToString(), 1f);

        if (bMenuFade || bRetryFade || bNextFade) {
            return;
        }

        try {
            BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
            BGMManager.instance.PlayBGM(BGMManager.BGMType.MENU);
        } catch {
            Debug.Log("BGMManager null exception");
        }

        // Unlike Retry and CheckPoint, Menu does not increment gamePlayNumber.
        Time.timeScale = 1.0f;
        
        GameManager.loadedSceneList.Add(Application.loadedLevelName);

        fClearFade = 0.0f;
        bMenuFade = true;

        bExit = true;

        blackFront.gameObject.SetActive(true);
    }

    public void OnEveryplay() {
        Everyplay.PlayLastRecording();
    }

    void OnDestroy() {
        Debug.Log("Clear Modal Destroyed");
	}
}
