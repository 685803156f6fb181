/*
 * Builds one puzzle stage when the scene loads, then runs its lose and win endings. Awake reads
 * the stage id from PlayerPrefs "curStage" and finds that id's row in the STAGE_DATA text
 * resource. That row names a row in STAGE_DESIGN_DATA, whose fields place the player, the
 * girlfriend and up to three zombies. Other code calls GameOver or GameWin. Each ending stops the
 * player's turn, plays sounds and animations, and starts a coroutine that loads a scene after a
 * delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageMgr : MonoBehaviour 
{
	
	int curStageId;
	string[] stageInfo;
	string curStageDesignId;
	string[] stageDesignInfo;
	TextAsset file;
	Vector3 tempPos;
	
	public GameObject player;
	public GameObject girlFriend;
	public GameObject citizen1;
	public GameObject citizen2;
	public GameObject zombie1;
	public GameObject zombie2;
	public GameObject zombie3;
	public GameObject trap1;
	public GameObject trap2;
	public GameObject trap3;

	public AudioClip WinMaleSound;
	public AudioClip WinFemaleSound;
	public AudioClip PlayerDieSound;
	public AudioClip zombieAttackSound;
	public AudioSource audioSource;


	void Awake()
	{
		audioSource = GetComponent<AudioSource>();

		// The SoundMgr isStart flag is used once per run: on the first load it forces stage 100
		// and clears the flag, so later loads keep whatever curStage holds.
		if(GameObject.Find("SoundMgr").GetComponent<SoundMgr>().isStart)
		{
			GameObject.Find("SoundMgr").GetComponent<SoundMgr>().isStart = false;
			PlayerPrefs.SetInt("curStage",100);
		}

		curStageId = PlayerPrefs.GetInt("curStage");
		file = (TextAsset)Resources.Load("Data/STAGE_DATA", typeof(TextAsset));
		string temp = "" + file.text;
		string[] temp2 = temp.Split('\n');
		
		foreach(string tempStr in temp2)
		{
			// The first line that begins with the id's digits wins. Its semicolon-separated fields
			// are kept, and field 2 holds the design key.
			if(tempStr.StartsWith(curStageId.ToString()))
			{
				stageInfo = tempStr.Split(';');
				break;
			}
		}
		

		// STAGE_DATA must have a row for the current id. The key is trimmed below because rows
		// split only on '\n' can keep trailing whitespace.
		curStageDesignId = stageInfo[2];

		file = (TextAsset)Resources.Load("Data/STAGE_DESIGN_DATA", typeof(TextAsset));
		string temp3 = "" + file.text;
		string[] temp4 = temp3.Split('\n');
		
		foreach(string tempStr in temp4)
		{
			if(tempStr.StartsWith(curStageDesignId.Trim()))
			{
				stageDesignInfo = tempStr.Split(';');
				break;
			}
		}

		// Design row fields used: 1–2 player x,y; 3–4 girlfriend; 12–13 zombie1; 14 flag and 15–16
		// zombie2; 17 flag and 18–19 zombie3. tempPos keeps the player's z, and every placed
		// object reuses it.
		tempPos = player.transform.position;
		tempPos.x = float.Parse(stageDesignInfo[1]);
		tempPos.y = float.Parse(stageDesignInfo[2]);
		player.transform.position = tempPos;
		player.GetComponent<PlayerMgr>().SetSort(tempPos.y);

		tempPos.x = float.Parse(stageDesignInfo[3]);
		tempPos.y = float.Parse(stageDesignInfo[4]);
		girlFriend.transform.position = tempPos;
		SpriteRenderer sortingGirl = girlFriend.GetComponentInChildren<SpriteRenderer>();
		// The cast truncates toward zero, so y 2.7 gives Level2 and y -0.5 gives Level4. Higher
		// rows get lower-numbered layers. A y outside -3..3 leaves the layer unchanged.
		switch((int)girlFriend.transform.position.y)
		{
		case 3:
			sortingGirl.sortingLayerName = "Level1";
			break;
		case 2:
			sortingGirl.sortingLayerName = "Level2";
			break;
		case 1:
			sortingGirl.sortingLayerName = "Level3";
			break;
		case 0:
			sortingGirl.sortingLayerName = "Level4";
			break;
		case -1:
			sortingGirl.sortingLayerName = "Level5";
			break;
		case -2:
			sortingGirl.sortingLayerName = "Level6";
			break;
		case -3:
			sortingGirl.sortingLayerName = "Level7";
			break;
		default:
			break;
		}


		tempPos.x = float.Parse(stageDesignInfo[12]);
		tempPos.y = float.Parse(stageDesignInfo[13]);
		zombie1.transform.position = tempPos;
		// "-1" in the flag field means the stage has no second zombie, so that object is
		// deactivated instead of moved.
		if(!stageDesignInfo[14].Trim().Equals("-1"))
		{
			tempPos.x = float.Parse(stageDesignInfo[15]);
			tempPos.y = float.Parse(stageDesignInfo[16]);
			zombie2.transform.position = tempPos;
		}
		else
		{
			zombie2.SetActive(false);
		}
		if(!stageDesignInfo[17].Trim().Equals("-1"))
		{
			tempPos.x = float.Parse(stageDesignInfo[18]);
			tempPos.y = float.Parse(stageDesignInfo[19]);
			zombie3.transform.position = tempPos;
		}
		else
		{
			zombie3.SetActive(false);
		}
	}

	public void GameOver()
	{
		audioSource.PlayOneShot(PlayerDieSound);
		audioSource.PlayOneShot(zombieAttackSound);
		player.GetComponent<PlayerMgr>().IsPlayerTurn = false;
		player.GetComponentInChildren<Animator>().SetBool("IsHit", true);
		// Only zombies whose position equals the player's (Unity's approximate Vector3 equality)
		// play the attack animation.
		if(zombie1.transform.position == player.transform.position)
		{
			zombie1.GetComponentInChildren<Animator>().SetBool("IsAttack", true);
		}
		if(zombie2.transform.position == player.transform.position)
		{
			zombie2.GetComponentInChildren<Animator>().SetBool("IsAttack", true);
		}
		if(zombie3.transform.position == player.transform.position)
		{
			zombie3.GetComponentInChildren<Animator>().SetBool("IsAttack", true);
		}

		StartCoroutine(Retry());
	}

	/// <summary>
	/// After 2 seconds, records the current scene and reloads the stage. Id 100 maps to "Stage7",
	/// and any other id maps to "Stage"+id (8 gives "Stage8"). curStage is left as it is, so the
	/// same stage replays.
	/// </summary>
	IEnumerator Retry()
	{
		yield return new WaitForSeconds(2);
		GameManager.loadedSceneList.Add(Application.loadedLevelName);
		Application.LoadLevel("Stage"+(curStageId == 100 ? 7 : curStageId));
	}

	public void GameWin()
	{
		// PlayOneShot layers the two clips instead of replacing one with the other.
		audioSource.PlayOneShot(WinMaleSound);
		audioSource.PlayOneShot(WinFemaleSound);
		player.GetComponent<PlayerMgr>().IsPlayerTurn = false;
		StartCoroutine(CoGameWin());
	}

	/// <summary>
	/// Places the player 0.2 left and the girlfriend 0.2 right of her old spot, starts the win
	/// animations and waits 4 seconds. It then moves curStage through 7→8→9→7 and loads that scene.
	/// Id 100 stays 100 and loads Stage7. Any other id loads nothing.
	/// </summary>
	IEnumerator CoGameWin()
	{
		Vector3 temp = new Vector3(0,0,0);
		Vector3 temp2 = new Vector3(0,0,0);
		temp = girlFriend.transform.position;
		temp2 = girlFriend.transform.position;
		temp.x += 0.2f;
		temp2.x -= 0.2f;
		player.transform.position = temp2;
		girlFriend.transform.position =temp;
		player.GetComponentInChildren<Animator>().SetBool("IsMove",false);
		player.GetComponentInChildren<Animator>().SetBool("IsWin",true);
		girlFriend.GetComponentInChildren<Animator>().SetBool("IsWin",true);
		yield return new WaitForSeconds(4);
		switch(curStageId)
		{
		case 7:
			PlayerPrefs.SetInt("curStage",8);
			GameManager.loadedSceneList.Add(Application.loadedLevelName);
			Application.LoadLevel("Stage8");
			break;
		case 8:
			PlayerPrefs.SetInt("curStage",9);
			GameManager.loadedSceneList.Add(Application.loadedLevelName);
			Application.LoadLevel("Stage9");
			break;
		case 9:
			PlayerPrefs.SetInt("curStage",7);
			GameManager.loadedSceneList.Add(Application.loadedLevelName);
			Application.LoadLevel("Stage7");
			break;
		case 100:
			PlayerPrefs.SetInt("curStage",100);
			GameManager.loadedSceneList.Add(Application.loadedLevelName);
			Application.LoadLevel("Stage7");
			break;
		}
	}
}
