/*
 * Places a sight marker showLevel units from a zombie, in the player's direction, and flashes it.
 * After 0.1 seconds it appears at alpha 0.5 and holds for showLevel/10 seconds. It then fades by
 * 0.1 every 0.07 seconds and is hidden.
 */
using UnityEngine;
using System.Collections;

public class GlobalSight : MonoBehaviour {

	public MeshRenderer mesh;
	private Color flashColor;
	private float flashCount = 0.5f;

	public void SetGlobalSight(GlobalSightManager.PlayerDirection pDir, Vector3 zombiePos, int showLevel)
	{
		Vector3 pos = zombiePos;

		switch(pDir)
		{
		case GlobalSightManager.PlayerDirection.Left:
			transform.eulerAngles = new Vector3(0, 0, 0);
			pos.x -= showLevel;
			break;
		case GlobalSightManager.PlayerDirection.Right:
			transform.eulerAngles = new Vector3(0, 0, 0);
			pos.x += showLevel;
			break;
		case GlobalSightManager.PlayerDirection.Up:
			// Up and Down rotate the marker 90 degrees about z; Left and Right leave it unrotated.
			transform.eulerAngles = new Vector3(0, 0, 90);
			pos.y += showLevel;
			break;
		case GlobalSightManager.PlayerDirection.Down:
			transform.eulerAngles = new Vector3(0, 0, 90);
			pos.y -= showLevel;
			break;
		}

		// Depth grows with y: y = 3 gives z = 32, and y = -1 gives z = -8.
		pos.z = (pos.y * 10) + 2.0f;
		transform.position = pos;

		StartCoroutine(CoSightFlash(showLevel));
	}

	IEnumerator CoSightFlash(int showLevel)
	{
		yield return new WaitForSeconds(0.1f);
		mesh.enabled = true;
		flashCount = 0.5f;
		flashColor = new Color(1.0f, 1.0f, 1.0f, flashCount);
		mesh.material.SetColor("_TintColor", flashColor);
		yield return new WaitForSeconds(showLevel / 10.0f);
		while(flashCount > 0.0f)
		{
			flashCount -= 0.1f;
			flashColor.a = flashCount;
			mesh.material.SetColor("_TintColor", flashColor);
			yield return new WaitForSeconds(0.07f);
		}

		mesh.enabled = false;
		flashCount = 0.5f;
	}

}
