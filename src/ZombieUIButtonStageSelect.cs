using UnityEngine;

public class ZombieUIButtonStageSelect : MonoBehaviour {

	public int stageNumber;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Static GameManager fields keep the stage number and previous scene across the Stage load.
	/// </summary>
	public void StartGame() {
		GameManager.selectedStageNumber = stageNumber;
		GameManager.loadedSceneList.Add(Application.loadedLevelName);
		Application.LoadLevel("Stage");
	}
}
