/*
 * Shows a "stuck" marker when the player tries to move into a blocked side. ShowStuckUI places the
 * marker one unit from the player on that side and plays one of two sounds through the
 * PlayerManager fetched in Start. It then hands the position to the first idle StuckCheck in the
 * pool. Each direction has its own isShow flag, so a side is shown at most once while its flag
 * stays true.
 */
using UnityEngine;

public class StuckManager : MonoBehaviour
{
	#region Variable
	public static StuckManager instance;

	public Transform playerTr;
	/// <summary>
	/// Pool of markers; an entry counts as free while its isUse is false.
	/// </summary>
	public StuckCheck[] stucks;
	public enum EnumDir
	{
		LEFT,
		RIGHT,
		UP,
		DOWN
	}
	public bool isShowLeft;
	public bool isShowRight;
	public bool isShowUp;
	public bool isShowDown;

	private Vector3 stuckPos;
	private EnumDir stuckDir;

	private PlayerManager playerManager;
	#endregion

	#region System_Method
	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		playerManager = StageManager.instance.GetPlayerManager();
	}
	#endregion

	#region Custom_Method
	public void ShowStuckUI(EnumDir dir)
	{
		switch (dir)
		{
			case EnumDir.LEFT:
				// If this side is already shown, return before any sound or marker.
				if (isShowLeft) return;
				stuckPos = playerTr.position;
				stuckPos.x -= 1.0f;
				// Depth is forced to -1 whatever the player's z is; a player at (3, 2, 0) pushing
				// left gives (2, 2, -1).
				stuckPos.z = -1.0f;
				stuckDir = EnumDir.LEFT;
				isShowLeft = true;
				break;

			case EnumDir.RIGHT:
				if (isShowRight) return;
				stuckPos = playerTr.position;
				stuckPos.x += 1.0f;
				stuckPos.z = -1.0f;
				stuckDir = EnumDir.RIGHT;
				isShowRight = true;
				break;

			case EnumDir.UP:
				if (isShowUp) return;
				stuckPos = playerTr.position;
				stuckPos.y += 1.0f;
				stuckPos.z = -1.0f;
				stuckDir = EnumDir.UP;
				isShowUp = true;
				break;

			case EnumDir.DOWN:
				if (isShowDown) return;
				stuckPos = playerTr.position;
				stuckPos.y -= 1.0f;
				stuckPos.z = -1.0f;
				stuckDir = EnumDir.DOWN;
				isShowDown = true;
				break;
		}

		// Integer Random.Range excludes its upper bound, so idx is 7 or 8.
		int idx = Random.Range(7, 9);
		playerManager.StartCoroutine(playerManager.CoPlayOneShot(playerManager.audioClips[idx], 0.0f));

		// If every marker is in use, the sound still plays but no marker is shown.
		for (int i = 0; i < stucks.Length; i++)
		{
			if (stucks[i].isUse == false)
			{
				stucks[i].ShowStuckStart(stuckPos, stuckDir);
				break;
			}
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
