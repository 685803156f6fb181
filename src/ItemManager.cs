/*
 * Runs one stage pickup: a weapon, key, citizen or article. While the "PlayerArea" trigger
 * overlaps it, its tint pulses. Contact with "Player" dispatches by itemType to the player, key,
 * mission, achievement and bubble managers and records the position with CheckPointManager.
 * Weapons, keys and articles then float above the player and fade through CoDestroy. Citizens are
 * not destroyed on contact; CitizenRescueEffect and CoCitizenDie remove them instead.
 */
using UnityEngine;
using System.Collections;

public class ItemManager : MonoBehaviour {
	public enum ItemType{
		Weapon=0,
		Key,
		Citizen,
		Article
	}
	
	/// <summary>
	/// Holds the KeyManager slot this key fills; only 1 to 3 have any effect there.
	/// </summary>
	public int KeyNum;
	public ItemType itemType;
	public ParticleSystem fxItemIdle;
	//Citizen
	public Animation citizenAnim;
	public SkinnedMeshRenderer[] citizenSkins;
	public ParticleSystem[] citizenBloods;
	public GameObject citizenRoot;
	public GameObject bloodRoot;
	private PlayerManager playerManager;
	private BoxCollider2D	box;
	/// <summary>
	/// FlashEffect and CoDestroy share this tint, and CoDestroy resets it before fading.
	/// </summary>
	private Color color;
	private MeshRenderer meshRenderer;
	private tk2dSprite tkSprite;
	
	private bool isFlash;
	private bool isResque;
	private bool upAndDown = false;
	private string itemArtKey;
	private string bubbleArtKey;
	
	private Shader alphaShader;
	
	void Start () {
		color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		fxItemIdle.renderer.sortingLayerName = "Level1";
		
		playerManager = StageManager.instance.GetPlayerManager();
		box = GetComponent<BoxCollider2D>();
		meshRenderer = GetComponentInChildren<MeshRenderer>();
		tkSprite = GetComponentInChildren<tk2dSprite>();
		
		// CoDestroy swaps this shader in so the fading alpha is visible.
		alphaShader	=Shader.Find("Sprites/Diffuse");
	}
	
	void OnTriggerEnter2D(Collider2D coll){
		if (coll.gameObject.CompareTag("PlayerArea"))
		{
			// The isFlash guard stops a second pulse loop from starting while one is running.
			if(!isFlash)
			{
				isFlash = true;
				StartCoroutine(FlashEffect());
			}
		}
		
		if (coll.gameObject.CompareTag ("Player"))
		{
			switch (itemType)
			{   
			case ItemType.Weapon :
				playerManager.GetWeapon();
				CheckPointManager.instance.AddDeleteItem(transform.position);
				bubbleArtKey = GetBubbleArtKey(itemArtKey);
				BubbleManager.instance.BubblePop(bubbleArtKey);
				StartCoroutine(CoDestroy());
				break;
				
			case ItemType.Key :
				
				playerManager.GetKey();
				KeyManager.instance.GetKey(KeyNum);
				CheckPointManager.instance.AddDeleteItem(transform.position);
				BubbleManager.instance.BubblePop(itemArtKey);
				StartCoroutine(CoDestroy());
				break;
			// A citizen stays in the scene here; the rescue or death coroutine removes it later.
			case ItemType.Citizen :
				MissionManager.instance.UpdateMission(MissionManager.EnumMissionType.citizen,itemArtKey);
				playerManager.PlaySFXClips(PlayerManager.SFXType.CITIZEN, itemArtKey);
				CheckPointManager.instance.AddDeleteItem(transform.position);
				ParticleManager.instance.FxItemGet(transform.position);
				break;
			case ItemType.Article :
				AchieveManager.instance.GoalAchieve(AchieveManager.AchieveType.Article);
				MissionManager.instance.UpdateMission(MissionManager.EnumMissionType.item,itemArtKey);
				bubbleArtKey = GetBubbleArtKey(itemArtKey);
				BubbleManager.instance.BubblePop(bubbleArtKey);
				CheckPointManager.instance.AddDeleteItem(transform.position);
				StartCoroutine(CoDestroy());
				break;
			}		
		}
	}
	
	#region Citizen Die
	/// <summary>
	/// scaleX is cast to int. A value of 1 shifts the citizen 0.3 left and mirrors it, -1 shifts it
	/// 0.3 right, and other values such as 0.5 (which becomes 0) do neither. After a 3 second wait,
	/// alpha drops by 0.1 every 0.1 s, about ten steps, before the object is destroyed.
	/// </summary>
	public IEnumerator CoCitizenDie(float scaleX)
	{	
		CheckPointManager.instance.AddDeleteItem(transform.position);
		Vector3 citizenPos = transform.position;
		switch((int)scaleX)
		{
		case 1:
			citizenPos.x -= 0.3f;
			transform.position = citizenPos;
			citizenRoot.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
			break;
		case -1:
			citizenPos.x += 0.3f;
			transform.position = citizenPos;
			citizenRoot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			break;
		}
		citizenAnim.Play("Die");
		for(int i=0;i<citizenBloods.Length;i++)
		{
			citizenBloods[i].Play(true);
		}
		yield return new WaitForSeconds(3.0f);
		
		Color citizenColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		while(citizenColor.a > 0.0f)
		{
			citizenColor.a -= 0.1f;
			
			for(int i=0;i<citizenSkins.Length;i++)
			{
				citizenSkins[i].renderer.material.color = citizenColor;
			}
			yield return new WaitForSeconds(0.1f);
		}
		
		Destroy(gameObject);
	}
	#endregion	
	
