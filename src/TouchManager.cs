/*
 * Turns touch input into player moves and camera control. A quick single swipe becomes one of four
 * moves through PlayerManager, or a StuckManager marker when that side is blocked. Two moving
 * fingers pan or pinch-zoom Camera.main within the CameraMoveLimitManager flags, and the next move
 * or a double tap eases the camera back. Update also reads keyboard axes and keys for the same
 * moves, plus camera panning, zoom and a win shortcut; coroutines animate camera position and
 * size.
 */
using UnityEngine;
using System.Collections;

public class TouchManager : MonoBehaviour
{
	#region Variable
	public static TouchManager instance;

	/// <summary>
	/// True from the start of a single touch until DelayCheck ends or a two-finger gesture begins;
	/// a release counts as a swipe only while this is true.
	/// </summary>
	private bool canSwipe;
	private float startX;
	private float startY;
	private PlayerManager playerManager;
	private bool isPlayerTurn;
	/// <summary>
	/// Width of each direction's sector: every direction takes 45 degrees on either side of its
	/// axis.
	/// </summary>
	private float standardDegree = 90.0f;
	private bool isDelayCheck;
	public Transform playerTr;
	public CameraMoveLimitManager limitManager;
	private Vector3 midPos;
	private Vector3 deltaPos;
	private Vector3 curPos;
	private bool isMultiTouch;
	private bool isNeedCameraReturn;
	private Vector3 tempPos;
	private float distance;
	private float curDistance;
	public float orthoZoomSpeed = 0.1f;
	private GestureType type;

	public bool isPlaying = true;
	public int keepMove = 4;
	private Ray2D ray;
	private RaycastHit2D hit;

	private enum GestureType
	{
		Pinch,
		Pan
	}
	#endregion

	#region System_Method
	/// <summary>
	/// Static gate checked first in Update; while it is false, no input is handled.
	/// </summary>
	public static bool isStartGame = true;

	private void Start()
	{
		// Assigned in Start rather than Awake, so instance is null until this Start has run.
		instance = this;
		playerManager = StageManager.instance.GetPlayerManager();
	}

