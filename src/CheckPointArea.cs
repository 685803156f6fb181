/*
 * Marks the checkpoint as reached with a bubble and an opening animation, and shows the save disc
 * whenever the player leaves the area.
 */
using UnityEngine;

public class CheckPointArea : MonoBehaviour {

	public bool isCheckIn;
	public tk2dSpriteAnimator tkAnimator;
	public SaveDiscInput saveDiscInput;

	public void SetCheckIn()
	{
		isCheckIn = true;
		BubbleManager.instance.BubblePop("ep1_object_checkpoint");
		tkAnimator.Play("checkpoint_open_none");
	}

	void OnTriggerExit2D(Collider2D col)
	{
		if(col.CompareTag("Player"))
		{
			saveDiscInput.ShowSaveDisc();
		}
	}
}
