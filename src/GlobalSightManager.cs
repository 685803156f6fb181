/*
 * Draws a line of sight markers from a zombie to the player the first time that zombie spots the
 * player. Each such zombie claims a new consecutive block of globalSights entries, tracked by
 * useIndex. The block's length is the whole-tile distance along the axis GetDirection picks.
 */
using UnityEngine;

public class GlobalSightManager : MonoBehaviour {
	public enum PlayerDirection{
		Left=0,
		Right,
		Up,
		Down
	}
	
	public static GlobalSightManager instance;
	
	public Transform playerTr;
	public GlobalSight[] globalSights;
	public int zombieLocateSoundCount;
	public int useIndex = -1;
	
	void Awake(){
		instance = this;
	}
	
	/// <summary>
	/// The isShowGlobalSight guard makes this run once per zombie. For example, with useIndex at -1
	/// and a distance of 3, entries 0 to 2 get numbers 1 to 3 and the next zombie starts at 3.
	/// Entries are never released here, so globalSights must hold the combined distance of every
	/// zombie.
	/// </summary>
	public void SetGlobalSight(ZombieManager zombieManager){
		if(zombieManager.isShowGlobalSight) return;
		StartCoroutine(zombieManager.CoPlayOneShot(zombieManager.locateSound, 0.0f));
		zombieLocateSoundCount++;
		zombieManager.isShowGlobalSight = true;
		
		PlayerDirection dir = GetDirection(zombieManager.transform.position);
		int distance = GetDistance(zombieManager.transform.position, dir);
		
		int startUseIndex = useIndex+1;
		useIndex += distance;
		
		int endUseIndex = useIndex;
		
		int num = 1;
		for(int i=startUseIndex;i<=endUseIndex;i++){
			globalSights[i].SetGlobalSight(dir, zombieManager.transform.position, num);
			num++;
		}
	}
	
	/// <summary>
	/// Truncates both positions to int before subtracting. For example, a zombie at x 5 and the
	/// player at x 2 in the Left case gives 3.
	/// </summary>
	private int GetDistance(Vector3 zombiePos, PlayerDirection dir){
		int result = 0;
		switch(dir){
		case PlayerDirection.Left      :
			result = (int)zombiePos.x - (int)playerTr.position.x;
			break;
		case PlayerDirection.Right     :
			result = (int)playerTr.position.x - (int)zombiePos.x;
			break;
		case PlayerDirection.Up        :
			result = (int)playerTr.position.y - (int)zombiePos.y;
			break;
		case PlayerDirection.Down      :
			result = (int)zombiePos.y - (int)playerTr.position.y;
			break;
		}
		return result;
	}
	
	/// <summary>
	/// The x difference decides first, and y is used only when x is equal. Left means the player's
	/// x is smaller than the zombie's. Identical positions give Down, with a distance of 0 and no
	/// markers.
	/// </summary>
	private PlayerDirection GetDirection(Vector3 zombiePos){
		
		if(playerTr.position.x < zombiePos.x){
			return PlayerDirection.Left;
		}else if(playerTr.position.x > zombiePos.x){
			return PlayerDirection.Right;
		}else if(playerTr.position.y > zombiePos.y){
			return PlayerDirection.Up;
		}
		return PlayerDirection.Down;
	}
	
	void OnDestroy()
	{
		instance = null;
	}
}
