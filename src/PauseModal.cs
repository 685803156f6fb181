/*
 * Runs the in-game pause screen. Pause stops game time, and OnEnable resets the fade state, hides
 * the buttons and fills the title from the stage and text tables. Update then fades the overlay in
 * frame by frame and reveals the buttons one after another. Resume fades everything back out, and
 * OnResumeAction hides the modal and restarts time. CheckPoint, Retry and MainMenu set bExit,
 * restore time and start a full-screen fade that hands the chosen scene name to GameManager and
 * loads the "Loading" scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PauseModal : Modal {
	/// <summary>
	/// Set by Pause and cleared by OnResumeAction; Escape only triggers Resume while this is true.
	/// </summary>
	public bool isPaused;
	public InGameMission		pauseMission;
	
	public Image bg;
	public Image fadeImage;
	public Image[] missionImage;
	public Text[] missionText;
	public Image[] missionStarImage;
	public Animation[] buttons;
	public GameObject resumeButton;
	public EffectCameraRenderManager effectCameraRender;
	public RawImage rawImage;
	public Text title;
	
	public GameObject tutorial;

	/// <summary>
	/// The fade values below change by a fixed step per frame rather than by delta time, so they
	/// keep animating while Time.timeScale is 0.
	/// </summary>
	bool bPauseFade;
	float fPauseFade;
	bool bResumeFade;
	float fResumeFade;
	bool bSceneFadeIn;
	float fSceneFadeIn;
	bool bButton1Played;
	bool bButton2Played;
	bool bButton3Played;
	bool bButton4Played = true;
	string strAnimation;
	string strScene = string.Empty;
	/// <summary>
	/// Set by CheckPoint, Retry and MainMenu; once true, Resume returns early and Escape is
	/// ignored, so a scene change cannot be cancelled by resuming.
	/// </summary>
	public bool bExit;

	/// <summary>
	/// One player per staggered button; OnEnable creates any missing entries and re-initialises all
	/// three.
	/// </summary>
	public IndependentAnimationPlay[] independentAnimationPlay = new IndependentAnimationPlay[3];

	void Start() {
		pauseMission.Init();
	}

	void OnEnable() {
		bPauseFade = true;
		fPauseFade = 0.0f;
		bResumeFade = false;
		fResumeFade = 1.0f;
		
		bg.gameObject.SetActive(true);
		for(int i = 0 ; i < missionImage.Length ; i++) {
			missionImage[i].gameObject.SetActive(true);
		}
		for(int i = 0 ; i < missionText.Length ; i++) {
			missionText[i].gameObject.SetActive(true);
		}
		// Every faded element starts fully transparent; Update raises the alpha from here.
		bg.color = new Vector4(1.0f, 1.0f, 1.0f, fPauseFade);
		for(int i = 0 ; i < missionImage.Length ; i++) {
			missionImage[i].color = new Vector4(1.0f, 1.0f, 1.0f, fPauseFade);
		}
		for(int i = 0 ; i < missionText.Length ; i++) {
			missionText[i].color = new Vector4(1.0f, 1.0f, 1.0f, fPauseFade);
		}
		for(int i = 0 ; i < missionStarImage.Length ; i++) {
			missionStarImage[i].color = new Vector4(1.0f, 1.0f, 1.0f, fPauseFade);
		}
		
		bButton1Played = false;
		bButton2Played = false;
		bButton3Played = false;
		strAnimation = "ButtonScaleUp";
		// Buttons start hidden so that Update can reveal them in sequence.
		for(int i = 0 ; i < buttons.Length ; i++) {
			buttons[i].gameObject.SetActive(false);
			buttons[i].transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		}

		resumeButton.SetActive(true);

		List<Hashtable> localTable = DataContainer.localTextDataInfoTableList;
		List<Hashtable> missionTable = DataContainer.missionDataInfoTableList;
		
		int stageID = GameManager.selectedStageNumber;
		string missionKeyName = string.Empty;
		
		// The stageID column is compared as a string, and if several rows match, the last one
		// wins.
		for(int i=0; i<missionTable.Count; i++) {
			if(missionTable[i]["stageID"].Equals(stageID.ToString())) {
				missionKeyName = missionTable[i]["stageTitle"].ToString();
			}
		}

		// If no row matches, missionKeyName stays empty and int.Parse throws, which skips the rest
		// of OnEnable.
		int missionKeyNum = int.Parse(missionKeyName);

		title.text = localTable[missionKeyNum]["stageTitle"].ToString();

		for(int i=0; i<3; i++) {
			if(independentAnimationPlay[i] == null) {
				independentAnimationPlay[i] = new IndependentAnimationPlay();
 			}
			
			independentAnimationPlay[i].Init();
		}
	}

	void Update() {
		if(!tutorial.activeSelf) {
			if(bExit == false) {
				if(Input.GetKeyDown(KeyCode.Escape)) {
					if(isPaused == true) {
						Resume();
					}
				}
			}
		}

		// Fade-in: alpha rises by 0.05 per frame from 0 and reaches 1 after about 20 frames, and
		// then the exact final values are written.
		if(bPauseFade == true) {
			if(fPauseFade < 1.0f) {
				// The background is capped at 0.81 alpha while the mission elements go fully
				// opaque.
				if(fPauseFade < 0.81f) {
					bg.color = new Vector4(1.0f, 1.0f, 1.0f, fPauseFade);
				}
				else {
					bg.color = new Vector4(1.0f, 1.0f, 1.0f, 0.81f);
				}
				
				for(int i = 0 ; i < missionImage.Length ; i++) {
					missionImage[i].color = new Vector4(1.0f, 1.0f, 1.0f, fPauseFade);
				}
				for(int i = 0 ; i < missionText.Length ; i++) {
					missionText[i].color = new Vector4(1.0f, 1.0f, 1.0f, fPauseFade);
				}
				for(int i = 0 ; i < missionStarImage.Length ; i++) {
					missionStarImage[i].color = new Vector4(1.0f, 1.0f, 1.0f, fPauseFade);
				}
				fPauseFade += 0.05f;
			}
			else {
				bg.color = new Vector4(1.0f, 1.0f, 1.0f, 0.81f);
				for(int i = 0 ; i < missionImage.Length ; i++) {
					missionImage[i].color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
				}
				for(int i = 0 ; i < missionText.Length ; i++) {
					missionText[i].color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
				}
				for(int i = 0 ; i < missionStarImage.Length ; i++) {
					missionStarImage[i].color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
				}
				bPauseFade = false;
			}
		}
		else if(bResumeFade == true) {
			// Fade-out mirrors the fade-in from 1 down to 0; the background stays at 0.81 until
			// the shared value drops below that, at about the fourth step (1.0, 0.95, 0.9, 0.85,
			// 0.8).
			if(fResumeFade > 0.0f) {
				if(fResumeFade < 0.81f) {
					bg.color = new Vector4(1.0f, 1.0f, 1.0f, fResumeFade);
				}
				else {
					bg.color = new Vector4(1.0f, 1.0f, 1.0f, 0.81f);
				}
				
				for(int i = 0 ; i < missionImage.Length ; i++) {
					missionImage[i].color = new Vector4(1.0f, 1.0f, 1.0f, fResumeFade);
				}
				for(int i = 0 ; i < missionText.Length ; i++) {
					missionText[i].color = new Vector4(1.0f, 1.0f, 1.0f, fResumeFade);
				}
				for(int i = 0 ; i < missionStarImage.Length ; i++) {
					missionStarImage[i].color = new Vector4(1.0f, 1.0f, 1.0f, fResumeFade);
				}
				fResumeFade -= 0.05f;
			}
			else {
				bg.color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
				for(int i = 0 ; i < missionImage.Length ; i++) {
					missionImage[i].color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
				}
				for(int i = 0 ; i < missionText.Length ; i++) {
					missionText[i].color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
				}
				for(int i = 0 ; i < missionStarImage.Length ; i++) {
					missionStarImage[i].color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
				}
				bResumeFade = false;
				// Hiding happens only after every element has reached zero alpha.
				OnResumeAction();
			}
		}
		
		// Scene fade: the black overlay goes from 0 to opaque in about 20 frames, then the target
		// scene is stored and the loading scene is started.
		if(bSceneFadeIn == true) {
			fadeImage.color = new Vector4(1.0f,1.0f,1.0f,fSceneFadeIn);
			fSceneFadeIn += 0.05f;
			if(fSceneFadeIn >= 1.0f) {
				fadeImage.color = new Vector4(1.0f,1.0f,1.0f,1.0f);
				fSceneFadeIn = 0.0f;
				GameManager.nextScene = strScene;
				Application.LoadLevelAsync("Loading");
			}
		}
		
		// The first button plays at once, and each later one waits until the previous player
		// reports it has stopped.
		if(bButton1Played == false) {
			buttons[0].gameObject.SetActive(true);
			StartCoroutine(independentAnimationPlay[0].Play(buttons[0], strAnimation));
			bButton1Played = true;
		}
		else if(bButton1Played == true && bButton2Played == false) {
			if(independentAnimationPlay[0].isPlaying == false) {
				buttons[1].gameObject.SetActive(true);
				StartCoroutine(independentAnimationPlay[1].Play(buttons[1], strAnimation));
				bButton2Played = true;
			}
		}
		else if(CheckPointManager.existCheckPoint == true && bButton2Played == true && bButton3Played == false) {
			if(independentAnimationPlay[1].isPlaying == false) {
				buttons[2].gameObject.SetActive(true);
				StartCoroutine(independentAnimationPlay[2].Play(buttons[2], strAnimation));
				bButton3Played = true;
			}
		}
	}

	void OnResumeAction() {
		rawImage.gameObject.SetActive(false);
		gameObject.SetActive(false);
		isPaused = false;
		// Restores normal speed that Pause set to 0.
		Time.timeScale = 1.0f;
	}
	
	public void Pause() {
		try {
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
		}catch {
			Debug.Log("BGMManager null exception");
		}
		
		isPaused = true;
		// Freezes the game; the fades in Update still run because they step per frame.
		Time.timeScale = 0.0f;
	}
	
	public void CheckPoint() {
		bExit = true;
		// Analytics event tagged with the current stage.
		GA.API.Design.NewEvent("Stage:Fail:Pause:CheckPoint:" + UserData.currentStage.ToString(), 1.0f);

		try {
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
			BGMManager.instance.PlayBGM(BGMManager.BGMType.EPISODE);

		}catch {
			Debug.Log("BGMManager null exception");
		}
		
		// Time is restored before the fade so the rest of the game runs at normal speed while the
		// overlay animates.
		Time.timeScale = 1.0f;
		
		// Records the scene being left before switching.
		GameManager.loadedSceneList.Add(Application.loadedLevelName);
		
		strScene = "Stage";
		
		fadeImage.gameObject.SetActive(true);
		bSceneFadeIn = true;
	}

	public void Retry() {
		//Everyplay record stop
		bExit = true;
		GA.API.Design.NewEvent("Stage:Fail:Pause:Retry:" + UserData.currentStage.ToString(), 1.0f);

		if(UserData.enableRecode) {
			Everyplay.StopRecording();
		}
		try {
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
			BGMManager.instance.PlayBGM(BGMManager.BGMType.EPISODE);
		}catch {
			Debug.Log("BGMManager null exception");
		}
		
		Time.timeScale = 1.0f;
		
		GameManager.loadedSceneList.Add(Application.loadedLevelName);
		
		// Unlike CheckPoint, this marks the checkpoint for reset and clears existCheckPoint before
		// reloading the same scene name.
		CheckPointManager.resetCheckPoint = true;
		CheckPointManager.existCheckPoint = false;
			
		strScene = "Stage";

		fadeImage.gameObject.SetActive(true);
		bSceneFadeIn = true;
	}
	
	public void Resume() {
		if(bExit)
			return;
				
		StageManager.instance.isShowPopup = false;
		
		try {
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
		}catch {
			Debug.Log("BGMManager null exception");
		}
		
		for(int i = 0 ; i < buttons.Length ; i++) {
			buttons[i].gameObject.SetActive(false);
		}
		// The resume button is hidden at once so it cannot be pressed again during the fade-out.
		resumeButton.SetActive(false);
		resumeButton.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		
		// Starts the fade-out in Update, which ends in OnResumeAction.
		bResumeFade = true;
	}
	
	public void MainMenu() {
		//Everyplay record stop
		bExit = true;
		GA.API.Design.NewEvent("Stage:Fail:Pause:Menu:" + UserData.currentStage.ToString(), 1.0f);

		if(UserData.enableRecode) {
			Everyplay.StopRecording();
		}
		try {
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
		}catch {
			Debug.Log("BGMManager null exception");
		}
		
		Time.timeScale = 1.0f;
		try {
			BGMManager.instance.PlayBGM(BGMManager.BGMType.MENU);
		}catch {
			Debug.Log("BGMManager null exception");
		}
		
		GameManager.loadedSceneList.Add(Application.loadedLevelName);
		
		strScene = "StageSelect";
		
		fadeImage.gameObject.SetActive(true);
		bSceneFadeIn = true;
	}
}
