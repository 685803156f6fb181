/*
 * Builds one episode row of a collection screen from shared data tables. Init reads the episode's
 * set ID, fills the title from localized text, and decides for each of five art slots whether to
 * show the art or a lock. When every slot is collected and at least one is new, Init starts a
 * lock-shaking animation. Update then steps through a timed unlock sequence. OnSetEpisode hands
 * the episode's state to the manager, and the popup methods play UI sounds while swallowing any
 * exception from the sound manager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class CollectionGroup : MonoBehaviour
{
    public Text title;
    public GameObject[] collections;
    public Image[] collectionImages;
    public Image[] rockImages;
    public GameObject[] newImages;
    public Button rockButton;
    public Button unRockButton;
    public Animation rockAnimation;
    public Animation unRockAnimation;

    public CollectionUIManager manager;
    public PopupUI popupUI;

    private string episodeID;
    private int episodeIDNum;
    private string episodeNum;
    private string episodeName;
    private bool bAllCollect;

    private bool bAnimation;
    private int nBeforeStage;
    private int nStage;
    private bool bBeforeStage;
    private bool bStage;

    private bool bButtonScaleDown;
    private bool bButtonScaleUp;
    private float fWaitTime;

    void Start()
    {
    }

    /// <summary>
    /// Init must run before Update, because it resets the animation flags and the 0.4 second wait.
    /// collectionData needs "setID" as a numeric string and keys "artKey1" to "artKey5". When
    /// rockEpisode is true, all five slots are locked and dimmed.
    /// </summary>
    public void Init(Hashtable collectionData, bool rockEpisode)
    {
        List<Hashtable> artDataInfoTableList = DataContainer.artDataInfoTableList;
        List<Hashtable> userCollectionDataInfoTableList = DataContainer.userCollectionDataInfoTableList;

        episodeID = (string)collectionData["setID"];
        List<Hashtable> localTextDataInfoTableList = DataContainer.localTextDataInfoTableList;

        episodeIDNum = Int32.Parse(episodeID);

        // Localized rows are indexed by episode: row ID-1 holds the number label and row ID-1+10
        // holds the name. Episode 3 therefore reads rows 2 and 12, and an ID outside the table's
        // range throws.
        episodeNum = localTextDataInfoTableList[episodeIDNum - 1]["episodeName"].ToString();
        episodeName = localTextDataInfoTableList[episodeIDNum - 1 + 10]["episodeName"].ToString();

        title.text = episodeNum + " . " + episodeName;

        bButtonScaleDown = false;
        bButtonScaleUp = false;
        fWaitTime = 0.4f;

        // Starts true and is cleared by a matching user record that is not collected, or by a
        // locked episode. A slot with no matching user record stays locked but does not clear this
        // flag.
        bAllCollect = true;
        bAnimation = false;

        for (int i = 0; i < 5; i++)
        {
            string collectionArtId = (string)collectionData["artKey" + (i + 1).ToString()];
            bool bRock = true;
            if (!rockEpisode)
            {
                // Only the first user record with a matching key is consulted, since the loop
                // breaks after it.
                for (int j = 0; j < userCollectionDataInfoTableList.Count; j++)
                {
                    if (userCollectionDataInfoTableList[j]["collectionArtKey"].Equals(collectionArtId))
                    {
                        if (userCollectionDataInfoTableList[j]["userHaveCollection"].Equals("true"))
                        {
                            if (userCollectionDataInfoTableList[j]["isNewCollection"].Equals("true"))
                            {
                                newImages[i].SetActive(true);
                            }
                            else
                            {
                                newImages[i].SetActive(false);
                            }
                            // Only a collected record unlocks the slot, and the new badge follows
                            // its isNewCollection value.
                            bRock = false;
                        }
                        else
                        {
                            bAllCollect = false;
                        }
                        break;
                    }
                }
            }
            else
            {
                rockImages[i].color = new Vector4(1, 1, 1, 0.5f);
                title.color = new Vector4(1, 1, 1, 0.5f);
                bAllCollect = false;
            }

            // The sprite is loaded only if the art key exists in the art table. Its path is built
            // from the episode ID and slot number, so episode "3", slot 2 gives
            // "UI/ui_collection_ep3_2". If the sprite is missing, the slot's lock and image
            // objects are left unchanged.
            for (int j = 0; j < artDataInfoTableList.Count; j++)
            {
                if (artDataInfoTableList[j]["art_key"].Equals(collectionArtId))
                {
                    string fileName = "ui_collection_ep" + episodeID + "_" + (i + 1).ToString();

                    Sprite sprite = Resources.Load<Sprite>("UI/" + fileName);

                    if (sprite == null)
                    {
                        break;
                    }
                    collectionImages[i].sprite = sprite;
                    collectionImages[i].SetNativeSize();
                    if (bRock)
                    {
                        rockImages[i].gameObject.SetActive(true);
                        collections[i].SetActive(false);
                        collectionImages[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        rockImages[i].gameObject.SetActive(false);
                        collections[i].SetActive(true);
                        collectionImages[i].gameObject.SetActive(true);
                    }
                    break;
                }
            }
        }

        // Any active new badge starts the unlock animation. Otherwise the unlocked object is shown
        // at once.
        if (bAllCollect)
        {
            bool bIsNew = false;
            for (int i = 0; i < 5; i++)
            {
                if (newImages[i].activeSelf)
                {
                    bIsNew = true;
                    break;
                }
            }

            if (bIsNew)
            {
                bAnimation = true;
                // The lock button is disabled here, and nothing in this class turns it back on.
                rockButton.interactable = false;
                rockAnimation.Play("ShakeLock");
                // Scrolls the list toward this episode: episode 4 gives 130 + 1 * 250 = 380.
                // Episodes 1 and 2 leave the position unchanged.
                if (episodeIDNum > 2)
                {
                    manager.SetContentsPos(130 + (episodeIDNum - 3) * 250);
                }
            }
            else
            {
                rockAnimation.gameObject.SetActive(false);
                unRockAnimation.gameObject.SetActive(true);
            }
        }
    }

    public void OnSetEpisode()
    {
        Debug.Log("B");
        // Hands this row's episode ID and completion flag to the shared manager.
        manager.episodeID = episodeID;
        manager.bAllCollect = bAllCollect;
    }

    public void CollectionPopup(int n)
    {
		// A failure in playing the sound is caught and logged, so the popup still opens.
		try
		{
			BGMManager.instance.PlayUIClip(BGMManager.UIType.OPEN);
		}
		catch
		{
			Debug.Log ("BGMManager null exception");
		}
        
        popupUI.OnEnableCollection(episodeIDNum, n);
    }
	public void CollectionPopupClose()
	{
		try
		{
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLOSE);
		}
		catch
		{
			Debug.Log ("BGMManager null exception");
		}
	}
	public void CutScenePopupClose()
	{
		try
		{
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLOSE);
		}
		catch
		{
			Debug.Log ("BGMManager null exception");
		}

	}

    void Update()
    {
        // Runs only during the unlock sequence started by Init. Each branch waits for the previous
        // step: first a 0.4 second countdown after ShakeLock ends, then ButtonScaleDown with the
        // lock swapped for the unlocked object, then ButtonScaleUp. The flag clears once
        // ButtonScaleUp has finished.
        if (bAnimation && bAllCollect)
        {
            if (!rockAnimation.isPlaying && fWaitTime > 0)
            {
                fWaitTime -= Time.deltaTime;
            }
            else if (!rockAnimation.isPlaying && !bButtonScaleDown)
            {
                rockAnimation.Play("ButtonScaleDown");
                bButtonScaleDown = true;
                rockAnimation.gameObject.SetActive(false);
                unRockAnimation.gameObject.SetActive(true);
            }
            else if (!rockAnimation.isPlaying && bButtonScaleDown && !bButtonScaleUp)
            {
                unRockAnimation.Play("ButtonScaleUp");
                bButtonScaleUp = true;
            }
            else if (bButtonScaleDown && bButtonScaleUp && !unRockAnimation.isPlaying)
            {
                bAnimation = false;
            }
        }
    }
}
