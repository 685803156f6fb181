/*
 * Scrolls mist sprites horizontally across the stage. Start reads the stage width and height from
 * StageManager and creates three mist objects parked at (100,100), assigned to rows y 0, 4 and 8.
 * Stages at least 13 tall get a fourth mist at y 12. Each mist has its own looping coroutine: it
 * waits a random delay, sends its mist across the full width plus a 15-unit margin on each side in
 * a random direction, then starts itself again. mistList and startY are parallel lists indexed by
 * the same slot number.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MistManager : MonoBehaviour {

	public GameObject[] mists;

	float stageSizeX;
	float stageSizeY;

	List<GameObject> mistList;
	List<float> startY;

	enum MistType { Big, Small }

	int mistIndexMin;
	int mistIndexMax;
	int tempMistIndex;

	void Start () {

		// _stageSize holds "width,height"; float.Parse throws if either part is missing or not a
		// number.
		string[] tempSize = StageManager.instance.stageData._stageSize.Split (',');

		stageSizeX = float.Parse (tempSize [0]);
		stageSizeY = float.Parse (tempSize [1]);
	
		startY = new List<float>();
		mistList = new List<GameObject>();

		// Random.Range with int arguments excludes the maximum, so slots 0 and 2 draw from
		// mists[1] to mists[Length-1], while slots 1 and 3 always use mists[0]. At least two
		// prefabs are needed.
		mistIndexMin = 1;
		mistIndexMax = mists.Length;

		tempMistIndex = Random.Range(mistIndexMin, mistIndexMax);

		mistList.Add (Instantiate(mists[tempMistIndex], new Vector3(100,100,0), transform.rotation) as GameObject);
		mistList.Add (Instantiate(mists[0], new Vector3(100,100,0), transform.rotation) as GameObject);

		tempMistIndex = Random.Range(mistIndexMin, mistIndexMax);

		mistList.Add (Instantiate(mists[tempMistIndex], new Vector3(100,100,0), transform.rotation) as GameObject);

		startY.Add (0f);
		startY.Add (4f);
		startY.Add (8f);

		StartCoroutine (CoFlyMist0(0));
		StartCoroutine (CoFlyMist1(1));
		StartCoroutine (CoFlyMist2(2));

		if (stageSizeY >= 13) { // 스테이지에 따라서 안개 개수 조절
			
			mistList.Add (Instantiate(mists[0], new Vector3(100,100,0), transform.rotation) as GameObject);
			startY.Add (12f);

			StartCoroutine (CoFlyMist3(3));

		}
			
	}

	/// <summary>
	/// This coroutine moves at 2 to 3 units per second, as does CoFlyMist2, while CoFlyMist1 and
	/// CoFlyMist3 use 1 to 2; the four are otherwise identical.
	/// </summary>
	IEnumerator CoFlyMist0 (int index) {

		yield return new WaitForSeconds (Random.Range (0f, 10f));

		int direction = Random.Range (0, 2);
		float moveSpeed = Random.Range (2.0f, 3f);
		float startPos;
		float endPos;

		if (direction == 0) {

			mistList[index].transform.position = new Vector3(stageSizeX + 15, startY[index], 0);
			startPos = stageSizeX + 15;
			endPos = -15;

		} else {

			mistList[index].transform.position = new Vector3(-15, startY[index], 0);
			startPos = -15;
			endPos = stageSizeX + 15;

		}

		// rate is the fraction of the path covered per second. A width of 10 gives a 40-unit path,
		// and a speed of 2 gives a rate of 0.05, so the crossing takes 20 seconds.
		float rate = 1f / Mathf.Abs(startPos - endPos) * moveSpeed;
		float t = 0;

		// t can pass 1 on the last frame; Mathf.Lerp clamps it, so the mist ends exactly at
		// endPos.
		while (t < 1f) {
			
			t += Time.deltaTime * rate;

			Vector3 tempPos = mistList[index].transform.position;
			tempPos.x = Mathf.Lerp(startPos, endPos, t);
			mistList[index].transform.position = tempPos;

			yield return null;

		}

		// Starting a new coroutine instead of looping gives each pass a fresh delay, direction and
		// speed.
		StartCoroutine (CoFlyMist0(index));

	}

	IEnumerator CoFlyMist1 (int index) {

		yield return new WaitForSeconds (Random.Range (0f, 10f));

		int direction = Random.Range (0, 2);
		float moveSpeed = Random.Range (1f, 2f);
		float startPos;
		float endPos;

		if (direction == 0) {

			mistList[index].transform.position = new Vector3(stageSizeX + 15, startY[index], 0);
			startPos = stageSizeX + 15;
			endPos = -15;

		} else {

			mistList[index].transform.position = new Vector3(-15, startY[index], 0);
			startPos = -15;
			endPos = stageSizeX + 15;

		}

		float rate = 1f / Mathf.Abs(startPos - endPos) * moveSpeed;
		float t = 0;
		
		while (t < 1f) {
			
			t += Time.deltaTime * rate;
			
			Vector3 tempPos = mistList[index].transform.position;
			tempPos.x = Mathf.Lerp(startPos, endPos, t);
			mistList[index].transform.position = tempPos;
			
			yield return null;
			
		}

		StartCoroutine (CoFlyMist1(index));

	}

	IEnumerator CoFlyMist2 (int index) {

		yield return new WaitForSeconds (Random.Range (0f, 10f));

		int direction = Random.Range (0, 2);
		float moveSpeed = Random.Range (2f, 3f);
		float startPos;
		float endPos;

		if (direction == 0) {

			mistList[index].transform.position = new Vector3(stageSizeX + 15, startY[index], 0);
			startPos = stageSizeX + 15;
			endPos = -15;

		} else {

			mistList[index].transform.position = new Vector3(-15, startY[index], 0);
			startPos = -15;
			endPos = stageSizeX + 15;

		}

		float rate = 1f / Mathf.Abs(startPos - endPos) * moveSpeed;
		float t = 0;
		
		while (t < 1f) {
			
			t += Time.deltaTime * rate;
			
			Vector3 tempPos = mistList[index].transform.position;
			tempPos.x = Mathf.Lerp(startPos, endPos, t);
			mistList[index].transform.position = tempPos;
			
			yield return null;
			
		}

		StartCoroutine (CoFlyMist2(index));

	}

	IEnumerator CoFlyMist3 (int index) {
		
		yield return new WaitForSeconds (Random.Range (0f, 10f));
		
		int direction = Random.Range (0, 2);
		float moveSpeed = Random.Range (1f, 2f);
		float startPos;
		float endPos;
		
		if (direction == 0) {
			
			mistList[index].transform.position = new Vector3(stageSizeX + 15, startY[index], 0);
			startPos = stageSizeX + 15;
			endPos = -15;
			
		} else {
			
			mistList[index].transform.position = new Vector3(-15, startY[index], 0);
			startPos = -15;
			endPos = stageSizeX + 15;
			
		}
		
		float rate = 1f / Mathf.Abs(startPos - endPos) * moveSpeed;
		float t = 0;
		
		while (t < 1f) {
			
			t += Time.deltaTime * rate;
			
			Vector3 tempPos = mistList[index].transform.position;
			tempPos.x = Mathf.Lerp(startPos, endPos, t);
			mistList[index].transform.position = tempPos;
			
			yield return null;
			
		}
		
		StartCoroutine (CoFlyMist3(index));
		
	}

}
