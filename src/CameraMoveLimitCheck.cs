/*
 * Sets one of the manager's four limit flags while this trigger overlaps a collider with the
 * matching Limit tag, and clears it on exit. Each instance serves only the direction chosen by
 * limitArea, so one object is needed per side; tags for other sides are ignored.
 */
using UnityEngine;

public class CameraMoveLimitCheck : MonoBehaviour 
{
	public enum LimitArea
	{
		RightArea,
		LeftArea,
		UpArea,
		DownArea
	}

	public CameraMoveLimitManager cameraMoveLimitManager;
	public LimitArea limitArea;

	/// <summary>
	/// Using Stay rather than Enter sets the flag again on every physics step while the overlap
	/// lasts.
	/// </summary>
	void OnTriggerStay2D(Collider2D col)
	{
		if(col.CompareTag("LimitRight") && limitArea == LimitArea.RightArea)
		{
			cameraMoveLimitManager.isLimitRight = true;
		}
		else if(col.CompareTag("LimitLeft") && limitArea == LimitArea.LeftArea)
		{
			cameraMoveLimitManager.isLimitLeft = true;
		}
		else if(col.CompareTag("LimitUp") && limitArea == LimitArea.UpArea)
		{
			cameraMoveLimitManager.isLimitUp = true;
		}
		else if(col.CompareTag("LimitDown") && limitArea == LimitArea.DownArea)
		{
			cameraMoveLimitManager.isLimitDown = true;
		}
	}

	void OnTriggerExit2D(Collider2D col)
	{
		if(col.CompareTag("LimitRight") && limitArea == LimitArea.RightArea)
		{
			cameraMoveLimitManager.isLimitRight = false;
		}
		else if(col.CompareTag("LimitLeft") && limitArea == LimitArea.LeftArea)
		{
			cameraMoveLimitManager.isLimitLeft = false;
		}
		else if(col.CompareTag("LimitUp") && limitArea == LimitArea.UpArea)
		{
			cameraMoveLimitManager.isLimitUp = false;
		}
		else if(col.CompareTag("LimitDown") && limitArea == LimitArea.DownArea)
		{
			cameraMoveLimitManager.isLimitDown = false;
		}
	}
}
