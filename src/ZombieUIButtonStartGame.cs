/*
 * Records the current scene in the loaded-scene list, then loads the Stage scene.
 */
using UnityEngine;

public class ZombieUIButtonStartGame : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	private void OnClick()
	{
		Debug.Log("Button Clicked");
	}

	public void SceneChange(){
		GameManager.loadedSceneList.Add (Application.loadedLevelName);
		Application.LoadLevel("Stage");
	}
}
