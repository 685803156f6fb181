/*
 * Shows an enter marker and pulses the bush's tint alpha while a PlayerArea collider overlaps the
 * bush. The isFlash flag keeps a single pulse coroutine running. Leaving clears the flag, and the
 * pulse then restores full opacity and stops on its next step.
 */
using UnityEngine;
using System.Collections;

public class BushCheck : MonoBehaviour
{
	public MeshRenderer bushMesh;
	public MeshRenderer enterMesh;

	private GameObject player;
	private PlayerManager playerManager;

	private bool isFlash;
	private bool upAndDown;

	private Color color;

	void Start ()
	{
		color = new Color(1, 1, 1, 1);
		player = StageManager.instance.GetPlayer();
		playerManager = player.GetComponent<PlayerManager>();
	}

	void OnTriggerStay2D(Collider2D coll)
	{
		if (coll.gameObject.CompareTag ("PlayerArea"))
		{
			enterMesh.enabled = true;
			if(!isFlash)
			{
				isFlash = true;
				StartCoroutine(FlashEffect());
			}
		}

		if(coll.gameObject.CompareTag ("Player"))
		{

		}
	}

	void OnTriggerExit2D(Collider2D coll)
	{
		if(coll.gameObject.CompareTag("PlayerArea"))
		{
			enterMesh.enabled = false;
			isFlash = false;
		}

		if(coll.gameObject.CompareTag ("Player"))
		{
		}
	}

	IEnumerator FlashEffect()
	{
		if(!isFlash)
		{
			bushMesh.transform.renderer.material.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, 1.0f));
			yield break;
		}
		// Alpha moves down from 1 in steps of 0.1 until it falls below 0.1, then back up until it
		// passes 0.9, one step every 0.05 seconds. A full cycle is about 20 steps, roughly one
		// second.
		if(!upAndDown)
		{
			color.a -= 0.1f;
			if(color.a < 0.1f)
			{
				upAndDown = true;
			}
		}
		else
		{
			color.a += 0.1f;
			if(color.a > 0.9f)
			{
				upAndDown = false;
			}
		}
		bushMesh.transform.renderer.material.SetColor("_TintColor", color);
		yield return new WaitForSeconds(0.05f);
		StartCoroutine(FlashEffect());
	}
}
