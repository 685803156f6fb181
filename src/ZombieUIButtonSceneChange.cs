/*
 * Starts a scene change from a tap, with bTap blocking repeat taps. It plays a UI sound, records
 * the current scene and plays the tap animation. Once that animation stops, it fades in a white
 * image and loads the target scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZombieUIButtonSceneChange : MonoBehaviour {

	public string sceneName;
	public Image fadeImage;
	public Animation tap;

	// For MainMenu Sample
	public MainMenu mainMenu;

	private bool bFade = false;
	private float fFade = 0f;

	private bool bTap;

	// Use this for initialization
	void Start () {
		bTap = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(bFade == true && tap.isPlaying == false) {
			//FadeIn
			tap.gameObject.SetActive(false);

			if(fFade < 1f) {
				// At 0.03 per frame the alpha passes 1 after about 34 frames, and the scene loads
				// on the next frame.
				fFade += 0.03f;
			} else {
				Application.LoadLevel(sceneName);
			}

			fadeImage.color = new Vector4(1,1,1,fFade);
		}
	}

	public void OnMouseDown() {
		if(bTap == false) {
			SceneChange();
		}
	}

	public void SceneChange() {
		if(tap.gameObject.activeSelf == false) {
			return;
		}



		try {
			BGMManager.instance.PlayUIClip(BGMManager.UIType.START);
		} catch {
			Debug.Log("BGMManager null exception");
		}

		GameManager.loadedSceneList.Add(Application.loadedLevelName);

		bFade = true;
		bTap = true;
		mainMenu.bStartGame = true;
		tap.Play();
	}
}
