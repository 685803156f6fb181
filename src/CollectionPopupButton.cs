using UnityEngine;

/// <summary>
/// Holds the episode number chosen for a popup; starts at 1 until OnSetEpisode overwrites it.
/// </summary>
public class CollectionPopupButton : MonoBehaviour {

	public int episode = 1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnSetEpisode( int _episode ){
		episode = _episode;
	}
}
