/*
 * Plays heartbeat clips that quicken as a tracking zombie nears the player, then fades them out.
 * HeartBeat only ever switches to a closer-range clip, and HeartRelieve lowers the volume stepwise
 * until it is silent or tracking resumes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Sound manager.
/// </summary>
public class SoundManager : MonoBehaviour
{
	
	public static SoundManager instance;
	
	public AudioClip[] heartBeats;
	
	GameObject player;
	AudioSource audioSource;
	
	int curIndex;

	public bool isTracked;

	void Start ()
	{
		
		instance = this;

		player = StageManager.instance.GetPlayer ();
		audioSource = GetComponent<AudioSource>();
		
		curIndex = -1;
		audioSource.clip = heartBeats [0];
	}

	public float getVolumeByDistance (GameObject obj)
	{
		float zX = obj.transform.position.x;
		float zY = obj.transform.position.y;
		
		float pX = player.transform.position.x;
		float pY = player.transform.position.y;
		
		float d = Mathf.Sqrt ((zX - pX) * (zX - pX) + 
		                      (zY - pY) * (zY - pY)); //좀비와 캐릭터사이의 거리
		
		// Volume falls by 0.2 per unit of distance: a distance of 2.5 gives 0.6, and anything
		// beyond 5 is silent.
		if (d <= 1) {
			return 1f;
		} else if (d <= 2) {
			return 0.8f;
		} else if (d <= 3) {
			return 0.6f;
		} else if (d <= 4) {
			return 0.4f;
		} else if (d <= 5) {
			return 0.2f;
		} else {
			return 0f;
		}
	}
	
	public void HeartBeat (GameObject zombie)
	{
		isTracked = true;

		float zX = zombie.transform.position.x;
		float zY = zombie.transform.position.y;
		
		float pX = player.transform.position.x;
		float pY = player.transform.position.y;
		
		float d = Mathf.Sqrt ((zX - pX) * (zX - pX) + 
		                      (zY - pY) * (zY - pY)); //좀비와 캐릭터사이의 거리
		
		int tempIndex;
		
		// A closer zombie gives a higher index, so heartBeats needs at least four clips. A
		// distance of 2.5 gives index 1.
		if (d <= 1) {
			tempIndex = 3;
		} else if (d <= 2) {
			tempIndex = 2;
		} else if (d <= 3) {
			tempIndex = 1;
		} else {
			tempIndex = 0;
		}

		//우선순위 정책에 의현 변경
		if (curIndex < tempIndex) {
			
			// A curIndex of -1 lets any index win, so the first beat after a reset always switches
			// the clip and restores volume 1.
			curIndex = tempIndex;
			
			audioSource.Stop ();
			audioSource.volume = 1;
			audioSource.clip = heartBeats [tempIndex];
			if (UserData.enableSFX) {
				audioSource.Play ();
			}
		}
	}

	public IEnumerator HeartRelieve ()
	{
		
		isTracked = false;

		// This repeats every 0.5 s and takes 0.1 off each time, so full volume fades out in about
		// ten steps.
		yield return new WaitForSeconds (0.5f);

		audioSource.volume -= 0.1f;
		
		if (audioSource.volume <= 0) {
			
			curIndex = -1;
			
			yield break;
		}
		
		if (isTracked) {
			
			curIndex = -1;
			
			yield break;
		}
		
		StartCoroutine (HeartRelieve ());
	}
	
	void OnDestroy ()
	{
		instance = null;
	}
}
