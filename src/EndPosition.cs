using UnityEngine;

public class EndPosition : MonoBehaviour 
{
	public ParticleSystem groundParticle;

	/// <summary>
	/// Stop and Clear first so the burst restarts from empty, children included.
	/// </summary>
	public void PlayGroundParticle()
	{
		groundParticle.Stop(true);
		groundParticle.Clear(true);
		
		groundParticle.Play(true);
	}
}
