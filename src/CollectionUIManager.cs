/*
 * Builds the episode collection list inside a scrollable container. It sends lock and unlock
 * button clicks to a popup or to the costume screen, and fades out a full-screen overlay while
 * blocking clicks. Start creates one group per episode row through Init, then saves owned
 * collections as no longer new. Update runs the overlay fade, then a short timer that restores the
 * time scale.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class CollectionUIManager : MonoBehaviour {

	public CollectionGroup collectionGroupPrefab;
	public ContentScroll contents;
	public GameObject popupRock;
	public GameObject popupHiddenRock;
	public GameObject popupHiddenNonClear;
	public GameObject popupUnRock;
	public Button popupUnRockButton; 
	public ScrollBar scroll;
	public PopupUI popupUI;
	public CutScene cutscene;
	public CostumeUIManager costumeUIManager;

	public List<CollectionGroup> collectionGroupList;

	public string episodeID;

	private int SIZE = 250;

	public bool bAllCollect;
	public bool bClear;

	public Text collectionTitle;
	public Image blackBG;
	public GameObject clickBlocker;

	bool bFade;
	float fFade = 1.0f;

	bool bTimer;
	float fTimer;

	// Use this for initialization
	void Start () {
		collectionGroupList = new List<CollectionGroup>();
		List<Hashtable> textList = DataContainer.localTextDataInfoTableList;
		collectionTitle.text = textList[2]["system"].ToString();

		Init();

		List<Hashtable> collectionTableList = DataContainer.userCollectionDataInfoTableList;

		for(int i = 0; i < collectionTableList.Count; ++i)
		{
			// Every owned collection loses its new flag, and the whole table is written back as
			// CSV in the key list's column order so the flag persists.
			if( collectionTableList [i] ["userHaveCollection"].Equals("true") )
				collectionTableList [i] ["isNewCollection"] = "false";
		}

		string csvData = string.Empty;
		WELROFEN.LCStringParser.ParseTableListToCSV(collectionTableList, out csvData, UserCollectionDataIOManager.keyList);
		DataIOManager.SaveCSVToStorage("UserCollectionData", csvData);
	}

	void OnEnable(){
		if(collectionGroupList == null)
			return;
		
		for(int i = 0; i < collectionGroupList.Count; ++i)
		{
			// Expects each group to hold at least five new-badge images; all are hidden whenever
			// this screen is re-enabled.
			for(int j = 0; j < 5; ++j)
			{
				collectionGroupList[i].newImages[j].gameObject.SetActive(false);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown ("escape"))
		{
			contents.gameObject.SetActive(true);
		}

		if (blackBG.gameObject.activeSelf) {
			// The fade starts only when the overlay is fully opaque and the game is paused; once
			// the fade has lowered the alpha, this check stops firing.
			if (blackBG.color.a >= 1.0f && Time.timeScale == 0) {
				clickBlocker.SetActive(true);
				bFade = true;
			}
		}

		if (bFade) {
			blackBG.color = new Vector4 (1, 1, 1, fFade);
			// Steps are per frame, not scaled by delta time, so they advance while timeScale is 0;
			// from 1 at 0.02 per step the fade lasts about 50 frames.
			fFade -= 0.02f;

			if (fFade <= 0.0f) {
				blackBG.color = new Vector4 (1, 1, 1, 0.0f);
				blackBG.gameObject.SetActive (false);

				fFade = 1.0f;

				bFade = false;

				fTimer = 1.0f;
				bTimer = true;
			}
		}

		if (bTimer) {
			if (fTimer > 0.0f) {
				// About 34 frames at 0.03 per step before the time scale is restored and clicks
				// are unblocked.
				fTimer -= 0.03f;
			} else {
				Time.timeScale = 1.0f;
				fTimer = 0.0f;

				bTimer = false;
				clickBlocker.SetActive (false);
			}
		}
	}

	void Init()
	{
		List<Hashtable> episodeTateList = DataContainer.collectionDataInfoTableList;

		contents.MIN_HIGHT = 100;	//100
		// Scroll limit: with 4 episodes it is 4*250 - (720-100) = 380.
		contents.MAX_HIGHT = (episodeTateList.Count*SIZE) - (720-contents.MIN_HIGHT);


		contents.transform.localPosition = new Vector3(50, 0, 0);

		for(int i = 0; i < episodeTateList.Count; ++i)
		{
			CollectionGroup cGroup = Instantiate(collectionGroupPrefab) as CollectionGroup;
			cGroup.transform.parent = contents.transform;	
			cGroup.manager = this;

			// Episode i sits at y = -i*250 - 100, so the third (i=2) is at -600.
			cGroup.gameObject.transform.localPosition = new Vector3(0, (-i*SIZE)-contents.MIN_HIGHT, 0);
			cGroup.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

			bool rockActive = true;
			// Episode number i+1 is unlocked once the player's last episode has reached it.
			if(UserData.lastEpisode >= (i+1))
				rockActive = false;


			cGroup.Init(episodeTateList[i], rockActive);

			cGroup.popupUI = popupUI;

			//락
			cGroup.rockButton.onClick.AddListener(cGroup.OnSetEpisode);
			// The group's own handler is registered before the manager's, and UnityEvent listeners
			// run in the order added.
			cGroup.rockButton.onClick.AddListener(OnClickRockButton);
			//언락
			cGroup.unRockButton.onClick.AddListener(cGroup.OnSetEpisode);
			cGroup.unRockButton.onClick.AddListener(OnClickUnRockButton);
			cGroup.unRockButton.onClick.AddListener(OnHideContents);


			collectionGroupList.Add(cGroup);
		}
	}

	void OnHideContents()
	{
		contents.gameObject.SetActive(false);
	}

	void OnClickRockButton()
	{
		try{
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
			BGMManager.instance.PlayUIClip(BGMManager.UIType.OPEN);
		}catch{Debug.Log("BGMManager null exception");}
		popupRock.gameObject.SetActive(true);
	}

	void OnClickUnRockButton()
	{
		try{
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
			BGMManager.instance.PlayUIClip(BGMManager.UIType.OPEN);
		}catch{Debug.Log("BGMManager null exception");}


		// int.Parse throws if episodeID is not numeric text.
		int tmpEpisodeID = int.Parse (episodeID);

		costumeUIManager.Init (tmpEpisodeID);
		costumeUIManager.gameObject.SetActive (true);
	}

	public void OnCutScene()
	{
		cutscene.OnPlayCutScene(episodeID);
	}

	public void OnGoHiddenMap(int episodeID)
	{
		// Marker objects are looked up by name: episode 3 gives "30000", and an object with that
		// name must exist for the lookup to succeed.
		int flagID = episodeID * 10000;

		Vector3 pos = GameObject.Find( flagID.ToString() ).GetComponent<Transform>().localPosition;

		scroll.ForceUpdate(pos.y, false);
	}

	public void SetContentsPos(float y)
	{
		contents.transform.localPosition = new Vector3 (50, y, 0);
	}
}