	private void Update()
	{
		if (isStartGame == false) return;
		if (StageManager.instance.isShowPopup) return;

		// A new single touch resets the gesture state and remembers where it began.
		if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			isMultiTouch = false;
			canSwipe = true;
			// DelayCheck starts only if none is running, so a touch that begins while an earlier
			// one is pending gets a window shorter than 0.5 s.
			if (isDelayCheck == false) StartCoroutine(DelayCheck());
			startX = Input.GetTouch(0).position.x;
			startY = Input.GetTouch(0).position.y;
		}
		else if (Input.touchCount == 1 && isMultiTouch == false &&
				 (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled))
		{
			// When isPlaying is false, swipe releases are dropped, but two-finger gestures and
			// keyboard input still run.
			if (!isPlaying) return;
			isPlayerTurn = playerManager.IsPlayerTurn;

			// The end point comes from Input.mousePosition, while the start came from the touch
			// position.
			float endX = Input.mousePosition.x;
			float endY = Input.mousePosition.y;
			float radian = Mathf.Atan2(endY - startY, endX - startX);
			// Dividing by 3.14 instead of pi makes angles slightly larger: a straight upward swipe
			// gives about 90.05 degrees and a leftward one about 180.05.
			float degree = radian * 180.0f / 3.14f;
			// Swipes shorter than 30 pixels are ignored; a move of (20, 20) is about 28.3 and does
			// nothing.
			float distance = Mathf.Sqrt((endX - startX) * (endX - startX) + (endY - startY) * (endY - startY));

			if (isPlayerTurn == false) return;
			if (canSwipe && distance >= 30.0f)
			{
				// Right covers -45 to 45 degrees and is tested first, so exactly 45 counts as
				// right; left is beyond ±135, up is 45 to 135 and down is -135 to -45.
				if (degree <= standardDegree / 2 && degree >= -(standardDegree / 2)) // 오른쪽
				{
					if (playerManager.IsBlockRight == false)
					{
						// The turn flag is cleared before the move, so further swipes are ignored
						// while it stays false.
						playerManager.IsPlayerTurn = false;
						playerManager.PlayerMove((int)PlayerManager.EnumMove.RIGHT);
						// After a pan or pinch, the first move also eases the camera back.
						if (isNeedCameraReturn)
						{
							isNeedCameraReturn = false;
							StartCoroutine(CoResetCamera((int)PlayerManager.EnumMove.RIGHT));
						}
					}
					else StuckManager.instance.ShowStuckUI(StuckManager.EnumDir.RIGHT);
				}
				else if (degree >= 180 - standardDegree / 2 || degree <= -180 + standardDegree / 2) // 왼쪽
				{
					if (playerManager.IsBlockLeft == false)
					{
						playerManager.IsPlayerTurn = false;
						playerManager.PlayerMove((int)PlayerManager.EnumMove.LEFT);
						if (isNeedCameraReturn)
						{
							isNeedCameraReturn = false;
							StartCoroutine(CoResetCamera((int)PlayerManager.EnumMove.LEFT));
						}
					}
					else StuckManager.instance.ShowStuckUI(StuckManager.EnumDir.LEFT);
				}
				else if (degree >= 90 - standardDegree / 2 && degree <= 90 + standardDegree / 2) // 위
				{
					if (playerManager.IsBlockUp == false)
					{
						playerManager.IsPlayerTurn = false;
						playerManager.PlayerMove((int)PlayerManager.EnumMove.UP);
						if (isNeedCameraReturn)
						{
							isNeedCameraReturn = false;
							StartCoroutine(CoResetCamera((int)PlayerManager.EnumMove.UP));
						}
					}
					else StuckManager.instance.ShowStuckUI(StuckManager.EnumDir.UP);
				}
				else if (degree <= -90 + standardDegree / 2 && degree >= -90 - standardDegree / 2) // 아래
				{
					if (playerManager.IsBlockDown == false)
					{
						playerManager.IsPlayerTurn = false;
						playerManager.PlayerMove((int)PlayerManager.EnumMove.DOWN);
						if (isNeedCameraReturn)
						{
							isNeedCameraReturn = false;
							StartCoroutine(CoResetCamera((int)PlayerManager.EnumMove.DOWN));
						}
					}
					else StuckManager.instance.ShowStuckUI(StuckManager.EnumDir.DOWN);
				}
			}
		}
		else if (Input.touchCount == 2 && Input.GetTouch(0).phase == TouchPhase.Moved && Input.GetTouch(1).phase == TouchPhase.Moved)
		{
			// Any two-finger movement cancels the pending swipe and marks the camera as displaced.
			isNeedCameraReturn = true;
			canSwipe = false;

			// On the first frame of the gesture, record the midpoint and finger spread as
			// baselines and assume a pan.
			if (!isMultiTouch)
			{
				isMultiTouch = true;
				midPos = new Vector3((Input.GetTouch(0).position.x + Input.GetTouch(1).position.x) / 2,
									 (Input.GetTouch(0).position.y + Input.GetTouch(1).position.y) / 2, -10);
				distance = Mathf.Sqrt((Input.GetTouch(0).position.x - Input.GetTouch(1).position.x) * (Input.GetTouch(0).position.x - Input.GetTouch(1).position.x) +
									  (Input.GetTouch(0).position.y - Input.GetTouch(1).position.y) * (Input.GetTouch(0).position.y - Input.GetTouch(1).position.y));
				type = GestureType.Pan;
			}
			else
			{
				switch (type)
				{
					case GestureType.Pan:
						curDistance = Mathf.Sqrt((Input.GetTouch(0).position.x - Input.GetTouch(1).position.x) * (Input.GetTouch(0).position.x - Input.GetTouch(1).position.x) +
										         (Input.GetTouch(0).position.y - Input.GetTouch(1).position.y) * (Input.GetTouch(0).position.y - Input.GetTouch(1).position.y));
						// A change of more than 20 pixels in finger spread turns the pan into a
						// pinch; fingers that start 200 apart and are now 225 apart differ by 25.
						if (distance - curDistance > 20.0f || distance - curDistance < -20.0f)
						{
							type = GestureType.Pinch;
							midPos = new Vector3((Input.GetTouch(0).position.x + Input.GetTouch(1).position.x) / 2,
												 (Input.GetTouch(0).position.y + Input.GetTouch(1).position.y) / 2, -350);
						}
						else
						{
							curPos = new Vector3((Input.GetTouch(0).position.x + Input.GetTouch(1).position.x) / 2,
												 (Input.GetTouch(0).position.y + Input.GetTouch(1).position.y) / 2, -350);
							// The camera moves opposite to the fingers at 0.03 world units per
							// pixel; fingers moving 10 pixels right give a deltaPos.x of -0.3.
							deltaPos = (midPos - curPos) * 0.03f;
							// Below 0.1 units (about 3.3 pixels) nothing moves and midPos is kept,
							// so small drifts add up until they pass the threshold.
							if (Mathf.Abs(deltaPos.x) > 0.1f || Mathf.Abs(deltaPos.y) > 0.1f)
							{
								// Each limit flag zeroes the deltaPos component of one sign, which
								// stops movement toward that side while the other way stays free.
								if (limitManager.isLimitRight && deltaPos.x < 0.0f) deltaPos.x = 0.0f;
								if (limitManager.isLimitLeft && deltaPos.x > 0.0f) deltaPos.x = 0.0f;
								if (limitManager.isLimitDown && deltaPos.y > 0.0f) deltaPos.y = 0.0f;
								if (limitManager.isLimitUp && deltaPos.y < 0.0f) deltaPos.y = 0.0f;

								Vector3 tempPos = Camera.main.transform.position + deltaPos;
								// Camera depth is pinned at -350 on every pan step.
								tempPos.z = -350.0f;
								Camera.main.transform.position = tempPos;

								midPos = curPos;
							}
						}
						break;
					case GestureType.Pinch:
						curPos = new Vector3((Input.GetTouch(0).position.x + Input.GetTouch(1).position.x) / 2,
											 (Input.GetTouch(0).position.y + Input.GetTouch(1).position.y) / 2, -10);
						// During a pinch, a midpoint drift above 20 pixels on either axis switches
						// back to a pan with fresh baselines.
						if (Mathf.Abs(midPos.x - curPos.x) > 20.0f || Mathf.Abs(midPos.y - curPos.y) > 20.0f)
						{
							type = GestureType.Pan;
							distance = Mathf.Sqrt((Input.GetTouch(0).position.x - Input.GetTouch(1).position.x) * (Input.GetTouch(0).position.x - Input.GetTouch(1).position.x) +
												  (Input.GetTouch(0).position.y - Input.GetTouch(1).position.y) * (Input.GetTouch(0).position.y - Input.GetTouch(1).position.y));
							midPos = new Vector3((Input.GetTouch(0).position.x + Input.GetTouch(1).position.x) / 2,
												 (Input.GetTouch(0).position.y + Input.GetTouch(1).position.y) / 2, -10);
						}
						else
						{
							Touch touchZero = Input.GetTouch(0);
							Touch touchOne = Input.GetTouch(1);

							Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
							Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

							float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
							float currentMagnitude = (touchZero.position - touchOne.position).magnitude;

							// Fingers moving together give a positive difference and enlarge
							// orthographicSize; a spread that shrinks from 200 to 180 pixels adds
							// 20 × 0.1 = 2.
							float difference = prevMagnitude - currentMagnitude;
							Camera.main.orthographicSize += difference * orthoZoomSpeed;

							// Live zoom is held to 3.3–7.2; on release it is eased further into
							// 3.5–7.0.
							if (Camera.main.orthographicSize < 3.3f) Camera.main.orthographicSize = 3.3f;
							else if (Camera.main.orthographicSize > 7.2f) Camera.main.orthographicSize = 7.2f;

							Camera.main.orthographicSize = Mathf.Max(Camera.main.orthographicSize, 0.1f);
						}
						break;
				}
			}
		}
		else
		{
			if (isMultiTouch)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled ||
					Input.GetTouch(1).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Canceled)
				{
					// Lifting either finger ends the gesture; a size under 3.5 eases up to 3.5,
					// and a size over 7.0 eases down to 7.0.
					isMultiTouch = false;
					if (Camera.main.orthographicSize < 3.5f) StartCoroutine(CoCameraMaxSize());
					else if (Camera.main.orthographicSize > 7.0f) StartCoroutine(CoCameraMinSize());
				}
			}
		}

		if (Input.touchCount == 1)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				// A double tap eases the camera back and resets the zoom, but only after a pan or
				// pinch has moved it.
				if (Input.GetTouch(0).tapCount == 2 && isNeedCameraReturn)
				{
					isNeedCameraReturn = false;
					StartCoroutine(CoResetCamera((int)PlayerManager.EnumMove.RESET));
				}
			}
		}
		// If Start did not get a PlayerManager, fetch it from the player object.
		if (playerManager == null) playerManager = StageManager.instance.GetPlayer().GetComponent<PlayerManager>();

		// 키보드 코드, 테스트 전용
		isPlayerTurn = playerManager.IsPlayerTurn;

		// Keyboard moves follow the same blocked-side rules as swipes, without the camera return;
		// each axis is tested separately within one frame.
		if (isPlayerTurn)
		{
			if (Input.GetAxis("Horizontal") < 0.0f)
			{
				if (playerManager.IsBlockLeft == false)
				{
					playerManager.IsPlayerTurn = false;
					playerManager.PlayerMove((int)PlayerManager.EnumMove.LEFT);
				}
				else StuckManager.instance.ShowStuckUI(StuckManager.EnumDir.LEFT);
			}
			if (Input.GetAxis("Horizontal") > 0.0f)
			{
				if (playerManager.IsBlockRight == false)
				{
					playerManager.IsPlayerTurn = false;
					playerManager.PlayerMove((int)PlayerManager.EnumMove.RIGHT);
				}
				else StuckManager.instance.ShowStuckUI(StuckManager.EnumDir.RIGHT);
			}
			if (Input.GetAxis("Vertical") > 0.0f)
			{
				if (playerManager.IsBlockUp == false)
				{
					playerManager.IsPlayerTurn = false;
					playerManager.PlayerMove((int)PlayerManager.EnumMove.UP);
				}
				else StuckManager.instance.ShowStuckUI(StuckManager.EnumDir.UP);
			}
			if (Input.GetAxis("Vertical") < 0.0f)
			{
				if (playerManager.IsBlockDown == false)
				{
					playerManager.IsPlayerTurn = false;
					playerManager.PlayerMove((int)PlayerManager.EnumMove.DOWN);
				}
				else StuckManager.instance.ShowStuckUI(StuckManager.EnumDir.DOWN);
			}

			// U, J, K and H pan the camera 0.5 units per frame. Each refuses when its matching
			// limit flag is set by returning from Update, which also skips the Y check below.
			if (Input.GetKey(KeyCode.U))
			{
				if (limitManager.isLimitDown) return;
				tempPos = Camera.main.transform.position;
				tempPos.y += 0.5f;
				Camera.main.transform.position = tempPos;
			}
			else if (Input.GetKey(KeyCode.J))
			{
				if (limitManager.isLimitUp) return;
				tempPos = Camera.main.transform.position;
				tempPos.y -= 0.5f;
				Camera.main.transform.position = tempPos;
			}
			else if (Input.GetKey(KeyCode.K))
			{
				if (limitManager.isLimitLeft) return;
				tempPos = Camera.main.transform.position;
				tempPos.x += 0.5f;
				Camera.main.transform.position = tempPos;
			}
			else if (Input.GetKey(KeyCode.H))
			{
				if (limitManager.isLimitRight) return;
				tempPos = Camera.main.transform.position;
				tempPos.x -= 0.5f;
				Camera.main.transform.position = tempPos;
			}

			// O and P zoom by 0.5 per frame and are refused while any limit flag is set; unlike
			// pinching, they are not clamped.
			if (Input.GetKey(KeyCode.O))
			{
				if (limitManager.isLimitLeft || limitManager.isLimitRight || limitManager.isLimitUp || limitManager.isLimitDown) return;
				Camera.main.orthographicSize -= 0.5f;
			}
			else if (Input.GetKey(KeyCode.P))
			{
				if (limitManager.isLimitLeft || limitManager.isLimitRight || limitManager.isLimitUp || limitManager.isLimitDown) return;
				Camera.main.orthographicSize += 0.5f;
			}
		}

		// Holding Y calls GameWin on every frame, whether or not it is the player's turn.
		if (Input.GetKey(KeyCode.Y)) StageManager.instance.GameWin();
	}

	/// <summary>
	/// Eases the camera from its current position to playerManager.cameraReturnPos in about 1/6 s
	/// (rate 6); for RESET it also eases orthographicSize to 4.1.
	/// </summary>
	private IEnumerator CoResetCamera(int dir)
	{
		float rate = 6.0f;
		float t = 0.0f;

		Vector3 cameraStartPos = Camera.main.transform.position;
		Vector3 cameraReturnPos = playerManager.cameraReturnPos;
		float cameraStartSize = Camera.main.orthographicSize;

		bool checkCameraMove = false;
		// CameraManager.CheckCameraMove is consulted only for the four move directions, never for
		// RESET.
		if (dir != (int)PlayerManager.EnumMove.RESET)
		{
			checkCameraMove = CameraManager.instance.CheckCameraMove(dir);
		}

		if (checkCameraMove)
		{
			switch (dir)
			{
				case (int)PlayerManager.EnumMove.LEFT: cameraReturnPos.x -= 1.0f; break;
				case (int)PlayerManager.EnumMove.RIGHT: cameraReturnPos.x += 1.0f; break;
				case (int)PlayerManager.EnumMove.UP: cameraReturnPos.y += 1.0f; break;
				case (int)PlayerManager.EnumMove.DOWN: cameraReturnPos.y -= 1.0f; break;
			}
		}

		while (t < 1.0f)
		{
			t += Time.deltaTime * rate;
			Vector3 cameraPos = Camera.main.transform.position;

			// The target is read from the field every frame, so if cameraReturnPos changes during
			// the ease, the camera follows it.
			cameraPos = Vector3.Lerp(cameraStartPos, playerManager.cameraReturnPos, t);
			cameraPos.z = -350.0f;
			Camera.main.transform.position = cameraPos;

			if (dir == (int)PlayerManager.EnumMove.RESET)
			{
				Camera.main.orthographicSize = Mathf.Lerp(cameraStartSize, 4.1f, t);
			}
			yield return null;
		}
	}

	/// <summary>
	/// Closes the swipe window 0.5 s after it opened; isDelayCheck keeps a second copy from
	/// starting.
	/// </summary>
	private IEnumerator DelayCheck()
	{
		isDelayCheck = true;
		yield return new WaitForSeconds(0.5f);
		canSwipe = false;
		isDelayCheck = false;
	}

	/// <summary>
	/// Eases the camera toward the player's current position in about 1/6 s, with depth set to -10.
	/// </summary>
	private IEnumerator CoCameraMove()
	{
		float rate = 6.0f;
		float t = 0.0f;

		Vector3 cameraStartPos = Camera.main.transform.position;
		while (t < 1.0f)
		{
			t += Time.deltaTime * rate;
			Vector3 cameraPos = Camera.main.transform.position;
			cameraPos = Vector3.Lerp(cameraStartPos, playerTr.position, t);
			cameraPos.z = -10.0f;
			Camera.main.transform.position = cameraPos;
			yield return null;
		}
	}

	/// <summary>
	/// Eases orthographicSize from its current value to 3.5 over about 1/6 s.
	/// </summary>
	private IEnumerator CoCameraMaxSize()
	{
		float rate = 6.0f;
		float t = 0.0f;

		float cameraStartSize = Camera.main.orthographicSize;
		while (t < 1.0f)
		{
			t += Time.deltaTime * rate;
			Camera.main.orthographicSize = Mathf.Lerp(cameraStartSize, 3.5f, t);
			yield return null;
		}
	}

	/// <summary>
	/// Eases orthographicSize from its current value to 7.0 over about 1/6 s.
	/// </summary>
	private IEnumerator CoCameraMinSize()
	{
		float rate = 6.0f;
		float t = 0.0f;

		float cameraStartSize = Camera.main.orthographicSize;
		while (t < 1.0f)
		{
			t += Time.deltaTime * rate;
			Camera.main.orthographicSize = Mathf.Lerp(cameraStartSize, 7.0f, t);
			yield return null;
		}
	}

	#endregion

	#region Destroy_Method
	private void OnDestroy()
	{
		instance = null;
	}
	#endregion
}
