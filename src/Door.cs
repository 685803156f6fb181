/*
 * A draggable editor door that may own a DoorKey, drawn as a red line to its key. Calling SetDoor
 * with type "door" spawns the key at the screen centre. A "door_fence" door ignores every mouse
 * event. On release, a placed door joins the first tile at its first grid position. When the door
 * is destroyed, its key is removed and destroyed only if the key list holds it.
 */
using UnityEngine;

public class Door : MapObject {

	/// <summary>
	/// The two type strings that SetDoor and the mouse handlers compare against.
	/// </summary>
	public static string[] doorTypes = new string[]{"door_fence", "door"};

	public string type;
	public DOOR_DIRECTION doorDirection;
	public DoorKey keyPrefab;
	public DoorKey key;

	/// <summary>
	/// These stay -1 until SetDoor assigns them.
	/// </summary>
	public int setCount = -1;
	public int openCount = -1;
	public int closeCount = -1;

	private tk2dCamera tk2dCam;
	
	/// <summary>
	/// Integer division puts the key spawn point at the screen centre; for example, 1025 wide gives
	/// 512.
	/// </summary>
	private float initPosX = Screen.width / 2;
	private float initPosY = Screen.height / 2;
	private float initPosZ = -1;
	
	protected override void Awake () {
		base.Awake();
		// A z of -2 keeps the door in front of objects at greater depth.
		transform.position = new Vector3(transform.position.x, transform.position.y, -2f);

		LineRenderer lineRenderer = gameObject.AddComponent<LineRenderer>();

		lineRenderer.material = new Material(Shader.Find("Particles/Alpha Blended"));
		lineRenderer.SetColors(Color.red, Color.red);
		lineRenderer.SetWidth(0.01f, 0.01f);
	}

	void Update()
	{
		// Each frame re-aims both ends of the line at the door and its key, so the line follows
		// either one while it is dragged.
		LineRenderer lineRenderer = GetComponent<LineRenderer>();

		if(key != null && lineRenderer != null)
		{
			Debug.DrawLine(transform.position, key.transform.position, Color.green);
			lineRenderer.SetPosition(0, transform.position);
			lineRenderer.SetPosition(1, key.transform.position);
		}
	}

	protected override void OnMouseDown() {
		// Fence doors skip base handling, so they cannot be picked, dragged or placed.
		if(type == "door_fence") return;

		base.OnMouseDown();
	}

	protected override void OnMouseDrag() {
		if(type == "door_fence") return;

		base.OnMouseDrag();
	}

	protected override void OnMouseUp() {
		if(type == "door_fence") return;

		base.OnMouseUp();

		if(positions != null)
		{
			// Only the first matching tile that does not yet list this door gets it; the break
			// stops it from joining any other tile.
			foreach(Tile tile in MapEditorManager.tileFactory.tiles)
			{
				if(tile.X == positions[0].X 
				   && tile.Y == positions[0].Y
				   && tile.doors.Contains(this) == false)
				{
					tile.doors.Add(this);
					break;
				}
			}
		}
	}

	protected override void OnMouseOver() {
		if(type == "door_fence") return;

		base.OnMouseOver();
	}

	public string GetDoorDirectionToString()
	{
		switch(doorDirection)
		{
		case DOOR_DIRECTION.Left: return "left";
		case DOOR_DIRECTION.Right: return "right"; 
		case DOOR_DIRECTION.Up: return "up";
		case DOOR_DIRECTION.Down: return "down";
		}
		// Any value outside the four directions falls through to "none".
		return "none";
	}

	public void SetDoor(string _type, int _setCount, int _openCount, int _closeCount)
	{
		type = _type;
		setCount = _setCount;
		openCount = _openCount;
		closeCount = _closeCount;

		if(type == "door")
		{
			// The key is named from setCount; for example, setCount 3 gives "key3".
			key = MapEditorManager.mapObjectContainer.CreateGameObject<DoorKey>(LevelAndScaleMaker.instance.episodeText, "bg", "key" + setCount);
    		if(key != null)
    		{
    			tk2dCam = FindObjectOfType<tk2dCamera>();
    			
    			// The screen centre is mapped to world space, and the key keeps the same z of -1
    			// used for that conversion.
    			Vector3 initPos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(initPosX, initPosY,  initPosZ));
    			key.transform.position = new Vector3(initPos.x, initPos.y, initPosZ);
    			
    			string doorKeyName = "door_key";
    			key.type = doorKeyName;
    			key.setCount = setCount;
    		}
		}
	}

	void OnDestroy()
	{
		// The key is destroyed only when it was registered by its own mouse release; an
		// unregistered key is left in place.
		if(key != null && MapEditorManager.doorKeyList.Contains(key) == true)
		{
			MapEditorManager.doorKeyList.Remove(key);
			Destroy(key.gameObject);
		}
	}
}
