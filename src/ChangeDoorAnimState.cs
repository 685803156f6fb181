/*
 * Sets the key animator's AnimState parameter to 2 on request.
 */
using UnityEngine;

public class ChangeDoorAnimState : MonoBehaviour {

	public Animator keyAnimator;

	public void SetIdleAnim()
	{
		keyAnimator.SetInteger("AnimState", 2);
	}
}
