/*
 * Positions the main camera over a stage and decides when it may scroll. The stage size and the
 * start and end positions are read as comma-separated strings from StageManager's current stage
 * data. Each point is then clamped into a camera centre by the same rule in StartCameraAction,
 * GetCameraStartPos and GetCameraTeleportPos. StartCameraAction frames the end position, waits two
 * seconds, fades the end marker and pans to the player's start, then sets TouchManager.isStartGame
 * so play can begin. stageInfo is filled by StartCameraAction or GetCameraStartPos and is later
 * read by GetCameraTeleportPos and CheckCameraMove, so one of the first two must run before the
 * others.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraManager : MonoBehaviour {

	public static CameraManager instance;

	/// <summary>
	/// Stage width and height as parsed from the stage data, plus the upper clamp points for the
	/// camera centre, which are width - 9 and height - 6.
	/// </summary>
	public struct StageInfo
	{
		public float x;
		public float y;
		public float limitX;
		public float limitY;
	}
	public StageInfo stageInfo;

	public Transform playerTr;

	string[] tempStrings;

	void Awake()
	{
        instance = this;
        // All fields start at zero, which the size checks treat as a stage no larger than 15 by 9.
        // Until stage data is parsed, the camera stays centred and CheckCameraMove returns false.
        stageInfo = new StageInfo();
	}

    /// <summary>
    /// Builds two camera centres, one for the end position and one for the player start. It passes
    /// them to CoCameraAction with the end view first, so the camera opens on the goal and pans
    /// back to the start.
    /// </summary>
    public void StartCameraAction()
    {
        Vector3 startPos = new Vector3(0, 0, -350);
        Vector3 endPos = new Vector3(0, 0, -350);
        Vector3 tempPos = new Vector3(0, 0, -350);
        bool needMove = false;

        // Only the first two comma-separated values are read. Fewer than two throws
        // IndexOutOfRangeException, and non-numeric text makes float.Parse throw FormatException.
        tempStrings = StageManager.instance.stageData._stageSize.Split(',');
        stageInfo.x = float.Parse(tempStrings[0]);
        stageInfo.y = float.Parse(tempStrings[1]);

        // Any size other than 15 by 9 marks a pan as possibly needed. The flag is cleared below
        // when both framed points come out equal, as on a 12 by 9 stage where every point clamps
        // to the same centre.
        if(stageInfo.x != 15 || stageInfo.y != 9)
        {
            needMove = true;
        }

        tempStrings = StageManager.instance.stageData._startPos.Split(',');
        float playerX = float.Parse(tempStrings[0]);
        float playerY = float.Parse(tempStrings[1]);

        tempStrings = StageManager.instance.stageData._endPos.Split(',');
        float endX = float.Parse(tempStrings[0]);
        float endY = float.Parse(tempStrings[1]);

        // Example: a 20 by 12 stage gives limitX 11 and limitY 6.
        stageInfo.limitX = stageInfo.x - 9;
        stageInfo.limitY = stageInfo.y - 6;

        // On a stage at most 15 wide, x stays at 7. On a wider stage, points from 0 to 7 stay at
        // 7, points up to limitX are followed exactly and points past it are held at limitX + 1.
        // With limitX 11, 3 gives 7, 10 gives 10 and 14 gives 12.
        if(stageInfo.x <= 15)
        {
            endPos.x = 7;
        }
        else
        {
            if (endX >= 0 && endX <= 7)
            {
                endPos.x = 7;
            }
            else if(endX <= stageInfo.limitX)
            {
                endPos.x = endX;
            }
            else
            {
                endPos.x = stageInfo.limitX + 1;
            }
        }
        // Same rule on y, using 9, 4 and limitY. With limitY 6, 2 gives 4, 5 gives 5 and 8 gives
        // 7.
        if(stageInfo.y <= 9)
        {
            endPos.y = 4;
        }
        else
        {
            if (endY >= 0 && endY <= 4)
            {
                endPos.y = 4;
            }
            else if(endY <= stageInfo.limitY)
            {
                endPos.y = endY;
            }
            else
            {
                endPos.y = stageInfo.limitY + 1;
            }
        }
        // Every camera centre is raised half a unit on y, so the lowest centre the clamp can give
        // is 4.5.
        endPos.y += 0.5f;

        // The player start is clamped by the same rule as the end position, so equal results mean
        // no pan is needed.
        if (stageInfo.x <= 15)
        {
            tempPos.x = 7;
        }
        else
        {
            if (playerX >= 0 && playerX <= 7)
            {
                tempPos.x = 7;
            }
            else if (playerX <= stageInfo.limitX)
            {
                tempPos.x = playerX;
            }
            else
            {
                tempPos.x = stageInfo.limitX + 1;
            }
        }
        if (stageInfo.y <= 9)
        {
            tempPos.y = 4;
        }
        else
        {
            if (playerY >= 0 && playerY <= 4)
            {
                tempPos.y = 4;
            }
            else if (playerY <= stageInfo.limitY)
            {
                tempPos.y = playerY;
            }
            else
            {
                tempPos.y = stageInfo.limitY + 1;
            }
        }
        tempPos.y += 0.5f;
        // Unity's Vector3 equality compares within a small tolerance, so nearly equal centres also
        // skip the pan.
        if (endPos == tempPos)
        {
            needMove = false;
        }
        StartCoroutine(CoCameraAction(endPos, tempPos, needMove));
    }

	/// <summary>
	/// Here startPos is the end-position view and endPos is the player-start view, as passed by
	/// StartCameraAction.
	/// </summary>
	IEnumerator CoCameraAction(Vector3 startPos, Vector3 endPos, bool needMove)
	{
        Camera.main.transform.position = startPos;

        // With no pan there is nothing to wait for, so input is enabled straight away while the
        // marker still fades.
        if (!needMove)
        {
            TouchManager.isStartGame = true;
        }

        SpriteRenderer endPositionSprite = EndPositionManager.instance.spriteRenderer;
        Color endPosColor = new Color(1, 1, 1, 1);
        // The camera holds on the first view for two seconds before the fade and pan begin.
        yield return new WaitForSeconds(2f);
        if(needMove)
        {
            // myTimer runs from 0 to 1 and is both the fade clock and the Lerp factor. rate is
            // chosen from the timer in 0.01 steps, rising from 0.1 to 1.5 per second, and each new
            // rate takes effect on the next frame. Example: the first 0.01 takes 0.1 s at rate
            // 0.1, the next takes 0.05 s at rate 0.2, and the last 0.86 runs at 1.5 per second,
            // about 0.57 s.
            float rate = 0.1f;
            float myTimer = 0f;
            while (myTimer < 1f)
            {
                myTimer += Time.deltaTime * rate;
                if(myTimer > 0.14f)
                {
                    rate = 1.5f;
                }
                else if(myTimer > 0.13f)
                {
                    rate = 1.4f;
                }
                else if(myTimer > 0.12f)
                {
                    rate = 1.3f;
                }
                else if (myTimer > 0.11f)
                {
                    rate = 1.2f;
                }
                else if (myTimer > 0.1f)
                {
                    rate = 1.1f;
                }
                else if (myTimer > 0.09f)
                {
                    rate = 1f;
                    endPosColor.a = 0.1f;
                }
                else if (myTimer > 0.08f)
                {
                    rate = 0.9f;
                    endPosColor.a = 0.2f;
                }
                else if (myTimer > 0.07f)
                {
                    rate = 0.8f;
                    endPosColor.a = 0.3f;
                }
                else if (myTimer > 0.06f)
                {
                    rate = 0.7f;
                    endPosColor.a = 0.4f;
                }
                else if (myTimer > 0.05f)
                {
                    rate = 0.6f;
                    endPosColor.a = 0.5f;
                }
                else if (myTimer > 0.04f)
                {
                    rate = 0.5f;
                    endPosColor.a = 0.6f;
                }
                else if (myTimer > 0.03f)
                {
                    rate = 0.4f;
                    endPosColor.a = 0.7f;
                }
                else if (myTimer > 0.02f)
                {
                    rate = 0.3f;
                    endPosColor.a = 0.8f;
                }
                else if (myTimer > 0.01f)
                {
                    rate = 0.2f;
                    endPosColor.a = 0.9f;
                }
                // The marker's alpha steps down by 0.1 for each 0.01 of timer, to 0.1 at 0.09.
                // Past 0.1 this branch leaves it at 0.1 until the reset after the loop.
                endPositionSprite.color = endPosColor;
                // Lerp is linear in myTimer, so the changing rate alone shapes the pan's easing. z
                // stays at -350 because both ends share it.
                Camera.main.transform.position = Vector3.Lerp(startPos, endPos, myTimer);
                yield return null;
            }
        }
        else
        {
            // Without a pan, the same timer schedule only drives the marker. Once the timer passes
            // 0.1, the marker moves to the Level1 sorting layer and is shown fully opaque for the
            // rest of the run.
            float rate = 0.1f;
            float myTimer = 0f;
            while (myTimer < 1f)
            {
                myTimer += Time.deltaTime * rate;
                if (myTimer > 0.1f)
                {
                    rate = 1.5f;
                    endPositionSprite.sortingLayerName = "Level1";
                    endPosColor.a = 1f;
                }
                else if (myTimer > 0.09f)
                {
                    rate = 1f;
                    endPosColor.a = 0.1f;
                }
                else if (myTimer > 0.08f)
                {
                    rate = 0.9f;
                    endPosColor.a = 0.2f;
                }
                else if (myTimer > 0.07f)
                {
                    rate = 0.8f;
                    endPosColor.a = 0.3f;
                }
                else if (myTimer > 0.06f)
                {
                    rate = 0.7f;
                    endPosColor.a = 0.4f;
                }
                else if (myTimer > 0.05f)
                {
                    rate = 0.6f;
                    endPosColor.a = 0.5f;
                }
                else if (myTimer > 0.04f)
                {
                    rate = 0.5f;
                    endPosColor.a = 0.6f;
                }
                else if (myTimer > 0.03f)
                {
                    rate = 0.4f;
                    endPosColor.a = 0.7f;
                }
                else if (myTimer > 0.02f)
                {
                    rate = 0.3f;
                    endPosColor.a = 0.8f;
                }
                else if (myTimer > 0.01f)
                {
                    rate = 0.2f;
                    endPosColor.a = 0.9f;
                }
                endPositionSprite.color = endPosColor;
                yield return null;
            }
        }
        // Final state on both paths: the marker is on Level1 and opaque white, and the game is
        // marked as started, again if this was already set before the wait.
        endPositionSprite.sortingLayerName = "Level1";
        endPositionSprite.color = new Color(1, 1, 1, 1);
		TouchManager.isStartGame = true;
		yield return null;
	}

    /// <summary>
    /// Replays the end-marker fade on its own, without moving the camera or changing TouchManager.
    /// </summary>
    public void CheckPointEndPosEffect()
    {
        StartCoroutine(CoEndPosEffect());
    }

    /// <summary>
    /// Uses the same two-second hold and fade schedule as the no-pan branch of CoCameraAction.
    /// </summary>
    IEnumerator CoEndPosEffect()
    {
        SpriteRenderer endPositionSprite = EndPositionManager.instance.spriteRenderer;
        Color endPosColor = new Color(1, 1, 1, 1);

        yield return new WaitForSeconds(2f);
        float rate = 0.1f;
        float myTimer = 0f;
        while (myTimer < 1f)
        {
            myTimer += Time.deltaTime * rate;
            if (myTimer > 0.1f)
            {
                rate = 1.5f;
                endPositionSprite.sortingLayerName = "Level1";
                endPosColor.a = 1f;
            }
            else if (myTimer > 0.09f)
            {
                rate = 1f;
                endPosColor.a = 0.1f;
            }
            else if (myTimer > 0.08f)
            {
                rate = 0.9f;
                endPosColor.a = 0.2f;
            }
            else if (myTimer > 0.07f)
            {
                rate = 0.8f;
                endPosColor.a = 0.3f;
            }
            else if (myTimer > 0.06f)
            {
                rate = 0.7f;
                endPosColor.a = 0.4f;
            }
            else if (myTimer > 0.05f)
            {
                rate = 0.6f;
                endPosColor.a = 0.5f;
            }
            else if (myTimer > 0.04f)
            {
                rate = 0.5f;
                endPosColor.a = 0.6f;
            }
            else if (myTimer > 0.03f)
            {
                rate = 0.4f;
                endPosColor.a = 0.7f;
            }
            else if (myTimer > 0.02f)
            {
                rate = 0.3f;
                endPosColor.a = 0.8f;
            }
            else if (myTimer > 0.01f)
            {
                rate = 0.2f;
                endPosColor.a = 0.9f;
            }
            endPositionSprite.color = endPosColor;
            yield return null;
        }
        endPositionSprite.sortingLayerName = "Level1";
        endPositionSprite.color = new Color(1, 1, 1, 1);
        yield return null;
    }

    /// <summary>
    /// Returns the player-start camera centre without animating. It also refreshes stageInfo,
    /// including both limits, from the current stage data, so this call alone prepares
    /// GetCameraTeleportPos and CheckCameraMove.
    /// </summary>
    public Vector3 GetCameraStartPos()
    {
        Vector3 startPos = new Vector3(0, 0, -350);
        tempStrings = StageManager.instance.stageData._stageSize.Split(',');
        stageInfo.x = float.Parse(tempStrings[0]);
        stageInfo.y = float.Parse(tempStrings[1]);

        tempStrings = StageManager.instance.stageData._startPos.Split(',');
        float playerX = float.Parse(tempStrings[0]);
        float playerY = float.Parse(tempStrings[1]);

        stageInfo.limitX = stageInfo.x - 9;
        stageInfo.limitY = stageInfo.y - 6;

        if (stageInfo.x <= 15)
        {
            startPos.x = 7;
        }
        else
        {
            if (playerX >= 0 && playerX <= 7)
            {
                startPos.x = 7;
            }
            else if (playerX <= stageInfo.limitX)
            {
                startPos.x = playerX;
            }
            else
            {
                startPos.x = stageInfo.limitX + 1;
            }
        }
        if (stageInfo.y <= 9)
        {
            startPos.y = 4;
        }
        else
        {
            if (playerY >= 0 && playerY <= 4)
            {
                startPos.y = 4;
            }
            else if (playerY <= stageInfo.limitY)
            {
                startPos.y = playerY;
            }
            else
            {
                startPos.y = stageInfo.limitY + 1;
            }
        }
        startPos.y += 0.5f;
        return startPos;
    }

    /// <summary>
    /// Clamps any player position using the stored stageInfo instead of reparsing stage data. While
    /// stageInfo is still zero, it returns (7, 4.5, -350).
    /// </summary>
    public Vector3 GetCameraTeleportPos(Vector3 playerPos)
    {
        Vector3 teleportPos = new Vector3(0, 0, -350);
        float playerX = playerPos.x;
        float playerY = playerPos.y;
        if (stageInfo.x <= 15)
        {
            teleportPos.x = 7;
        }
        else
        {
            if (playerX >= 0 && playerX <= 7)
            {
                teleportPos.x = 7;
            }
            else if (playerX <= stageInfo.limitX)
            {
                teleportPos.x = playerX;
            }
            else
            {
                teleportPos.x = stageInfo.limitX + 1;
            }
        }
        if (stageInfo.y <= 9)
        {
            teleportPos.y = 4;
        }
        else
        {
            if (playerY >= 0 && playerY <= 4)
            {
                teleportPos.y = 4;
            }
            else if (playerY <= stageInfo.limitY)
            {
                teleportPos.y = playerY;
            }
            else
            {
                teleportPos.y = stageInfo.limitY + 1;
            }
        }
        teleportPos.y += 0.5f;
        return teleportPos;
    }

    /// <summary>
    /// Reports whether the camera may scroll as the player moves in dir. LEFT and DOWN use bounds
    /// one tile above RIGHT and UP, so one pair of directions allows a scroll one tile further
    /// along its axis than the other. Any other dir returns false.
    /// </summary>
    public bool CheckCameraMove(int dir)
    {
        // Reads the player's current Transform position, not a target tile. Example: on a 20-wide
        // stage (limitX 11), RIGHT is allowed for 6 < x <= 11 and LEFT for 7 < x <= 12. On a
        // 12-tall stage (limitY 6), UP is allowed for 3 < y <= 6 and DOWN for 4 < y <= 7.
        switch(dir)
        {
            case (int)PlayerManager.EnumMove.LEFT:
            if(stageInfo.x <= 15)
            {
                return false;
            }
            if(playerTr.position.x <= 7)
            {
                return false;
            }
            if(playerTr.position.x <= stageInfo.limitX + 1)
            {
                return true;
            }
            return false;

            case (int)PlayerManager.EnumMove.RIGHT:
            if(stageInfo.x <= 15)
            {
                return false;
            }
            if(playerTr.position.x <= 6)
            {
                return false;
            }
            if(playerTr.position.x <= stageInfo.limitX)
            {
                return true;
            }
            return false;

            case (int)PlayerManager.EnumMove.UP:
            if(stageInfo.y <= 9)
            {
                return false;
            }
            if(playerTr.position.y <= 3)
            {
                return false;
            }
            if(playerTr.position.y <= stageInfo.limitY)
            {
                return true;
            }
            return false;

            case (int)PlayerManager.EnumMove.DOWN:
            if(stageInfo.y <= 9)
            {
                return false;
            }
            if(playerTr.position.y <= 4)
            {
                return false;
            }
            if(playerTr.position.y <= stageInfo.limitY + 1)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Clears the static handle when this object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
    }
}
