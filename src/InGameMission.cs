/*
 * Shows live progress for the three missions of the current stage during play and switches their
 * star icons on as goals are met. Init copies the three MissionInfo entries from
 * MissionManager.instance, sets each slot's icon and text, and then draws the first state. After
 * that, Update redraws every frame from MissionManager's counters until bClear is set.
 * UpdateStarInfo also starts a fade-out/fade-in blink on an item, citizen or attack mission's icon
 * the first time its count reaches the target. The blink state is shared between UpdateStarInfo,
 * which starts it, and Update, which plays it.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameMission : MonoBehaviour {

	/// <summary>
	/// Indexed by the integer value of EnumMissionType, so its order must follow that enum.
	/// </summary>
	public Sprite[] missionImageList;
	public Image[] missionStar;
	public Image[] missionImage;
	public Text[] missionValue;
	public Text[] missionText;

	MissionManager.MissionInfo[] missionInfo;

	//color setting 민트 4affa6, 주황 ff9c4d, 흰색 ffffff
	public string stringColor = "FFFFFF";
	/// <summary>
	/// Used for all three RGB channels of an icon's tint when a time or turn counter is negative; 1
	/// gives white.
	/// </summary>
	public float fColor = 1f;

	//미션 성공 시 애니메이션 관련 설정
	public bool bClear = false; // Use End Game 
	/// <summary>
	/// Turns on the success blink in UpdateStarInfo.
	/// </summary>
	public bool bMissionEffect = false; // Be Used lnMission
	private bool bPlayAni = false;
	/// <summary>
	/// Slot whose icon is blinking; only one slot blinks at a time.
	/// </summary>
	private int nIndex = 0;
	/// <summary>
	/// Completed fade cycles of the current blink; the blink stops after two.
	/// </summary>
	private int nCount = 0;
	/// <summary>
	/// Marks a slot whose blink has already started, so each slot blinks at most once per Init.
	/// </summary>
	private bool[] bSuccessAni = new bool[3] { false, false, false };
	/// <summary>
	/// Alpha change per frame. Its sign flips at each end of the fade, so the same field drives
	/// both fading out and fading in.
	/// </summary>
	private float fSpeed = 0.02f;
	private float fAlpha = 1f;

	/// <summary>
	/// MissionManager.instance must already hold the three missions. Update does nothing until this
	/// has run, because it returns while missionInfo is null.
	/// </summary>
	public void Init() {

		missionInfo = new MissionManager.MissionInfo[3];

		missionInfo[0] = MissionManager.instance.missionInfo1;
		missionInfo[1] = MissionManager.instance.missionInfo2;
		missionInfo[2] = MissionManager.instance.missionInfo3;
		
		// The description labels are optional; a layout with fewer than three skips them. The icon
		// and value arrays below must still have three entries.
		if(missionText.Length >= 3) {
			missionText[0].text = GetMissionText(0);
			missionText[1].text = GetMissionText(1);
			missionText[2].text = GetMissionText(2);
		}

		for (int i = 0; i < 3; ++i) {
			missionImage[i].sprite = missionImageList[(int)missionInfo[i]._missionType];

			// Clears the blink flags so a new Init can blink each slot again.
			bSuccessAni[i] = false;
		}

		UpdateMissionInfo();
		UpdateStarInfo();
	}

	/// <summary>
	/// Takes the description row's text and replaces {0} with the target value and {1} with the
	/// detail row's text. For example, a target of 5 turns "{0}" into "5".
	/// </summary>
	public string GetMissionText(int missionID) {
		string detailName = string.Empty;
		
		// A negative _detailName means no detail row is used, so {1} becomes an empty string.
		if(missionInfo[missionID]._detailName >= 0) {
			detailName = (string)DataContainer.localTextDataInfoTableList[missionInfo[missionID]._detailName]["missionDetailName"];
		}
		
		string description = (string)DataContainer.localTextDataInfoTableList[missionInfo[missionID]._description]["missionDescription"];
		description = description.Replace("{0}", missionInfo[missionID]._missionValue.ToString());
		description = description.Replace("{1}", detailName);
		return description;
	}

	void Start () {
	}

	/// <summary>
	/// Time and turn slots show the remaining counter, while other slots show "current / target".
	/// Negative counters are drawn in stringColor and the icon is tinted; anything at or below -99
	/// is shown as -99. For example, a turn counter of -150 displays "-99".
	/// </summary>
	void UpdateMissionInfo() {
		
		// Every time mission reads the single shared curTime, whichever slot it sits in.
		if(missionInfo[0]._missionType == MissionManager.EnumMissionType.time) {//time
			if(-99 < MissionManager.instance.curTime && MissionManager.instance.curTime < 0) {
				missionValue[0].text = "<color=#" + stringColor + ">" + MissionManager.instance.curTime.ToString() + "</color>";
				missionImage[0].color = new Vector4(fColor, fColor, fColor, 1f); //white color
			}
			else if(MissionManager.instance.curTime <= -99) {
				missionValue[0].text = "<color=#" + stringColor + ">-99</color>";
				missionImage[0].color = new Vector4(fColor, fColor, fColor, 1f); //white color
			}
			else {
				missionValue[0].text = MissionManager.instance.curTime.ToString();
			}
		}
		else if(missionInfo[0]._missionType == MissionManager.EnumMissionType.turn) { //turn
			if(-99 < MissionManager.instance.mission1curValue && MissionManager.instance.mission1curValue < 0) {
				missionValue[0].text = "<color=#" + stringColor + ">" + MissionManager.instance.mission1curValue.ToString() + "</color>";
				missionImage[0].color = new Vector4(fColor, fColor, fColor, 1f); //white color
			}
			else if(MissionManager.instance.mission1curValue <= -99) {
				missionValue[0].text = "<color=#" + stringColor + ">-99</color>";
				missionImage[0].color = new Vector4(fColor, fColor, fColor, 1f); //white color
			}
			else {
				missionValue[0].text = MissionManager.instance.mission1curValue.ToString();
			}
		}
		else { //others
			// Once the target is reached, the whole "current / target" text is drawn plainly.
			// Below the target, only the current part takes stringColor and the target stays
			// white.
			if(MissionManager.instance.mission1curValue >= missionInfo[0]._missionValue) {
				missionValue[0].text = MissionManager.instance.mission1curValue.ToString() + " / " + missionInfo[0]._missionValue.ToString();
			}
			else {
				missionValue[0].text = "<color=#" + stringColor + ">" + MissionManager.instance.mission1curValue.ToString() + " / </color>" + "<color=#ffffff>" + missionInfo[0]._missionValue.ToString() + "</color>";
			}
		}
		
		if(missionInfo[1]._missionType == MissionManager.EnumMissionType.time) {//time
			if(-99 < MissionManager.instance.curTime && MissionManager.instance.curTime < 0) {
				missionValue[1].text = "<color=#" + stringColor + ">" + MissionManager.instance.curTime.ToString() + "</color>";
				missionImage[1].color = new Vector4(fColor, fColor, fColor, 1f); //white color
			}
			else if(MissionManager.instance.curTime <= -99) {
				missionValue[1].text = "<color=#" + stringColor + ">-99</color>";
				missionImage[1].color = new Vector4(fColor, fColor, fColor, 1f); //white color
			}
			else {
				missionValue[1].text = MissionManager.instance.curTime.ToString();
			}
		}
		else if(missionInfo[1]._missionType == MissionManager.EnumMissionType.turn) { //turn
			if(-99 < MissionManager.instance.mission2curValue && MissionManager.instance.mission2curValue < 0) {
				missionValue[1].text = "<color=#" + stringColor + ">" + MissionManager.instance.mission2curValue.ToString() + "</color>";
				missionImage[1].color = new Vector4(fColor, fColor, fColor, 1f); //white color
			}
			else if(MissionManager.instance.mission2curValue <= -99) {
				missionValue[1].text = "<color=#" + stringColor + ">-99</color>";
				missionImage[1].color = new Vector4(fColor, fColor, fColor, 1f); //white color
			}
			else {
				missionValue[1].text = MissionManager.instance.mission2curValue.ToString();
			}
		}
		else { //others
			if(MissionManager.instance.mission2curValue >= missionInfo[1]._missionValue) {
				missionValue[1].text = MissionManager.instance.mission2curValue.ToString() + " / " + missionInfo[1]._missionValue.ToString();
			}
			else {
				missionValue[1].text = "<color=#" + stringColor + ">" + MissionManager.instance.mission2curValue.ToString() + " / </color>" + "<color=#ffffff>" + missionInfo[1]._missionValue.ToString() + "</color>";
			}
		}
		
		if(missionInfo[2]._missionType == MissionManager.EnumMissionType.time) {//time
			if(-99 < MissionManager.instance.curTime && MissionManager.instance.curTime < 0) {
				missionValue[2].text = "<color=#" + stringColor + ">" + MissionManager.instance.curTime.ToString() + "</color>";
				missionImage[2].color = new Vector4(fColor, fColor, fColor, 1f); //white color
			}
			else if(MissionManager.instance.curTime <= -99) {
				missionValue[2].text = "<color=#" + stringColor + ">-99</color>";
				missionImage[2].color = new Vector4(fColor, fColor, fColor, 1f); //white color
			}
			else {
				missionValue[2].text = MissionManager.instance.curTime.ToString();
			}
		}
		else if(missionInfo[2]._missionType == MissionManager.EnumMissionType.turn) { //turn
			if(-99 < MissionManager.instance.mission3curValue && MissionManager.instance.mission3curValue < 0) {
				missionValue[2].text = "<color=#" + stringColor + ">" + MissionManager.instance.mission3curValue.ToString() + "</color>";
				missionImage[2].color = new Vector4(fColor, fColor, fColor, 1f); //white color
			}
			else if(MissionManager.instance.mission3curValue <= -99) {
				missionValue[2].text = "<color=#" + stringColor + ">-99</color>";
				missionImage[2].color = new Vector4(fColor, fColor, fColor, 1f); //white color
			}
			else {
				missionValue[2].text = MissionManager.instance.mission3curValue.ToString();
			}
		}
		else { //others
			if(MissionManager.instance.mission3curValue >= missionInfo[2]._missionValue) {
				missionValue[2].text = MissionManager.instance.mission3curValue.ToString() + " / " + missionInfo[2]._missionValue.ToString();
			}
			else {
				missionValue[2].text = "<color=#" + stringColor + ">" + MissionManager.instance.mission3curValue.ToString() + " / </color>" + "<color=#ffffff>" + missionInfo[2]._missionValue.ToString() + "</color>";
			}
		}
	}

	/// <summary>
	/// Chooses each slot's current value (curTime for time missions, otherwise that slot's own
	/// counter). It then checks for new successes to blink and finally sets the three stars through
	/// CheckMissionStar.
	/// </summary>
	void UpdateStarInfo() {
		int curValue0;
		int curValue1;
		int curValue2;
		
		if(missionInfo[0]._missionType == MissionManager.EnumMissionType.time) {
			curValue0 = MissionManager.instance.curTime;
		}
		else {
			curValue0 = MissionManager.instance.mission1curValue;
		}
		
		if(missionInfo[1]._missionType == MissionManager.EnumMissionType.time) {
			curValue1 = MissionManager.instance.curTime;
		}
		else {
			curValue1 = MissionManager.instance.mission2curValue;
		}
		
		if(missionInfo[2]._missionType == MissionManager.EnumMissionType.time) {
			curValue2 = MissionManager.instance.curTime;
		}
		else {
			curValue2 = MissionManager.instance.mission3curValue;
		}
		
		//미션 성공시 미션 이펙트 해당 여부
		if(bMissionEffect == true) {
			//미션1
			int nID = 0;
			// Only item, citizen and attack missions blink on success; goal, turn and time
			// missions never start the animation.
			if(missionInfo[nID]._missionType == MissionManager.EnumMissionType.item ||
			   missionInfo[nID]._missionType == MissionManager.EnumMissionType.citizen ||
			   missionInfo[nID]._missionType == MissionManager.EnumMissionType.attack) {
				// If several slots reach their targets in the same call, nIndex ends on the
				// highest of them.
				if(curValue0 >= missionInfo[nID]._missionValue && bSuccessAni[nID] == false) {
					bSuccessAni[nID] = true;
					bPlayAni = true;
					nIndex = nID;
				}
			}

			///////////////////////////////////////////////////////////////////
			//미션 2
			nID = 1;
			if(missionInfo[nID]._missionType == MissionManager.EnumMissionType.item ||
			   missionInfo[nID]._missionType == MissionManager.EnumMissionType.citizen ||
			   missionInfo[nID]._missionType == MissionManager.EnumMissionType.attack) {
				if(curValue1 >= missionInfo[nID]._missionValue && bSuccessAni[nID] == false) {
					bSuccessAni[nID] = true;
					bPlayAni = true;
					nIndex = nID;
				}
			}

			///////////////////////////////////////////////////////////////////
			//미션 3
			nID = 2;
			if(missionInfo[nID]._missionType == MissionManager.EnumMissionType.item ||
			   missionInfo[nID]._missionType == MissionManager.EnumMissionType.citizen ||
			   missionInfo[nID]._missionType == MissionManager.EnumMissionType.attack) {
				if(curValue2 >= missionInfo[nID]._missionValue && bSuccessAni[nID] == false) {
					bSuccessAni[nID] = true;
					bPlayAni = true; 
					nIndex = nID;
				}
			}
		}

		// Layouts with fewer than three star images stop here, after the blink check has already
		// run.
		if(missionStar.Length < 3 ) {
			return; // Tutorial
		}
		
		//미션1
		if(CheckMissionStar(missionInfo[0]._missionType, curValue0, missionInfo[0]._missionValue)) {
			missionStar[0].gameObject.SetActive(true);
		}
		else {
			missionStar[0].gameObject.SetActive(false);
		}
		
		///////////////////////////////////////////////////////////////////
		//미션 2
		if(CheckMissionStar(missionInfo[1]._missionType, curValue1, missionInfo[1]._missionValue)) {
			missionStar[1].gameObject.SetActive(true);
		}
		else {
			missionStar[1].gameObject.SetActive(false);
		}
		
		///////////////////////////////////////////////////////////////////
		//미션 3
		if(CheckMissionStar(missionInfo[2]._missionType, curValue2, missionInfo[2]._missionValue)) {
			missionStar[2].gameObject.SetActive(true);
		}
		else {
			missionStar[2].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Called each frame by Unity. It plays any active blink and then redraws the values and stars.
	/// </summary>
	void Update () {
		if(missionInfo == null) {
			return;
		}
		
		if(bClear == true) {
			return;
		}
		
		//Play Animation;
		if(bPlayAni == true) {
			missionImage[nIndex].color = new Vector4(1f, 1f, 1f, fAlpha);
			fAlpha -= fSpeed;
			if(fAlpha <= 0f) {
				missionImage[nIndex].color = new Vector4(1f, 1f, 1f, 0f);
				fAlpha = 0f;
				fSpeed = -fSpeed;
			}
			else if(fAlpha >= 1f) {
				missionImage[nIndex].color = new Vector4(1f, 1f, 1f, 1f);
				fAlpha = 1f;
				fSpeed = -fSpeed;
				nCount += 1;
				// After two full cycles the blink ends with alpha at 1 and fSpeed positive again,
				// ready for the next slot.
				if(nCount >= 2) {
					bPlayAni = false;
					nCount = 0;
				}
			}
		}

		UpdateMissionInfo();
		UpdateStarInfo();
	}
	
	/// <summary>
	/// Goal, item, citizen and attack missions earn a star as soon as the current value reaches
	/// maxValue. Turn and time missions earn one only after bClear is set and only if their counter
	/// is still 0 or more. Any other type returns false.
	/// </summary>
	bool CheckMissionStar(MissionManager.EnumMissionType missionType, int curValue, int maxValue) {
		if(missionType == MissionManager.EnumMissionType.goal	||
		   missionType == MissionManager.EnumMissionType.item	||
		   missionType == MissionManager.EnumMissionType.citizen ||
		   missionType == MissionManager.EnumMissionType.attack) {
			if(curValue >= maxValue) {
				return true;
			}
		}
		else if(missionType == MissionManager.EnumMissionType.turn ||
		        missionType == MissionManager.EnumMissionType.time) {//turn
			if(bClear == true) {
				if(curValue >= 0) {
					return true;
				}
			}
		}

		return false;
	}
}
