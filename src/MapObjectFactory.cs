using UnityEngine;

/// <summary>
/// Carries no behaviour. Both lifecycle methods are empty.
/// </summary>
public class MapObjectFactory : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
