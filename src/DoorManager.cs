/*
 * Runs a turn-based fence door from stage data. SetDoorState fills the door's fields and fetches
 * its animator, and after that each call to Interchange moves a turn counter that switches the
 * door between closed and open. The closed phase lasts _closeTurn turns and the open phase lasts
 * _openTurn turns. One turn before each switch a transition animation plays. At the switch the
 * collider is toggled and a sound plays, and on opening the player's blocking flags next to the
 * door are cleared. LoadSaveData restores the counter and open flag from a checkpoint and shows
 * the matching pose, so it relies on SetDoorState having run first.
 */
using UnityEngine;
using System.Collections;

public class DoorManager : MonoBehaviour {
	/// <summary>
	/// Holds the state of one door. _curTurn counts turns since the last switch and is reset to 0
	/// at every switch. _set is filled only for key doors and keys.
	/// </summary>
	public struct DoorState
	{
		public EnumType _type;
		
		public int _openTurn;
		public int _closeTurn;
		
		public int _curTurn;
		public bool _isOpenDoor;
		
		public int _set;
		public string _direction;
	}
	public enum EnumType{
		DoorFence=0,
		Door,
		Key
	}
	/// <summary>
	/// DoorState is a struct, so the methods change this field in place. Copying it into a local
	/// variable and editing the copy would leave the door unchanged.
	/// </summary>
	public DoorState doorState;
	
	public Sprite[] doorSprites;
	
	public AudioClip open;
	public AudioClip close;
	
	/// <summary>
	/// This stays null until SetDoorState runs, because Awake and Start never assign it.
	/// </summary>
	private tk2dSpriteAnimator	tkAnimator;
	private BoxCollider2D	boxcollider;
	private GameObject player;
	private string[] tempStrings;
	private AudioSource audioSource;

	/// <summary>
	/// The collider is fetched in Awake so that it is already set when LoadSaveData or Interchange
	/// toggles it.
	/// </summary>
	void Awake(){
		boxcollider = GetComponentInChildren<BoxCollider2D>();
	}
	
	void Start () {
		// The player is needed only to clear its blocking flags when the door opens.
		player = StageManager.instance.GetPlayer();
		audioSource = GetComponent<AudioSource>();
	}
	
	/// <summary>
	/// Advances the door by one turn. Only DoorFence doors react here, and key doors and keys are
	/// ignored.
	/// </summary>
	public void Interchange(){		
		switch(doorState._type)
		{
		case EnumType.DoorFence:
			DoorFenceWork();		
			break;
		}		
	}
	
