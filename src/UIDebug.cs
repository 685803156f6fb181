/*
 * Holds four debug toggle flags; Awake publishes the latest instance through a static field.
 */
using UnityEngine;

public class UIDebug : MonoBehaviour {

	public static UIDebug instance;

	public bool zombieEye 		= true;
	public bool zombieSight 	= true;
	public bool zombieConflict 	= true;
	public bool trapReady		= true;

	void Awake() {
		instance = this;
	}
	
	void OnGUI () {
	
	}
}
