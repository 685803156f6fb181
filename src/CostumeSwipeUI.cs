/*
 * Turns a press and release on its collider into a carousel swipe; a release after more than 2 s,
 * or after less than 150 px of straight-line travel, is ignored.
 */
using UnityEngine;

public class CostumeSwipeUI : MonoBehaviour {

	Vector3 posDown;
	Vector3 posUP;
	float startTime;
	float pressDuration;

	public CostumeUIManager costumeUIManager;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown()
	{
		posDown = Input.mousePosition;
		startTime = Time.time;
	}

	void OnMouseUp()
	{
		posUP = Input.mousePosition;
		pressDuration = Time.time - startTime;

		float dist = Vector3.Distance(posUP, posDown);
		if (pressDuration > 2.0f) {
			return;
		}

		if (dist < 150) {
			return;
		}

		// A leftward pointer move calls OnRight; any other move, including straight down, calls
		// OnLeft.
		if (posDown.x > posUP.x) {
			costumeUIManager.OnRight ();
		} else {
			costumeUIManager.OnLeft ();
		}
	}
}
