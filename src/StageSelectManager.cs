/*
 * Builds the stage-select map and drives its popups. Awake loads base data and up to four episode
 * XML files. Start turns each XML node into a spot button, shows its unlock state and stars from
 * the stage-clear table, sets the height of the reveal mask, places the profile marker, and may
 * advance the player one stage. Update runs the fade-in and the Escape popup chain, and opens the
 * Ready popup when GameManager.bNextStage is set. Spot objects are named by stage ID, so
 * LoadStageSpot must run before anything that finds a spot by name. Table values are compared as
 * the strings "true" and "false".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;
using UnityEngine.UI;
using System.Xml;

public class StageSelectManager : MonoBehaviour {

	/// <summary>
	/// Holds every instantiated spot; UpdateProfile searches it for the hidden spot tied to the
	/// last stage.
	/// </summary>
	private List<StageSpotData> stageSpotDataList = new List<StageSpotData>();
	/// <summary>
	/// Stage IDs whose collection item the user does not own yet, filled during LoadStageSpot.
	/// </summary>
	private List<int> stageCollectionList = new List<int>();

	/// <summary>
	/// Update opens the Ready popup by itself only while this is negative.
	/// </summary>
	private int episodeHiddenCloud = -1;

	public GameObject Map;
	public GameObject NewCollection;
	public GameObject[] iconImageList;
	/// <summary>
	/// 스테이지 팝업창
	/// </summary>
	public Ready ReadyObject;
	public CollectionUIManager collectionUIManager;
	public GameObject option;

	public GameObject popup;

	public GameObject reviewPopup;

	public GameObject episodeRockPopup;
	public GameObject rockPopup;
	public GameObject hiddenRockPopup;
	public GameObject unRockPopup;
	public GameObject testPopup;

	public GameObject collectionPopup;

	public GameObject hiddenNonClearPopup;

	public GameObject thanksPopup;

	public GameObject credit;

	public ScrollBar scroll;
	public MapScroll mapScroll;
	public GameObject mask;
	public GameObject line;

	public EpisodeInfoUI episodeInfoUI;
	public EpisodeRockUI episodeRockUI;

	public StageSpotData stageSpotData;

	private float[] maskHiddenHeight = new float[10];
	/// <summary>
	/// Becomes the mask's height in Start: the highest y among enabled stages below 10000, an
	/// episode rock's y, or the rock UI's height.
	/// </summary>
	private float maskHeight = 0;

	public Image fadeImage;
	/// <summary>
	/// Alpha of the fade overlay; it starts opaque and drops 0.03 each frame.
	/// </summary>
	private float fFade = 1;
	private bool bFade = false;

	public Profile profile;

	public StageSelectButtonUI buttonUI;

	public CutScene cutScene;

	private bool bDontPopup = false;

	/// <summary>
	/// Set at the end of Start so Update cannot open the Ready popup before the map is built.
	/// </summary>
	private bool endStart = false;

	private bool bGoHiddenMap = false;

	public CostumeUIManager costumeUIManager;

	/// <summary>
	/// Queued in Start and shown by Update once the fade alpha reaches 0.7.
	/// </summary>
	private bool bAllCollectPopUp = false;

	/// <summary>
	/// Ten slots; Awake fills the first four. LoadStageSpot skips null slots and uses the slot
	/// index as the episode's vertical offset.
	/// </summary>
	private string[] xmlFile = new string[10];
	void Awake() {
		// Base data must be loaded before anything reads DataContainer or UserData.
		DataIOManager.LoadBaseAll();
		GameManager.Init();
		Time.timeScale = 1.0f;

		for(int i=0; i<10; i++) {
			maskHiddenHeight[i] = 0;
		}
		for(int i=0; i<10; i++) {
			xmlFile[i] = null;
		}
		// Episode files are loaded by name, and the unfilled slots stay null.
		xmlFile[0] = DataIOManager.LoadXMLFromStorage("StageSpotData_1");
		xmlFile[1] = DataIOManager.LoadXMLFromStorage("StageSpotData_2");
		xmlFile[2] = DataIOManager.LoadXMLFromStorage("StageSpotData_3");
		xmlFile[3] = DataIOManager.LoadXMLFromStorage("StageSpotData_4");

		bDontPopup = false;


		// The fade begins fully opaque and Update lowers it.
		bFade = true;

		fadeImage.gameObject.SetActive(true);

		// On first launch, cut scene "0" plays, and Update holds the fade at full opacity while it
		// runs.
		if(UserData.IsFirstGameLaunched)
		{
			cutScene.OnPlayCutScene("0");	
		}

	}

	void Start() {
		// Spots must exist before the rock UI, the scroll and the profile look them up by name.
		LoadStageSpot();
		LoadCollectionData();

		episodeRockUI.Init();

		UpdataMapScroll();

		// A pending rock animation can raise the mask above the highest unlocked stage.
		if(episodeRockUI.bRockAnimation && episodeRockUI.height > maskHeight) {
			maskHeight = episodeRockUI.height;
		}
		mask.GetComponent<RectTransform>().sizeDelta = new Vector2(mask.GetComponent<RectTransform>().sizeDelta.x, maskHeight);
		line.transform.parent = mask.transform;

		if(!LCFacebook.isInit) {
			LCFacebook.Init();
		}

		if(UserData.enableReviewPopup) {
			// After 10 plays the review popup shows and the counter resets.
			if(!bDontPopup && GameManager.gamePlayNumber >= 10) {
				reviewPopup.SetActive(true);
				GameManager.gamePlayNumber = 0;
			}
		}

		UpdateProfile();

		// When the rock effect isn't playing, a pending rock stage shows the episode rock popup
		// and clears both flags, so the Ready popup won't open by itself.
		if(GameManager.bRockStage && !episodeRockUI.bRockEffect) {
			GameManager.bRockStage = false;
			GameManager.bNextStage = false;
			episodeRockPopup.SetActive(true);
		}

		// After a stage numbered 10000 or above, counts this episode's collection rows that are
		// owned and flagged new. Five owned with at least one new queues the all-collected popup
		// and cancels auto-advance.
		if(UserData.currentStage >= 10000)
		{
			int collectCount = 0;
			int newCount = 0;
			List<Hashtable> userCollectionTable = DataContainer.userCollectionDataInfoTableList;
			for(int i = 0; i < userCollectionTable.Count; i++)
			{
				if(userCollectionTable[i]["episodeID"].Equals(UserData.currentEpisode.ToString()))
				{
					if(userCollectionTable[i]["userHaveCollection"].Equals("true"))
					{
						collectCount++;
					}

					if(userCollectionTable[i]["isNewCollection"].Equals("true"))
					{
						newCount++;
					}
				}
			}

			if(collectCount >=5 && newCount >= 1)
			{
				bAllCollectPopUp = true;
				GameManager.bNextStage = false;
			}
		}

		endStart = true;
	}

	void Update() {


		// While a cut scene plays, the fade is held opaque and the rest of Update, Escape
		// included, is skipped.
		if(cutScene.bCutScenePlaying)
		{
			bFade = true;
			fFade = 1;
			return;
		}
		else
		{
			if(bFade)
			{
				// The fade advances only while the popup is hidden. From 1 at 0.03 per step, it
				// takes about 34 frames to reach zero, and the next frame hides the overlay.
				if (fFade > 0 && !popup.activeSelf) {
					fFade -= 0.03f;
					fadeImage.color = new Vector4(1, 1, 1, fFade);
				}
				else if(!popup.activeSelf){
					fFade = 0;
					fadeImage.gameObject.SetActive(false);
					bFade = false;
				}

				// 1 - 0.03 × 10 = 0.7, so the queued popup appears roughly ten frames into the
				// fade.
				if(bAllCollectPopUp && fFade <= 0.7f)
				{
					popup.SetActive(true);
					bAllCollectPopUp = false;
				}
			}
		}

		// Each Escape press closes only the first open panel in this order. The Ready popup closes
		// through its cancel unless it is mid-fade. The collection or option screen returns to tab
		// 0 with only icon 0 shown. With nothing open, the exit popup shows, with text from local
		// text rows 10 and 11.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(ReadyObject.gameObject.activeSelf && !ReadyObject.bFrontFade) {
				ReadyObject.OnClickCancle();
			}else
				if(reviewPopup.gameObject.activeSelf) {
					reviewPopup.gameObject.SetActive(false);
				}else
					if(unRockPopup.gameObject.activeSelf) {
						unRockPopup.gameObject.SetActive(false);
					}else
						if(hiddenRockPopup.activeSelf) {
							hiddenRockPopup.SetActive(false);
						}else
							if(rockPopup.activeSelf) {
								rockPopup.SetActive(false);
							}else
								if(collectionPopup.activeSelf) {
									collectionPopup.SetActive(false);
								}else
									if(hiddenNonClearPopup.activeSelf) {
										hiddenNonClearPopup.SetActive(false);
									}else
										if(thanksPopup.activeSelf) {
											thanksPopup.SetActive(false);
										}else
											if(costumeUIManager.gameObject.activeSelf) {
												costumeUIManager.gameObject.SetActive(false);
											}else
												if(credit.activeSelf) {
													credit.SetActive(false);
												}else
													if(collectionUIManager.gameObject.activeSelf) {
														buttonUI.OnButtonClick(0);
														iconImageList[0].SetActive(true);
														for(int i=1; i<iconImageList.Length; ++i) {
															iconImageList[i].SetActive(false);
														}
												}else
													if(option.gameObject.activeSelf)
													{
														buttonUI.OnButtonClick(0);
														iconImageList[0].SetActive(true);
														for(int i=1; i<iconImageList.Length; ++i)
														{
															iconImageList[i].SetActive(false);
														}
													}
													else
		            	 	 						   {
														List<Hashtable> localTextTable = DataContainer.localTextDataInfoTableList;
		            	 	 						   string titleString = localTextTable[10]["system"].ToString();
						    	             			string descriptionString = localTextTable[11]["system"].ToString();
						    	             			LCPlatform.ShowGameExitPopup( titleString , descriptionString);
													}
		}
		// Opens Ready for GameManager.selectedStageNumber once, when Start has finished, the
		// profile is idle and no review popup is open. Clearing the flag stops it from firing
		// again.
		if(endStart) {
			if(GameManager.bNextStage && !profile.bMove && !profile.bAnimation && episodeHiddenCloud < 0 && !reviewPopup.activeSelf) {
				GameManager.bNextStage = false;
				OnReady(GameManager.selectedStageNumber.ToString());
			}
		}
	}

	public void OnReady(string stageID) {
		try
		{
			// A missing BGMManager only logs a message; the popup still opens.
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
			BGMManager.instance.PlayUIClip(BGMManager.UIType.OPEN);
		}
		catch
		{
			Debug.Log("BGMManager null exception");
		}
		ReadyObject.stageID = stageID;
		ReadyObject.gameObject.SetActive(true);
	}

	void LoadStageData() {

	}

	/// <summary>
	/// The new-collection badge shows when any owned item is flagged new.
	/// </summary>
	void LoadCollectionData() {
		List<Hashtable> userCollectionTable = DataContainer.userCollectionDataInfoTableList;
		NewCollection.SetActive(false);
		for(int i = 0; i < userCollectionTable.Count; ++i) {
			if(userCollectionTable[i]["userHaveCollection"].Equals("true") && userCollectionTable[i]["isNewCollection"].Equals("true")) {
				NewCollection.SetActive(true);
			}
		}
	}

	void LoadStageSpot() {
		float plusY = 0f;

		#region 데이터 로드
		for(int x = 0; x < xmlFile.Length; x++) {
			if(xmlFile[x] == null) continue;
			// Each episode is shifted up 64 × 66 = 4224 pixels per slot; slot 2 sits 8448 pixels
			// up.
			plusY = 64 * 66 * x;

			#region 에피소드 별 수집 리스트
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(xmlFile[x]) ;
			
			XmlNodeList nodes = xmlDoc.SelectNodes("/stageSpotData/stageSpot");
			List<Hashtable> userCollectionTable = DataContainer.userCollectionDataInfoTableList;
				for(int i = 0; i < userCollectionTable.Count; ++i) {
					if(userCollectionTable[i]["isCollection"].Equals("true") && userCollectionTable[i]["userHaveCollection"].Equals("false")) {
                        string stageID = (string)userCollectionTable[i]["stageID"];
                        stageCollectionList.Add( int.Parse(stageID));
					}
				}
			#endregion

			int plusValue = 0;
			for(int i = 0; i < nodes.Count; ++i) {

				XmlNode node = nodes[i];
				// Without a spot prefab, nodes are not instantiated and only the episode totals
				// below are set.
				if(stageSpotData != null) {
					StageSpotData newStageSpotData = Instantiate(stageSpotData) as StageSpotData;

					newStageSpotData.transform.parent = Map.transform;

					newStageSpotData.spotID = node["stageSpotID"].InnerText;
					string[] vec = node["stagePosition"].InnerText.Split(',');

					newStageSpotData.X = int.Parse(vec[0]);
					newStageSpotData.Y = int.Parse(vec[1]);
					// Grid to pixels is 64 per cell plus a 31/33 offset: X=2, Y=3 in slot 0 gives
					// (159, 225).
					newStageSpotData.GetComponent<RectTransform>().localPosition = new Vector3(newStageSpotData.X * (float)64 + 31, newStageSpotData.Y * (float)64 + 33 + plusY, 0);
					newStageSpotData.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

					newStageSpotData.type = node["stageType"].InnerText;
					newStageSpotData.stageID = node["stageID"].InnerText;
					newStageSpotData.prerequisiteType = node["stagePrerequisiteType"].InnerText;
					newStageSpotData.prerequisiteValue = int.Parse(node["stagePrerequisiteValue"].InnerText);

					newStageSpotData.textStageID.text = newStageSpotData.spotID;

					// UpdateProfile and UpdataMapScroll find spots by this name.
					newStageSpotData.name = newStageSpotData.stageID;

					if(newStageSpotData.type == "hidden") {
						newStageSpotData.SetHiddenImage();
					}

					int stageID = int.Parse(newStageSpotData.stageID);

					List<Hashtable> stageClearDataInfoTable = DataContainer.stageClearDataInfoTableList;

					
					for(int j = 0; j < stageClearDataInfoTable.Count; ++j) {

						// Only the first clear-table row whose ID matches is used.
						if(stageClearDataInfoTable[j]["stage_id"].Equals(newStageSpotData.stageID)) {

							Hashtable table = stageClearDataInfoTable[j];

							if(table["stage_enable"].Equals("true")) {
								if(stageID < 10000) {
									if(maskHeight < newStageSpotData.transform.localPosition.y) {
										maskHeight = newStageSpotData.transform.localPosition.y;
									}
								}

								// The last regular stage reached, and any enabled stage of 10000
								// or more, shows as reachable even before mission 1 is cleared.
								if(stageID == UserData.lastStageWithoutHidden || stageID >= 10000) {
									newStageSpotData.button.interactable = true;
									newStageSpotData.clearImage.gameObject.SetActive(true);
									newStageSpotData.textStageID.color = new Vector4(0.0f, 0.0f, 0.0f, 1);
								}

								// A cleared stage gets 1 star, plus one each for missions 2 and 3,
								// and plusValue adds them up for the episode. If no row exists for
								// stageID+1, the mask height jumps to this slot's episode rock.
								if(bool.Parse(table["mission1_clear"].ToString())) {
									#region 히든카드
									bool bHiddenCloud = false;
									if(stageID < 10000) {
										for(int y = 0; y < stageClearDataInfoTable.Count; ++y) {
											if(stageClearDataInfoTable[y]["stage_id"].Equals((stageID + 1).ToString())) {
												bHiddenCloud = true;
											}
										}
										if(!bHiddenCloud) {
											maskHeight = episodeRockUI.episodeMax[x].transform.parent.localPosition.y;
										}
									}
									#endregion
									newStageSpotData.button.interactable = true;
									newStageSpotData.clearImage.gameObject.SetActive(true);
									newStageSpotData.textStageID.color = new Vector4(0.0f, 0.0f, 0.0f, 1);
									++plusValue;
									int starCount = 1;
									if(bool.Parse(table["mission2_clear"].ToString())) {
										++starCount;
										++plusValue;
									}
									if(bool.Parse(table["mission3_clear"].ToString())) {
										++starCount;
										++plusValue;
									}
									if(starCount == 1) {
										newStageSpotData.starsImage[0].gameObject.SetActive(true);
									}else if(starCount == 2) {
										newStageSpotData.starsImage[0].gameObject.SetActive(false);
										newStageSpotData.starsImage[1].gameObject.SetActive(true);
									}else if(starCount == 3) {
										newStageSpotData.starsImage[0].gameObject.SetActive(false);
										newStageSpotData.starsImage[1].gameObject.SetActive(false);
										newStageSpotData.starsImage[3].gameObject.SetActive(true);
									}
								}
							}
							break;
						}
					}

					stageSpotDataList.Add(newStageSpotData);
				}
			}

			// Stars earned set against a maximum of 3 per node; 10 nodes give a maximum of 30.
			episodeInfoUI.episodeValue[x] = plusValue;
			episodeInfoUI.episodeMax[x] = nodes.Count * 3;
		}
		#endregion
	}

	/// <summary>
	/// Places the profile marker and decides whether to advance. Advancing needs mission 1 of
	/// lastStage cleared, currentStage at least lastStage, and a row for lastStage+1 that is
	/// enabled but not cleared. Otherwise the marker stays on the current or last stage.
	/// </summary>
	public void UpdateProfile() {
		List<Hashtable> stageClearDataInfoTable = DataContainer.stageClearDataInfoTableList;
		bool clear = true;
		bool next = false;
		bool mission1Clear = false;

		int nextStage = UserData.lastStage + 1;

		// Stages of 10000 and above put the marker on that spot and return before any progression.
		if(UserData.currentStage >= 10000)
		{
			StageSpotData lastStageData = GameObject.Find(UserData.currentStage.ToString()).GetComponent<StageSpotData>();
			lastStageData.clearImage.gameObject.SetActive(true);
			lastStageData.button.interactable = true;
			lastStageData.textStageID.color = new Vector4(0.0f, 0.0f, 0.0f, 1);
			
			Vector3 lastStagePos = lastStageData.transform.localPosition;
			profile.gameObject.transform.localPosition = new Vector3(lastStagePos.x - 130, lastStagePos.y + 70, lastStagePos.z);

			return;
		}

		// Replaying an earlier stage blocks advancing, so the else branch below puts the marker on
		// the current stage.
		if(UserData.currentStage < UserData.lastStage) {
			clear = false;
			StageSpotData lastStageData = GameObject.Find(UserData.lastStage.ToString()).GetComponent<StageSpotData>();
			lastStageData.clearImage.gameObject.SetActive(true);
			lastStageData.button.interactable = true;
			lastStageData.textStageID.color = new Vector4(0.0f, 0.0f, 0.0f, 1);
		}

		// A lastStage of 0 has no row and counts as cleared.
		for(int i = 0; i < stageClearDataInfoTable.Count; ++i) {
			if(stageClearDataInfoTable[i]["stage_id"].Equals(UserData.lastStage.ToString())) {
				mission1Clear = bool.Parse(stageClearDataInfoTable[i]["mission1_clear"].ToString());
				break;
			}else if(UserData.lastStage == 0) {
				mission1Clear = true;
			}
		}

		// The marker is first placed on lastStage, or on "episodeRock0" when lastStage is 0.
		if(mission1Clear && clear) {
			for(int i = 0; i < stageClearDataInfoTable.Count; ++i) {
				if(stageClearDataInfoTable[i]["stage_id"].Equals(UserData.lastStage.ToString())) {
					Vector3 lastStagePos = GameObject.Find(UserData.lastStage.ToString()).GetComponent<Transform>().localPosition;
					profile.gameObject.transform.localPosition = new Vector3(lastStagePos.x - 130, lastStagePos.y + 70, lastStagePos.z);
					break;
				}else if(UserData.lastStage == 0) {
					Vector3 lastStagePos = GameObject.Find("episodeRock0").GetComponent<Transform>().localPosition;
					profile.gameObject.transform.localPosition = new Vector3(lastStagePos.x - 130, lastStagePos.y + 70, lastStagePos.z);
					break;
				}
			}

			for(int i = 0; i < stageClearDataInfoTable.Count; ++i) {
				if(stageClearDataInfoTable[i]["stage_id"].Equals(nextStage.ToString())) {
					next = true;
					// The next stage is not yet enabled, so the player stays put.
					if(stageClearDataInfoTable[i]["stage_enable"].Equals("false"))//undiscovered
					{
						clear = false;
						StageSpotData lastStageData = GameObject.Find(UserData.lastStage.ToString()).GetComponent<StageSpotData>();
						lastStageData.clearImage.gameObject.SetActive(true);
						lastStageData.button.interactable = true;
						lastStageData.textStageID.color = new Vector4(0.0f, 0.0f, 0.0f, 1);
					}
					else if(stageClearDataInfoTable[i]["mission1_clear"].Equals("false"))	//uncleared
					{
						StageSpotData nextStageData = GameObject.Find(nextStage.ToString()).GetComponent<StageSpotData>();
						profile.targetPos = new Vector3(nextStageData.transform.localPosition.x - 130, nextStageData.transform.localPosition.y + 70, nextStageData.transform.localPosition.z);
						profile.spot = nextStageData;
						profile.hiddenSpot = null;

						for(int j = 0; j < stageSpotDataList.Count; ++j) {
							if(stageSpotDataList[j].type.Equals("hidden") && stageSpotDataList[j].prerequisiteValue == UserData.lastStage) {
								profile.hiddenSpot = stageSpotDataList[j];
								for(int k = 0; k < stageClearDataInfoTable.Count; ++k) {
									if(stageClearDataInfoTable[k]["stage_id"].Equals(stageSpotDataList[j].stageID)) {
										stageClearDataInfoTable[k]["stage_enable"] = "true";
										
										string stageString_2 = string.Empty;
										LCStringParser.ParseTableListToCSV(stageClearDataInfoTable, out stageString_2);
										DataIOManager.SaveCSVToStorage("StageClearData", stageString_2);
										break;
									}
								}
								break;
							}
						}
					}
					else
					{
						clear = false;
					}
					break;
				}
			}
		}else {
			StageSpotData lastStageData = GameObject.Find(UserData.currentStage.ToString()).GetComponent<StageSpotData>();
			lastStageData.clearImage.gameObject.SetActive(true);
			lastStageData.button.interactable = true;
			lastStageData.textStageID.color = new Vector4(0.0f, 0.0f, 0.0f, 1);
			
			Vector3 lastStagePos = lastStageData.transform.localPosition;
			profile.gameObject.transform.localPosition = new Vector3(lastStagePos.x - 130, lastStagePos.y + 70, lastStagePos.z);
		}

		// Advances both stage counters. The episode is stage/100 + 1, so stage 205 gives episode
		// 3. The user table is saved and the marker moves over 2 seconds.
		if(next && mission1Clear && clear) {
			UserData.currentStage = nextStage;
			UserData.lastStage = nextStage;
			UserData.currentEpisode = nextStage / 100 + 1;
			UserData.lastEpisode = nextStage / 100 + 1;
			if(UserData.lastStageWithoutHidden < UserData.currentStage) {
				UserData.lastStageWithoutHidden = UserData.currentStage;
			}
			UserData.SaveUserTable(null);

			profile.DoMove(2.0f, true);
		}
	}

	/// <summary>
	/// Scrolls the map to the current stage's spot when the clear table has a row for it.
	/// </summary>
	private void UpdataMapScroll() {
		
		List<Hashtable> stageClearDataInfoTable = DataContainer.stageClearDataInfoTableList;
		for(int i = 0; i < stageClearDataInfoTable.Count; ++i) {
			if(stageClearDataInfoTable[i]["stage_id"].Equals(UserData.currentStage.ToString())) {
				Vector3 lastStagePos = GameObject.Find(UserData.currentStage.ToString()).GetComponent<Transform>().localPosition;
				mapScroll.ForceMove(lastStagePos.y);

				break;
			}
		}
	}
}
