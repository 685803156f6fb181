/*
 * Shows a text popup that slides from a given point to a fixed position and back when clicked.
 * ShowTip fills the texts, remembers the start point and slides in. OnMouseUp disables the
 * collider, slides out and scales down. The collider stays off until the next slide-in finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TipPopupManager : MonoBehaviour
{
	public static TipPopupManager instance;
	public Animator tipAnimator;
	public Text titleText;
	public Text contentText;
	public BoxCollider2D box;
	private Vector3 saveReturnPos;

	private void Awake()
	{
		instance = this;
	}

	public void ShowTip(Vector3 pos, string title, string content)
	{
		transform.position = pos;
		saveReturnPos = pos;
		titleText.text = title;
		contentText.text = content;
		StartCoroutine(CoSetPopupPos(true));
		tipAnimator.SetBool("IsTipScaleOn", true);
	}

	private void OnMouseUp()
	{
		box.enabled = false;
		StartCoroutine(CoSetPopupPos(false));
		tipAnimator.SetBool("IsTipScaleOn", false);
	}

	private IEnumerator CoSetPopupPos(bool isShowPopup)
	{
		Vector3 startPos;
		Vector3 endPos;

		if (isShowPopup)
		{
			startPos = transform.position;
			endPos = new Vector3(-35.6f, 1.0f, 0.0f);
		}
		else
		{
			startPos = new Vector3(-35.6f, 1.0f, 0.0f);
			endPos = saveReturnPos;
		}

		float rate = 3.0f;
		float t = 0.0f;
		// A rate of 3 makes each slide take about a third of a second; Vector3.Lerp clamps t, so a
		// step past 1 still lands exactly on endPos.
		while (t < 1.0f)
		{
			t += Time.deltaTime * rate;
			transform.position = Vector3.Lerp(startPos, endPos, t);
			yield return null;
		}

		if (isShowPopup) box.enabled = true;
	}
}
