/*
 * Moves the player marker on the stage map to targetPos with an accelerating glide. DoMove
 * computes the step sizes, locks map scrolling and input through clickBlocker, and sets a wait
 * time. Update keeps the sprite matched to the costume, does nothing while a popup or cut scene is
 * open, plays the spot animation, counts the wait down, then steps the marker. It can also scroll
 * the map, and when the next step would pass the target it snaps there, re-enables the spot
 * buttons, calls spot.ClickMe and unlocks input.
 */
using UnityEngine;
using UnityEngine.UI;

public class Profile : MonoBehaviour {
	/// <summary>
	/// Starting at -1 forces the sprite to be assigned on the first Update.
	/// </summary>
	private int costumeNum = -1;
	public Vector3 targetPos;
	private Vector3 delta;
	private float distance;
	private float fDelta;
	private float fDeltaX; //이동 성분 x,y를 분해한 x
	private float fDeltaY;
	public StageSpotData spot;
	public StageSpotData hiddenSpot;
	public MapScroll mapScroll;
	public GameObject clickBlocker;
	public GameObject reviewPopup;
	public GameObject collectionPopup;
	public GameObject cutScene;
	private float waitTime;
	public bool bMove;
	private bool bSpotEffect;
	public bool bAnimation;
	private float fScale;
	private float fScaleSpeed;
	
	//다이나믹하게 하기 위해 추가한 변수
	private float fAcc;
	private bool bMapScroll;

	private bool bSpotAni;

	public Image profile;
    public Sprite[] profileImage;

	void Start() {
		bMove = false;
		delta = new Vector3(0f, 0f, 0f);
	}
	
	void Update() {
		if(costumeNum != UserData.costumeNum) {
				profile.sprite = profileImage[UserData.costumeNum];
						costumeNum = UserData.costumeNum;
				}
		if(reviewPopup.activeSelf == true)
			return;
		else if(collectionPopup.activeSelf == true)
			return;

		if(cutScene.activeSelf == true)
			return;

		// With the default 2-second wait, the spot animation plays once the countdown drops below
		// 1 second, and the countdown then continues.
		if(waitTime < 1.0f && bMove == true && bSpotAni == false) { 
			try {
				BGMManager.instance.PlayUIClip(BGMManager.UIType.UNLOCK);
			}catch {
				Debug.Log("BGMManager null exception");
			}
			
			spot.ani.Play("StageSpot");
			if(hiddenSpot != null) {
				hiddenSpot.ani.Play("StageSpot");
			}
			bSpotAni = true;
		}
		else if(waitTime > 0.0f) {
			waitTime -= Time.deltaTime;
		}
		else {
			if(bMove == true) {
				transform.localPosition = new Vector3(transform.localPosition.x + fDeltaX,
													  transform.localPosition.y + fDeltaY,
													  transform.localPosition.z);
				if(bMapScroll == true) {
					// Passes the scroll's negated y plus this frame's vertical step, so the map
					// follows the marker vertically.
					mapScroll.ForceMove(-mapScroll.transform.localPosition.y + fDeltaY);
				}
					
				// Stops when the remaining distance would drop to zero or below after this step,
				// then snaps exactly onto targetPos.
				if(distance >= 0.0f) {
					if(distance - fDelta <= 0.0f) {
						bMove = false;
						mapScroll.bMove = true;
						bAnimation = true;
						transform.localPosition = targetPos;
						spot.button.interactable = true;

						spot.ClickMe();
						if(hiddenSpot != null) {
							hiddenSpot.button.interactable = true;
						}
						
					
						clickBlocker.SetActive(false);
					}
				}
				else {
					if(distance - fDelta >= 0.0f) {
						bMove = false;
						mapScroll.bMove = true;
						bAnimation = true;
						transform.localPosition = targetPos;
						spot.button.interactable = true;
						spot.ClickMe();
						if(hiddenSpot != null) {
							hiddenSpot.button.interactable = true;
						}

						clickBlocker.SetActive(false);
					}
				}

				distance -= fDelta;
								
				// Steps grow each frame: with distance 320, the first step is 1, the next 1.05,
				// and then 1.05 × 1.053, since fAcc itself rises by 0.003.
				fDelta = fDelta * fAcc;
				fDeltaX = fDeltaX * fAcc;
				fDeltaY = fDeltaY * fAcc;
				fAcc += 0.003f;
			}
		}
	
		if(spot != null) {
			if(spot.ani.isPlaying == false) {
				bAnimation = false;
			}
		}
	}

	public void DoMove(float _waitTime = 2.0f, bool _bMapScroll = false) {
		bMapScroll = _bMapScroll;
		mapScroll.bMove = false;
		bMove = true;
		delta = targetPos - transform.localPosition;
		// The offset is split into 320 base steps, so fDelta is the length of each x/y step along
		// the line.
		fDeltaX = delta.x/320.0f;
		fDeltaY = delta.y/320.0f;
		distance = Vector3.Distance(targetPos, transform.localPosition);
		fDelta = distance / 320f;
		waitTime = _waitTime;
		fScale = 1.0f;
		fScaleSpeed = 0.1f;

		fAcc = 1.05f;
		clickBlocker.SetActive(true);
	}
}
