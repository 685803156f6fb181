/*
 * Turns the tip board and arrow animations on while an object tagged Player is inside this
 * trigger, and off when it leaves.
 */
using UnityEngine;

public class TipManager : MonoBehaviour
{
	public Animator boardAnimator;
	public Animator arrowAnimator;

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.CompareTag("Player"))
		{
			boardAnimator.SetBool("IsTipBoardOn", true);
			arrowAnimator.SetBool("IsTipArrowOn", true);
		}
	}

	private void OnTriggerExit2D(Collider2D col)
	{
		if (col.gameObject.CompareTag("Player"))
		{
			boardAnimator.SetBool("IsTipBoardOn", false);
			arrowAnimator.SetBool("IsTipArrowOn", false);
		}
	}
}
