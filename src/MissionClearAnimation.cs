/*
 * Plays the animation once after Play is called. Each frame it sets the light and circle images'
 * alpha from their transform's z scale, so clips that animate scale.z fade them.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionClearAnimation : MonoBehaviour
{
	public Image light;
	public Image circle;

	public Animation ani;

	bool bPlayOnce;

	int nPlayCount;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		light.color = new Vector4(1 ,1, 1, light.transform.localScale.z);
		circle.color = new Vector4(1 ,1, 1, circle.transform.localScale.z);

		if(bPlayOnce && nPlayCount < 1)
		{
			if(!ani.isPlaying)
			{
				nPlayCount++;
				ani.Play();
			}
		}
	}

	public void Play()
	{
		if(bPlayOnce == false)
		{
			bPlayOnce = true;
		}
	}

}
