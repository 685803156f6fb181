/*
 * Keeps open popups in GameManager.popupList in creation order. Only the last-registered popup
 * reacts to Escape by destroying itself, and OnDestroy unregisters it so the next one becomes
 * topmost.
 */
using System.Collections.Generic;
using UnityEngine;

public class Modal : MonoBehaviour
{
	void Awake()
	{
		GameManager.popupList.Add(this);
	}

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		if(GameManager.popupList.Count - 1 == GameManager.popupList.IndexOf(this))
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				DeleteModal();
			}
		}
	}

	public void DeleteModal()
	{
		Debug.Log("Call DeleteModal()");

		Destroy(gameObject);
	}

	void OnDestroy()
	{
		if(GameManager.popupList.Contains(this))
		{
			GameManager.popupList.Remove(this);
		}
	}
}
