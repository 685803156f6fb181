/*
 * Builds a horizontal carousel of Costume cards and keeps track of which card is in the centre.
 * Start sets the card count to one more than the largest setID in the collection table and creates
 * one card per index under contents. It reads each card's lock state from the user collection
 * table and wires the card's buttons. The field index names the centred card. SetCostumePos snaps
 * every card straight to its slot, while OnLeft and OnRight step index around the ring and
 * UpdateCostumePos only sets each card's targetPos and targetScale. OnLeft and OnRight return
 * early while bMoveing is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;

public class CostumeUIManager : MonoBehaviour {

    public Costume costumePrefab;
    public GameObject contents;
    public GameObject popupCostumeRock;

    /// <summary>
    /// Holds one card per index from 0 to max-1, in index order. It is only filled in Start, so
    /// before Start it is null and both positioning methods do nothing.
    /// </summary>
    public List<Costume> costumeList;
    /// <summary>
    /// Card count, set to one past the largest setID. It stays 0 until Start runs, and an empty
    /// collection table gives 1.
    /// </summary>
    public int max = 0;
    /// <summary>
    /// Index of the centred card. Its starting value of -1 matches no card, so the first Init call
    /// with any card index always takes effect.
    /// </summary>
    public int index = -1;
    public bool bMoveing;

    /// <summary>
    /// Uniform scale for cards that are neither centred nor next to the centre.
    /// </summary>
    float scale = 0.7f;

    /// <summary>
    /// Sets the centred card and snaps the cards into place. Passing the current index does
    /// nothing. If Init is called before Start, costumeList is still null, so only index is stored
    /// and Start's own SetCostumePos call applies it later.
    /// </summary>
    public void Init(int _index) {
        if (index == _index) {
            return;
        }
        index = _index;
        SetCostumePos();
    }

    void Start() {
        max = 0;
        List<Hashtable> collectionDataInfo = DataContainer.collectionDataInfoTableList;
        for (int i = 0; i < collectionDataInfo.Count; ++i) {
            // The value goes through ToString and int.Parse, so a non-numeric setID throws.
            // Example: setIDs 0, 2 and 5 give max 5 here and 6 after the increment below.
            int setID = int.Parse(collectionDataInfo[i]["setID"].ToString());
            if (setID > max) {
                max = setID;
            }
        }
        max++;

        costumeList = new List<Costume>();
        List<Hashtable> userCollecstionDataInfo = DataContainer.userCollectionDataInfoTableList;

        for (int i = 0; i < max; ++i) {
            Costume costume = Instantiate(costumePrefab) as Costume;
            costume.transform.parent = contents.transform;
            costume.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
            costume.manager = this;

            // A card starts unlocked and is locked when a row for its episode has
            // userHaveCollection equal to "false"; no matching row leaves it unlocked.
            bool bUnlock = true;
            for (int j = 0; j < userCollecstionDataInfo.Count; ++j) {
                // The stored value is compared with the decimal text of i, so a value of "01"
                // would not match card 1.
                if (userCollecstionDataInfo[j]["episodeID"].Equals(i.ToString())) {
                    if (userCollecstionDataInfo[j]["userHaveCollection"].Equals("false")) {
                        bUnlock = false;
                        break;
                    }
                }
            }
            costume.Init(i, bUnlock);

            // Listener order matters on the select button: the card's own OnClickChange runs
            // first, then OnUpdateCostuemSelected refreshes every card against the new choice.
            costume.lockButton.onClick.AddListener(OnPopupCostumeRock);
            costume.selectButton.onClick.AddListener(costume.OnClickChange);
            costume.selectButton.onClick.AddListener(OnUpdateCostuemSelected);
            costumeList.Add(costume);
        }

        SetCostumePos();
    }

    void Update() {

    }

    /// <summary>
    /// A failing sound call is only logged, so the popup still opens.
    /// </summary>
    void OnPopupCostumeRock() {
		try
		{ 
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
			BGMManager.instance.PlayUIClip(BGMManager.UIType.OPEN);
		}catch
		{
			Debug.Log("BGMManager null exception");
		}
        popupCostumeRock.SetActive(true);
    }

    void OnUpdateCostuemSelected() {
        for (int i = 0; i < max; ++i) {
            costumeList[i].UpdateSelected();
        }
    }

    public void OnLeft() {
		if (bMoveing) {
			return;
		}
		try
		{ 
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
		}catch
		{
			Debug.Log("BGMManager null exception");
		}
        bMoveing = true;
        // Wraps around the ring. Example: with index 0 and max 5, the new index is 4.
        index = index - 1;
        if (index < 0) {
            index = max - 1;
        }
        // This only moves the targets. Each card then gets UpdateStatus so it can react to the new
        // centre.
        UpdateCostumePos();

        for (int i = 0; i < max; ++i) {
            costumeList[i].UpdateStatus();
        }

        // Reparents every card under contents exactly once, walking downward from index-1 around
        // the ring and stopping at index, so the centred card is handled last.
        int move;
        move = index;
        while (true) {
            move--;
            if (move < 0) {
                move = max - 1;
            }
            costumeList[move].transform.parent = contents.transform;
            if (move == index) {
                break;
            }
        }
    }

    public void OnRight() {
		if (bMoveing) {
			return;
		}
		try
		{ 
			BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
		}catch
		{
			Debug.Log("BGMManager null exception");
		}
        bMoveing = true;
        // Wraps around the ring with modulo. Example: index 4 with max 5 becomes 0.
        index = (index + 1) % max;
        UpdateCostumePos();

        for (int i = 0; i < max; ++i) {
            costumeList[i].UpdateStatus();
        }

        int move;
        move = index;
        while (true) {
            move++;
            if (move >= max) {
                move = 0;
            }
            costumeList[move].transform.parent = contents.transform;
            if (move == index) {
                break;
            }
        }
    }

    /// <summary>
    /// Slot rules: the centred card goes to x 0 at scale 1. The previous card (index-1, or max-1
    /// when index is 0) goes to x -230, and the next card (index+1, or 0 when index is max-1) goes
    /// to x +230. All other cards sit at x 0 at scale 0.7. Example: max 5, index 0 puts card 4
    /// left, card 1 right, and cards 2 and 3 shrunk at the centre. Branch order matters: with max 2
    /// and index 0, card 1 takes the left branch first.
    /// </summary>
    void SetCostumePos() {
        if (costumeList != null && costumeList.Count > 0) {
            for (int i = 0; i < max; ++i) {
                costumeList[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                costumeList[i].targetScale = new Vector3(1.0f, 1.0f, 1.0f);
                if (i == index) {
                    costumeList[i].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    costumeList[i].targetPos = new Vector3(0.0f, 0.0f, 0.0f);
                }
                else if (index > 0 && (index - 1) == i) {
                    costumeList[i].transform.localPosition = new Vector3(-230.0f, 0.0f, 0.0f);
                    costumeList[i].targetPos = new Vector3(-230.0f, 0.0f, 0.0f);
                }
                else if (index == 0 && (max - 1) == i) {
                    costumeList[i].transform.localPosition = new Vector3(-230.0f, 0.0f, 0.0f);
                    costumeList[i].targetPos = new Vector3(-230.0f, 0.0f, 0.0f);
                }
                else if (index < (max - 1) && index+1 == i) {
                    costumeList[i].transform.localPosition = new Vector3(230.0f, 0.0f, 0.0f);
                    costumeList[i].targetPos = new Vector3(230.0f, 0.0f, 0.0f);
                }
                else if (index == (max - 1) && 0 == i) {
                    costumeList[i].transform.localPosition = new Vector3(230.0f, 0.0f, 0.0f);
                    costumeList[i].targetPos = new Vector3(230.0f, 0.0f, 0.0f);
                }
                else {
                    costumeList[i].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    costumeList[i].transform.localScale = new Vector3(scale, scale, scale);
                    costumeList[i].targetPos = new Vector3(0.0f, 0.0f, 0.0f);
                    costumeList[i].targetScale = new Vector3(scale, scale, scale);
                }
                // Each card recolours itself after its slot is set.
                costumeList[i].SetColor();
            }

            // Same reparenting walk as OnRight, visiting every card once and ending at the centred
            // one.
            int move;
            move = index;
            while (true) {
                move++;
                if (move >= max) {
                    move = 0;
                }
                costumeList[move].transform.parent = contents.transform;
                if (move == index) {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Uses the same slot rules as SetCostumePos but writes only targetPos and targetScale, leaving
    /// the current position and scale as they are.
    /// </summary>
    void UpdateCostumePos() {
        if (costumeList != null && costumeList.Count > 0) {
            for (int i = 0; i < max; ++i) {
                costumeList[i].targetScale = new Vector3(1.0f, 1.0f, 1.0f);
                if (i == index) {
                    costumeList[i].targetPos = new Vector3(0.0f, 0.0f, 0.0f);
                }
                else if(index > 0 && (index -1 ) == i) {
                    costumeList[i].targetPos = new Vector3(-230.0f, 0.0f, 0.0f);
                }
                else if (index == 0 && (max - 1) == i) {
                    costumeList[i].targetPos = new Vector3(-230.0f, 0.0f, 0.0f);
                }
                else if (index < (max - 1) && (index + 1) == i) {
                    costumeList[i].targetPos = new Vector3(230.0f, 0.0f, 0.0f);
                }
                else if (index == (max - 1) && 0 == i) {
                    costumeList[i].targetPos = new Vector3(230.0f, 0.0f, 0.0f);
                }
                else {
                    costumeList[i].targetPos = new Vector3(0.0f, 0.0f, 0.0f);
                    costumeList[i].targetScale = new Vector3(scale, scale, scale);
                }
            }
        }
    }

    /// <summary>
    /// The parameter hides the field, so this.index is the centre and index is the card being asked
    /// about. It returns true for the card on either side of the centre using the same wraparound
    /// rules. Example: with max 5 and centre 0, cards 4 and 1 return true and card 2 returns false.
    /// </summary>
    public bool CheckDiffOne(int index) {
        if ((this.index > 0 && (this.index - 1) == index ) 
            || (this.index == 0 && (max - 1) == index)
            || (this.index < (max - 1) && (this.index + 1) == index)
            || (this.index == (max - 1) && index == 0)) {
            return true;
        }
        return false;
    }
}
