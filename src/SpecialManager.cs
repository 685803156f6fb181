/*
 * Links manhole points into teleport pairs and moves the player between them. SetSpecialState
 * fills in the type and set number from stage data. Start then finds the partner with the same
 * set: Enter leads to Exit, and RoundTrip1 and RoundTrip2 lead to each other. Teleport moves the
 * player to that partner, parks chasing bosses at the departure spot and glides the camera after
 * the player. Exit points have no target and never teleport.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Special manager.
/// </summary>
public class SpecialManager : MonoBehaviour
{
	public enum EnumType { Enter, Exit, RoundTrip1, RoundTrip2 }

	public struct SpecialState
	{
		public EnumType _type;
		public int _set;
	}

	public SpecialState specialState;

	public MeshRenderer enterMesh;
	public AudioSource SFXManhole;

	Vector3 targetPos;

	GameObject player;
	List<SpecialManager> specialManagerList;

	tk2dSpriteAnimator tkAnimator;

	Transform cameraTr;
	
	List<ZombieManager> tempZombieManagers;

	void Awake ()
	{	
		cameraTr = GameObject.Find ("Main Camera").GetComponent<Transform> ();
	}

	void Start ()
	{
		specialManagerList = new List<SpecialManager> ();
		specialManagerList = StageManager.instance.GetSpecialManagers ();

		player = StageManager.instance.GetPlayer ();

		// Start reads specialState, so SetSpecialState has to run first. If no partner is found,
		// targetPos stays at zero.
		switch (specialState._type) {
		case EnumType.Enter:
			for (int i = 0; i < specialManagerList.Count; i++) {
				if (specialManagerList [i].specialState._type == EnumType.Exit
					&& specialManagerList [i].specialState._set == specialState._set) {
					targetPos = specialManagerList [i].transform.position;
					break;
				}
			}
			break;
			
		case EnumType.RoundTrip1:
			for (int i = 0; i < specialManagerList.Count; i++) {
				if (specialManagerList [i].specialState._type == EnumType.RoundTrip2
					&& specialManagerList [i].specialState._set == specialState._set) {
					targetPos = specialManagerList [i].transform.position;
					break;
				}
			}
			break;
			
		case EnumType.RoundTrip2:
			for (int i = 0; i < specialManagerList.Count; i++) {
				if (specialManagerList [i].specialState._type == EnumType.RoundTrip1
					&& specialManagerList [i].specialState._set == specialState._set) {
					targetPos = specialManagerList [i].transform.position;
					break;
				}
			}
			break;
		}
	}

	public void Teleport ()
	{
		if (specialState._type != EnumType.Exit) {
			//보스 대기
			tempZombieManagers = StageManager.instance.GetZombieManagers ();
			
			for (int i = 0; i < tempZombieManagers.Count; i++) {
				
				//추격중인 보스한테만 대기포지션을 줌
				if (tempZombieManagers [i].zombieState.isTracking && 
				    tempZombieManagers [i].zombieState._type == ZombieManager.EnumType.Boss &&
				    !tempZombieManagers [i].zombieState.bossWait) {
					
					// The player's position before the move becomes the boss's last target, and
					// bossWait stops a second teleport from adding another one.
					ZombieManager.BossSpot bossSpot = new ZombieManager.BossSpot ();
					bossSpot.x = player.transform.position.x;
					bossSpot.y = player.transform.position.y;

					tempZombieManagers [i].zombieState.moveTargetList.Add (bossSpot);
					tempZombieManagers [i].zombieState.bossWait = true;
				}
			}
			
			// Depth follows height: a y of 3 gives a z of 35, and a y of 0 gives 5.
			targetPos.z = targetPos.y * 10 + 5;
			player.transform.position = targetPos;
			
			if (UserData.enableSFX) {
				SFXManhole.Play();
			}
			
			StartCoroutine (CoCameraMove ());
		}
	}

	IEnumerator CoCameraMove ()
	{
		float moveSpeed = 10;

		Vector3 startPos = cameraTr.position;
		Vector3 endPos = CameraManager.instance.GetCameraTeleportPos (player.transform.position);
		// Camera depth is fixed at -350, whatever z the call returns.
		endPos = new Vector3 (endPos.x, endPos.y, -350);
		// t grows by six times the frame time, so the glide lasts about a sixth of a second; Lerp
		// clamps any overshoot past 1.
		float rate = 6f;
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * rate;
			cameraTr.position = Vector3.Lerp (startPos, endPos, t);
			yield return null;
		}
	}
	
	public void SetSpecialState (StageManager.SpecialData specialData)
	{
		specialState = new SpecialState ();
		
		tkAnimator = GetComponentInChildren<tk2dSpriteAnimator> ();

		// An unknown type string keeps the default value, Enter.
		switch (specialData._type) {
		case "oneway_enter":
			specialState._type = EnumType.Enter;
			break;
		case "oneway_exit":
			specialState._type = EnumType.Exit;
			break;
		case "twoway_enter":
			specialState._type = EnumType.RoundTrip1;
			break;
		case "twoway_exit":
			specialState._type = EnumType.RoundTrip2;
			break;
		}

		StringBuilder ani = new StringBuilder ();
		// Episode 2, for example, selects the library named animation_2_object.
		ani.AppendFormat ("animation_{0}_object", specialData._ep);

		tkAnimator.Library = TkAnimationManager.instance.GetTk2dSpriteAnimation (ani.ToString ());

		tkAnimator.Play (specialData._clip);

		// Objects that are not animated have their current clip switched to the Single wrap mode.
		if (!specialData._isAnim) {
			tkAnimator.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Single;
		}

		specialState._set = specialData._set;
	}

	void OnTriggerEnter2D (Collider2D coll)
	{
		if (coll.gameObject.CompareTag ("Player")) {
			// Touching any entry point hides its enter marker, while exits keep theirs.
			if (specialState._type != EnumType.Exit) {
				enterMesh.enabled = false;
			}
		}
	}
}
