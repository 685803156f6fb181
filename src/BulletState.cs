/*
 * Flies a fired projectile in one of four directions and removes its parent object once it leaves
 * the stage bounds or hits the player, an Object or a Fence. FireBullet must run first, since it
 * sets the direction and the limits that the repeating bounds check reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BulletState : MonoBehaviour 
{
	private bool isButtonInZombie;
	private float[] limitPos;
	private string dir;

	public void FireBullet(string dir, bool isButtonInZombie)
	{
		this.limitPos = StageManager.instance.GetLimitPos();
		this.dir = dir;
		if(isButtonInZombie)
			this.isButtonInZombie = true;
		else
			this.isButtonInZombie = false;
		switch(dir)
		{
		case "left":
			this.rigidbody2D.AddForce(Vector3.left * 700);
			break;
		case "right":
			this.rigidbody2D.AddForce(Vector3.right * 700);
			break;
		case "up":
			this.rigidbody2D.AddForce(Vector3.up * 700);
			break;
		case "down":
			this.rigidbody2D.AddForce(Vector3.down * 700);
			break;
		}

		StartCoroutine(CoDeleteCheck());
	}

	IEnumerator CoDeleteCheck()
	{
		yield return new WaitForSeconds(0.1f);

		// Bounds run from 0 to limitPos[0] on x and from 0 to limitPos[1] on y, each widened by
		// one unit. For example, with limitPos[0] = 8, x = 9.2 counts as out.
		if(this.transform.position.x < -1.0f
		   || this.transform.position.x > limitPos[0] + 1.0f
		   || this.transform.position.y < -1.0f
		   || this.transform.position.y > limitPos[1] + 1.0f)
		{
			if(isButtonInZombie == true)
				PlayerManager.instance.DestroyArrow();
			else
				PlayerManager.instance.PlayerMoveInRangeTrapStage();

			Destroy(this.transform.parent.gameObject);
			yield break;
		}

		StartCoroutine(CoDeleteCheck());

	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.gameObject.CompareTag("Player"))
		{
			StageManager.instance.GameOver(dir);
			Destroy(this.transform.parent.gameObject);

		}
		else if(coll.gameObject.CompareTag("Object") || coll.gameObject.CompareTag("Fence"))
		{
			if(isButtonInZombie == true)
				PlayerManager.instance.DestroyArrow();
			else
				PlayerManager.instance.PlayerMoveInRangeTrapStage();
			Destroy(this.transform.parent.gameObject);
		}
		else if(coll.gameObject.CompareTag("Zombie"))
		{
			// The projectile is not destroyed here, so it keeps flying after stunning a zombie.
			coll.gameObject.GetComponent<ZombieManager>().SetSturnByArrow(dir);
		}
	}

}
