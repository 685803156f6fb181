/*
 * Polls the particle system every half second after the object is enabled. Once the system and its
 * children have no live particles, it deactivates or destroys the object, as OnlyDeactivate
 * chooses.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	//--------------------
	// Use this for initialization
	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive()
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();
		while(ps != null)
		{
			yield return new WaitForSeconds(0.5f);
			if (!ps.IsAlive(true))
			{
				if (OnlyDeactivate)
				{
					this.gameObject.SetActive(false);
				}
				else
				{  
					GameObject.Destroy(gameObject);
				}
				break;

			}
		}
	}
}
