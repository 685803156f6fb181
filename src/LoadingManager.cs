/*
 * Shows and hides the loading overlay. Passing true enables both sprites and spins the indicator.
 * Passing false fades them out, then disables them, stops the spin and restores full alpha for the
 * next use.
 */
using UnityEngine;
using System.Collections;

public class LoadingManager : MonoBehaviour {
	public SpriteRenderer blackSprite;
	public SpriteRenderer loadingSprite;
	
	private bool isLoading;
	
	public void PlayLoadingScreen(bool show)
	{
		switch(show)
		{
		case false:
			StartCoroutine(CoFadeOutLoadingScreen());
			break;
		case true:
			blackSprite.enabled = true;
			loadingSprite.enabled = true;
			isLoading = true;
			StartCoroutine(CoLoadingRotation());
			break;
		}
	}
	
	/// <summary>
	/// Rotates 10 degrees at the end of each frame and wraps to 0 after 36 steps.
	/// </summary>
	IEnumerator CoLoadingRotation()
	{
		Vector3 angle = new Vector3(0, 0, 0);
		loadingSprite.transform.localEulerAngles = new Vector3(0, 0, 0);
		while(isLoading)
		{
			angle.z += 10.0f;
			if(angle.z == 360.0f)
			{
				angle.z = 0;
			}
			loadingSprite.transform.localEulerAngles = angle;
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Lowers alpha by 0.1 every 0.1 s, taking about a second. isLoading stays true until the fade
	/// ends, so the spinner keeps turning while it fades.
	/// </summary>
	IEnumerator CoFadeOutLoadingScreen()
	{
		Color c = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		while(blackSprite.color.a > 0.0f)
		{
			c.a -= 0.1f;
			blackSprite.color = c;
			loadingSprite.color = c;
			yield return new WaitForSeconds(0.1f);
		}
		c = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		blackSprite.enabled = false;
		loadingSprite.enabled = false;
		isLoading = false;
		blackSprite.color = c;
		loadingSprite.color = c;
	}
}
