/*
 * A crow that reacts when the player's area trigger enters it: if the player's forCrowdir is RESET
 * it is removed at once, otherwise it flies up and away from the player's side while fading out,
 * then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class CrowManager : MonoBehaviour 
{
	public tk2dSpriteAnimator tkAnimator;
	public tk2dSprite tkSprite;
	public AudioSource sfxCrying;
	public AudioSource sfxWing;
	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.gameObject.CompareTag("PlayerArea"))
		{
			if(PlayerManager.instance.forCrowdir == (int)PlayerManager.EnumMove.RESET)
			{
				Destroy(gameObject);
			}
			else
			{
				gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				StartCoroutine(CoCrowFly());
				StartCoroutine(CoDestroy());
				if(UserData.enableSFX)
				{
					sfxWing.Play();
					// Random.Range with int arguments excludes the upper bound, so the roll is 1
					// to 100 and the cry plays about 33% of the time.
					if(Random.Range(1, 101) <= 33)
					{
						sfxCrying.Play();
					}
				}
			}
		}
	}

	IEnumerator CoDestroy()
	{
		yield return null;
		Color color = new Color(1f, 1f, 1f, 1f);
		yield return new WaitForSeconds(0.5f);
		// After 0.5 s, alpha drops by 0.05 every 0.05 s, about 20 steps, so the crow is gone
		// roughly 1.5 s after the trigger; destroying it also stops CoCrowFly.
		while(color.a > 0f)
		{
			color.a -= 0.05f;
			tkSprite.color = color;
			yield return new WaitForSeconds(0.05f);
		}

		Destroy(gameObject);
	}

	IEnumerator CoCrowFly()
	{
		yield return null;
		tkAnimator.Play("CrowFly");
		float t = 0f;
		float rate = 0.08f;
		float flyLeft = -3f;
		float flyRight = 3f;
		// Moving left narrows the offset to -3..-0.5, moving right to 0.5..3, otherwise -3..3.
		if(PlayerManager.instance.forCrowdir == (int)PlayerManager.EnumMove.LEFT)
		{
			flyRight = -0.5f;
		}
		else if(PlayerManager.instance.forCrowdir == (int)PlayerManager.EnumMove.RIGHT)
		{
			flyLeft = 0.5f;
		}
		float flyOffsetX = Random.Range(flyLeft, flyRight);
		Vector3 flyTarget = transform.position;
		flyTarget.y += 8f;
		flyTarget.x += flyOffsetX;
		while(t < 1f)
		{
			t += Time.deltaTime * rate;
			// Lerping from the current position with a growing t makes the flight ease out; at
			// rate 0.08, t would need about 12.5 s to reach 1.
			transform.position = Vector3.Lerp(transform.position, flyTarget, t);
			
			yield return null;
		}
	}
}
