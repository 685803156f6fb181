/*
 * Scrolls its object vertically by mouse drag, with a decaying flick after quick releases; y is
 * always clamped to the range 0 to MAX_HIGHT.
 */
using UnityEngine;

public class ContentScroll : MonoBehaviour {
	[HideInInspector]
	public int MIN_HIGHT = 200;	//200
	[HideInInspector]
	public int MAX_HIGHT;

	float delta;
	Vector3 preMousePos;
	Vector3 mousePos;
	bool bMouseInit;

	private float timeToSwipe = 0.25f;
	private float _allowedVariance = 35.0f;
	private float _minimumDistance = 40.0f;

	bool bSwipe;
	float mouseDelta;
	float startTime;

	// Use this for initialization
	void Start () {
		
	}

	void OnEnable(){
		// Reopening always returns the list to the top.
		this.transform.localPosition = new Vector3 (this.transform.localPosition.x, 0, this.transform.localPosition.z);
	}

	void OnMouseDown()
	{
		preMousePos = Input.mousePosition;
		mousePos = Input.mousePosition;

		mouseDelta = Input.mousePosition.y;

		startTime = Time.time;

		bSwipe = false;
	}

	void OnMouseDrag()
	{
		UpdateContentPos ();
	}

	void OnMouseUp()
	{
		// A release within 0.25 s that moved more than 40 px vertically becomes a flick; half the
		// travel is the first step, so 100 px gives 50, then 40, 32 and so on, shrinking by 0.8
		// per frame until under 1.
		if( timeToSwipe > 0.0f && Time.time - startTime < timeToSwipe )
		{
			mouseDelta = Input.mousePosition.y - mouseDelta;

			if( mouseDelta > _minimumDistance || mouseDelta < -_minimumDistance )
			{
				bSwipe = true;
			}

			mouseDelta /= 2;
		}
	}

	void UpdateContentPos()
	{
		float y = this.transform.localPosition.y + delta;

		// The upper bound is checked first, so a negative MAX_HIGHT pins the content at that
		// value.
		if (y >= MAX_HIGHT) {
			y = MAX_HIGHT;
		} else if (y <= 0) {
			y = 0;
		}

		this.transform.localPosition = new Vector3 (this.transform.localPosition.x, y, this.transform.localPosition.z);
	}

	// Update is called once per frame
	void Update () {
		if (!bMouseInit) {
			bMouseInit = true;
			preMousePos = Input.mousePosition;
			mousePos = Input.mousePosition;
		} else {
			preMousePos = mousePos;
			mousePos = Input.mousePosition;
		}

		if (bSwipe) {
			delta = mouseDelta;

			mouseDelta *= 0.8f;

			if (mouseDelta < 1 && mouseDelta > -1) {
				bSwipe = false;
			}

			UpdateContentPos ();
		} else {
			// Outside a flick, delta is the mouse's y movement since the last frame, which
			// OnMouseDrag applies.
			delta = mousePos.y - preMousePos.y;
		}

	}
}