	/// <summary>
	/// Waits one frame, draws the item on top and parents it to the player at the local origin, so
	/// it follows the player. It rises one unit starting 1.2 above the player; the rate is 4, so
	/// this takes about 0.25 s. The drop loop stops at t 0.2, so it moves only 0.06 of the 0.3 over
	/// about 0.04 s. The item then fades out.
	/// </summary>
	IEnumerator CoDestroy()
	{
		yield return null;
		tkSprite.SortingOrder = 900;
		fxItemIdle.Stop();
		fxItemIdle.Clear();
		//이동하면서 위잉위잉 효과나오기
		ParticleManager.instance.FxItemGet(transform.position);
		meshRenderer.transform.renderer.material.shader = alphaShader; 
		transform.parent = playerManager.transform;
		transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		float startPos = transform.position.y+1.2f;
		float endPos = startPos + 1.0f;
		float rate = 1.0f/Mathf.Abs(startPos - endPos) * 4.0f;
		for(float t = 0.0f; t < 1.0f;){
			t += Time.deltaTime * rate;
			Vector3 pos = transform.position;
			pos.y = Mathf.Lerp(startPos, endPos, t);
			transform.position = pos;
			yield return null;
		}
		startPos = transform.position.y;
		endPos = startPos - 0.3f;
		rate = 1.0f/Mathf.Abs(startPos - endPos) * 1.5f;
		for(float t = 0.0f; t < 0.2f;){
			t += Time.deltaTime * rate;
			Vector3 pos = transform.position;
			pos.y = Mathf.Lerp(startPos, endPos, t);
			transform.position = pos;
			yield return null;
		}
		float tempAlpha = 1.0f;
		color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		while(tempAlpha > 0)
		{
			color.a -= 0.1f;
			tempAlpha -= 0.1f;
			meshRenderer.transform.renderer.material.SetColor ("_Color", color);
			yield return new WaitForSeconds(0.1f);
		}
		Destroy(gameObject);
	}
	
	private void OnTriggerExit2D(Collider2D coll){
		if(coll.gameObject.CompareTag("PlayerArea")){
			isFlash = false;
		}
	}
	
	/// <summary>
	/// Restarts itself every 0.05 s, moving alpha by 0.1 and reversing below 0.1 or above 0.9. Once
	/// isFlash is false it stops and restores full tint, unless the citizen has been rescued.
	/// </summary>
	IEnumerator FlashEffect()
	{
		if(!isFlash)
		{
			if(!isResque){
				meshRenderer.transform.renderer.material.SetColor ("_TintColor", new Color(1.0f,1.0f,1.0f,1.0f));
			}
			yield break;
		}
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
		
		if(!isResque){
			meshRenderer.transform.renderer.material.SetColor ("_TintColor", color);
		}
		yield return new WaitForSeconds(0.05f);;
		StartCoroutine(FlashEffect());
	}
	
	/// <summary>
	/// Stops the pulse, blocks any further tint resets, turns the citizen to face according to
	/// scaleX and fades it out after 0.5 s.
	/// </summary>
	public void CitizenRescueEffect(float scaleX)
	{
		isFlash = false;
		isResque = true;
		Vector3 pos = citizenRoot.transform.position;
		switch((int)scaleX)
		{
		case 1:
			citizenRoot.transform.position = pos;
			citizenRoot.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
			break;
		case -1:
			citizenRoot.transform.position = pos;
			citizenRoot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			break;
		}
		StartCoroutine(CoCitizenRescueEffect());
	}
	
	IEnumerator CoCitizenRescueEffect()
	{
		yield return new WaitForSeconds(0.5f);
		Color citizenColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		while(citizenColor.a > 0.0f)
		{
			citizenColor.a -= 0.1f;
			for(int n=0;n<citizenSkins.Length;n++)
			{
				citizenSkins[n].renderer.material.color = citizenColor;
			}
			yield return new WaitForSeconds(0.1f);
		}
		
		Destroy(gameObject);
	}
	
	public void SetArtKey(string artKey){
		itemArtKey = artKey;
	}
	
	public void SetCitizenDir()
	{
		// Random.Range on ints excludes the upper bound, so this returns 1 or 2 and each facing is
		// equally likely.
		int randDir = Random.Range(1, 3);
		switch(randDir)
		{
		case 1:
			citizenRoot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			break;
		case 2:
			citizenRoot.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
			break;
		}
	}
	
	public string GetArtKey(){
		return itemArtKey;
	}
	
	public string GetBubbleArtKey(){
		return GetBubbleArtKey(itemArtKey);
	}

	/// <summary>
	/// Costume 0 keeps the key as it is. Otherwise the text before the first underscore is
	/// replaced, so "ab_coin" with costume 2 becomes "ep102_coin". A key with no underscore gives
	/// IndexOf -1, so Substring(0) keeps the whole key.
	/// </summary>
	private string GetBubbleArtKey(string itemArtKey){
		if(UserData.costumeNum == 0) return itemArtKey;
		
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		int underScoreIndex = itemArtKey.IndexOf('_');
		
		string afterKey = itemArtKey.Substring(underScoreIndex+1);
		return sb.AppendFormat("ep10{0}_{1}", UserData.costumeNum, afterKey).ToString();
	}
}
