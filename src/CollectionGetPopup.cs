/*
 * Fills the collection-reward popup with localized texts from fixed rows of the local text table,
 * and loads the sprite for the current episode and stage. A click plays a sound and asks the popup
 * to show that collection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;
using UnityEngine.UI;

public class CollectionGetPopup : MonoBehaviour {
	public Text[] text;
	public Image collection;
	public PopupUI popup;

	void Start () {
		List<Hashtable> locateTable = DataContainer.localTextDataInfoTableList;
		
		text[0].text = locateTable [19] ["popup"].ToString();
		text[1].text = locateTable [20] ["popup"].ToString();
		text[2].text = locateTable [25] ["system"].ToString();
		
		// Example: stage 10002 in episode 3 loads "UI/ui_collection_ep3_3".
		string idNumber = (UserData.currentStage % 10000 + 1).ToString();
		string spriteName = "ui_collection_ep" + UserData.currentEpisode + "_" + idNumber;

		collection.sprite = Resources.Load<Sprite>("UI/" + spriteName);
	}

	void Update () {
	
	}

	public void OnClickCollection() {
		try {
			BGMManager.instance.PlayUIClip(BGMManager.UIType.OPEN);
		} catch {
			Debug.Log("BGMManager null exception");
		}

		popup.OnEnableCollection(UserData.currentEpisode, UserData.currentStage%10000);
	}
}
