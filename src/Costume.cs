/*
 * Drives one card in the costume carousel. Its index relative to the manager's centred index
 * decides whether it is drawn fully, dimmed as a neighbour, or hidden. Init loads the card's art
 * and name and sets its static look through SetColor; after that, UpdateStatus picks a transition
 * that Update animates frame by frame. Update also moves the card toward targetPos and
 * targetScale, slides the button away, and plays the white flash and character fade started by
 * OnClickChange.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class Costume : MonoBehaviour {

	public int TYPE;
	public Image character_bg;
	public Text name;
	public Image character;
	public Image selected;
	public Button lockButton;
	public Button selectButton;
	public Animation lockButtonAni;
	public Animation selectButtonAni;

	int index;
	bool unlock;
	public CostumeUIManager manager;

	bool bInit = false;

	/// <summary>
	/// Current alpha and background gray level, which the per-frame transitions move toward their
	/// targets.
	/// </summary>
	float fFade = 1.0f;
	float fColor = 1.0f;
	float fSpeed = 0.06f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//status 0 : 똑같은 상태.
		//status 1 : 왼쪽으로 갈때
		//status 2 : 바로 오른쪽에서 중앙으로 왔을때.
		//status 3 : 그 외의 모든 경우.

		if (bSame) {
			// Brightens to full at 0.06 alpha and 0.12 gray per frame; from the neighbour level of
			// 0.2 this takes about 14 frames. A costume that is not worn shows its art at half
			// alpha.
			if (fFade < 1.0f) {
				fFade += fSpeed;
				fColor += fSpeed * 2.0f;
	
				if (UserData.costumeNum == index) {
					SetAlpha (character, fFade);
				} else {
					SetAlpha (character, fFade / 2.0f);
				}
				SetAlpha (name, fFade);
				SetColor (character_bg, fColor);
				SetAlpha (selected, fFade);
			} else if (fFade >= 1.0f) {
				fFade = 1.0f;
				fColor = 1.0f;

				if (UserData.costumeNum == index) {
					SetAlpha (character, 1.0f);
				} else {
					SetAlpha (character, 0.5f);
				}
				SetAlpha (name, 1.0f);
				SetColor (character_bg, 1.0f);
				SetAlpha (selected, 1.0f);

				bSame = false;
			}

			// The select or lock animation starts once per centring, because bPlay is cleared only
			// in UpdateStatus.
			if (UserData.costumeNum != index && !bPlay) {
				if (unlock) {
					selectButtonAni.gameObject.SetActive (true);
					selectButtonAni.Play ();
				} else {
					lockButtonAni.gameObject.SetActive (true);
					lockButtonAni.Play ();
				}
				bPlay = true;
			}
		} else if (bLeftDiffOne) {
			// Dims to the neighbour level of alpha 0.2 and gray 0.5; each value is written only
			// while it is still at or above its floor, so a step never shows an undershoot.
			if (fFade > 0.2f) {
				fFade -= fSpeed;
				fColor -= fSpeed * 2.0f;
				
				if (fFade >= 0.2f) {
					if (UserData.costumeNum == index) {
						SetAlpha (character, fFade);
					} else if (fFade / 2.0f >= 0.2f) {
						SetAlpha (character, fFade / 2.0f);
					}
				}

				if (fFade >= 0.2f) {
					SetAlpha (name, fFade);
				}

				if (fColor >= 0.5f) {
					SetColor (character_bg, fColor);
				}

				if (fFade >= 0.2f) {
					SetAlpha (selected, fFade);
				}
			}
			
			else if (fFade <= 0.2f) {
				fFade = 0.2f;
				fColor = 0.5f;
				
				SetAlpha (character, 0.2f);
				SetAlpha (name, 0.2f);
				SetColor (character_bg, 0.5f);
				SetAlpha (selected, 0.2f);
				
				bLeftDiffOne = false;
			}
			if (selectButtonAni.isPlaying) {
				selectButtonAni.Stop ();
			}
			if (lockButtonAni.isPlaying) {
				lockButtonAni.Stop ();
			}
			// A card that is not worn slides its button away when it leaves the centre.
			if (UserData.costumeNum != index) {
				hide = true;
			}
		} else if (bRightDiffOne) {
			// Fades up from hidden to the neighbour level; a fFade already at or above 0.2 snaps
			// straight to it.
			if (fFade < 0.2f) {
				fFade += fSpeed;
				fColor += fSpeed * 2.0f;
				
				if (fFade <= 0.2f) {
					if (UserData.costumeNum == index) {
						SetAlpha (character, fFade);
					} else if (fFade / 2.0f <= 0.2f) {
						SetAlpha (character, fFade / 2.0f);
					}
				}

				if (fFade <= 0.2f) {
					SetAlpha (name, fFade);
				}

				if (fColor <= 0.5f) {
					SetColor (character_bg, fColor);
				}

				if (fFade <= 0.2f) {
					SetAlpha (selected, fFade);
				}
			}
			
			else if (fFade >= 0.2f) {
				fFade = 0.2f;
				fColor = 0.5f;
				
				SetAlpha (character, 0.2f);
				SetAlpha (name, 0.2f);
				SetColor (character_bg, 0.5f);
				SetAlpha (selected, 0.2f);
				
				bRightDiffOne = false;
			}
			if (selectButtonAni.isPlaying) {
				selectButtonAni.Stop ();
			}
			if (lockButtonAni.isPlaying) {
				lockButtonAni.Stop ();
			}

			if (UserData.costumeNum != index) {
				hide = true;
			}
		} else if (bDiff) {
		}

		//hide 중일때
		if (hide) {
			// Moves the active button down 6 units per frame until it reaches -84, where it is
			// pinned.
			if (unlock) {
				selectButtonAni.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, selectButtonAni.GetComponent<RectTransform> ().anchoredPosition.y - 6.0f);
			} else {
				lockButtonAni.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, lockButtonAni.GetComponent<RectTransform> ().anchoredPosition.y - 6.0f);
			}

			float y;
			if (unlock) {
				y = selectButtonAni.GetComponent<RectTransform> ().anchoredPosition.y;
			} else {
				y = lockButtonAni.GetComponent<RectTransform> ().anchoredPosition.y;
			}
			//restore position
			if (y <= -84.0f) {
				if (unlock) {
					selectButtonAni.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, -84.0f);
				} else {
					lockButtonAni.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, -84.0f);
				}
				hide = false;
			}
		}

		//move and scale
		if (targetPos.x != this.transform.localPosition.x) {
			// Moves 16 units per frame and snaps on reaching or passing the target, so 0 to 40
			// goes 16, 32, then snaps to 40; only that snap clears the manager's moving flag, and
			// y and z are forced to 0.
			if (targetPos.x >= this.transform.localPosition.x) {
				this.transform.localPosition = new Vector3 (this.transform.localPosition.x + 16, 0, 0);
				if (targetPos.x <= this.transform.localPosition.x) {
					this.transform.localPosition = new Vector3 (targetPos.x, 0, 0);
					manager.bMoveing = false;
				}
			} else {
				this.transform.localPosition = new Vector3 (this.transform.localPosition.x - 16, 0, 0);
				if (targetPos.x >= this.transform.localPosition.x) {
					this.transform.localPosition = new Vector3(targetPos.x, 0, 0);
					manager.bMoveing = false;
				}
			}
		}

		if (targetScale.x != this.transform.localScale.x) {
			// Scale changes by 0.02 per frame on all axes and snaps to targetScale on reaching or
			// passing it.
			if (targetScale.x >= this.transform.localScale.x) {
				float scale = this.transform.localScale.x + 0.02f;
				this.transform.localScale = new Vector3 (scale, scale, scale);
				if (targetScale.x <= this.transform.localScale.x) {
					this.transform.localScale = targetScale;
				}
			} else {
				float scale = this.transform.localScale.x - 0.02f;
				this.transform.localScale = new Vector3 (scale, scale, scale);
				if (targetScale.x >= this.transform.localScale.x) {
					this.transform.localScale = targetScale;
				}
			}
		}

		//white fade in, out
		if (bWhiteFade) {
			// The flash rises at 0.2 per frame to full in about 5 frames, then falls at 0.03 per
			// frame over about 34 frames while the character fades in; the speed resets to 0.2 for
			// the next flash.
			whiteImage.color = new Vector4 (1, 1, 1, fWhiteFade);
			fWhiteFade += fWhiteSpeed;
			if (fWhiteFade >= 1.0f) {
				whiteImage.color = new Vector4(1, 1, 1, 1.0f);
				fWhiteFade = 1.0f;
				fWhiteSpeed = -0.03f;
				bFadeCharacter = true;
			} else if (fWhiteFade <= 0.0f) {
				whiteImage.color = new Vector4(1, 1, 1, 0);
				fWhiteFade = 0.0f;
				fWhiteSpeed = 0.2f;
				bWhiteFade = false;
			}
		}

		//character fade
		if (bFadeCharacter) {
			// Character alpha climbs from 0.5 by 0.02 per frame, about 25 frames, and restarts
			// from 0.5 next time.
			character.color = new Vector4 (1, 1, 1, fFadeCharacter);
			fFadeCharacter += 0.02f;
			if (fFadeCharacter >= 1.0f) {
				character.color = new Vector4 (1, 1, 1, 1);
				fFadeCharacter = 0.5f;
				bFadeCharacter = false;
			}
		}
	}

	public Vector3 targetPos;
	public Vector3 targetScale;

	/// <summary>
	/// Stays -1 until SetColor or UpdateStatus assigns a value; SetColor's neighbour branch leaves
	/// it unchanged.
	/// </summary>
	int status = -1;
	bool bPlay;
	bool bSame;
	bool bLeftDiffOne;
	bool bRightDiffOne;
	bool bDiff;

	bool hide;

	public Image whiteImage;
	bool bWhiteFade;
	float fWhiteFade;
	float fWhiteSpeed = 0.2f;

	bool bFadeCharacter;
	float fFadeCharacter = 0.5f;

	void OnEnable(){
		// Does nothing before Init, since index and unlock are not yet set.
		if (!bInit)
			return;

		// Only the centred card shows its selected mark or a button animation; every other card
		// hides both buttons.
		if (index == manager.index) {
			if (UserData.costumeNum == index) {
				selected.gameObject.SetActive (true);
			} else if (unlock) {
				selectButtonAni.Play ();
			} else {
				lockButtonAni.Play ();
			}
		} else {
			selectButton.gameObject.SetActive (false);
			lockButton.gameObject.SetActive (false);
		}
	}

	public void Init(int _index, bool _unlock)
	{
		bInit = true;

		index = _index;
		unlock = _unlock;

		if (UserData.costumeNum == index) {
			selected.gameObject.SetActive (true);
		}

		// Sprites are loaded from Resources by index, so index 2 loads UI/ui_costume_character_2.
		string imagename = "ui_costume_character_" + index.ToString ();
		character.sprite = Resources.Load<Sprite> ("UI/" + imagename);

		if (!unlock) {
			// Locked costumes are drawn as a black silhouette.
			character.color = new Vector4 (0, 0, 0, 1);
		}
		List<Hashtable> textList = DataContainer.localTextDataInfoTableList;
		// Costume names come from the localised text table, starting at row 20.
		name.text = textList[20 + index]["episodeName"].ToString();
		SetColor ();
		return;
	}

	public void SetColor()
	{
		// Static look with no animation: the centred card at full alpha, neighbours at 0.2 alpha
		// over 0.5 gray, and all others fully transparent.
		if (index == manager.index) {
			status = 0;
			//그림
			if (UserData.costumeNum == index) {
				SetAlpha (character, 1.0f);
			} else {
				SetAlpha (character, 0.5f);
			}
			//글자
			SetAlpha(name, 1.0f);
			//그림 배경 바탕
			SetColor (character_bg, 1.0f);
			//Selected
			SetAlpha (selected, 1.0f);

			if (UserData.costumeNum != index) {
				if (unlock) {
					selectButtonAni.gameObject.SetActive (true);
					selectButtonAni.Play ();
				} else {
					lockButtonAni.gameObject.SetActive (true);
					lockButtonAni.Play ();
				}
			}

		} else if (manager.CheckDiffOne (index)) {
			//그림
			SetAlpha (character, 0.2f);
			//글자
			SetAlpha (name, 0.2f);
			//그림 배경 바탕
			SetColor (character_bg, 0.5f);
			//Selected 투명도
			SetAlpha (selected, 0.2f);
		} else {
			status = 3;
			//그림
			SetAlpha (character, 0);
			//글자
			SetAlpha (name, 0);
			//그림 배경 바탕
			SetColor (character_bg, 0);
			//Selected 투명도
			SetAlpha (selected, 0);
		}
	}

	//status 0 : 똑같은 상태.
	//status 1 : 왼쪽으로 갈때
	//status 2 : 바로 오른쪽에서 중앙으로 왔을때.
	//status 3 : 그 외의 모든 경우.
	public void UpdateStatus()
	{
		// Status 1 is reached only from 0, and status 2 only from 3; a neighbour in any other
		// status becomes 3.
		if (index == manager.index) {
			status = 0;
			
		} else if (manager.CheckDiffOne (index) && status == 0) {
			status = 1;
		} else if (manager.CheckDiffOne (index) && status == 3) {
			status = 2;
		} else {
			status = 3;
		}
		
		switch (status) {
		case 0:
			bSame = true;
			bPlay = false;
			break;
		case 1:
			bLeftDiffOne = true;
			break;
		case 2:
			bRightDiffOne = true;
			break;
		case 3:
			bDiff = true;
			selectButtonAni.gameObject.SetActive (false);
			lockButtonAni.gameObject.SetActive (false);
			break;
		}
	}

	public void UpdateSelected()
	{
		// Cancels any running character fade and shows the selected mark only on the worn costume.
		bFadeCharacter = false;
		selected.gameObject.SetActive (false);
		selectButtonAni.gameObject.SetActive (false);
		lockButtonAni.gameObject.SetActive (false);
		if (UserData.costumeNum == index) {
			selected.gameObject.SetActive (true);
		}
	}

	void SetAlpha(Image image, float fAlpha)
	{
		// Changes only the alpha and keeps the colour; the SetColor overloads set a gray level and
		// keep the alpha.
		image.color = new Vector4 (image.color.r, image.color.g, image.color.b, fAlpha);
	}

	void SetColor(Image image, float fColor)
	{
		image.color = new Vector4 (fColor, fColor, fColor, image.color.a);
	}

	void SetAlpha(Text image, float fAlpha)
	{
		image.color = new Vector4 (image.color.r, image.color.g, image.color.b, fAlpha);
	}

	void SetColor(Text image, float fColor)
	{
		image.color = new Vector4 (fColor, fColor, fColor, image.color.a);
	}
		
	public void OnClickChange()
	{
		try{BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);}catch{Debug.Log("BGMManager null exception");}
		// Saves the choice at once and starts the white flash, whose peak begins the character
		// fade-in.
		UserData.costumeNum = index;
		UserData.SaveUserTable ();

		//렌더링 즉시 갱신
		bWhiteFade = true;
	}
}
