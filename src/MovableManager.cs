/*
 * Colours a movement marker for one grid cell. MovableCheck shows or hides the marker and turns it
 * red when an active zombie or a triggered trap sits at exactly the same position. The zombie and
 * trap lists are fetched from StageManager in Start, so MovableCheck needs Start to have run.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovableManager : MonoBehaviour {

	public SpriteRenderer spriteRenderer;

	List<TrapManager> trapManagers;
	List<ZombieManager> zombieManagers;

	void Start () {
		
		trapManagers = StageManager.instance.GetTrapManagers ();
		zombieManagers = StageManager.instance.GetZombieManagers ();

	}

	public void MovableCheck (bool isBlock) {

		// Resetting to white first keeps a red tint from an earlier check from lingering.
		spriteRenderer.color = new Color(1,1,1,1);

		if (isBlock) {
			
			spriteRenderer.enabled = false;
		
		} else {
			
			spriteRenderer.enabled = true;
		
		}
		
		for (int i=0; i<zombieManagers.Count; i++) {

			// Positions are compared with exact float equality, so the marker and the zombie must
			// share identical grid coordinates.
			if (transform.position.x == zombieManagers [i].transform.position.x) {

				if(transform.position.y == zombieManagers[i].transform.position.y) {

					if(!zombieManagers[i].zombieState.isSturn && !zombieManagers[i].zombieState.isConflict) {

						spriteRenderer.color = Color.red;
						return ;
					}
					else if (zombieManagers[i].sturnCount == 1)
					{
						spriteRenderer.color = Color.red;
						return ;
					}


				}

			}

		}

		for (int i=0; i<trapManagers.Count; i++) {

			if (transform.position.x == trapManagers [i].transform.position.x) {
				
				if(transform.position.y == trapManagers [i].transform.position.y) {

					if(trapManagers[i].trapState._type == TrapManager.EnumType.Trap || trapManagers[i].trapState._type == TrapManager.EnumType.TrapSet ) {
					
						if(trapManagers[i].fxTrapOn.isPlaying || trapManagers[i].fxTrapReady.isPlaying ) {
						
							spriteRenderer.color = Color.red;
							return ;
						}
					
					}

				}

			}
			
		}

	
	}

}
