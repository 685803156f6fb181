/*
 * Drives the ready panel shown before a stage starts. Each time the panel is enabled, it fills the
 * mission and title text for stageID and fades its background and widgets in. Update then runs at
 * most one of three frame-based fades, checked in a fixed order, so a fade-in or fade-out always
 * takes priority over the front fade. Cancel fades the panel out and deactivates it. StartGame
 * records the chosen stage in UserData and GameManager, then starts a white front fade; when that
 * fade ends, the Loading scene is loaded with Stage set as the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Ready : MonoBehaviour
{
    /// <summary>
    /// Stage number kept as a string. OnEnable and StartGame both pass it to int.Parse, so it must
    /// hold a plain integer.
    /// </summary>
    public string stageID;

    public InStageMission missionInReady;

    public Image frontBG;
    public Image bg;
    public Image[] ImageObjects;
    public Text[] TextObjects;
    public Text startText;
    public Text title;

    /// <summary>
    /// The fade-in flag and its alpha progress, which runs from 0 to 1.
    /// </summary>
    private bool bFadeIn = false;
    private float fFadeIn = 0.0f;

    private bool bFadeOut = false;
    private float fFadeOut = 0.0f;

    /// <summary>
    /// Set by StartGame. Update only reaches it once neither the fade-in nor the fade-out flag is
    /// set.
    /// </summary>
    public bool bFrontFade = false;
    private float fFrontFade = 0.0f;

	// Use this for initialization
	void Start ()
    {
	    
	}

    /// <summary>
    /// Runs on every activation, so the fade-in always restarts from fully transparent. Clearing
    /// bFadeOut also abandons any cancel fade still in progress.
    /// </summary>
    void OnEnable()
    {
        missionInReady.Init(stageID);

        fFadeIn = 0.0f;
        bFadeIn = true;
        bFadeOut = false;
        bg.color = new Vector4(bg.color.r, bg.color.g, bg.color.b, 0.0f);
        for (int i = 0; i < ImageObjects.Length; i++)
        {
            ImageObjects[i].color = new Vector4(ImageObjects[i].color.r, ImageObjects[i].color.g, ImageObjects[i].color.b, 0.0f);
        }
        // TextObjects must hold at least 8 entries: this loop and those in Update index 0 to 7
        // whatever the array length.
        for (int i = 0; i < 8; i++)
        {
            TextObjects[i].color = new Vector4(TextObjects[i].color.r, TextObjects[i].color.g, TextObjects[i].color.b, 0.0f);
        }

        List<Hashtable> localText = DataContainer.localTextDataInfoTableList;
        List<Hashtable> missionInfo = DataContainer.missionDataInfoTableList;
        // The start label comes from row 24 of the localized text table, system column.
        startText.text = localText[24]["system"].ToString();

        int stageID_int = int.Parse(stageID);
        string title_string = string.Empty;

        // Keeps the last mission row whose stageID column equals the number's string form. An id
        // like "007" is therefore matched as "7".
        for (int i = 0; i < missionInfo.Count; ++i)
        {
            if (missionInfo[i]["stageID"].Equals(stageID_int.ToString()))
                title_string = missionInfo[i]["stageTitle"].ToString();
        }

        // The stageTitle value found above is itself a row index into the localized text table. If
        // no mission row matched, the empty string reaches int.Parse, which throws and leaves the
        // title unset.
        int temp = int.Parse(title_string);
        title.text = localText[temp]["stageTitle"].ToString();
    }

    public void OnClickCancle()
    {
        // Ignored during a fade-out, so repeated taps cannot restart the sounds or the fade.
        if (!bFadeOut)
        {
            try
            {
                BGMManager.instance.PlayUIClip(BGMManager.UIType.CLOSE);
                BGMManager.instance.PlayBGM(BGMManager.BGMType.MENU);
            }
            catch
            {
                Debug.Log("BGMManager null exception");
            }
            // The fade-out starts from full alpha. Clearing bFadeIn makes Update stop the fade-in
            // wherever it is and switch to the fade-out branch.
            fFadeOut = 1.0f;
            bFadeIn = false;
            bFadeOut = true;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Alpha rises 0.05 per frame, so a fade-in lasts about 20 frames. The background follows
        // the same alpha but is capped at 0.28, keeping it a translucent dim layer.
        if (bFadeIn)
        {
            if (fFadeIn < 1.0f)
            {
                if (fFadeIn < 0.28f)
                {
                    bg.color = new Vector4(bg.color.r, bg.color.g, bg.color.b, fFadeIn);
                }
                else
                {
                    bg.color = new Vector4(bg.color.r, bg.color.g, bg.color.b, 0.28f);
                }
                for (int i = 0; i < ImageObjects.Length; i++)
                {
                    ImageObjects[i].color = new Vector4(ImageObjects[i].color.r, ImageObjects[i].color.g, ImageObjects[i].color.b, fFadeIn);
                }
                for (int i = 0; i < 8; i++)
                {
                    TextObjects[i].color = new Vector4(TextObjects[i].color.r, TextObjects[i].color.g, TextObjects[i].color.b, fFadeIn);
                }
                fFadeIn += 0.05f;
            }
            else
            {
                // The last frame snaps every element to its exact end value, because 0.05 steps
                // need not land exactly on 1.0.
                fFadeIn = 1.0f;
                bg.color = new Vector4(bg.color.r, bg.color.g, bg.color.b, 0.28f);
                for (int i = 0; i < ImageObjects.Length; i++)
                {
                    ImageObjects[i].color = new Vector4(ImageObjects[i].color.r, ImageObjects[i].color.g, ImageObjects[i].color.b, fFadeIn);
                }
                for (int i = 0; i < 8; i++)
                {
                    TextObjects[i].color = new Vector4(TextObjects[i].color.r, TextObjects[i].color.g, TextObjects[i].color.b, fFadeIn);
                }
                bFadeIn = false;
            }
        }
        else if (bFadeOut)
        {
            // The reverse of the fade-in: the background holds at 0.28 until the shared alpha
            // drops below it, then falls with it.
            if (fFadeOut > 0.0f)
            {
                if (fFadeOut < 0.28f)
                {
                    bg.color = new Vector4(bg.color.r, bg.color.g, bg.color.b, fFadeOut);
                }
                else
                {
                    bg.color = new Vector4(bg.color.r, bg.color.g, bg.color.b, 0.28f);
                }
                for (int i = 0; i < ImageObjects.Length; i++)
                {
                    ImageObjects[i].color = new Vector4(ImageObjects[i].color.r, ImageObjects[i].color.g, ImageObjects[i].color.b, fFadeOut);
                }
                for (int i = 0; i < 8; i++)
                {
                    TextObjects[i].color = new Vector4(TextObjects[i].color.r, TextObjects[i].color.g, TextObjects[i].color.b, fFadeOut);
                }
                fFadeOut -= 0.05f;
            }
            else
            {
                fFadeOut = 0.0f;
                bg.color = new Vector4(bg.color.r, bg.color.g, bg.color.b, fFadeOut);
                for (int i = 0; i < ImageObjects.Length; i++)
                {
                    ImageObjects[i].color = new Vector4(ImageObjects[i].color.r, ImageObjects[i].color.g, ImageObjects[i].color.b, fFadeOut);
                }
                for (int i = 0; i < 8; i++)
                {
                    TextObjects[i].color = new Vector4(TextObjects[i].color.r, TextObjects[i].color.g, TextObjects[i].color.b, fFadeOut);
                }
                bFadeOut = false;
                // Because the object is deactivated, the next activation runs OnEnable again and
                // resets the panel.
                this.gameObject.SetActive(false);
            }
        }
        else if (bFrontFade)
        {
            // The white overlay rises 0.03 per frame, about 34 frames from 0 to 1. The episode
            // music and scene load start only once it is fully opaque.
            if (fFrontFade < 1.0f)
            {
                frontBG.color = new Vector4(1.0f, 1.0f, 1.0f, fFrontFade);
                fFrontFade += 0.03f;
            }
            else
            {
                frontBG.color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
                bFrontFade = false;
                try
                {
                    BGMManager.instance.PlayBGM(BGMManager.BGMType.EPISODE, GameManager.selectedStageNumber);
                }
                catch
                {
                    Debug.Log("BGMManager null exception");
                }
                GameManager.nextScene = "Stage";
                Application.LoadLevelAsync("Loading");
            }
        }
	}

    public void StartGame()
    {
        // Ignored while the panel is fading out after a cancel.
        if (bFadeOut)
            return;

        if (!GameManager.bLicensed)
        {
            Application.Quit();
        }

        UserData.currentStage = int.Parse(stageID);
        // lastStage only ever grows here.
        if (UserData.lastStage < UserData.currentStage)
        {
            UserData.lastStage = UserData.currentStage;
        }
        // For stage numbers under 10000, reaching or passing lastStageWithoutHidden moves both
        // marks to this stage. Stages 10000 and above only raise lastStage through the check
        // above.
        if (UserData.currentStage < 10000 && UserData.lastStageWithoutHidden <= UserData.currentStage)
        {
            UserData.lastStage = UserData.currentStage;
            UserData.lastStageWithoutHidden = UserData.lastStage;
        }
        // Example: stage 20003 gives 20003 / 10000 = episode 2; stage 205 gives 205 / 100 + 1 =
        // episode 3; stage 99 gives episode 1.
        if (UserData.currentStage >= 10000)
        {
            UserData.currentEpisode = UserData.currentStage / 10000;
        }
        else
        {
            UserData.currentEpisode = (UserData.currentStage / 100) + 1;
        }
        UserData.SaveUserTable();


        GameManager.gamePlayNumber++;
        GameManager.selectedStageNumber = int.Parse(stageID);
        GameManager.selectedEpisodeNumber = UserData.currentEpisode;
        // The current scene name is appended to loadedSceneList before the scene changes.
        GameManager.loadedSceneList.Add(Application.loadedLevelName);

        // Resetting the checkpoint flags makes the stage start from its beginning.
        CheckPointManager.resetCheckPoint = true;
        CheckPointManager.existCheckPoint = false;
        try
        {
            BGMManager.instance.PlayUIClip(BGMManager.UIType.START);
        }
        catch
        {
            Debug.Log("BGMManager null exception");
        }
        // The overlay is shown at alpha 0 and fFrontFade reset, so a second start replays the fade
        // from the beginning.
        frontBG.gameObject.SetActive(true);
        bFrontFade = true;
        fFrontFade = 0.0f;
        GA.API.Design.NewEvent("Stage:Start", UserData.currentStage);

    }
}
