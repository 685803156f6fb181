/*
 * Shows a loading screen that spins obj by rotate degrees each frame, frees unused assets, and
 * then starts loading the scene named in GameManager.nextScene.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {

	// Use this for initialization
	public int rotate;
	public RectTransform obj;
	
	int angle = 0;
	void Start () {
		StartCoroutine(LoadingAnimation());
		StartCoroutine(NextScene());	
	}
	
	IEnumerator NextScene () {
		yield return Resources.UnloadUnusedAssets ();
		if (GameManager.nextScene != string.Empty) {
			string nextScene = GameManager.nextScene;
			// Cleared before the load begins, so a later loading screen does not load the same
			// scene again.
			GameManager.nextScene = string.Empty;
			Application.LoadLevelAsync( nextScene );
		}
	}
	
	IEnumerator LoadingAnimation () {
		while (true) {
			angle -= rotate;
			if (angle > 360) angle -=360;
			obj.eulerAngles = new Vector3(0, 0, angle);
			yield return null;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
