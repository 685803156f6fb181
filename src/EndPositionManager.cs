/*
 * Provides the single goal marker. GoalEndPosition sets the animator's IsGoal flag, hides the
 * sprite, swaps the ground particles for the item-get burst and plays the mission UI clip. The
 * static instance is cleared on destroy.
 */
using UnityEngine;

public class EndPositionManager : MonoBehaviour {
	public static EndPositionManager instance;
	
	public SpriteRenderer	spriteRenderer;
	public ParticleSystem	groundParticle;
	public ParticleSystem	itemGetParticle;
	public Animator			animator;
	
	void Awake(){
		instance = this;
	}
	
	public void GoalEndPosition(){
		animator.SetBool("IsGoal",true);
		spriteRenderer.enabled = false;
        groundParticle.Stop(true);
        groundParticle.Clear(true);
        itemGetParticle.Play(true);
		
		// Catches any exception from the BGM call and logs it, so it does not reach the caller
		// after the visual effects have run.
		try{
			BGMManager.instance.PlayUIClip(BGMManager.UIType.MISSION);
		}catch{
			Debug.Log("BGMManager null exception");	
		}
	}
	
	void OnDestroy()
	{
		instance = null;
	}
}
