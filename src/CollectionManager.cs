/*
 * A collectible pickup. While the player's area trigger overlaps it, its tint alpha pulses. When
 * the player itself touches it, the stage is flagged as having the collection, a bubble keyed by
 * artKey pops, and a rise, dip and fade plays before the object is destroyed. FlashEffect and
 * CoDestroy share the color field; CoDestroy resets it to opaque before fading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollectionManager : MonoBehaviour 
{
	private int episodeId;
	private int stageId;
	private string artKey;
	/// <summary>
	/// True while the player's area overlaps; setting it starts the pulse, and clearing it ends the
	/// pulse at its next step.
	/// </summary>
	private bool isFlash = false;
	private bool upAndDown = false;
	private Color color;
	private MeshRenderer meshRenderer;
	private tk2dSprite tkSprite;
	private List<Hashtable> collectionHashTableList;
	private Shader alphaShader;
	
	void Start () 
	{
		color = new Color(1f, 1f, 1f, 1f);
		meshRenderer = GetComponentInChildren<MeshRenderer>();
		collectionHashTableList = DataContainer.userCollectionDataInfoTableList;
		tkSprite = GetComponentInChildren<tk2dSprite>();
		alphaShader = Shader.Find("Sprites/Diffuse");
	}

	/// <summary>
	/// The key is passed to BubblePop on pickup, so this must run before the player can touch the
	/// item.
	/// </summary>
	public void SetCollectionInfo(int episode, int stage, string key)
	{
		episodeId = episode;
		stageId = stage;
		artKey = key;
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.gameObject.CompareTag("PlayerArea"))
		{
			// Guard so repeated area enters do not start a second pulse chain.
			if(isFlash == false)
			{
				isFlash = true;
				StartCoroutine(FlashEffect());
			}
		}
		
		if(coll.gameObject.CompareTag("Player"))
		{
			StageManager.instance.isGetCollection = true;
            BubbleManager.instance.BubblePop(artKey);
			StartCoroutine(CoDestroy());
		}
	}

	IEnumerator CoDestroy()
	{
		yield return null;
		// Drawn above other sprites for the pickup animation; the shader is switched so the _Color
		// alpha fade below takes effect.
		tkSprite.SortingOrder = 900;
		ParticleManager.instance.FxItemGet(transform.position);
		meshRenderer.transform.renderer.material.shader = alphaShader;
		// The item first jumps 1.2 units up, then rises 1 more; rate is 1 / 1 * 4 = 4, so t
		// reaches 1 in about 0.25 s.
		float startPos = transform.position.y + 1.2f;
		float endPos = startPos + 1f;
		float rate = 1f / (Mathf.Abs(startPos - endPos )) * 4f;
		float t = 0f;
		while(t < 1f)
		{
			t += Time.deltaTime * rate;
			Vector3 pos = transform.position;
			pos.y = Mathf.Lerp(startPos, endPos, t);
			transform.position = pos;
			yield return null;
		}

		t = 0f;
		startPos = transform.position.y;
		endPos = startPos - 0.3f;
		// A distance of 0.3 gives rate 1 / 0.3 * 1.5 = 5; the loop stops at t 0.2, so the dip
		// lasts about 0.04 s and covers 0.06 units.
		rate = 1f / (Mathf.Abs(startPos - endPos )) * 1.5f;
		while(t < 0.2f)
		{
			t += Time.deltaTime * rate;
			Vector3 pos = transform.position;
			pos.y = Mathf.Lerp(startPos, endPos, t);
			transform.position = pos;
			yield return null;
		}

		float alpha = 1f;
		color = new Color(1f, 1f, 1f, 1f);
		// Alpha falls by 0.1 every 0.1 s, about ten steps or roughly one second, before the object
		// is destroyed.
		while(alpha > 0f)
		{
			color.a -= 0.1f;
			alpha -= 0.1f;
			meshRenderer.transform.renderer.material.SetColor("_Color", color);
			yield return new WaitForSeconds(0.1f);
		}		
		
		Destroy(gameObject);
	}

	void OnTriggerExit2D(Collider2D coll)
	{
		if(coll.gameObject.CompareTag("PlayerArea"))
		{
			isFlash = false;			
		}
	}

	/// <summary>
	/// Each call does one pulse step and then starts a new copy of itself after 0.05 s, bouncing
	/// alpha between about 0.1 and 0.9; once isFlash is false, the tint is reset to opaque white
	/// and the chain ends.
	/// </summary>
	IEnumerator FlashEffect()
	{
		if(isFlash == false)
		{
			meshRenderer.transform.renderer.material.SetColor("_TintColor", new Color(1f,1f,1f,1f));
			yield break;
		}
		if(upAndDown == false)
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
		meshRenderer.transform.renderer.material.SetColor("_TintColor", color);
		yield return new WaitForSeconds(0.05f);
		StartCoroutine(FlashEffect());
	}

}
