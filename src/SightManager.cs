/*
 * Shows a sight marker mesh and fades it out: SetTargetSight flashes it when tracking begins while
 * the target is out of sight, SetRelease ends tracking and flashes again, and SightFlash runs the
 * fade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SightManager : MonoBehaviour {

	public BoxCollider2D box;
	public MeshRenderer mesh;

	float flashCount;
	bool isTracking;

	Color flashColor;

	/// <summary>
	/// Every call resets the fade to 0.5 alpha, but only the call that starts tracking begins a new
	/// flash.
	/// </summary>
	public void SetTargetSight (float trackX, float trackY, bool isOutSight) {
		
		flashCount = 0.5f;
		if (!isTracking && isOutSight) {
			mesh.enabled = true;
			StartCoroutine (SightFlash ());
		}
		
		if (!isTracking) {
			isTracking = true;
		}
	}

	public void SetSightState (bool isEnableMesh, bool isEnableBox) {
		
		if (isEnableMesh) {
			mesh.enabled = true;
		} else {
			mesh.enabled = false;
		}
		
		if (isEnableBox) {
			box.enabled = true;
		} else {
			box.enabled = false;
		}
	}

	public void CheckObstacle (List<BoxCollider2D> obstacleBoxs) {
		for (int i = 0; i < obstacleBoxs.Count; i++) {
			if (obstacleBoxs[i].enabled) {
				// Positions must match exactly for the box to be disabled, and nothing here turns
				// it back on.
				if (transform.position.x == obstacleBoxs[i].transform.position.x) {
					if (transform.position.y == obstacleBoxs[i].transform.position.y) {
						box.enabled = false;
						break;
					}
				}
			}
		}
	}

	public void SetNormalSight () {
		isTracking = false;
	}

	public void SetRelease () {
		
		isTracking = false;
		
		flashCount = 0.5f;
		StartCoroutine (SightFlash ());
	}

	IEnumerator SightFlash () {
		
		yield return new WaitForSeconds (0.1f);
		
		flashColor = new Color (1, 1, 1, flashCount);

		// Starting from 0.5, alpha drops by 0.1 every 0.1 s; afterwards the mesh is hidden and
		// alpha returns to 0.5 for the next flash.
		while (flashCount > 0) {
			flashCount -= 0.1f;
			flashColor.a = flashCount;
			mesh.material.SetColor ("_TintColor", flashColor);
			yield return new WaitForSeconds (0.1f);
		}
		
		mesh.enabled = false;
		
		flashColor.a = 0.5f;
		mesh.material.SetColor ("_TintColor", flashColor);
	}
}
