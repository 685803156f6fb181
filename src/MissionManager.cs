/*
 * Tracks the three missions of one stage. SetMission reads the stage's row from
 * DataContainer.missionDataInfoTableList into missionInfo1–3, seeds the counters and progress
 * text, and records at most one time slot. After that, gameplay code reports events through
 * UpdateMission and GoalTurnCheck, which move the per-slot counters and clear flags. Meanwhile
 * Update counts real seconds and starts CoTimeLimit to tick the shared curTime down. Each slot's
 * state lives in parallel fields numbered 1 to 3, so every rule is written three times. The static
 * instance is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using WELROFEN;

public class MissionManager : MonoBehaviour {

	public static MissionManager instance;

	public enum EnumMissionType {

		goal,
		turn,
		time,
		citizen,
		item,
		attack
	}

	public enum EnumRewardType {

		gold,
		energy
	}

	/// <summary>
	/// One slot's mission. _missionValue is the target: the starting count for turn and time, and
	/// the count to reach for item, attack and citizen. _detailArtKey is the value that item and
	/// citizen events must match, and _detailName and _description are parsed as integers.
	/// </summary>
	public struct MissionInfo {

		public MissionManager.EnumMissionType _missionType;
		public int _missionValue;
		public MissionManager.EnumRewardType _rewardType;
		public int _rewardValue;
		public string _detailArtKey;
		public int _detailName;
		public int _description;
		public string _pullDescription;
	}

	/// <summary>
	/// Rows from data tables, each Hashtable mapping column names to cells; every numeric cell is
	/// cast to string and parsed, so cells are expected to hold text.
	/// </summary>
	List<System.Collections.Hashtable> missionHashTableList;
	List<System.Collections.Hashtable> stageClearDataHashTableList;

	public MissionInfo missionInfo1;
	public MissionInfo missionInfo2;
	public MissionInfo missionInfo3;

	/// <summary>
	/// The row chosen for the current stage by SetMission.
	/// </summary>
	System.Collections.Hashtable curMissionHashTable;

	/// <summary>
	/// Per-slot progress: counts up for goal, item, attack and citizen, and counts down from the
	/// target for turn; time missions use curTime instead.
	/// </summary>
	public int mission1curValue;
	public int mission2curValue;
	public int mission3curValue;
	/// <summary>
	/// Remaining seconds of the time mission, one value shared by whichever slot timeMission names.
	/// </summary>
	public int curTime;

	public string mission1Text;
	public string mission2Text;
	public string mission3Text;

	/// <summary>
	/// Turn and time flags can return to false; in these methods the other types only ever set them
	/// to true.
	/// </summary>
	public bool mission1Clear = false;
	public bool mission2Clear = false;
	public bool mission3Clear = false;

	/// <summary>
	/// When set, Update stops starting countdown ticks, but clearTimeCheck still counts every
	/// elapsed second.
	/// </summary>
	public bool gameEnd = false;
	public int clearTimeCheck = 0;

	StringBuilder sb1;
	StringBuilder sb2;
	StringBuilder sb3;

	/// <summary>
	/// Slot number (1 to 3) of the time mission, or 0 when the stage has none.
	/// </summary>
	int timeMission = 0;

	void Awake () {

		instance = this;
		sb1 = new StringBuilder ();
		sb2 = new StringBuilder ();
		sb3 = new StringBuilder ();

	}

	/// <summary>
	/// Must run before UpdateMission or the countdown rely on the slots. Counters are not reset
	/// here, so the goal and attack text uses whatever mission{n}curValue already holds.
	/// </summary>
	public void SetMission(int stage) {

		missionHashTableList = DataContainer.missionDataInfoTableList;

		for (int i = 0; i < missionHashTableList.Count; i++) {
		
			// Matches stageID against the stage number as text, so stage 7 matches the cell "7".
			// The first matching row wins; if none matches, curMissionHashTable keeps its earlier
			// value.
			if(missionHashTableList[i]["stageID"].Equals(string.Empty + stage)) {

				curMissionHashTable = missionHashTableList[i];
				
				break;
			
			}
			
		}


		// A type string not listed leaves the slot's previous _missionType in place. A fresh
		// struct defaults to goal, the first enum member.
		switch((string)curMissionHashTable["mission1Type"]) {

			case "goal":
				missionInfo1._missionType = EnumMissionType.goal;
			break;

			case "turn":
				missionInfo1._missionType = EnumMissionType.turn;
			break;

			case "time":
				missionInfo1._missionType = EnumMissionType.time;
			break;

			case "item":
				missionInfo1._missionType = EnumMissionType.item;
			break;

			case "attack":
				missionInfo1._missionType = EnumMissionType.attack;
			break;

			case "citizen":
				missionInfo1._missionType = EnumMissionType.citizen;
			break;

		}

		switch((string)curMissionHashTable["mission2Type"]) {

			case "goal":
				missionInfo2._missionType = EnumMissionType.goal;
			break;

			case "turn":
				missionInfo2._missionType = EnumMissionType.turn;
			break;

			case "time":
				missionInfo2._missionType = EnumMissionType.time;
			break;

			case "item":
				missionInfo2._missionType = EnumMissionType.item;
			break;

			case "attack":
				missionInfo2._missionType = EnumMissionType.attack;
			break;

			case "citizen":
				missionInfo2._missionType = EnumMissionType.citizen;
			break;

		}

		switch((string)curMissionHashTable["mission3Type"]) {

			case "goal":
				missionInfo3._missionType = EnumMissionType.goal;
			break;

			case "turn":
				missionInfo3._missionType = EnumMissionType.turn;
			break;

			case "time":
				missionInfo3._missionType = EnumMissionType.time;
			break;

			case "item":
				missionInfo3._missionType = EnumMissionType.item;
			break;

			case "attack":
				missionInfo3._missionType = EnumMissionType.attack;
			break;

			case "citizen":
				missionInfo3._missionType = EnumMissionType.citizen;
			break;

		}

		// int.Parse throws on an empty or non-numeric cell, so every value column must hold a
		// number.
		missionInfo1._missionValue = int.Parse((string)curMissionHashTable["mission1Value"]);
		missionInfo2._missionValue = int.Parse((string)curMissionHashTable["mission2Value"]);
		missionInfo3._missionValue = int.Parse((string)curMissionHashTable["mission3Value"]);

		switch((string)curMissionHashTable["mission1RewardType"]) {

			case "gold":
				missionInfo1._rewardType = EnumRewardType.gold;
			break;

			case "energy":
				missionInfo1._rewardType = EnumRewardType.energy;
			break;

		}

		switch((string)curMissionHashTable["mission2RewardType"]) {

			case "gold":
				missionInfo2._rewardType = EnumRewardType.gold;
			break;

			case "energy":
				missionInfo2._rewardType = EnumRewardType.energy;
			break;

		}

		switch((string)curMissionHashTable["mission3RewardType"]) {

			case "gold":
				missionInfo3._rewardType = EnumRewardType.gold;
			break;

			case "energy":
				missionInfo3._rewardType = EnumRewardType.energy;
			break;

		}

		missionInfo1._detailArtKey = (string)curMissionHashTable["mission1DetailArtKey"];
		missionInfo2._detailArtKey = (string)curMissionHashTable["mission2DetailArtKey"];
		missionInfo3._detailArtKey = (string)curMissionHashTable["mission3DetailArtKey"];

		missionInfo1._detailName = int.Parse((string)curMissionHashTable["mission1DetailName"]);

		string str1 = "mission2DetailName";
		string str2 = "mission3DetailName";

		// With a costume selected, names come from costume columns: costumeNum 2 reads
		// "costume2Mission2Des". A negative cell such as -1 falls back to the regular
		// mission2DetailName column. Slot 1 always uses its regular column.
		if (UserData.costumeNum > 0) {

			string mission2 = "costume"+UserData.costumeNum.ToString()+"Mission2Des";
			string mission3 = "costume"+UserData.costumeNum.ToString()+"Mission3Des";

			int mission2Des = int.Parse( (string)curMissionHashTable[mission2] );
			int mission3Des = int.Parse( (string)curMissionHashTable[mission3] );

			if (mission2Des < 0) {

				missionInfo2._detailName = int.Parse((string)curMissionHashTable["mission2DetailName"]);

			} else {

				missionInfo2._detailName = mission2Des;

			}

			if (mission3Des < 0) {
				
				missionInfo3._detailName = int.Parse((string)curMissionHashTable["mission3DetailName"]);
				
			} else {
				
				missionInfo3._detailName = mission3Des;
				
			}

		} else {
		
			missionInfo2._detailName = int.Parse((string)curMissionHashTable["mission2DetailName"]);
			missionInfo3._detailName = int.Parse((string)curMissionHashTable["mission3DetailName"]);
		
		}

		missionInfo1._description = int.Parse((string)curMissionHashTable["mission1Description"]);
		missionInfo2._description = int.Parse((string)curMissionHashTable["mission2Description"]);
		missionInfo3._description = int.Parse((string)curMissionHashTable["mission3Description"]);


		// Loads StageClearData from storage and parses it into a row list keyed by the episode_id
		// column.
		string clearCSV = DataIOManager.LoadCSVFromStorage ("StageClearData");
		LCStringParser.ParseCSVToTableList (clearCSV, out stageClearDataHashTableList, "episode_id"); // From file.

		// Seeds each slot. Goal text shows the current value over 1. Turn starts its counter at
		// the target so it counts down; a 5-turn limit reads "turn - 5 / 5". Time loads curTime
		// and records the slot. Item and citizen leave the text unchanged.
		switch (missionInfo1._missionType) {

		case (MissionManager.EnumMissionType.goal) :

			mission1Text = "goal - " + mission1curValue + " / " + 1;

		break;

		case (MissionManager.EnumMissionType.turn) :

			mission1curValue = missionInfo1._missionValue;
			mission1Text = "turn - " + mission1curValue + " / " + missionInfo1._missionValue;

		break;

		// A time mission in slot 2 or 3 overwrites the curTime and timeMission set by an earlier
		// slot, so the last time slot wins.
		case (MissionManager.EnumMissionType.time) :
			curTime = missionInfo1._missionValue;
			timeMission = 1;
		break;

		case (MissionManager.EnumMissionType.item) :

		break;

		case (MissionManager.EnumMissionType.attack) :

			mission1Text = "attack - " + mission1curValue + " / " + missionInfo1._missionValue;

		break;

		}

		switch (missionInfo2._missionType) {

		case (MissionManager.EnumMissionType.goal) :

			mission2Text = "goal - " + mission2curValue + " / " + 1;

		break;
		
		case (MissionManager.EnumMissionType.turn) :
			
			mission2curValue = missionInfo2._missionValue;
			mission2Text = "turn - " + mission2curValue + " / " + missionInfo2._missionValue;

		break;
		
		case (MissionManager.EnumMissionType.time) :
			curTime = missionInfo2._missionValue;
			timeMission = 2;
		break;
		
		case (MissionManager.EnumMissionType.item) :
		
		break;
		
		case (MissionManager.EnumMissionType.attack) :
			
			mission2Text = "attack - " + mission2curValue + " / " + missionInfo2._missionValue;
			
		break;

		}


		switch (missionInfo3._missionType) {

		case (MissionManager.EnumMissionType.goal) :

			mission3Text = "goal - " + mission3curValue + " / " + 1;

		break;
		
		case (MissionManager.EnumMissionType.turn) :
			
			mission3curValue = missionInfo3._missionValue;
			mission3Text = "turn - " + mission3curValue + " / " + missionInfo3._missionValue;

		break;
		
		case (MissionManager.EnumMissionType.time) :
			curTime = missionInfo3._missionValue;
			timeMission = 3;
		break;
		
		case (MissionManager.EnumMissionType.item) :
			
		break;
		
		case (MissionManager.EnumMissionType.attack) :
			
			mission3Text = "attack - " + mission3curValue + " / " + missionInfo3._missionValue;

		break;

		}

	}


	/// <summary>
	/// Drops a turn counter from 1 to 0, inspecting only the first slot (1, then 2, then 3) whose
	/// type is turn. Other counter values and the clear flags are left untouched.
	/// </summary>
	public void GoalTurnCheck() {

		if (missionInfo1._missionType == EnumMissionType.turn) {
			if (mission1curValue == 1)
				mission1curValue = 0;
		}
		else if (missionInfo2._missionType == EnumMissionType.turn) {
			if (mission2curValue == 1)
				mission2curValue = 0;
		}
		else if (missionInfo3._missionType == EnumMissionType.turn) {
			if (mission3curValue == 1)
				mission3curValue = 0;
		}
			
	}

	/// <summary>
	/// Applies one gameplay event to the first slot, in order 1, 2, 3, whose type matches; a later
	/// slot of the same type is not reached. Only item and citizen compare value, while goal, turn
	/// and attack ignore it.
	/// </summary>
	public void UpdateMission (EnumMissionType type, string value) {

		if (missionInfo1._missionType == type) {

			switch (type) {

				// Goal clears on the first event and keeps counting past 1 on later ones.
				case EnumMissionType.goal :

					mission1curValue++;
					mission1Clear = true;

				break;

				// Counts down and stays clear while the counter is not negative. Starting from 2,
				// two events give 0 (clear) and a third gives -1 (not clear).
				case EnumMissionType.turn :

					mission1curValue--;

					if (mission1curValue >= 0)
						mission1Clear = true;
					else
						mission1Clear = false;

					if (mission1curValue < 0) {

					}

				break;

				// Counts only matching items and stops at the target. Once the target is reached,
				// every later item event, matching or not, replays the mission clip and sets the
				// flag again. Below the target, each event plays the article sound whether or not
				// it matched.
				case EnumMissionType.item :

					if (value.Equals(missionInfo1._detailArtKey) && mission1curValue < missionInfo1._missionValue) {
						mission1curValue++;
					}

					if (mission1curValue == missionInfo1._missionValue) {
						
						// The catch swallows any exception from the clip call, for example when
						// BGMManager.instance is absent, so the clear flag below is still set.
						try {
							
							BGMManager.instance.PlayUIClip (BGMManager.UIType.MISSION);
							
						} catch {
							
							Debug.Log ("BGMManager null exception");
							
						}
						
						mission1Clear = true;
					}
					else
						PlayerManager.instance.PlaySFXClips (PlayerManager.SFXType.ARTICLE);

				break;

				// Counts every event up to the target. With a target of 3, the third event sets
				// the clear flag, and later events keep replaying the clip.
				case EnumMissionType.attack :

					if (mission1curValue < missionInfo1._missionValue) {
						mission1curValue++;
					}

					if(mission1curValue == missionInfo1._missionValue) {

						try {

							BGMManager.instance.PlayUIClip (BGMManager.UIType.MISSION);

						} catch {

							Debug.Log ("BGMManager null exception");

						}

						mission1Clear = true;
					}


				break;

				// Counts like item but plays no sound while below the target.
				case EnumMissionType.citizen :

					if (value.Equals(missionInfo1._detailArtKey) && mission1curValue < missionInfo1._missionValue) {
						mission1curValue++;
					}

					if(mission1curValue == missionInfo1._missionValue) {

						try {

							BGMManager.instance.PlayUIClip (BGMManager.UIType.MISSION);

						} catch {

							Debug.Log ("BGMManager null exception");

						}

						mission1Clear = true;
					}

				break;
			}

		} else if (missionInfo2._missionType == type) {

			// Same rules as slot 1, applied to the slot 2 fields.
			switch (type) {

				case EnumMissionType.goal :

					mission2curValue++;
					mission2Clear = true;

				break;

				case EnumMissionType.turn :

					mission2curValue--;

					if (mission2curValue >= 0)
						mission2Clear = true;
					else
						mission2Clear = false;

				break;

				case EnumMissionType.item :
					
					if (value.Equals(missionInfo2._detailArtKey) && mission2curValue < missionInfo2._missionValue) {
						mission2curValue++;
					}
					
					if (mission2curValue == missionInfo2._missionValue) {
						
						try {
							
							BGMManager.instance.PlayUIClip (BGMManager.UIType.MISSION);
							
						} catch {
							
							Debug.Log ("BGMManager null exception");
							
						}
						
						mission2Clear = true;
					}
					else
						PlayerManager.instance.PlaySFXClips (PlayerManager.SFXType.ARTICLE);
					
					break;

				case EnumMissionType.attack :

					if (mission2curValue < missionInfo2._missionValue) {
						mission2curValue++;
					}

					if(mission2curValue == missionInfo2._missionValue) {

						try {

							BGMManager.instance.PlayUIClip (BGMManager.UIType.MISSION);

						} catch {

							Debug.Log ("BGMManager null exception");

						}

						mission2Clear = true;
					}

				break;

				case EnumMissionType.citizen :

					if (value.Equals(missionInfo2._detailArtKey) && mission2curValue < missionInfo2._missionValue) {
						mission2curValue++;
					}

					if(mission2curValue == missionInfo2._missionValue) {

						try {

							BGMManager.instance.PlayUIClip (BGMManager.UIType.MISSION);

						} catch {

							Debug.Log ("BGMManager null exception");

						}

						mission2Clear = true;
					}

				break;

			}

		} else if (missionInfo3._missionType == type) {

			// Same rules as slot 1, applied to the slot 3 fields.
			switch (type) {

				case EnumMissionType.goal :

					mission3curValue++;
					mission3Clear = true;

				break;

				case EnumMissionType.turn :

					mission3curValue--;

					if (mission3curValue >= 0)
						mission3Clear = true;
					else
						mission3Clear = false;

				break;

				case EnumMissionType.item :
					
					if (value.Equals(missionInfo3._detailArtKey) && mission3curValue < missionInfo3._missionValue) {
						mission3curValue++;
					}
					
					if (mission3curValue == missionInfo3._missionValue) {
						
						try {
							
							BGMManager.instance.PlayUIClip (BGMManager.UIType.MISSION);
							
						} catch {
							
							Debug.Log ("BGMManager null exception");
							
						}
						
						mission3Clear = true;
					}
					else
						PlayerManager.instance.PlaySFXClips (PlayerManager.SFXType.ARTICLE);
					
					break;

				case EnumMissionType.attack :

					if (mission3curValue < missionInfo3._missionValue) {
						mission3curValue++;
					}

					if(mission3curValue == missionInfo3._missionValue) {

						try {

							BGMManager.instance.PlayUIClip (BGMManager.UIType.MISSION);

						} catch {

							Debug.Log ("BGMManager null exception");

						}

						mission3Clear = true;
					}

				break;

				case EnumMissionType.citizen :

					if (value.Equals(missionInfo3._detailArtKey) && mission3curValue < missionInfo3._missionValue) {
						mission3curValue++;
					}

					if(mission3curValue == missionInfo3._missionValue) {

						try {

							BGMManager.instance.PlayUIClip (BGMManager.UIType.MISSION);

						} catch {

							Debug.Log ("BGMManager null exception");

						}

						mission3Clear = true;
					}

				break;

			}

		}

	}

	/// <summary>
	/// Seconds accumulated since the last one-second tick.
	/// </summary>
	float time;

	void Update () {



		// Dividing by timeScale undoes game speed so ticks follow real time; at timeScale 0.5, a
		// 0.01 smoothed delta adds 0.02. The check avoids dividing by zero while paused, so paused
		// time is not counted.
		if (Time.timeScale != 0f) {

			time += Time.smoothDeltaTime / Time.timeScale;
		
		}

		// Resetting to 0 discards the part over one second, so each tick starts counting from
		// scratch.
		if (time > 1f) {

			time = 0;

			clearTimeCheck++;

			if (timeMission != 0 && !gameEnd) {

				StartCoroutine(CoTimeLimit(timeMission));

			}

		}

	}

	/// <summary>
	/// Started once per tick. After waiting one frame, it takes one second off the shared curTime
	/// and sets the named slot's clear flag to whether time remains. A 30-second limit stays clear
	/// through 30 ticks and loses the flag on the 31st, when curTime reaches -1.
	/// </summary>
	IEnumerator CoTimeLimit (int missionNum) {

		yield return null;

		curTime--;

		if (curTime < 0 && missionNum == 1) {
		}


		switch (missionNum) {

			case 1:

				if (curTime >= 0)
					mission1Clear = true;
				else
					mission1Clear = false;

			break;

			case 2:

				if (curTime >= 0)
					mission2Clear = true;
				else
					mission2Clear = false;

			break;

			case 3:

				if (curTime >= 0)
					mission3Clear = true;
				else
					mission3Clear = false;


			break;



		}

	}


	/// <summary>
	/// After destruction, instance reads as null.
	/// </summary>
	void OnDestroy() {

		instance = null;
	}

}
