using UnityEngine;

/// <summary>
/// Puts this renderer on the "BG" sorting layer as soon as it wakes.
/// </summary>
public class BackgroundUpSorting : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		this.renderer.sortingLayerName = "BG";
	}
	
	
}
