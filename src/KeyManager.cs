/*
 * Tracks three key slots as a singleton. The isKeyStage flags mark which slots a stage uses, and
 * the isGetKey flags mark which keys are held. Key numbers outside 1 to 3 are ignored, and for
 * them GetKeyInfo returns false.
 */
using UnityEngine;

public class KeyManager : MonoBehaviour {
	public static KeyManager instance;
	
	public bool isKeyStage1;   
	public bool isKeyStage2;
	public bool isKeyStage3;
	
	public bool isGetKey1 = false;    
	public bool isGetKey2 = false;
	public bool isGetKey3 = false;
	
	void Awake(){
		instance = this;
	}
	
	/// <summary>
	/// Enables slots 1 up to count. Values above 3 or below 0 do nothing, and no flag is ever
	/// cleared here.
	/// </summary>
	public void SetKeyStage(int count)
	{
		if(count==0) return;
		
		switch(count)
		{
		case 1:
			isKeyStage1 = true;
			break;
		case 2:
			isKeyStage1 = true;
			isKeyStage2 = true;
			break;
		case 3:
			isKeyStage1 = true;
			isKeyStage2 = true;
			isKeyStage3 = true;
			break;
		}
	}
	
	public void GetKey(int keyNum)
	{
		switch(keyNum)
		{
		case 1:
			isGetKey1 = true;
			break;
		case 2:
			isGetKey2 = true;
			break;
		case 3:
			isGetKey3 = true;
			break;
		}
	}
	
	public void UseKey(int keyNum)
	{
		switch(keyNum)
		{
		case 1:
			isGetKey1 = false;
			break;
		case 2:
			isGetKey2 = false;
			break;
		case 3:
			isGetKey3 = false;
			break;
		}
	}
	
	public bool GetKeyInfo(int keyNum)
	{
		switch(keyNum)
		{
		case 1:
			return isGetKey1;
		case 2:
			return isGetKey2;
		case 3:
			return isGetKey3;
		default:
			return false;
		}
	}
	
	void OnDestroy()
	{
		instance = null;
	}
}
