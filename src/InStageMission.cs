/*
 * Sets up the mission panel for a chosen stage before play by reading the mission data table, not
 * MissionManager's live state. Init first calls SetMission, which finds the table row whose
 * stageID matches and fills the three missionInfo entries from its string columns. After that,
 * Init sets each slot's icon from the parsed type and writes the target values and descriptions.
 * SetMission must run first, because the icon lookup and the texts both read the entries it fills.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class InStageMission : MonoBehaviour {
	
	public Sprite[] missionImageList;
	public Image[] missionImage;
	public Text[] missionValue;
	
	Hashtable curMissionHashTable;
	/// <summary>
	/// Filled field by field in SetMission and read by Init, GetMissionText and UpdateMissionInfo.
	/// </summary>
	MissionManager.MissionInfo[] missionInfo = new MissionManager.MissionInfo[3];
	
	public Text mission1Text;
	public Text mission2Text;
	public Text mission3Text;

	public void Init(string stageID) {
		SetMission(stageID);
		
		for (int i = 0; i < 3; ++i) {
			// The sprite list is indexed by the EnumMissionType value, so its order must follow
			// that enum.
			missionImage[i].sprite = missionImageList[(int)missionInfo[i]._missionType];
		}
		
		UpdateMissionInfo();
	}

	void Start () {
	
	}
	
	/// <summary>
	/// Builds the text from the local text table in the same way as InGameMission: {0} becomes the
	/// target value and {1} becomes the detail text. A negative _detailName leaves {1} empty.
	/// </summary>
	public string GetMissionText(int missionID) {
		string detailName = string.Empty;
		
		if(missionInfo[missionID]._detailName >= 0) {
			detailName = (string)DataContainer.localTextDataInfoTableList[missionInfo[missionID]._detailName]["missionDetailName"];
		}
		
		string description = (string)DataContainer.localTextDataInfoTableList[missionInfo[missionID]._description]["missionDescription"];
		description = description.Replace("{0}", missionInfo[missionID]._missionValue.ToString());
		description = description.Replace("{1}", detailName);
		return description;
	}
	
	/// <summary>
	/// Shows only each mission's target value, since there is no progress before the stage starts.
	/// </summary>
	void UpdateMissionInfo() {
		missionValue[0].text = missionInfo[0]._missionValue.ToString();
		missionValue[1].text = missionInfo[1]._missionValue.ToString();
		missionValue[2].text = missionInfo[2]._missionValue.ToString();

		mission1Text.text = GetMissionText(0);
		mission2Text.text = GetMissionText(1);
		mission3Text.text = GetMissionText(2);
	}

	/// <summary>
	/// stageID must match a row's "stageID" entry; the first matching row is used. All later
	/// columns are read as strings and cast.
	/// </summary>
	public void SetMission(string stageID) {
		List<Hashtable> dt = DataContainer.missionDataInfoTableList;
		// With no match, curMissionHashTable keeps its previous row, or stays null on the first
		// call.
		for(int i=0; i<dt.Count; i++) {
			if(dt[i]["stageID"].Equals(stageID)) {
				curMissionHashTable = dt[i];
				break;
			}
		}
		
		//Type
		switch((string)curMissionHashTable["mission1Type"]) {
			case "goal":
				missionInfo[0]._missionType = MissionManager.EnumMissionType.goal;
				break;
			case "turn":
				missionInfo[0]._missionType = MissionManager.EnumMissionType.turn;
				break;
			case "time":
				missionInfo[0]._missionType = MissionManager.EnumMissionType.time;
				break;
			case "item":
				missionInfo[0]._missionType = MissionManager.EnumMissionType.item;
				break;
			case "attack":
				missionInfo[0]._missionType = MissionManager.EnumMissionType.attack;
				break;
			case "citizen":
				missionInfo[0]._missionType = MissionManager.EnumMissionType.citizen;
				break;
		}
		switch((string)curMissionHashTable["mission2Type"]) {
			case "goal":
				missionInfo[1]._missionType = MissionManager.EnumMissionType.goal;
				break;
			case "turn":
				missionInfo[1]._missionType = MissionManager.EnumMissionType.turn;
				break;
			case "time":
				missionInfo[1]._missionType = MissionManager.EnumMissionType.time;
				break;
			case "item":
				missionInfo[1]._missionType = MissionManager.EnumMissionType.item;
				break;
			case "attack":
				missionInfo[1]._missionType = MissionManager.EnumMissionType.attack;
				break;
			case "citizen":
				missionInfo[1]._missionType = MissionManager.EnumMissionType.citizen;
				break;
		}
		switch((string)curMissionHashTable["mission3Type"]) {
			case "goal":
				missionInfo[2]._missionType = MissionManager.EnumMissionType.goal;
				break;
			case "turn":
				missionInfo[2]._missionType = MissionManager.EnumMissionType.turn;
				break;
			case "time":
				missionInfo[2]._missionType = MissionManager.EnumMissionType.time;
				break;
			case "item":
				missionInfo[2]._missionType = MissionManager.EnumMissionType.item;
				break;
			case "attack":
				missionInfo[2]._missionType = MissionManager.EnumMissionType.attack;
				break;
			case "citizen":
				missionInfo[2]._missionType = MissionManager.EnumMissionType.citizen;
				break;
		}
		
		//Value
		missionInfo[0]._missionValue = int.Parse((string)curMissionHashTable["mission1Value"]);
		missionInfo[1]._missionValue = int.Parse((string)curMissionHashTable["mission2Value"]);
		missionInfo[2]._missionValue = int.Parse((string)curMissionHashTable["mission3Value"]);
		
		//RewardType
		switch((string)curMissionHashTable["mission1RewardType"]) {
			case "gold":
				missionInfo[0]._rewardType = MissionManager.EnumRewardType.gold;
				break;
			case "energy":
				missionInfo[0]._rewardType = MissionManager.EnumRewardType.energy;
				break;
		}
		switch((string)curMissionHashTable["mission2RewardType"]) {
			case "gold":
				missionInfo[1]._rewardType = MissionManager.EnumRewardType.gold;
				break;
			case "energy":
				missionInfo[1]._rewardType = MissionManager.EnumRewardType.energy;
				break;
		}
		switch((string)curMissionHashTable["mission3RewardType"]) {
			case "gold":
				missionInfo[2]._rewardType = MissionManager.EnumRewardType.gold;
				break;
			case "energy":
				missionInfo[2]._rewardType = MissionManager.EnumRewardType.energy;
				break;
		}
		
		//Detail
		missionInfo[0]._detailArtKey = (string)curMissionHashTable["mission1DetailArtKey"];
		missionInfo[1]._detailArtKey = (string)curMissionHashTable["mission2DetailArtKey"];
		missionInfo[2]._detailArtKey = (string)curMissionHashTable["mission3DetailArtKey"];

		missionInfo[0]._detailName = int.Parse((string)curMissionHashTable["mission1DetailName"]);
		// With a costume selected, the detail text of missions 2 and 3 can come from costume
		// columns. For example, costumeNum 2 reads "costume2Mission2Des", and a negative value
		// there falls back to the default DetailName column. Mission 1 is never overridden.
		if(UserData.costumeNum > 0) {
			string costumeMission2Key = "costume" + UserData.costumeNum.ToString() + "Mission2Des";
			string costumeMission3Key = "costume" + UserData.costumeNum.ToString() + "Mission3Des";
			
			int nText2 = int.Parse((string)curMissionHashTable[costumeMission2Key]);
			int nText3 = int.Parse((string)curMissionHashTable[costumeMission3Key]);
			
			if(nText2 < 0) {
				missionInfo[1]._detailName = int.Parse((string)curMissionHashTable["mission2DetailName"]);
			}
			else {
				missionInfo[1]._detailName = nText2;
			}
			
			if(nText3 < 0) {
				missionInfo[2]._detailName = int.Parse((string)curMissionHashTable["mission3DetailName"]);
			}
			else {
				missionInfo[2]._detailName = nText3;
			}
		}
		else {
			missionInfo[1]._detailName = int.Parse((string)curMissionHashTable["mission2DetailName"]);
			missionInfo[2]._detailName = int.Parse((string)curMissionHashTable["mission3DetailName"]);
		}

		missionInfo[0]._description = int.Parse((string)curMissionHashTable["mission1Description"]);
		missionInfo[1]._description = int.Parse((string)curMissionHashTable["mission2Description"]);
		missionInfo[2]._description = int.Parse((string)curMissionHashTable["mission3Description"]);
	}
}
