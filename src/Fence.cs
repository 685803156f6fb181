/*
 * A fence map object drawn at z -2, with a type and direction. It converts its direction between
 * the enum and lowercase strings.
 */
using UnityEngine;

public class Fence : MapObject {

	public FENCE_TYPE fenceType;
	public FENCE_DIRECTION fenceDirection;

	protected override void Awake () {
		base.Awake();
		// Moves the fence to z -2 while keeping its x and y.
		transform.position = new Vector3(transform.position.x, transform.position.y, -2f);
	}

	public string GetFenceDirectionToString()
	{
		switch(fenceDirection)
		{
		case FENCE_DIRECTION.Left: return "left";
		case FENCE_DIRECTION.Right: return "right"; 
		case FENCE_DIRECTION.Up: return "up";
		case FENCE_DIRECTION.Down: return "down";
		}
		// Unmatched enum values come out as "none".
		return "none";
	}

	public void SetFenceDirection (string direction)
	{
		// Matching is exact and case-sensitive. "Left" or an empty string sets none, so a round
		// trip through GetFenceDirectionToString keeps the four directions and turns anything else
		// into none.
		switch(direction)
		{
		case "left": fenceDirection = FENCE_DIRECTION.Left;	break;
		case "right": fenceDirection = FENCE_DIRECTION.Right;	break;
		case "up": fenceDirection = FENCE_DIRECTION.Up; break;
		case "down": fenceDirection = FENCE_DIRECTION.Down; break;
		default: fenceDirection = FENCE_DIRECTION.none; break;
		}
	}
}