	private void DoorFenceWork()
	{
		// Handles the closed phase. For example, with _closeTurn 3, turn 1 stays closed, turn 2
		// plays the to-open transition because 2+1 equals 3, and turn 3 opens the door and resets
		// the counter to 0.
		if(doorState._isOpenDoor==false)
		{
			doorState._curTurn++;
			
			if(doorState._curTurn<doorState._closeTurn)
			{
				// Left and right doors share the right-facing animations, while up and down doors
				// use the up animations.
				if(doorState._curTurn+1 == doorState._closeTurn)
				{
					if(doorState._direction.Equals("left")
						||doorState._direction.Equals("right")
					   )
					{
						tkAnimator.Play("door_fence_to_open_right");
					}
					else
					{
						tkAnimator.Play("door_fence_to_open_up");
					}
				}
			}
			else{
				doorState._isOpenDoor=true;
				doorState._curTurn=0;
				
				if(doorState._direction.Equals("left")
					||doorState._direction.Equals("right")
						)
				{
					tkAnimator.Play("door_fence_open_right");
				}
				else
				{
					tkAnimator.Play("door_fence_open_up");
				}
				
				StartCoroutine(CoPlayOneShot(open, 0.0f));
				
				// Turns off the collider so the open door stops blocking movement.
				boxcollider.enabled=false;
				
				// When the player stands on the door tile, or on the next tile on the fence's
				// side, the flag facing the fence is cleared. For example, a "left" door clears
				// IsBlockLeft for a player on the same tile and IsBlockRight for a player at x-1.
				// Positions are compared with exact float equality, so only an exact grid match
				// counts.
				switch (doorState._direction)
				{
				case "left":
					if (transform.position.x == player.transform.position.x)
					{
						if (transform.position.y == player.transform.position.y)
						{
							player.GetComponent<PlayerManager>().IsBlockLeft = false;
						}
					}
					if (transform.position.y == player.transform.position.y)
					{
						if ((transform.position.x-1) == player.transform.position.x)
						{
							player.GetComponent<PlayerManager>().IsBlockRight = false;
						}
					}
					break;
					
				case "right":
					if (transform.position.x == player.transform.position.x)
					{
						if (transform.position.y == player.transform.position.y)
						{
							player.GetComponent<PlayerManager>().IsBlockRight = false;
						}
					}
					if (transform.position.y == player.transform.position.y)
					{
						if ((transform.position.x+1) == player.transform.position.x)
						{
							player.GetComponent<PlayerManager>().IsBlockLeft = false;
						}
					}
					break;
				case "up":
					if (transform.position.x == player.transform.position.x)
					{
						if (transform.position.y == player.transform.position.y)
						{
							player.GetComponent<PlayerManager>().IsBlockUp = false;
						}
					}
					if (transform.position.x == player.transform.position.x)
					{
						if ((transform.position.y+1) == player.transform.position.y)
						{
							player.GetComponent<PlayerManager>().IsBlockDown = false;
						}
					}
					break;
				case "down":
					if (transform.position.x == player.transform.position.x)
					{
						if (transform.position.y == player.transform.position.y)
						{
							player.GetComponent<PlayerManager>().IsBlockDown = false;
						}
					}
					if (transform.position.x == player.transform.position.x)
					{
						if ((transform.position.y-1) == player.transform.position.y)
						{
							player.GetComponent<PlayerManager>().IsBlockUp = false;
						}
					}
					break;
				}
				
				// The counter was just reset to 0, so this fires only when _openTurn is 1. In that
				// case the closing transition starts at once.
				if(doorState._curTurn+1 == doorState._openTurn)
				{
					if(doorState._direction.Equals("left")
						||doorState._direction.Equals("right")
					   )
					{
						tkAnimator.Play("door_fence_to_close_right");
						
					}
					else
					{
						tkAnimator.Play("door_fence_to_close_up");
					}
				}
			}
		}
		else
		{
			// The open phase mirrors the closed phase, counting up to _openTurn.
			doorState._curTurn++;
			
			if(doorState._curTurn<doorState._openTurn)
			{		
				if(doorState._curTurn+1 == doorState._openTurn)
				{
					if(doorState._direction.Equals("left")
						||doorState._direction.Equals("right")
					   )
					{
						tkAnimator.Play("door_fence_to_close_right");
						
					}
					else
					{
						tkAnimator.Play("door_fence_to_close_up");
					}
				}
			}
			else{
				doorState._isOpenDoor=false;
				doorState._curTurn=0;
				
				if(doorState._direction.Equals("left")
					||doorState._direction.Equals("right")
					   )
				{
					tkAnimator.Play("door_fence_close_right");
				}
				else
				{
					tkAnimator.Play("door_fence_close_up");
				}
				
				StartCoroutine(CoPlayOneShot(close, 0.0f));
				
				// Turns the collider back on; the player's blocking flags are not set again here.
				boxcollider.enabled=true;
				
				// This fires only when _closeTurn is 1, since the counter is 0 at this point.
				if(doorState._curTurn+1 == doorState._closeTurn)
				{
					if(doorState._direction.Equals("left")
						||doorState._direction.Equals("right")
					   )
					{
						tkAnimator.Play("door_fence_to_open_right");
						
					}
					else
					{
						tkAnimator.Play("door_fence_to_open_up");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Replaces the whole state with fresh values built from stage data. Any _type string other
	/// than the three listed leaves a zeroed state, whose _type is DoorFence because that is the
	/// enum's zero value.
	/// </summary>
	public void SetDoorState(StageManager.DoorData doorData)
	{		
		doorState = new DoorState();		
		
		tkAnimator = GetComponentInChildren<tk2dSpriteAnimator>();
		
		switch (doorData._type)
		{
		case "door_fence":
			
			doorState._type = EnumType.DoorFence;			
			
			// _turn holds "close,open". For example, "3,2" makes the door stay closed for three
			// turns and open for two.
			tempStrings = doorData._turn.Split(',');
			doorState._closeTurn = int.Parse(tempStrings[0]);
			doorState._openTurn = int.Parse(tempStrings[1]);
			
			doorState._direction = doorData._direction;
			break;
			
		case "key":
			
			doorState._type = EnumType.Door;			
			doorState._set= doorData._set;
			
			break;
			
		case "key_key":
			
			doorState._type = EnumType.Key;			
			doorState._set= doorData._set;
			
			break;
			
		}
		
	}
	
	/// <summary>
	/// Exits at once if SFX are disabled. Otherwise it waits for the delay and then sets the volume
	/// from the door's distance at the moment it plays.
	/// </summary>
	IEnumerator CoPlayOneShot(AudioClip clip, float delay) {
		if(!UserData.enableSFX)	yield break;
		yield return new WaitForSeconds(delay);

		audioSource.volume = SoundManager.instance.getVolumeByDistance(gameObject);
		audioSource.PlayOneShot(clip);
	}
	
	/// <summary>
	/// Restores a checkpoint and needs SetDoorState to have run for the turns, direction and
	/// animator. If the restored counter is one short of a switch it shows the transition
	/// animation, otherwise the resting pose. The collider follows the open flag, but no sound
	/// plays and the player's flags are not touched.
	/// </summary>
	public void LoadSaveData(CheckPointManager.FenceDoorData data)
	{
		doorState._curTurn = data.curTurn;
		doorState._isOpenDoor = data.isOpenDoor;
		
		if(doorState._isOpenDoor==false)
		{
			//애니메이션 방향2개
			if(doorState._curTurn+1 == doorState._closeTurn)
			{
				//내려오는 애니메이션
				if(doorState._direction.Equals ("left")
					||doorState._direction.Equals("right")
					   )
				{
					tkAnimator.Play("door_fence_to_open_right");
				}
				else
				{
					tkAnimator.Play("door_fence_to_open_up");
				}
			}
			else{
				//닫힘상태
				if(doorState._direction.Equals ("left")
					||doorState._direction.Equals("right")
					   )
				{
					tkAnimator.Play("door_fence_close_right");
				}
				else
				{
					tkAnimator.Play("door_fence_close_up");
				}
			}
			
			boxcollider.enabled=true;
		}
		else
		{
			//애니메이션 방향2개			
			if(doorState._curTurn+1 == doorState._openTurn)
			{
				//올라가는 애니메이션
				if(doorState._direction.Equals ("left")
					||doorState._direction.Equals("right")
					   )
				{
					tkAnimator.Play("door_fence_to_close_right");
				}
				else
				{
					tkAnimator.Play("door_fence_to_close_up");
				}
			}
			else{
				//열림상태
				if(doorState._direction.Equals ("left")
					||doorState._direction.Equals("right")
					   )
				{
					tkAnimator.Play("door_fence_open_right");
				}
				else
				{
					tkAnimator.Play("door_fence_open_up");
				}
			}
			
			boxcollider.enabled=false;
		}
	}
	
}
