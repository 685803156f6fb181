/*
 * Holds one stage-select spot's data and drives its look and button feedback. A prerequisite is
 * stored as a type string plus a value, split into a stage id or a collection id. Update tints the
 * clear image every frame, press animations play on both images, and OnReady hands stageID to the
 * scene's StageSelectManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StageSpotData : MonoBehaviour
{
	public GameObject[] starsImage;

	public string spotID = string.Empty;
	public string stageID = string.Empty;
	public string type = string.Empty;
	public readonly string[] prerequisiteTypes = { "stageClear", "collectionComplete" };
	public string prerequisiteType = string.Empty;
	public int prerequisiteStageID = -1;
	public int prerequisiteCollectionID = -1;
	public int prerequisiteValue = -1;

	public Sprite[] hiddenImage;
	public Image normalImage;
	public Image clearImage;

	public Text textStageID;
	public Button button;
	public Animation ani;

	public tk2dTextMesh text;
	public tk2dTextMesh nextText;

	public int X;
	public int Y;

	public Animation pointNormalAni;
	public Animation pointClearAni;

	/// <summary>
	/// A matching type copies value into its own id and into prerequisiteValue, and sets the other
	/// id to -1. Any other type, including an empty one, sets all three to -1.
	/// </summary>
	public void SetPrerequisiteValue(string _prerequisiteType, int value)
	{
		if (_prerequisiteType == "stageClear")
		{
			prerequisiteStageID = value;
			prerequisiteCollectionID = -1;
			prerequisiteValue = value;
		}
		else if (string.Equals(_prerequisiteType, "collectionComplete"))
		{
			prerequisiteStageID = -1;
			prerequisiteCollectionID = value;
			prerequisiteValue = value;
		}
		else
		{
			prerequisiteStageID = -1;
			prerequisiteCollectionID = -1;
			prerequisiteValue = -1;
		}

	}

	void Awake()
	{
	}

	void Update()
	{
		if (clearImage.gameObject.activeSelf)
		{
			this.textStageID.color = new Vector4(0f, 0f, 0f, 1f);
		}
		// The grey level comes from localScale.z, so animating that scale dims or brightens the
		// image. For example, z = 0.5 gives mid grey.
		clearImage.color = new Vector4(clearImage.transform.localScale.z, clearImage.transform.localScale.z, clearImage.transform.localScale.z, 1f);
	}

	public void SetHiddenImage()
	{
		normalImage.sprite = hiddenImage[0];
		clearImage.sprite = hiddenImage[1];
	}

	public void ClickMe()
	{
		StartCoroutine(PlayClickMe());
	}
	
	private IEnumerator PlayClickMe()
	{
		yield return new WaitForSeconds(0.5f);
		// spotID must parse as an integer or this throws. Only spot 1 plays ClickMe, and only
		// while its clear image is active and no animation is playing.
		if (ani.isPlaying == false && this.clearImage.gameObject.activeSelf && int.Parse(this.spotID) == 1)
		{
			ani.Play("ClickMe");
		}
		yield return null;
	}
	
	public void OnPointDownAni()
	{
		if(!clearImage.gameObject.activeSelf)
		{
			try {
				BGMManager.instance.PlayUIClip(BGMManager.UIType.LOCK);
			} catch
			{
				Debug.Log("BGMManager null exception");
			}
		}
		pointNormalAni.Play("ButtonPointDown");
		pointClearAni.Play("ButtonPointDown");
	}
	
	public void OnPointUpAni()
	{
		pointNormalAni.Play("ButtonPointUp");
		pointClearAni.Play("ButtonPointUp");
	}
	
	public void OnReady()
	{
	   GameObject.Find("StageSelectManager").GetComponent<StageSelectManager>().OnReady(stageID);
	}
}
