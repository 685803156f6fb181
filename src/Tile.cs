using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class Tile : MonoBehaviour {
	public string direction = "right";
	int _x;
	public int X {
		set {
			this._x = value;
			this.transform.localPosition = new Vector3(ConvertToXPos(value), this.transform.localPosition.y, this.transform.localPosition.z);
		}
		get { return _x; }
	}
	int _y;
	public int Y {
		set {
			this._y = value;
			this.transform.localPosition = new Vector3(this.transform.localPosition.x, ConvertToYPos(value), this.transform.localPosition.z);
		}
		get { return _y; }
	}
	public string type;
	public string assetName;
	
	public string artKey = string.Empty;
	public int setCount = -1;
	public tk2dSprite sprite;
	
	public bool isHighLighted;
	public bool isHiddenObjHiLighted;
	public bool isMapObjectEntered;
	public bool isMapObjectPlaced;
	public bool isHiddenMapObjectPlaced;
	
	public bool canSelect;
	public bool isSelected;
	
	Collider2D mapObjectCollider;
	MapObject mapObject;
	
	public GameObject fenceFrontPrefab;
	public GameObject fenceSidePrefab;
	public List<Fence> fences;
	
	public GameObject doorFrontPrefab;
	public GameObject doorSidePrefab;
	public List<Door> doors;

	public GameObject border;

	GameObject fence;
	
	GameObject door;
	
	public float ConvertToXPos(int x) {
		return x * 0.32f;
	}
	public float ConvertToYPos(int y) {
		return y * 0.32f;
	}
	
	void Awake () {
		this.sprite = GetComponent<tk2dSprite>();
		this.type = "base";
		this.assetName = "none";

		this.setCount = -1;
		
		this.fences = new List<Fence>();
		this.doors = new List<Door>();
	}
	
	void Start () {
		
	}
	
	void Update () {
		// Only the piece being dragged enters a tile; a piece placed earlier stays recorded on its
		// tile but no longer counts.
		if (this.mapObjectCollider != null && this.mapObject == MapEditorManager.SelectedMapObject) {
			GameObject temp = this.mapObjectCollider.gameObject;
			Vector2 objectCenter = temp.GetComponent<BoxCollider2D>().center;
			Vector2 objectPosition = new Vector2(temp.transform.position.x, temp.transform.position.y);
			if (objectPosition.x >= this.transform.position.x - 0.16f && 
			    objectPosition.x <= this.transform.position.x + 0.16f &&
			    objectPosition.y >= this.transform.position.y - 0.16f && 
			    objectPosition.y <= this.transform.position.y + 0.16f) {
				this.isMapObjectEntered = true;
			} else {
				this.isMapObjectEntered = false;
			}
		} else {
			this.isMapObjectEntered = false;
			UndoHighLight();
		}
	}
	
	public void SetTile(int x, int y, string type) {
		this.X = x;
		this.Y = y;
	}
	
	public void AdjustMapSize(int x, int y) {
		float extentX = 0f;
		float extentY = 0f;
		
		extentX = ((0.32f * x) / 2f) - 0.16f;
		extentY = ((0.32f * y) / 2f) - 0.16f;
		this.transform.localPosition = new Vector3(this.transform.localPosition.x - extentX, this.transform.localPosition.y - extentY, this.transform.localPosition.z);
	}
	
	public void DoHighLight() {
		if (MapEditorManager.SelectedMapObject != null && MapEditorManager.SelectedMapObject.isHiddenObject) {
			if (this.isHiddenMapObjectPlaced) {
				return;
			}

			this.sprite.color = Color.magenta;
			isHiddenObjHiLighted = true;
			isHiddenMapObjectPlaced = false;
		} else if (MapEditorManager.SelectedMapObject != null) {
			if (this.isMapObjectPlaced) {
				return;
			}
			
			Color color = new Color (47, 255, 48, 255);
			this.sprite.color = Color.green;
			this.isHighLighted = true;
			this.isMapObjectPlaced = false;
		}
	}
	
	public void UndoHighLight() {
		if (MapEditorManager.SelectedMapObject != null && MapEditorManager.SelectedMapObject.isHiddenObject) {
			if (this.isHiddenMapObjectPlaced || this.canSelect) {
				return;
			}
			if (!this.isMapObjectPlaced) {
				Color color = new Color (1f, 1f, 1f, 1f);
				this.sprite.color = color;
			}
			isHiddenObjHiLighted = false;
			isMapObjectEntered = false;
		} else if (MapEditorManager.SelectedMapObject != null) {
			if (this.isMapObjectPlaced || this.canSelect) {
				return;
			}
			
			Color color = new Color (1f, 1f, 1f, 1f);
			this.sprite.color = color;
			this.isHighLighted = false;
			this.isMapObjectEntered = false;
		}
	}

	public void DoHilightForMapObjectPlaced() {
		if (MapEditorManager.SelectedMapObject != null && MapEditorManager.SelectedMapObject.isHiddenObject) {
			isHiddenObjHiLighted = false;
			isHiddenMapObjectPlaced = true;
		} else if (MapEditorManager.SelectedMapObject != null) {
			Color color = new Color (47, 255, 48, 255);
			this.sprite.color = Color.red;
			this.isHighLighted = false;
			this.isMapObjectPlaced = true;
		}
	}
	
	public void UndoHilightForMapObjectPlaced() {
		if (MapEditorManager.SelectedMapObject != null && MapEditorManager.SelectedMapObject.isHiddenObject) {
			if (this.canSelect) {
				return;
			}
			isHiddenMapObjectPlaced = false;
			isMapObjectEntered = false;
		} else if (MapEditorManager.SelectedMapObject != null) {
			if (this.canSelect) {
				return;
			}
			
			Color color = new Color(255, 255, 255, 255);
			this.sprite.color = color;
			isMapObjectPlaced = false;
			isMapObjectEntered = false;
		}
	}
	
	protected void OnTriggerEnter2D(Collider2D collider) {
		if (MapEditorManager.SelectedMapObject != null && MapEditorManager.SelectedMapObject.collider2D == collider) {
			this.mapObjectCollider = collider;
			this.mapObject = mapObjectCollider.gameObject.GetComponent<MapObject>();
		}
	}
	
	protected void OnTriggerExit2D (Collider2D collider) {
		this.mapObjectCollider = null;
		this.mapObject = null;
		this.isMapObjectEntered = false;
		this.UndoHighLight();
	}
	
	void OnMouseDown () {
		if (this.isSelected == false) {
			MapEditorManager.selectedTile = Selected ();
		} else {
			Deselecte();
		}
	}
	
	public Tile Selected() {
		if (!this.canSelect) {
			return null;
		}
		if (this.isMapObjectPlaced) {
			return null;
		}
		this.isSelected = true;
		Debug.Log ("Tile Selected : X = " + this.X.ToString() + ", Y = " + this.Y.ToString());
		this.sprite.color = Color.yellow;
		
		return this;
	}
	
	public void Deselecte() {
		if (this.isSelected) {
			this.isSelected = false;
			Color color = new Color(255, 255, 255, 255);
			this.sprite.color = color;
			Debug.Log ("Tile Deselected");
		}
	}
	
	public void InitTile() {
		UndoHighLight();
		UndoHilightForMapObjectPlaced();
		this.isHighLighted = false;
		this.isHiddenObjHiLighted = false;
		this.isMapObjectEntered = false;
		this.isMapObjectPlaced = false;
		this.mapObjectCollider = null;
	}
	
	public void AddFence(FENCE_DIRECTION direction, string filename) {
		if (!CheckFenceAvailable(direction)) {
			return;
		}

		if(direction == FENCE_DIRECTION.Left || direction == FENCE_DIRECTION.Right) {
			fence = MapEditorManager.mapObjectContainer.CreateGameObject <Fence> (LevelAndScaleMaker.instance.episodeText, "bg", filename + "_right").gameObject;

			float tempX = 0;
			if (direction == FENCE_DIRECTION.Left) {
				tempX = -0.16f;
			} else {
				tempX = 0.16f;
			}
			fence.transform.position = new Vector3(this.transform.position.x + tempX, this.transform.position.y, - 2);
		}
		if (direction == FENCE_DIRECTION.Up || direction == FENCE_DIRECTION.Down) {
			fence = MapEditorManager.mapObjectContainer.CreateGameObject <Fence> (LevelAndScaleMaker.instance.episodeText, "bg", filename + "_up").gameObject;

			float tempY = 0;
			if (direction == FENCE_DIRECTION.Down) {
				tempY = -0.16f;
			} else {
				tempY = 0.16f;
			}
			fence.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + tempY, - 2);
		}
		
		if (fence != null) {
			Fence tempFence = fence.GetComponent<Fence>();
			tempFence.fenceDirection = direction;
			fences.Add (tempFence);
			fence = null;
		}
	}
	
	public void RemoveFence(FENCE_DIRECTION direction) {
		for (int i = 0; i < fences.Count; i++) {
			if (fences[i].fenceDirection == direction) {
				Fence tempFence = fences[i];
				fences.Remove(fences[i]);
				Destroy(tempFence.gameObject);
				return;
			}
		}
	}
	
	bool CheckFenceAvailable(FENCE_DIRECTION direction)	{
		if (fences.Count == 4) {
			return false;
		}
		
		for (int i = 0; i < fences.Count; i++) {
			if (fences[i].fenceDirection == direction) {
				return false;
			}
		}
		
		return true;
	}
	
	public Door AddDoor(DOOR_DIRECTION direction, string type, int setCount) {
		if (!CheckDoorAvailable(direction)) {
			return null;
		}

		if(direction == DOOR_DIRECTION.Left || direction == DOOR_DIRECTION.Right) {
			if(type == "door_fence") {
				door = MapEditorManager.mapObjectContainer.CreateGameObject <Door> (LevelAndScaleMaker.instance.episodeText, "bg", "fence_close_right").gameObject;
			} else if (type == "door") {
				door = MapEditorManager.mapObjectContainer.CreateGameObject <Door> (LevelAndScaleMaker.instance.episodeText, "bg", "bg_door" + setCount.ToString() + "_none_right").gameObject;
			}
			
			float tempX = 0;
			if (direction == DOOR_DIRECTION.Left) {
				tempX = -0.16f;
			} else {
				tempX = 0.16f;
			}
			door.transform.position = new Vector3(this.transform.position.x + tempX, this.transform.position.y, - 2);
		}
		if (direction == DOOR_DIRECTION.Up || direction == DOOR_DIRECTION.Down) {
			if(type == "door_fence") {
				door = MapEditorManager.mapObjectContainer.CreateGameObject <Door> (LevelAndScaleMaker.instance.episodeText, "bg", "fence_close_up").gameObject;
			} else if (type == "door") {
				door = MapEditorManager.mapObjectContainer.CreateGameObject <Door> (LevelAndScaleMaker.instance.episodeText, "bg", "bg_door" + setCount.ToString() + "_none_up").gameObject;
			}
			
			float tempY = 0;
			if (direction == DOOR_DIRECTION.Down) {
				tempY = -0.16f;
			} else {
				tempY = 0.16f;
			}
			door.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + tempY, - 2);
		}
		
		if(direction == DOOR_DIRECTION.None) {
			if(type == "door_fence") {
				door = MapEditorManager.mapObjectContainer.CreateGameObject <Door> (LevelAndScaleMaker.instance.episodeText, "bg", "fence_close_up").gameObject;
			} else if (type == "door") {
				door = MapEditorManager.mapObjectContainer.CreateGameObject <Door> (LevelAndScaleMaker.instance.episodeText, "bg", "bg_door" + setCount.ToString() + "_none_up").gameObject;
			}
			door.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, - 2);
		}
		
		if (door != null) {
			Door tempDoor = door.GetComponent<Door>();
			tempDoor.doorDirection = direction;
			doors.Add (tempDoor);
			door = null;
			
			return tempDoor;
		} else {
			return null;
		}
	}
	
	public void RemoveDoor(DOOR_DIRECTION direction) {
		for (int i = 0; i < doors.Count; i++) {
			if (doors[i].doorDirection == direction) {
				Door temp = doors[i];
				if(temp.key != null) {
					if(MapEditorManager.doorKeyList.Contains(temp.key)) {
						MapEditorManager.doorKeyList.Remove(temp.key);
					}
					Destroy(temp.key.gameObject);
				}
				doors.Remove(doors[i]);
				Destroy(temp.gameObject);
				return;
			}
		}
	}
	
	bool CheckDoorAvailable(DOOR_DIRECTION direction)	{
		if (doors.Count == 4) {
			return false;
		}
		
		for (int i = 0; i < doors.Count; i++) {
			if (doors[i].doorDirection == direction) {
				return false;
			}
		}
		
		return true;
	}
	
	public void Flip()	{
		this.transform.localScale = new Vector3(this.transform.localScale.x * - 1, 1, 1);
		if (transform.localScale.x > 0) {
			direction = "right";
		} else {
			direction = "left";
		}
	}
}
