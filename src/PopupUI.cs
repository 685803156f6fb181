/*
 * Drives a reusable popup whose text depends on the integer type. OnEnable resets the fade, picks
 * rows and columns from the localized text table for the type, fills placeholders such as {0} and
 * {1}, and plays the open animation. OnEnableCollection and OnEnableTip store or write data first
 * and then activate the object, which runs OnEnable. Update fades all images and texts in together
 * and, except for type 4, resizes image[1] every frame to fit text[1].
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PopupUI : MonoBehaviour {
	public int type;
	public Image[] image;
	public Text[] text;
	public Animation ani;

	public EpisodeInfoUI 		episodeInfoUI;
	public EpisodeRockUI		episodeRockUI;
	
	bool bScale;
	bool bFade;
	float fFade;
	int nEpisodeID;
	/// <summary>
	/// Set by OnEnableCollection before activation and read by the type 4 branch.
	/// </summary>
	int nCollection;
	
	void Start() {

	}

	void OnEnable() {
		bFade = true;
		bScale = true;
		fFade = 0.0f;
		
		for(int i = 0 ; i < image.Length ; i++) {
			image[i].color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
		}
		
		for(int i = 0 ; i < text.Length ; i++) {
			text[i].color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
		}
		
		// Each branch reads fixed row indices, so the text table layout must match; a type outside
		// 0–11 leaves the texts as they were.
		if(type == 0) {	//mission failed
			List<Hashtable> localTableList = DataContainer.localTextDataInfoTableList;
			text[0].text = localTableList[4]["popup"].ToString();
			text[1].text = localTableList[5]["popup"].ToString();
			
			text[3].text = localTableList[25]["system"].ToString();
		}
		else if(type == 1) {	//mission clear
			List<Hashtable> localTableList = DataContainer.localTextDataInfoTableList;
			text[0].text = localTableList[12]["popup"].ToString();
			text[1].text = localTableList[13]["popup"].ToString();
			
			text[2].text = localTableList[21]["system"].ToString();
			text[3].text = localTableList[28]["system"].ToString();
		}
		else if(type == 2) {	//boss unlock
			List<Hashtable> localTableList = DataContainer.localTextDataInfoTableList;
			text[0].text = localTableList[23]["popup"].ToString();
			text[1].text = localTableList[24]["popup"].ToString();
			
			// curruntEpisode is used directly as a row index into the text table.
			string episodeName = localTableList[episodeInfoUI.curruntEpisode]["episodeName"].ToString();

			// Only the {1} placeholder is replaced in this message.
			text[1].text = text[1].text.Replace("{1}", episodeName);
			
			text[2].text = localTableList[25]["system"].ToString();
		}
		else if(type == 3) {	//episode unlock system
			List<Hashtable> localTableList = DataContainer.localTextDataInfoTableList;
			text[0].text = localTableList[0]["popup"].ToString();
			text[1].text = localTableList[1]["popup"].ToString();
			
			string currentEpisodeName = localTableList[episodeInfoUI.curruntEpisode]["episodeName"].ToString();
			string nextEpisodeName = localTableList[episodeInfoUI.curruntEpisode + 1]["episodeName"].ToString();
			// Remaining amount is the episode maximum minus the current value, both parsed from
			// the displayed texts; a non-numeric text makes int.Parse throw.
			int rockValue = (int.Parse(episodeRockUI.episodeMax[episodeInfoUI.curruntEpisode].text) - int.Parse(episodeRockUI.episodeValue[episodeInfoUI.curruntEpisode].text));
			
			text[0].text = text[0].text.Replace("{0}", nextEpisodeName);
			
			// A positive remainder uses the three-placeholder message, and otherwise row 14
			// replaces it with a two-placeholder version.
			if(rockValue > 0) {
				text[1].text = text[1].text.Replace("{0}", nextEpisodeName);
				text[1].text = text[1].text.Replace("{1}", currentEpisodeName);
				text[1].text = text[1].text.Replace("{2}", rockValue.ToString());
			}
			else {
				text[1].text = localTableList[14]["popup"].ToString();
				text[1].text = text[1].text.Replace("{0}", nextEpisodeName);
				text[1].text = text[1].text.Replace("{1}", currentEpisodeName);
			}
			
			text[3].text = localTableList[25]["system"].ToString();
		}
		else if(type == 4) {	//Set collection info
			List<Hashtable> localTableList = DataContainer.localTextDataInfoTableList;
			// Each episode has five rows: episode 2 with collection 3 gives 40 + 5 + 3 = 48 for
			// the title and 8 for the scene text.
			int realCollection = 40 + (nEpisodeID - 1) * 5 + nCollection;
			text[0].text = localTableList[realCollection]["popup"].ToString();
			text[1].text = localTableList[nCollection + (nEpisodeID - 1) * 5]["sceneText"].ToString();
		}
		else if(type == 5) {	//Need Save Data
			List<Hashtable> localTableList = DataContainer.localTextDataInfoTableList;			
			text[0].text = localTableList[10]["popup"].ToString();
			text[1].text = localTableList[11]["popup"].ToString();
                    
			text[3].text = localTableList[25]["system"].ToString();
		}
		else if(type == 6) {	//Wrong Save Data
			List<Hashtable> localTableList = DataContainer.localTextDataInfoTableList;			
			text[0].text = localTableList[100]["popup"].ToString();
			text[1].text = localTableList[101]["popup"].ToString();
                    
			text[3].text = localTableList[25]["system"].ToString();
		}
        else if(type == 7) {	//Delete Data
			List<Hashtable> localTableList = DataContainer.localTextDataInfoTableList;
			
			text[0].text = localTableList[10]["popup"].ToString();
			text[1].text = localTableList[17]["popup"].ToString();
                    
			text[3].text = localTableList[25]["system"].ToString();
		}
        else if(type == 8) {	//Reset Data
			List<Hashtable> localTableList = DataContainer.localTextDataInfoTableList;
			
			text[0].text = localTableList[21]["popup"].ToString();
			text[1].text = localTableList[22]["popup"].ToString();

			text[3].text = localTableList[25]["system"].ToString();
		}
		else if(type == 9) {	//Mission Unlock Reset
			List<Hashtable> localTableList = DataContainer.localTextDataInfoTableList;
			text[0].text = localTableList[25]["popup"].ToString();
			text[1].text = localTableList[26]["popup"].ToString();
			
			text[2].text = localTableList[21]["system"].ToString();
			text[3].text = localTableList[28]["system"].ToString();
		}
		else if(type == 10) {	//Mission Check System
			List<Hashtable> localTableList = DataContainer.localTextDataInfoTableList;
			text[0].text = localTableList[4]["popup"].ToString();
			text[1].text = localTableList[27]["popup"].ToString();
                    
			text[3].text = localTableList[25]["system"].ToString();
		}
		else if(type == 11) {
			List<Hashtable> localTableList = DataContainer.localTextDataInfoTableList;
			text[0].text = localTableList[19]["system"].ToString();
			text[1].text = localTableList[20]["system"].ToString();
                    
			text[3].text = localTableList[25]["system"].ToString();
		}
		ani.Play();
	}

	public void OnEnableCollection(int episode, int _nCollection) {

		nEpisodeID = episode;
		nCollection = _nCollection;

		gameObject.SetActive(true);
	}
	
	public void OnEnableTip(int tTitle, int tContent) {
		List<Hashtable> localTableList = DataContainer.localTextDataInfoTableList;
		// Text is written before activation; OnEnable overwrites it only if type is one of 0–11.
		text[0].text = localTableList[tTitle]["tipTitle"].ToString();
		text[1].text = localTableList[tContent]["tip"].ToString();
		
		Vector3 pos;
		// The title marker is shifted left in proportion to the title length: 12 characters give x
		// = -120 for the ETC font and -96 otherwise.
		if(GameManager.FONT_TYPE == GameManager.FontType.ETC)
			pos = new Vector3(text[0].text.Length * -10, -15f, 0.0f);
		else
			pos = new Vector3(text[0].text.Length * -8, -15f, 0.0f);
    
		image[4].rectTransform.localPosition = pos;
		gameObject.SetActive(true);
	}
	
	public void OnEnableSaveDisc(int tTitle, int tContent) {
		List<Hashtable> localTableList = DataContainer.localTextDataInfoTableList;
		text[0].text = "saveDisc title test";
		text[1].text = "saveDisc context test";
    
		gameObject.SetActive(true);
	}
	
	void Update() {
		// Alpha rises by 0.05 per frame; the loop ends once it exceeds 1, and then everything is
		// set fully opaque.
		if(bFade == true) {
			for(int i = 0 ; i < image.Length ; i++) {
				image[i].color = new Vector4(1.0f, 1.0f, 1.0f, fFade);
			}
			for(int i = 0 ; i < text.Length ; i++) {
				text[i].color = new Vector4(1.0f, 1.0f, 1.0f, fFade);
			}

			fFade += 0.05f;

			if(fFade > 1.0f) {
				bFade = false;
				for(int i = 0 ; i < image.Length ; i++) {
					image[i].color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
				}
				for(int i = 0 ; i < text.Length ; i++) {
					text[i].color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
				}
			}
		}
			
		// Height = limit + text[1].preferredHeight + 2, so with a preferred height of 60 the box
		// is 284 tall (or 212 for type -1).
		if(type != 4) {
			float offset = 2.0f;
			float limit = 222f;
			if(type == -1)
				limit = 150f;

			image[1].GetComponent<RectTransform>().sizeDelta = new Vector2(image[1].GetComponent<RectTransform>().sizeDelta.x, limit + text[1].preferredHeight + offset);
		}
	}
}
