/*
 * A draggable key for a door. On mouse release with positions set, it registers once in the shared
 * key list. On destroy, it asks the manager to delete it if it counts as placed.
 */
using UnityEngine;

public class DoorKey : MapObject {

	public string type;
	public int setCount;

	protected override void Awake () {
		base.Awake();
	}

	protected override void OnMouseDown() {
		base.OnMouseDown();
	}

	protected override void OnMouseDrag() {
		base.OnMouseDrag();
	}

	protected override void OnMouseUp() {
		base.OnMouseUp();

		if(positions != null)
		{
			if(MapEditorManager.doorKeyList.Contains(this) == false)
			{
				MapEditorManager.doorKeyList.Add(this);
			}
		}
	}

	void OnDestroy()
	{
		// The manager deletes the object only if it is in placedMapObjects.
		if(MapEditorManager.placedMapObjects.Contains(this) == true)
    	{
    		MapEditorManager.DeleteMapObject(this.gameObject);
    	}
	}
}
