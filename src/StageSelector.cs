/*
 * A test screen: the Start button saves the typed number to PlayerPrefs "Level", records the
 * current scene, and loads scene "Stage".
 */
using UnityEngine;

public class StageSelector : MonoBehaviour 
{
	string stage ="1";

	void OnGUI()
	{
		GUI.Label(new Rect(0,0,200,50),"Input X Size of Map");

		stage = GUI.TextField(new Rect(0,50,200,50),stage);

		if(GUI.Button(new Rect(Screen.width-Screen.width/2-100+100,Screen.height-Screen.height/2-50,200,100),"Start"))
		{
			PlayerPrefs.SetInt("Level",int.Parse(stage));
			GameManager.loadedSceneList.Add(Application.loadedLevelName);
			Application.LoadLevel("Stage");
		}

	}

}
