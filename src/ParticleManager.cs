/*
 * Plays one shared item-pickup particle effect at a given spot for three seconds, then stops and
 * clears it; overlapping calls move the same effect.
 */
using UnityEngine;
using System.Collections;

public class ParticleManager : MonoBehaviour {

	public static ParticleManager instance;

	public ParticleSystem fxItemGet;

	void Awake () {

		instance = this;

	}

	public void FxItemGet (Vector3 pos) {

		fxItemGet.transform.position = pos;

		StartCoroutine (CoFxItemGet ());

	}


	IEnumerator CoFxItemGet () {
	
		fxItemGet.Play ();
		yield return new WaitForSeconds (3f);
		fxItemGet.Stop ();
		fxItemGet.Clear ();
	
	}


	void OnDestroy() {

		instance = null;

	}
}
