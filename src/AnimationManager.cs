/*
 * Exposes static overloads for starting a sprite animation. The shorter overloads fill in a null
 * collection, zero delay and a loop count of -1, then all forward to the seven-argument version,
 * which starts Co_PlayAnimation as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationManager : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}

	public static void PlaySpriteAnimation(tk2dSprite sprite, string artKey, int maxSpriteNum, float interval)
	{
		PlaySpriteAnimation(sprite, null, artKey, maxSpriteNum, interval, 0.0f, -1);
	}

	public static void PlaySpriteAnimation(tk2dSprite sprite, string artKey, int maxSpriteNum, float interval, float delay)
	{
		PlaySpriteAnimation(sprite, null, artKey, maxSpriteNum, interval, delay, -1);
	}

	public static void PlaySpriteAnimation(tk2dSprite sprite, tk2dSpriteCollectionData collectionData, string artKey, int maxSpriteNum, float interval)
	{
		PlaySpriteAnimation(sprite, collectionData, artKey, maxSpriteNum, interval, 0.0f, -1);
	}

	public static void PlaySpriteAnimation(tk2dSprite sprite, tk2dSpriteCollectionData collectionData, string artKey, int maxSpriteNum, float interval, float delay, int loopCount)
	{
		// A static method has no instance on which to call StartCoroutine, so the coroutine is
		// started through GameManager.
		GameManager.StartCoroutine(Co_PlayAnimation(sprite, collectionData, artKey, maxSpriteNum, interval, delay, loopCount));
	}

	static IEnumerator Co_PlayAnimation(tk2dSprite sprite, tk2dSpriteCollectionData collectionData, string artKey, int maxSpriteNum, float interval, float delay, int loopCount)
	{
		yield return null;
	}
}
