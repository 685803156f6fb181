/*
 * Hides a sight marker's mesh and child 2D collider once its shadow count reaches two. That
 * happens when an obstacle shares its exact position, or when a zombie on its tile faces the
 * player one tile away. Positions are compared with exact float equality, so all objects must sit
 * on matching grid coordinates. ResetShadow zeroes the count and shows the marker again.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponSightState : MonoBehaviour {

	private int shadow;

	private MeshRenderer 	meshRenderer;
	private BoxCollider2D 	boxCollider;

	private GameObject player;

	void Awake() {
		meshRenderer 	= GetComponent<MeshRenderer>();
		boxCollider		= GetComponentInChildren<BoxCollider2D>();
	}

	public int ShadowValue{
		get{ return shadow; }
		set{ 
			// Adds instead of assigning: from 0, setting 2 gives 2 and hides the marker; setting
			// it again gives 4, and the marker stays hidden.
			shadow += value;

			if(shadow == 2) {
				meshRenderer.enabled 	= false;
				boxCollider.enabled		= false;
			}
		}
	}

	public void ResetShadow() {
		shadow = 0;
		meshRenderer.enabled 	= true;
		boxCollider.enabled 	= true;
	}

	public void CheckSight(List<GameObject> obstacles) {
		for (int i=0; i<obstacles.Count; ++i) {
			if(this.transform.position.x == obstacles[i].transform.position.x) {
				if(this.transform.position.y == obstacles[i].transform.position.y) {
					ShadowValue = 2;
				}
			}
		}
	}

	public void CheckZombieFront(List<GameObject> zombies) {
		// Fetches the player on first use and keeps it for later calls.
		if(player == null) {
			player = StageManager.instance.GetPlayer();
		}

		for (int i=0; i<zombies.Count; ++i) {
			if(this.transform.position.x == zombies[i].transform.position.x) {
				if(this.transform.position.y == zombies[i].transform.position.y) {
					if(zombies[i].GetComponent<ZombieManager>().zombieState._lookDir == ZombieManager.EnumLookDirection.Left) {
						// Facing left needs the player at the zombie's x minus one; the checks
						// below use x plus one for right, y plus one for up and y minus one for
						// down.
						if(zombies[i].transform.position.x - 1 == player.transform.position.x){
							ShadowValue = 2;
							
							continue;
						}
					}

					if(zombies[i].GetComponent<ZombieManager>().zombieState._lookDir == ZombieManager.EnumLookDirection.Right) {
						if(zombies[i].transform.position.x + 1 == player.transform.position.x){
							ShadowValue = 2;
							
							continue;
						}
					}

					if(zombies[i].GetComponent<ZombieManager>().zombieState._lookDir == ZombieManager.EnumLookDirection.Up) {
						if(zombies[i].transform.position.y + 1 == player.transform.position.y){
							ShadowValue = 2;

							continue;
						}
					}

					if(zombies[i].GetComponent<ZombieManager>().zombieState._lookDir == ZombieManager.EnumLookDirection.Down) {
						if(zombies[i].transform.position.y - 1 == player.transform.position.y){
							ShadowValue = 2;
						}
					}
				}
			}
		}
	}
}
