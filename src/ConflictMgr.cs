/*
 * Groups objects that share a position, using five fixed slots. SetConflict adds an object to the
 * first occupied slot whose anchor position matches and marks that group as a conflict. If no slot
 * matches, it starts a new group in the first empty slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConflictMgr : MonoBehaviour 
{
	private ConflictGroup group1;
	private ConflictGroup group2;
	private ConflictGroup group3;
	private ConflictGroup group4;
	private ConflictGroup group5;

	/// <summary>
	/// An empty slot is a default struct with _cnt 0. The constructor starts at _cnt 1 with the
	/// given object as the anchor.
	/// </summary>
	public struct ConflictGroup
	{
		public List<GameObject> _gameObjects;
		public Transform _transform;
		public bool _isConflict;
		public int _cnt;

		public ConflictGroup(GameObject obj)
		{
			_gameObjects = new List<GameObject>();
			_gameObjects.Add(obj);
			_transform = obj.transform;
			_isConflict = false;
			_cnt = 1;
		}
	}

	public void SetConflict(GameObject obj)
	{
		// Unity's Vector3 equality is approximate, so positions within a tiny distance count as
		// equal.
		if(group1._cnt != 0 && group1._transform.position == obj.transform.position)
		{
			group1._gameObjects.Add(obj);
			group1._cnt++;
			group1._isConflict = true;
		}
		else if(group2._cnt != 0 && group2._transform.position == obj.transform.position)
		{
			group2._gameObjects.Add(obj);
			group2._cnt++;
			group2._isConflict = true;
		}
		else if(group3._cnt != 0 && group3._transform.position == obj.transform.position)
		{
			group3._gameObjects.Add(obj);
			group3._cnt++;
			group3._isConflict = true;
		}
		else if(group4._cnt != 0 && group4._transform.position == obj.transform.position)
		{
			group4._gameObjects.Add(obj);
			group4._cnt++;
			group4._isConflict = true;
		}
		else if(group5._cnt != 0 && group5._transform.position == obj.transform.position)
		{
			group5._gameObjects.Add(obj);
			group5._cnt++;
			group5._isConflict = true;
		}
		else if(group1._cnt == 0)
		{
			group1 = new ConflictGroup(obj);
		}
		else if(group2._cnt == 0)
		{
			group2 = new ConflictGroup(obj);
		}
		else if(group3._cnt == 0)
		{
			group3 = new ConflictGroup(obj);
		}
		else if(group4._cnt == 0)
		{
			group4 = new ConflictGroup(obj);
		}
		else if(group5._cnt == 0)
		{
			group5 = new ConflictGroup(obj);
		}
	}
}
