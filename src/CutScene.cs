/*
 * Plays an episode's cut scene as a run of full-screen images with captions. OnPlayCutScene finds
 * the episode's row with cutSceneNum 0, shows its image and text, and starts the fades. Each
 * accepted OnNextScene call moves to the next number and crossfades only when the image ID
 * changes. Update drives frame-counted fades as a chain of flags: image fade-out, image fade-in,
 * text fade-in, a 0.5 s timer, and finally the reveal of bextButton, which OnNextScene waits for.
 * When no next row exists, on OnExit, or on Escape in replay mode, blackBG fades in, menu music
 * plays and the object deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

	public class CutScene : MonoBehaviour {

		/// <summary>
		/// Indexed by the cutSceneImageID column parsed as an int. An episodeID outside "0" to "4"
		/// leaves the sprite unchanged.
		/// </summary>
		public Sprite[] episode0SceneList;
		public Sprite[] episode1SceneList;
		public Sprite[] episode2SceneList;
		public Sprite[] episode3SceneList;
		public Sprite[] episode4SceneList;

		public Image mainImage;
		public Image blackBG;
		public Text mainText;

		/// <summary>
		/// Holds the next image until the fade-out finishes, then is swapped into mainImage.
		/// </summary>
		Sprite subSprite;

		public GameObject bextButton;
		public bool bCutScenePlaying;
		public bool bReplay;

		string episodeID;
		int cutSceneNum;

		string sceneText;
		int length;

		/// <summary>
		/// Alpha steps are per frame: fade-out falls by 0.02 (50 frames) and fade-in rises by 0.01
		/// (100 frames).
		/// </summary>
		bool bFadeIn;
		bool bFadeOut;
		float fFadeIn;
		float fFadeOut = 1.0f;

		bool bTextFadeIn;
		float fTextFadeIn;

		bool bTimer;
		/// <summary>
		/// Seconds between the caption reaching 0.4 alpha and bextButton appearing.
		/// </summary>
		float timer = 0.5f;

		bool bFontTimer;
		float fFontTimer;

		bool bFadeBG;
		float fFadeBG;

		/// <summary>
		/// Once the closing fade starts, this blocks Escape and OnNextScene until the object
		/// deactivates.
		/// </summary>
		bool bExit;

		/// <summary>
		/// Last image ID shown, compared as a string so the image crossfades only when the ID
		/// changes.
		/// </summary>
		string cutSceneImageID = string.Empty;

        public GameObject exit;

        static Dictionary<string, int> pk;

		void Start () {
			
		}
		
		void Update () {
            
            // In replay mode Escape starts the closing fade. Otherwise Escape opens the exit popup
            // using texts from local text rows 37 and 38.
            if (bReplay) {
                exit.SetActive(true);
                if(!bExit && Input.GetKeyDown(KeyCode.Escape)) {
                    blackBG.color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
                    blackBG.gameObject.SetActive(true);
                    bFadeBG = true;
                    bReplay = false;
                    bExit = true;
                }
            }
            else {
                if(!bExit && Input.GetKeyDown(KeyCode.Escape)) {
                    List<Hashtable> localTextDataInfo = DataContainer.localTextDataInfoTableList;
                    string sysWarning = localTextDataInfo[37]["system"].ToString();
                    string sysGameExit = localTextDataInfo[38]["system"].ToString();
                    LCPlatform.ShowGameExitPopup(sysWarning, sysGameExit);
                }
            }					

			// Fade-out takes priority over fade-in because of the else-if. After OnNextScene sets
			// both flags, the old image fades out, subSprite is swapped in at alpha 0, and only
			// then does fade-in start, from fFadeIn reset to 0.
			if (bFadeOut) {				
				mainImage.color = new Vector4(1.0f, 1.0f, 1.0f, fFadeOut);
				fFadeOut -= 0.02f;
				if (fFadeOut <= 0.0f) {
					mainImage.color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);					
					fFadeOut = 1.0f;
					bFadeOut = false;

					mainImage.sprite = subSprite;
				}
			}else if (bFadeIn) {
				mainImage.color = new Vector4(1.0f, 1.0f, 1.0f, fFadeIn);
				fFadeIn += 0.01f;
				if (fFadeIn >= 1.0f) {
					mainImage.color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);					
					fFadeIn = 0.0f;
					bFadeIn = false;

					bFontTimer = true;
				}
			}
			else if (bFontTimer) {
				if (fFontTimer > 0.0f) {
					fFontTimer -= Time.deltaTime;
				}
				else {				
					fFontTimer = 0.0f;
					bFontTimer = false;
				}
			}

			// The caption fades only when the image is past 0.7 alpha or no image fade-in is
			// running. During a fade-out bFadeIn is already true with fFadeIn at 0, so the text
			// waits.
			if (bTextFadeIn) {
				if (fFadeIn > 0.7f || !bFadeIn) {
					mainText.color = new Vector4(1.0f, 1.0f, 1.0f, fTextFadeIn);
					fTextFadeIn += 0.01f;
					if (fTextFadeIn >= 1.0f) {
						mainText.color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
						fTextFadeIn = 0.0f;
						bTextFadeIn = false;
					}

					// The button timer starts after about 40 frames of text fade, once alpha
					// reaches 0.4.
					if (fTextFadeIn >= 0.4f) {
						bTimer = true;
					}
				}				
			}

			if (bTimer) {
				if (timer > 0.0f) {
					timer -= Time.deltaTime;
				}
				else {					
					timer = 0.5f;
					bTimer = false;
					bextButton.SetActive(true);
				}
			}

			// The closing fade rises by 0.02 per frame, about 50 frames. A failing music call is
			// logged and the reset below still runs.
			if (bFadeBG) {
				blackBG.color = new Vector4(1.0f, 1.0f, 1.0f, fFadeBG);
				fFadeBG += 0.02f;
				if (fFadeBG >= 1.0f) {
					try
					{ 
						BGMManager.instance.PlayBGM(BGMManager.BGMType.MENU);
					}catch
					{
						Debug.Log("BGMManager null exception");
					}

					blackBG.color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
					fFadeBG = 0.0f;
					bFadeBG = false;
					bCutScenePlaying = false;
					bExit = false;
					gameObject.SetActive(false);
				}
			}			
		}

		/// <summary>
		/// The call is ignored during the closing fade, during an image fade-in, and before
		/// bextButton is visible.
		/// </summary>
		public void OnNextScene() {
            if (bExit) {
                return;
            }
			if (bFadeIn) {			
				return;
			}

			if (!bextButton.activeSelf) {
				return;
			}
			try
			{ 
				BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
			}catch
			{
				Debug.Log("BGMManager null exception");
			}
			cutSceneNum = cutSceneNum + 1;

			bool exist = false;
			List<Hashtable> cutSceneData = DataContainer.cutSceneDataInfoTableList;
			List<Hashtable> localTextInfo = DataContainer.localTextDataInfoTableList;
			// A linear scan finds the row for this episode and the next cutSceneNum, with both
			// compared as strings.
			for (int i = 0; i < cutSceneData.Count; ++i) {
				if (cutSceneData[i]["episodeID"].Equals(episodeID) && cutSceneData[i]["cutSceneNum"].Equals(cutSceneNum.ToString())) {
					exist = true;

					string strImageID = cutSceneData[i]["cutSceneImageID"].ToString();
					int textID = int.Parse(cutSceneData[i]["textID"].ToString());

					// If the ID is the same, only the caption changes and the image does not
					// crossfade.
					if (cutSceneImageID != strImageID) {
						int imageID = int.Parse(strImageID);

						if (episodeID == "0") {
							subSprite = episode0SceneList[imageID];
						}
						else if (episodeID == "1") {
							subSprite = episode1SceneList[imageID];
						}
						else if (episodeID == "2") {
							subSprite = episode2SceneList[imageID];
						}
						else if (episodeID == "3") {
							subSprite = episode3SceneList[imageID];
						}
						else if (episodeID == "4") {
							subSprite = episode4SceneList[imageID];
						}

						bFadeIn = true;
						bFadeOut = true;
						mainText.color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
					}

					bextButton.SetActive(false);
					mainText.text = localTextInfo[textID]["sceneText"].ToString();
					mainText.color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
					// Resets the text fade and button timer, so the button is hidden again until
					// the new caption is 0.4 opaque plus 0.5 s.
					fTextFadeIn = 0.0f;
					bTimer = false;
					timer = 0.5f;
					bTextFadeIn = true;
					cutSceneImageID = strImageID;
					break;
				}
			}
			// No row for the next number ends the cut scene with the same closing fade OnExit
			// uses.
			if (!exist) {
				blackBG.color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
				blackBG.gameObject.SetActive(true);
				bFadeBG = true;
                bReplay = false;
            }
		}

        public void OnExit() {
            blackBG.color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
            blackBG.gameObject.SetActive(true);
            bFadeBG = true;
            bReplay = false;
            bExit = true;
        }

        /// <summary>
        /// Each ID from "0" to "4" plays its own theme track, and any other ID leaves the music as
        /// it is.
        /// </summary>
        public void OnPlayCutScene(string _episodeID) {
			try
			{ 
				switch (_episodeID) {
				case "0":
					BGMManager.instance.PlayBGM(BGMManager.BGMType.THEME, 0);
					break;
				case "1":
					BGMManager.instance.PlayBGM(BGMManager.BGMType.THEME, 1);
					break;
				case "2":
					BGMManager.instance.PlayBGM(BGMManager.BGMType.THEME, 2);
					break;
				case "3":
					BGMManager.instance.PlayBGM(BGMManager.BGMType.THEME, 3);
					break;
				case "4":
					BGMManager.instance.PlayBGM(BGMManager.BGMType.THEME, 4);
					break;
				}
			}catch
			{
				Debug.Log("BGMManager null exception");
			}

			if (GameManager.FONT_TYPE == GameManager.FontType.ENG) {
				mainText.rectTransform.sizeDelta = new Vector2(1080.0f, 100.0f);
			}
			else {
				mainText.rectTransform.sizeDelta = new Vector2(1080.0f, 100.0f);
			}

			episodeID = _episodeID;
			// Starts at 0. If the episode has no row 0, the image and text keep their earlier
			// values and no fade starts, but the object still becomes active.
			cutSceneNum = 0;

			List<Hashtable> cutSceneData = DataContainer.cutSceneDataInfoTableList;
			List<Hashtable> localTextInfo = DataContainer.localTextDataInfoTableList;
			for (int i = 0; i < cutSceneData.Count; ++i) {
				if (cutSceneData[i]["episodeID"].Equals(episodeID) && cutSceneData[i]["cutSceneNum"].Equals(cutSceneNum.ToString())) {
					string strImageID = cutSceneData[i]["cutSceneImageID"].ToString();
					int textID = int.Parse(cutSceneData[i]["textID"].ToString());

					int imageID = int.Parse(strImageID);

					if (episodeID == "0") {
						mainImage.sprite = episode0SceneList[imageID];
					}
					else if (episodeID == "1") {
						mainImage.sprite = episode1SceneList[imageID];
					}
					else if (episodeID == "2") {
						mainImage.sprite = episode2SceneList[imageID];
					}
					else if (episodeID == "3") {
						mainImage.sprite = episode3SceneList[imageID];
					}
					else if (episodeID == "4") {
						mainImage.sprite = episode4SceneList[imageID];
					}

					// The first scene only fades in. It starts at alpha 0 and skips the fade-out
					// used between scenes.
					mainImage.color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
					bFadeIn = true;
					mainText.text = localTextInfo[textID]["sceneText"].ToString();
					mainText.color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
					bTextFadeIn = true;
					cutSceneImageID = strImageID;
					break;
				}
			}

			// blackBG is hidden so an earlier closing fade does not cover the new scene.
			bCutScenePlaying = true;
			blackBG.gameObject.SetActive(false);
			gameObject.SetActive(true);			
		}
    
    }
