/*
 * Lets the map editor place sprite objects on the tile grid with the mouse. A left press picks the
 * object up and makes it MapEditorManager.SelectedMapObject, a drag moves it under the cursor, and
 * a release snaps it to the mean position of the highlighted tiles and records those tiles in
 * positions. Holding left Control on press builds a copy through
 * MapObjectContainer.CreateGameObject, and the copy follows the cursor in Update until its own
 * release. A right click toggles a separate selection that stops left presses and drags from
 * moving the object. Rotation swaps the cell footprint, and Flip mirrors the sprite.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class MapObject : MonoBehaviour {

	/// <summary>
	/// Grid cells the object covers. OnMouseUp rebuilds it from the highlighted tiles on every
	/// release that finds a tile list.
	/// </summary>
	public ObjectPosition[] positions;

	public string assetName;
	public string filename;
	public string artKey;
	public string collectionName;
	public Sprite[] sprites;
	public SpriteRenderer spriteRenderer;
	public tk2dSprite sprite;
	public BoxCollider2D boxCollider;
	/// <summary>
	/// Footprint in whole cells. Awake derives it from the collider,
	/// MapObjectContainer.CreateGameObject overwrites it from the art table, and each quarter turn
	/// swaps the two values.
	/// </summary>
	public int sizeX;
	public int sizeY;
	
	public static string[] directionTypes = { "left", "right", "up", "down" };

	public bool isSelected;
	public bool isRightButtonSelected;
	/// <summary>
	/// True while a fresh copy tracks the cursor each frame; the first release that reaches the
	/// placement code clears it.
	/// </summary>
	public bool isCopied;
	/// <summary>
	/// Chooses the hidden-object tile query in OnMouseUp and makes a release redraw the highlights
	/// of placed objects.
	/// </summary>
	public bool isHiddenObject;
	public bool isReselected;
	/// <summary>
	/// Object spawned from this one by a Control-click; OnMouseUp compares it with the current
	/// selection.
	/// </summary>
	public MapObject copiedMapObject;
	public MAP_OBJECT_DIRECTION mapObjectDirection;
	public int objectID;
	
	private tk2dCamera tk2dCamera;
	
	protected virtual void Awake ()
	{
		spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		
		sprite = gameObject.GetComponent<tk2dSprite>();
		
		boxCollider = gameObject.GetComponent<BoxCollider2D>();
	
		tk2dCamera = FindObjectOfType<tk2dCamera>();
		
		// Takes the first entry of sprites whose name equals assetName; with an empty assetName
		// the renderer keeps its current sprite.
		if(sprites != null)
		{
			for(int i = 0; i < sprites.Length; i++)
			{
				if(!string.IsNullOrEmpty(assetName) && sprites[i].name == assetName)
				{
					spriteRenderer.sprite = sprites[i];
					
					break;
				}
			}
		}
		
		// The collider is re-centred on the object so that its cell count matches the sprite's
		// middle.
		if(boxCollider != null)
		{
			boxCollider.center = new Vector2(0, 0);
			
			// Collider size becomes cells by truncation plus one: a width of 1.0 gives (int)(1.0 /
			// 0.32) + 1 = 3 + 1 = 4.
			sizeX =  (int)(boxCollider.size.x / 0.32f) + 1;
			sizeY = (int)(boxCollider.size.y / 0.32f) + 1;
		}
		
		
		// Starts every object at depth -1; CreateGameObject sets its own depth for each type
		// afterwards.
		transform.position = new Vector3(transform.position.x, transform.position.y, -1);
		
	}
	
	void Update()
	{
		// While a copy is in flight, it takes the selection back and follows the cursor every
		// frame at its own depth.
		if(isCopied)
		{
			MapEditorManager.SelectedMapObject = this;
			
			//Copy object
			Vector3 touchPosition = this.tk2dCamera.camera.ScreenToWorldPoint(Input.mousePosition);
			this.transform.position = new Vector3(touchPosition.x, touchPosition.y, this.transform.position.z);
		}
	}
	
	protected virtual void OnMouseDown()
	{
		// Objects with a Fence component ignore mouse input here, and so does every object while
		// tile selection is on.
		if(GetComponent<Fence>() != null)
		{
			return;
		}
		
		if(isCopied)
		{
			return;
		}
		
		if(MapEditorManager.canSelectTile)
		{
			return;
		}
		
		// A Control-click leaves this object in place and builds an Obstacle copy from the same
		// collection and file name for the current episode.
		if(Input.GetKey(KeyCode.LeftControl))
		{
			Debug.Log ("Object Copied : "+ filename);
			MapObjectContainer mapObjectContainer = FindObjectOfType<MapObjectContainer>();
			
			if(mapObjectContainer != null)
			{
				Obstacle instantiatedObstacle = mapObjectContainer.CreateGameObject<Obstacle>(LevelAndScaleMaker.instance.episodeText, this.collectionName, this.filename);
				
				if(instantiatedObstacle != null)
				{
					instantiatedObstacle.isCopied = true;
					this.tk2dCamera = FindObjectOfType<tk2dCamera>();
		
					Vector3 touchPosition = this.tk2dCamera.camera.ScreenToWorldPoint(Input.mousePosition);
					instantiatedObstacle.transform.position = new Vector3(touchPosition.x, touchPosition.y, instantiatedObstacle.transform.position.z);
					
					copiedMapObject = instantiatedObstacle;
					MapEditorManager.SelectedMapObject = null;
					// The copy replaces this object as the selection, so this object's release
					// takes the early return below.
					MapEditorManager.SelectedMapObject = copiedMapObject;
				}
			}
			
			return;
		}
		
		// An object picked with the right button is not moved by a left press.
		if(isRightButtonSelected)
		{
			return;
		}
		
		this.tk2dCamera = FindObjectOfType<tk2dCamera>();
		
		Vector3 touchObjectPosition = this.tk2dCamera.camera.ScreenToWorldPoint(Input.mousePosition);
		// Centres the object on the cursor before selecting it and keeps its depth.
		this.transform.position = new Vector3(touchObjectPosition.x, touchObjectPosition.y, this.transform.position.z);
		
		
		MapEditorManager.SelectedMapObject = null;
		MapEditorManager.SelectedMapObject = this;
		
		// Runs only after the selection points at this object.
		MapEditorManager.CheckPlacedMapObjectReselected();
	}
	
	
	protected virtual void OnMouseDrag()
	{
		if(GetComponent<Fence>() != null)
		{
			return;
		}
		
		if(MapEditorManager.canSelectTile)
		{
			return;
		}
		
		if(isRightButtonSelected)
		{
			return;
		}

		// With Control held, the press made a copy, so the drag moves the copy and leaves this
		// object still.
		if(Input.GetKey(KeyCode.LeftControl))
		{
			return;
		}
		
		// Uses the camera that Awake or the last press looked up.
		Vector3 touchPosition = this.tk2dCamera.camera.ScreenToWorldPoint(Input.mousePosition);
		this.transform.position = new Vector3(touchPosition.x, touchPosition.y, this.transform.position.z);
		
		
	}
	
	protected virtual void OnMouseUp()
	{
		if(GetComponent<Fence>() != null)
		{
			return;
		}
		
		if(MapEditorManager.canSelectTile)
		{
			return;
		}

		// The source of a fresh copy stays where it is; the copy is placed on its own release.
		if(copiedMapObject != null && MapEditorManager.SelectedMapObject == copiedMapObject)
		{
			return;
		}

		if(isCopied)
		{
			// A released copy stops following the mouse.
			isCopied = false;
		}
		
		List<Tile> tileList = null;
		if(!isHiddenObject)
		{
			tileList = MapEditorManager.tileFactory.GetHilightedTiles();
		}
		else
		{
			tileList = MapEditorManager.tileFactory.GetHilightedTilesForHiddenObj();
		}
		
		
		if(tileList != null)
		{
			// Replaces the earlier positions wholesale, one entry per highlighted tile.
			this.positions = new ObjectPosition[tileList.Count];
			
			float posX = 0;
			float posY = 0;
			for(int i = 0; i < tileList.Count; i++)
			{
				// Sums tile world positions to centre the object on them: tiles at x 0 and 0.32
				// put it at x 0.16.
				posX += tileList[i].transform.position.x;
				posY += tileList[i].transform.position.y;
				
				this.positions[i].X = tileList[i].X;
				this.positions[i].Y = tileList[i].Y;
				
				tileList[i].DoHilightForMapObjectPlaced();
			}
			
			posX /= tileList.Count;
			posY /= tileList.Count;
			
			this.transform.position = new Vector3(posX, posY, this.transform.position.z);
			
			// The selected object enters placedMapObjects only once, and its index there becomes
			// objectID. A re-placed object therefore keeps the index it got first.
			if(!MapEditorManager.placedMapObjects.Contains(MapEditorManager.SelectedMapObject))
			{
				MapEditorManager.placedMapObjects.Add(MapEditorManager.SelectedMapObject);
			}
			
			this.isReselected = false;
			
			this.objectID = MapEditorManager.placedMapObjects.IndexOf(MapEditorManager.SelectedMapObject);
			
			
			
		}
		
		// Every release that gets past the early returns clears the selection, even when no tiles
		// were highlighted.
		MapEditorManager.SelectedMapObject = null;
		
		if(isHiddenObject)
		{
			Debug.Log ("Hidden Object Placed");
			MapEditorManager.DoHilightPlacedMapObjects();
		}
	}
	
	protected virtual void OnMouseOver()
	{
		
                // A right click toggles the right-button selection. Picking an object also clears
                // the left selection.
                if(Input.GetMouseButtonDown(1))
                {
                Debug.Log("Right button clicked");
			if(!isRightButtonSelected)
			{
				isRightButtonSelected = true;
				MapEditorManager.rightButtonSelectedMapObject = null;
				MapEditorManager.rightButtonSelectedMapObject = this;
				MapEditorManager.SelectedMapObject = null;
			}
			else
			{
				// A second right click on the same object releases it from both selections.
				MapEditorManager.rightButtonSelectedMapObject = null;
				MapEditorManager.SelectedMapObject = null;
				isRightButtonSelected = false;
			}
		}
	}
	
	public void RotateLeft()
	{
		// Quarter turn counter-clockwise. The footprint swaps, so 2x3 cells become 3x2.
		transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z + 90));
		
		int tempValue = 0;
		
		tempValue = sizeX;
		sizeX = sizeY;
		sizeY = tempValue;
		
	}
	
	public void RotateRight()
	{
		// Quarter turn clockwise, with the same footprint swap as RotateLeft.
		transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z - 90));
		
		int tempValue = 0;
		
		tempValue = sizeX;
		sizeX = sizeY;
		sizeY = tempValue;
		
	}
	
	public virtual void Flip()
	{
		// Negates the x scale and resets y and z scale to 1; Obstacle overrides this to track its
		// facing.
		transform.localScale = new Vector3(-1 * transform.localScale.x, 1, 1);
	}
}
