/*
 * Looks up tk2d sprite animations by object name. Initialize must run before any lookup, and
 * Hashtable.Add throws if two animations share a name.
 */
using UnityEngine;
using System.Collections;

public class TkAnimationManager : MonoBehaviour
{
	public static TkAnimationManager instance;
	public tk2dSpriteAnimation[] tkAnimations;
	private Hashtable animTable;

	public void Initialize()
	{
		instance = this;

		animTable = new Hashtable();
		for (int i = 0; i < tkAnimations.Length; i++)
		{
			animTable.Add(tkAnimations[i].name, tkAnimations[i]);
		}
	}

	public tk2dSpriteAnimation GetTk2dSpriteAnimation(string animationKey)
	{
		// An unknown key returns null.
		return (tk2dSpriteAnimation)animTable[animationKey];
	}

	private void OnDestroy()
	{
		instance = null;
	}
}
