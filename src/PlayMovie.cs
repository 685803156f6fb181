/*
 * Shows a startup logo and then a fading splash before moving to the main menu. Start sets up
 * fonts and the analytics user ID and launches PlayLogo, which plays the logo movie, loads the
 * base data tables and fills the text. Setting bSound then lets Update fade the image and text in,
 * hold them for a while, fade them out and call NextScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayMovie : MonoBehaviour {
	public Image image;
	public Text text;
	
	bool bSound;
	/// <summary>
	/// The sign marks the phase: positive while fading in, negative while holding and fading out.
	/// </summary>
	float fSpeed = 0.04f;
	float fFade;
	float fWaitTime;
	float fNextTime;
	float fLimitTime = 2.5f;
	bool bWait;
	
	void Start() {
		GameManager.FontInit();
		string deviceID = SystemInfo.deviceUniqueIdentifier;
		GA.SettingsGA.SetCustomUserID(deviceID);
		StartCoroutine(PlayLogo());
	}

	public void NextScene() {
		// Loading happens only after PlayLogo has finished or during the final wait, so an earlier
		// call does nothing.
		if(bSound || bWait) {
			Debug.Log("Load MainMenu");
			Application.LoadLevelAsync("MainMenu");
		}
	}

	IEnumerator PlayLogo() {
		Handheld.PlayFullScreenMovie("logo.mp4", Color.black, FullScreenMovieControlMode.Hidden);

		yield return new WaitForEndOfFrame();

		DataIOManager.LoadBaseAll();

		List<Hashtable> localTable = DataContainer.localTextDataInfoTableList;
		// Localized text is read from row 29 of the text table, in the "system" column.
		text.text = localTable[29]["system"].ToString();
		
		bSound = true;
	}

	void Update() {
		if(bSound == true) {
			// Fade-in at 0.04 per frame takes 25 frames to reach full alpha.
			if(fSpeed > 0.0f) {
				image.color = new Vector4(1.0f, 1.0f, 1.0f, fFade);
				text.color = new Vector4(1.0f, 1.0f, 1.0f, fFade);
				fFade += fSpeed;
				if(fFade >= 1.0f) {
					fFade = 1.0f;
					image.color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
					text.color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
					fSpeed = -fSpeed;
				}
			}
			else if(fSpeed < 0.0f) {
				// Holds full alpha for fLimitTime seconds before fading out.
				if(fWaitTime < fLimitTime) {
					fWaitTime += Time.deltaTime;
				}
				else {
					image.color = new Vector4(1.0f, 1.0f, 1.0f, fFade);
					text.color = new Vector4(1.0f, 1.0f, 1.0f, fFade);
					fFade += fSpeed;
					if(fFade <= 0.0f) {
						image.color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
						text.color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
						fFade = 0.0f;
						bSound = false;
						fWaitTime = 0.0f;
						bWait = true;
					}
				}
			}
		}
		
		if(bWait == true) {
			// fNextTime is never assigned here and stays 0, so NextScene runs in the same frame
			// that the fade-out ends.
			if(fWaitTime < fNextTime) {
				fWaitTime += Time.deltaTime;
			}
			else {
				NextScene();
				bWait = false;
			}
		}
	}
}
