/*
 * Scrolls a tall map vertically by dragging, with a decaying flick after quick swipes, and keeps a
 * scroll bar and the current episode index in step with it. Update records the pointer's per-frame
 * movement in delta. Drags and flick frames apply delta through UpdateMapPos, which clamps the
 * map's y to [-MAX_HIGHT - 360, -360]. UpdateScrollPos then maps that position onto
 * ScrollBar.MAX_HIGHT. ForceMove jumps straight to a given offset.
 */
using UnityEngine;

public class MapScroll : MonoBehaviour
{
	public GameObject scroll;

	/// <summary>
	/// When false, the three mouse handlers return at once. A flick already under way still
	/// finishes in Update.
	/// </summary>
	public bool bMove = true;
	public static float MAX_HIGHT = 16897f;
	
	float delta;
	/// <summary>
	/// Height of one episode's section of the map, used to turn the map's y position into
	/// curruntEpisode.
	/// </summary>
	public static float MAP_HEIGHT = 4224f;

	Vector3 preMousePos;
	Vector3 mousePos;

	bool bMouseInit;

	/// <summary>
	/// Records the press time and y for the swipe test in OnMouseUp, and cancels any flick in
	/// progress.
	/// </summary>
	void OnMouseDown()
	{
		if(bMove == false)
		{
			return;
		}

		preMousePos = Input.mousePosition;
		mousePos = Input.mousePosition;
		mouseDelta = Input.mousePosition.y;
		startTime = Time.time;
		bSwipe = false;
	}
	
	void OnMouseDrag()
	{
		if(bMove == false)
		{
			return;
		}

		UpdateMapPos();
		UpdateScrollPos();
	}



	bool bSwipe;
	
	float mouseDelta;
	float startTime;

	float timeToSwipe = 0.25f;
	float _allowedVariance = 35;
	float _minimumDistance = 40;
	
	void OnMouseUp()
	{
		if(bMove == false)
		{
			return;
		}

		// A release counts as a swipe only within 0.25 s of the press and after at least 40 pixels
		// of vertical travel. mouseDelta then holds that travel and becomes the flick's starting
		// step.
		if (timeToSwipe > 0 && (Time.time - startTime) < timeToSwipe) {
			mouseDelta = (Input.mousePosition.y - mouseDelta);
			
			if (mouseDelta < _minimumDistance && mouseDelta > -_minimumDistance) // the swipe isn't far enough.
				return;
			
			float time = Time.time - startTime;
			
			bSwipe = true;
			mouseDelta = mouseDelta / 1f;
		}
	}

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		// On the first frame both samples are the same position, so delta starts at 0 instead of
		// jumping from the origin.
		if(bMouseInit == false)
		{
			bMouseInit = true;

			preMousePos = Input.mousePosition;
			mousePos = Input.mousePosition;
		}
		else
		{
			preMousePos = mousePos;
			mousePos = Input.mousePosition;
		}

		// Each flick frame moves the map by mouseDelta and shrinks it by 0.8 until it is under 1.
		// A 100-pixel swipe gives steps 100, 80, 64, ... over 21 frames, about 500 units in all.
		if(bSwipe)
		{
			delta = mouseDelta;
			mouseDelta = mouseDelta*0.8f;
			
			if(mouseDelta < 1 && mouseDelta > -1)
			{
				bSwipe = false;
			}
			
			UpdateMapPos();
			UpdateScrollPos();
		}
		else
		{
			// Outside a flick, delta is the pointer's y movement between the last two frames, and
			// OnMouseDrag applies it.
			delta = mousePos.y - preMousePos.y;
		}
		
		// For example, y = -5000 gives -(int)(-5000 / 4224) = 1. The top (-360) gives 0 and the
		// bottom (-17257) gives 4.
		episodeInfoUI.curruntEpisode = -(int)(transform.localPosition.y/MAP_HEIGHT);
	}

	public EpisodeInfoUI episodeInfoUI;

	/// <summary>
	/// Places the map at -y, clamped as a drag is: y = 1000 puts it at -1000, and y = 100 is
	/// clamped to -360. The scroll bar and episode index are then updated in the same way as
	/// elsewhere.
	/// </summary>
	public void ForceMove(float y)
	{
		float height = GetComponent<RectTransform>().rect.height;

		
		float addPos = -y;
		
		
		if(addPos <= -MAX_HIGHT - 360f)
		{
			addPos = -MAX_HIGHT - 360f;
		}
		else if(addPos >= -360f)
		{
			addPos = -360f;
		}
		
		transform.localPosition = new Vector3(transform.localPosition.x, addPos, transform.localPosition.z);
		float allScrollDistance = -(transform.localPosition.y + 360f);
		float ratio = allScrollDistance/MAX_HIGHT;
		
		float curruntScrollDistance = ratio * ScrollBar.MAX_HIGHT;
		
		scroll.transform.localPosition = new Vector3(scroll.transform.localPosition.x, curruntScrollDistance, scroll.transform.localPosition.z);
		
		episodeInfoUI.curruntEpisode = -(int)(transform.localPosition.y/MAP_HEIGHT);
	}

	void UpdateMapPos()
	{
		float height = GetComponent<RectTransform>().rect.height;

		
		float addPos = transform.localPosition.y + delta;

		
		if(addPos <= -MAX_HIGHT - 360f)
		{
			addPos = -MAX_HIGHT - 360f;
		}
		else if(addPos >= -360f)
		{
			addPos = -360f;
		}
		
		transform.localPosition = new Vector3(transform.localPosition.x, addPos, transform.localPosition.z);
	}

	void UpdateScrollPos()
	{
		// Converts the map offset into a 0..1 fraction of the range (0 at -360, 1 at -17257) and
		// scales it by the scroll bar's own MAX_HIGHT.
		float allScrollDistance = -(transform.localPosition.y + 360f);
		
		float ratio = allScrollDistance/MAX_HIGHT;
		
		float curruntScrollDistance = ratio * ScrollBar.MAX_HIGHT;
		
		scroll.transform.localPosition = new Vector3(scroll.transform.localPosition.x, curruntScrollDistance, scroll.transform.localPosition.z);
	}
}
