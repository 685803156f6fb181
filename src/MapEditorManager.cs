/*
 * Runs a Unity grid map editor in two modes: map mode, where IMGUI panels create the player,
 * target, zombies, obstacles, traps, fences, doors and other map objects, and stage mode, where
 * numbered stage spots are put on tiles. Each frame Update turns the panel flags into menu and
 * tile-selection state and moves the camera. OnGUI draws the panels, whose buttons build objects
 * through the MapObjectContainer and track them in shared static lists. Save walks those lists and
 * the tiles into an XML document. The Load coroutines read the same element names back from
 * LevelAndScaleMaker's xmlDocToLoad, rebuilding objects and relinking partners through matching
 * set numbers. Static state survives scene loads, so Init clears it before the editor hands over
 * to another scene or starts again.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Holds selection, the placed-object lists and the tile factory in static fields, which other code
/// can reach without an instance and which keep their values across scene loads; instance fields
/// hold the panel inputs.
/// </summary>
public class MapEditorManager : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Object picked for moving. While it has a box collider, Update highlights a sizeX by sizeY
    /// patch of tiles under it. If it was already placed, CheckPlacedMapObjectReselected pulls it
    /// out of the placed set.
    /// </summary>
    public static MapObject SelectedMapObject = null;
    /// <summary>
    /// Right-clicked object. While it is non-null, GUIDeleteButton draws a Delete button at its
    /// screen position, and deleting the object sets this back to null.
    /// </summary>
    public static MapObject rightButtonSelectedMapObject = null;
    /// <summary>
    /// Last obstacle the obstacle panel made; that panel's Flip button and F key act only on this
    /// object.
    /// </summary>
    public static MapObject justCreatedMapObject = null;
    /// <summary>
    /// Tile that the fence, door-fence, tile-art, boss-zombie and stage-spot controls act on.
    /// IsThereSelectedTile sets it to null whenever no tile has isSelected set, so those panels see
    /// null as soon as the selection goes away.
    /// </summary>
    public static Tile selectedTile = null;

    /// <summary>
    /// Objects that occupy tiles. CheckCanSelectTile switches their box colliders off while tiles
    /// are selectable, and Co_Load colours the tiles under them after a load. The collider loops
    /// skip null entries.
    /// </summary>
    public static List<MapObject> placedMapObjects = new List<MapObject>();
    /// <summary>
    /// The Setting panel refuses a second player or target while these are non-null. Save reads the
    /// first grid position of each.
    /// </summary>
    public static Player createdPlayer = null;
    public static Target createdTarget = null;

    /// <summary>
    /// Per-kind lists that Save serializes and the Load coroutines refill. Each loader clears its
    /// own list first, and DeleteMapObject removes an object from whichever list holds it.
    /// </summary>
    public static List<Zombie> zombieList = new List<Zombie>();
    public static List<Obstacle> obstacleList = new List<Obstacle>();
    public static List<Trap> trapList = new List<Trap>();
    public static List<DoorKey> doorKeyList = new List<DoorKey>();
    public static List<SpecialTile> specialTileList = new List<SpecialTile>();
    public static List<Weapon> weaponList = new List<Weapon>();
    public static List<Collection> collectionList = new List<Collection>();
    public static List<CheckPoint> checkPointList = new List<CheckPoint>();

    /// <summary>
    /// Set in Awake with FindObjectOfType. Almost every method reads tileFactory.tiles or calls the
    /// container, so the scene needs one TileFactory and one MapObjectContainer before Update runs.
    /// </summary>
    public static TileFactory tileFactory;
    public static MapObjectContainer mapObjectContainer;

    /// <summary>
    /// CheckMenuActivated rewrites canSelectTile every frame. isStartPosition and isEndPosition
    /// gate Save, which stops with a notice when either is false. Co_Start polls isSaved before
    /// leaving for the Stage scene.
    /// </summary>
    public static bool canSelectTile = false, canMakeHiddenZombie = false, isStartPosition = false, isEndPosition = false, isSaved = false;

    /// <summary>
    /// The tk2d camera: the arrow keys move it, the zoom goes through its
    /// orthographicPixelsPerMeter, and GUIDeleteButton uses it to place the Delete button on
    /// screen.
    /// </summary>
    private static tk2dCamera tk2dCam;

	// Editor Variables
	private bool enableSetting = false;
    /// <summary>
    /// Panel flags. GUIMenu flips them from its buttons, and CheckMenuActivated keeps at most one
    /// of them set, so one panel is open at a time.
    /// </summary>
    private bool enableZombie = false;
    private bool enableObstacle = false;
	private bool enableTrap = false;
	private bool enableItem = false;
    private bool enableSpecial = false;
    private bool enableFence = false;
    private bool enableDoor = false;
	private bool enableTile = false;
	private bool enableCollection = false;

    /// <summary>
    /// canChangeCameraSize blocks wheel zoom while the obstacle or item list is open. bDown and bUp
    /// are the key latch used by IsPressed, and every key it is asked about shares them.
    /// </summary>
    private static bool canChangeCameraSize = false;
    private static bool bDown = false;
    private static bool bUp = false;
    /// <summary>
    /// Boss-zombie placing mode. While it is true, tiles are selectable and the zombie options are
    /// greyed out, and Make Zombie adds the selected tile to the latest boss zombie instead of
    /// making a new zombie.
    /// </summary>
    public static bool canMakeBossZombie = false;
    /// <summary>
    /// Pixels-per-meter value for the camera. The mouse wheel changes it by five per wheel unit,
    /// and the slider keeps it between 50 and 200.
    /// </summary>
    private static float cameraSize = 100f;

    // Zombie
    private int zombieTypeSelelction = 0;
    /// <summary>
    /// Grid indexes into Zombie.zombieTypes, MapObject.directionTypes and the four rotate names.
    /// The rotate index is cast straight to ZOMBIE_ROTATE_TYPE, so the order none, left, right,
    /// opposite must agree with that enum's values.
    /// </summary>
    private int directionSelection = 0;
    private int zombieRotateTypeSelection = 0;


    // Obstacle
    private int indexNumber = 0;
    /// <summary>
    /// Asset key the obstacle list last wrote. GUIScrollView replaces this placeholder with an
    /// entry of the list on its first pass.
    /// </summary>
    private string assetNameText = "Enter Asset Name";
    /// <summary>
    /// Open state of the obstacle list. MoveCam reads it to stop wheel zoom while the list is open,
    /// and Init closes it.
    /// </summary>
    private static bool show = false;
    private Vector2 scrollViewVector = Vector2.zero;
    private List<string> artDataNameList = new List<string>();

	// Trap
	private int trapTypeNum = 0;
	private string openNumText = "0";
	private string closeNumText = "0";
	/// <summary>
	/// Index 0 is the plain trap, 1 is swamp and 2 is range. Only range shows the direction grid,
	/// and only 0 and 2 offer the button toggle.
	/// </summary>
	private string[] trapTypes = new string[] { "trap", "swamp", "range" };
	private bool hasTrapButton = false;
	/// <summary>
	/// Index into none, left, right, up, down. GUIMakeTrap turns it into trapDirectionText, which
	/// is forced back to "none" for every type but range.
	/// </summary>
	private int trapDirectionNum = 0;
	private string trapDirectionText = "none";

	// Weapon
    private static bool weaponShow = false;
	/// <summary>
	/// Scroll and selection state of the item lists. weaponIndexNumber picks the displayed item and
	/// realIndexNumber picks the real item behind a fake one. Both go back to 0 when the item type
	/// changes, because the key list changes with it.
	/// </summary>
	private Vector2 weaponScrollViewVector = Vector2.zero;
    private int weaponIndexNumber = 0;
    private int realIndexNumber = 0;

    private string weaponAssetNameText;
    private string realAssetNameText;

    /// <summary>
    /// preItemTypeNum holds the type from before this pass's selection grid, so a change can be
    /// detected within one GUI pass.
    /// </summary>
    private int itemTypeNum = 0, preItemTypeNum = 0;
    private bool isFakeItem = false;
    private static bool realItemShow = false;
    private Vector2 realScrollViewVector = Vector2.zero;

    // Fence
    private bool isfenceDirectionLeft = false;
    private bool isfenceDirectionRight = false;
    private bool isfenceDirectionUp = false;
    private bool isfenceDirectionDown = false;
    /// <summary>
    /// Tile whose existing fences the four toggles were last loaded from. When the selected tile
    /// differs from this one, the toggles are reloaded.
    /// </summary>
    private Tile fenceDirectionTile = null;
    private bool fenceShow = false;
    private int fenceIndexNumber = 0;
    private string fenceNameString = string.Empty;
    private Vector2 fenceViewVector = Vector2.zero;

    // Door
    private bool isDoorDirectionLeft = false;
    private bool isDoorDirectionRight = false;
    private bool isDoorDirectionUp = false;
    private bool isDoorDirectionDown = false;
    /// <summary>
    /// Plays the same role as fenceDirectionTile, for door fences. The plain door type clears it,
    /// so switching back to door_fence reloads the toggles from the tile.
    /// </summary>
    private Tile doorDirectionTile = null;
    private int doorTypeNum = 0;
    private string doorOpenNumText = "0";
    private string doorCloseNumText = "0";
    /// <summary>
    /// 0 makes a right-facing door and 1 an up-facing one.
    /// </summary>
    private int doorDirectionNum = 0;

    // SpecialTile
    private int specialTileTypeNum = 0;
    /// <summary>
    /// The oneway and twoway types are each made as an entrance plus an exit; bush is a single
    /// tile.
    /// </summary>
    private string[] specialTypes = new string[] { "oneway", "twoway", "bush" };

    // Collection
    private int collectionIndex = 0;
    private string collectionArtKey = string.Empty;
    private bool collectionScrollShow = false;
    private Vector2 collectionScrollVector = Vector2.zero;

    // Hidden Zombie
    private int hiddenZombieTypeSelelction = 0;
    /// <summary>
    /// Inputs for the hidden-zombie panel, kept apart from the normal zombie selections.
    /// </summary>
    private int hiddenDirectionSelection = 0;
    private int hiddenZombieRotateTypeSelection = 0;

    // Tile
    private bool tileShow = false;
    private string tileArtKey = string.Empty;
    private int tileIndex = 0;
    private Vector2 tileScrollViewVector = Vector2.zero;
    
    // Stage Mode
    private string noticeText = "Notice Test";
    private string spotID = "Input Spot ID";
    private string stageID = "Input Stage ID";
    private int stageType = 0;
    private int stagePrerequisiteType = 0;
    private string stagePrerequisiteValue = "Input Prerequisit Value";
    /// <summary>
    /// Spots placed or loaded in stage mode, in creation order; SaveStageMode writes them in this
    /// order.
    /// </summary>
    private List<StageSpotData> stageSpotDataList = new List<StageSpotData>();

    // etc..
    public SaveCompleteCallback callback = null;

    /// <summary>
    /// True while any panel is open; GUIMenu then draws only that panel's menu button.
    /// </summary>
    private bool isMenuButtonSelected = false;
    /// <summary>
    /// Template text mesh that is cloned for each stage spot to show its spot ID.
    /// </summary>
    public tk2dTextMesh textMesh = null;
    /// <summary>
    /// While isNotice is set, noticeText is shown in large type. Update clears both after two
    /// seconds of smoothDeltaTime.
    /// </summary>
    private bool isNotice = false;
    private float time = 0;
    private int stageNumber = 0;
    private int hiddenStageNumber = 0;

    /// <summary>
    /// isFileExist opens the overwrite prompt in the save buttons. isLoad makes Update return early
    /// while a load is running.
    /// </summary>
    private bool isFileExist = false, isLoad = false;
    /// <summary>
    /// Last path built by MakeFilePath, shared by the existence check and the savers.
    /// </summary>
    private string filePath = string.Empty;

	#endregion

    #region Unity Methods
    /// <summary>
    /// Finds the scene singletons during Awake, which runs before any Start, so Start and the GUI
    /// code can use them.
    /// </summary>
    void Awake()
    {
        tileFactory = FindObjectOfType<TileFactory>();
        mapObjectContainer = FindObjectOfType<MapObjectContainer>();
        tk2dCam = FindObjectOfType<tk2dCamera>();
    }

    // Use this for initialization
    void Start()
    {
        Debug.Log("Map Scale - X : " + LevelAndScaleMaker.instance.scaleX + " ,Y : " + LevelAndScaleMaker.instance.scaleY);

        // Grid creation waits for the base data load. In the callback, a null xmlDocToLoad means a
        // new map, so a blank scaleX by scaleY grid is made. A document is read either as a map or
        // as stage spots, depending on editMode.
        DataIOManager.LoadBaseAll((isSuccess) =>
        {
            Debug.Log("DataIOManager Load Success");
            if (LevelAndScaleMaker.instance.xmlDocToLoad == null)
            {
                tileFactory.CreateTiles(LevelAndScaleMaker.instance.scaleX, LevelAndScaleMaker.instance.scaleY, "none");
            }
            if (LevelAndScaleMaker.instance.xmlDocToLoad != null)
            {
                if (LevelAndScaleMaker.instance.editMode == EDIT_MODE.map)
                {
                    // LoadAll creates the tiles from the document, which is why the blank grid
                    // above is only made when there is no document.
                    StartCoroutine(LoadAll(null));
                }
                else if (LevelAndScaleMaker.instance.editMode == EDIT_MODE.stage)
                {
                    // Stage mode loads synchronously and builds its own grid from the spot file.
                    LoadStageMode();
                    canSelectTile = true;
                }
            }
        });
    }

    /// <summary>
    /// Resets the static selection, the object lists and most flags. Static fields keep their
    /// values across Application.LoadLevel, so Co_Start, Reset and LoadStageMode call this before
    /// the Stage scene or the editor is entered again.
    /// </summary>
    public static void Init()
    {
        SelectedMapObject = null;
        rightButtonSelectedMapObject = null;
        justCreatedMapObject = null;
        selectedTile = null;

        createdPlayer = null;
        createdTarget = null;


        zombieList.Clear();
        obstacleList.Clear();
        placedMapObjects.Clear();
        trapList.Clear();
        doorKeyList.Clear();
        specialTileList.Clear();
        weaponList.Clear();
        collectionList.Clear();
        checkPointList.Clear();

        canSelectTile = false;
        isStartPosition = false;
        isEndPosition = false;
        isSaved = false;

        show = false;

        // Matches the field's starting value of 100.
        cameraSize = 100;
    }

    // Update is called once per frame
    void Update()
    {
        // The loaders create and move objects while isLoad is set, and until they finish Update
        // skips everything, camera included.
        if(isLoad)
        {
            return;
        }
        if (SelectedMapObject != null && SelectedMapObject.boxCollider != null)
        {
            // Centres the highlight on the object's x, and on its y plus half the collider height.
            // Example: an object at y 2 with a collider 1.5 high highlights around y 2.75.
            tileFactory.SetTileHilight(SelectedMapObject.sizeX, SelectedMapObject.sizeY, SelectedMapObject.transform.position.x, SelectedMapObject.transform.position.y + (SelectedMapObject.boxCollider.size.y) / 2);
        }

        // The order matters. The menu flags decide canSelectTile, CheckCanSelectTile pushes it to
        // tiles and colliders, and IsThereSelectedTile clears selectedTile when nothing is
        // selected. Only then are the other tiles deselected around the one still selected.
        CheckMenuActivated();
        CheckCanSelectTile();
        IsThereSelectedTile();
        DeselectTilesButSelected();
        CheckTileType();

        // The notice runs on a two-second timer. time grows by smoothDeltaTime each frame, and on
        // the frame it reaches 2 the notice and its text are cleared and the timer is reset.
        if (isNotice && time < 2)
        {
            time += Time.smoothDeltaTime;

            if(time >= 2)
            {
                isNotice = false;
                time = 0;
                noticeText = string.Empty;
            }
        }

        // Leaving a tile-selecting panel drops every tile selection, so a tile chosen in one panel
        // is not carried into another.
        if (!canSelectTile)
        {
            DeselectAllTiles();
        }

        MoveCam();
    }

	/// <summary>
	/// Each held arrow key pans the camera 0.1 world units per frame on its axis. The scroll wheel
	/// changes cameraSize only while no obstacle or item list is open; GUICameraZoomSlider then
	/// clamps and applies the value.
	/// </summary>
	private static void MoveCam ()
    {
        if (show || weaponShow)
        {
            canChangeCameraSize = false;
        }
        else
        {
            canChangeCameraSize = true;
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            tk2dCam.transform.position = new Vector3(tk2dCam.transform.position.x - 0.1f, tk2dCam.transform.position.y, tk2dCam.transform.position.z);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            tk2dCam.transform.position = new Vector3(tk2dCam.transform.position.x + 0.1f, tk2dCam.transform.position.y, tk2dCam.transform.position.z);
        }
        if (Input.GetKey(KeyCode.UpArrow))
        {
            tk2dCam.transform.position = new Vector3(tk2dCam.transform.position.x, tk2dCam.transform.position.y + 0.1f, tk2dCam.transform.position.z);
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            tk2dCam.transform.position = new Vector3(tk2dCam.transform.position.x, tk2dCam.transform.position.y - 0.1f, tk2dCam.transform.position.z);
        }

        if(canChangeCameraSize)
        {
            //if is scroll up
            if ((Input.GetAxis("Mouse ScrollWheel") != 0 ? Mathf.Sign(Input.GetAxis("Mouse ScrollWheel")) : 0) != 0)
            {
                // Example: a wheel axis value of 0.2 adds 1, so cameraSize goes from 100 to 101,
                // and a negative value zooms the other way. The sign test above is true for any
                // non-zero axis value.
                cameraSize += Input.GetAxis("Mouse ScrollWheel") * 5;
            }
        }
        
	}

    /// <summary>
    /// An object that is already placed and is picked up again is taken out of placedMapObjects,
    /// marked reselected and passed to DeleteMapObject with isReselect true. That call clears its
    /// list membership and tile state but keeps the GameObject and the selection. Then the placed
    /// highlight is undone on each tile it covered.
    /// </summary>
    public static void CheckPlacedMapObjectReselected()
    {
        if(SelectedMapObject != null)
        {
            if(placedMapObjects.Contains(SelectedMapObject))
            {
                Debug.Log("Object Reselected");
                // The removal happens before the delete call. The positions loop reads
                // SelectedMapObject afterwards, and it is still set because the reselect path
                // leaves it alone.
                placedMapObjects.Remove(SelectedMapObject);
                SelectedMapObject.isReselected = true;
                DeleteMapObject(SelectedMapObject.gameObject, true);

                for (int i = 0; i < SelectedMapObject.positions.Length; i++)
                {
                    Tile tile = tileFactory.GetTileFromPosition(SelectedMapObject.positions[i].X, SelectedMapObject.positions[i].Y);
                    tile.UndoHilightForMapObjectPlaced();
                }
            }
        }   
    }

	/// <summary>
	/// OnGUI runs several times per frame for layout and events, so each panel method both draws
	/// and acts on input in every pass. Map mode draws the editing panels, stage mode draws only
	/// the spot panel and its save button, and both modes show the zoom slider and Reset.
	/// </summary>
	void OnGUI ()
    {
	
        // Level Edit Mode
		if(LevelAndScaleMaker.instance.editMode == EDIT_MODE.map)
		{
            GUI.TextArea(new Rect(610, 0, 60, 20), LevelAndScaleMaker.instance.stageLevel.ToString());

			GUIMenu();
			GUIMakeFence();
			GUIMakeDoor();
			GUIMakeSpecialTile();
			GUIMakeTile();
			// GUIMakeStartPosition begins the Setting group that GUIMakeCheckPoint ends, so these
			// three calls must stay together and in this order.
			GUIMakeStartPosition();
			GUIMakeEndPosition();
            GUIMakeCheckPoint();
			GUIMakeZombie();
			GUIMakeObstacle();
			GUIMakeTrap();
			GUIMakeWeapon();
			GUIMakeCollection();
			GUIPlayButton();
            GUISaveButton();
            GUINotice();
            GUIDeleteButton();
        }
        // Stage Spot Edit Mode
		else if(LevelAndScaleMaker.instance.editMode == EDIT_MODE.stage)
		{
			GUIMakeStageSpot();
			GUIStageSpotSave();
		}

		GUICameraZoomSlider();
        GUIResetButton();
    }

    /// <summary>
    /// Runs each frame before the GUI. It derives isMenuButtonSelected, chooses whether tiles can
    /// be selected and drops hidden-zombie mode when the zombie panel closes. Then it keeps only
    /// one panel flag set.
    /// </summary>
    void CheckMenuActivated()
    {
        if (!enableSetting && !enableZombie && !enableObstacle && !enableTrap && !enableItem && !enableSpecial && !enableFence && !enableDoor && !enableTile && !enableCollection)
        {
            isMenuButtonSelected = false;
        }
        else
        {
            isMenuButtonSelected = true;
        }

        // Tiles are selectable in the door panel with door type index 0, in the fence and tile
        // panels, in boss mode, and always in stage mode. Every other case turns tile selection
        // off for the frame.
        if ((enableDoor && doorTypeNum == 0) || enableFence || canMakeBossZombie || enableTile || LevelAndScaleMaker.instance.editMode == EDIT_MODE.stage)
        {
            canSelectTile = true;
        }
        else
        {
            canSelectTile = false;
        }

        if(!enableZombie)
        {
            canMakeHiddenZombie = false;
        }

        // When several flags are set, the first one in this order wins: setting, zombie, obstacle,
        // trap, item, special, fence, door, tile, collection.
        if (enableSetting)
        {
            enableZombie = false;
            enableObstacle = false;
            enableTrap = false;
            enableItem = false;
            enableSpecial = false;
            enableFence = false;
            enableDoor = false;
            enableTile = false;
            enableCollection = false;
        }
        else if (enableZombie)
        {
            enableSetting = false;
            enableObstacle = false;
            enableTrap = false;
            enableItem = false;
            enableSpecial = false;
            enableFence = false;
            enableDoor = false;
            enableTile = false;
            enableCollection = false;
        }
        else if (enableObstacle)
        {
            enableSetting = false;
            enableZombie = false;
            enableTrap = false;
            enableItem = false;
            enableSpecial = false;
            enableFence = false;
            enableDoor = false;
            enableTile = false;
            enableCollection = false;
        }
        else if (enableTrap)
        {
            enableSetting = false;
            enableZombie = false;
            enableObstacle = false;
            enableItem = false;
            enableSpecial = false;
            enableFence = false;
            enableDoor = false;
            enableTile = false;
            enableCollection = false;
        }
        else if (enableItem)
        {
            enableSetting = false;
            enableZombie = false;
            enableObstacle = false;
            enableTrap = false;
            enableSpecial = false;
            enableFence = false;
            enableDoor = false;
            enableTile = false;
            enableCollection = false;
        }
        else if (enableSpecial)
        {
            enableSetting = false;
            enableZombie = false;
            enableObstacle = false;
            enableTrap = false;
            enableItem = false;
            enableFence = false;
            enableDoor = false;
            enableTile = false;
            enableCollection = false;
        }
        else if (enableFence)
        {
            enableSetting = false;
            enableZombie = false;
            enableObstacle = false;
            enableTrap = false;
            enableItem = false;
            enableSpecial = false;
            enableDoor = false;
            enableTile = false;
            enableCollection = false;
        }
        else if (enableDoor)
        {
            enableSetting = false;
            enableZombie = false;
            enableObstacle = false;
            enableTrap = false;
            enableItem = false;
            enableSpecial = false;
            enableFence = false;
            enableTile = false;
            enableCollection = false;
        }
        else if (enableTile)
        {
            enableSetting = false;
            enableZombie = false;
            enableObstacle = false;
            enableTrap = false;
            enableItem = false;
            enableSpecial = false;
            enableFence = false;
            enableDoor = false;
            enableCollection = false;
        }
        else if (enableCollection)
        {
            enableSetting = false;
            enableZombie = false;
            enableObstacle = false;
            enableTrap = false;
            enableItem = false;
            enableSpecial = false;
            enableFence = false;
            enableDoor = false;
            enableTile = false;
        }
    }

    /// <summary>
    /// Each button is drawn when no panel is open or when it belongs to the open panel, so clicking
    /// it again closes that panel. The rows sit 30 pixels apart, from y 0 to 270.
    /// </summary>
    void GUIMenu()
    {
        if (!isMenuButtonSelected || enableSetting)
        {
            if (GUI.Button(new Rect(0, 0, 250, 30), "SETTING"))
            {
                enableSetting = !enableSetting;
            }
        }
        if (!isMenuButtonSelected || enableZombie)
        {
            if (GUI.Button(new Rect(0, 30, 250, 30), "ZOMBIE"))
            {
                enableZombie = !enableZombie;
            }
        }
        if (!isMenuButtonSelected || enableObstacle)
        {
            if (GUI.Button(new Rect(0, 60, 250, 30), "OBSTACLE"))
            {
                enableObstacle = !enableObstacle;
            }
        }
        if (!isMenuButtonSelected || enableTrap)
        {
            if (GUI.Button(new Rect(0, 90, 250, 30), "TRAP"))
            {
                enableTrap = !enableTrap;
            }

        }
        if (!isMenuButtonSelected || enableItem)
        {
            if (GUI.Button(new Rect(0, 120, 250, 30), "ITEM"))
            {
                enableItem = !enableItem;
            }
        }
        if (!isMenuButtonSelected || enableSpecial)
        {
            if (GUI.Button(new Rect(0, 150, 250, 30), "SPECIAL"))
            {
                enableSpecial = !enableSpecial;
            }
        }
        if (!isMenuButtonSelected || enableFence)
        {
            if (GUI.Button(new Rect(0, 180, 250, 30), "FENCE"))
            {
                enableFence = !enableFence;
            }
        }
        if (!isMenuButtonSelected || enableDoor)
        {
            if (GUI.Button(new Rect(0, 210, 250, 30), "DOOR"))
            {
                enableDoor = !enableDoor;
            }
        }
        if (!isMenuButtonSelected || enableTile)
        {
            if (GUI.Button(new Rect(0, 240, 250, 30), "TILE"))
            {
                enableTile = !enableTile;
            }
        }
        if (!isMenuButtonSelected || enableCollection)
        {
            if (GUI.Button(new Rect(0, 270, 250, 30), "COLLECTION"))
            {
                enableCollection = !enableCollection;
            }
        }
    }
	
    /// <summary>
    /// Makes the player from a fixed asset and places it through the container. Only one player may
    /// exist, so the click does nothing once createdPlayer is set.
    /// </summary>
    void GUIMakeStartPosition()
    {
        if (enableSetting)
        {
            // The group is left open here and closed by GUIMakeCheckPoint, so the End Position and
            // Check Point buttons are laid out inside it.
            GUI.BeginGroup(new Rect(0, 30, 250, 120));
            GUI.Box(new Rect(0, 0, 250, 110), string.Empty);
            if (GUI.Button(new Rect(0, 10, 250, 30), "Make Start Position"))
            {
                if (createdPlayer != null)
                {
                    return;
                }
                createdPlayer = mapObjectContainer.CreateGameObject<Player>("ep1", "people", "player_jack");
                // The reference is replaced by what the container's SetPlayer returns. Save later
                // reads that object's filename and first position.
                createdPlayer = mapObjectContainer.SetPlayer(createdPlayer);
            }
        }
    }

    void GUIMakeEndPosition()
    {
        if (enableSetting)
        {
            if (GUI.Button(new Rect(0, 40, 250, 30), "Make End Position"))
            {
                if (createdTarget != null)
                {
                    return;
                }

                // Works like the start position, with one target allowed.
                createdTarget = mapObjectContainer.CreateGameObject<Target>("ep1", "people", "player_jack_attack");
                createdTarget = mapObjectContainer.SetTarget(createdTarget);
            }
        }
    }

    void GUIMakeCheckPoint()
    {
        if(enableSetting)
        {
            if (GUI.Button(new Rect(0, 70, 250, 30), "Make Check Point"))
            {
                // Checkpoints have no limit. Each is added to checkPointList, which Save writes as
                // one joined position string.
                CheckPoint checkpoint = mapObjectContainer.CreateGameObject<CheckPoint>(LevelAndScaleMaker.instance.episodeText, "object", "checkpoint_open");
                checkPointList.Add(checkpoint);
            }
            GUI.EndGroup();
        }
    }

    /// <summary>
    /// Returns true once per key press and release. The first call that sees GetKeyDown latches
    /// bDown, and a later call that sees GetKeyUp while latched clears the latch and reports the
    /// press. The latch is one pair of static fields that every key passed in shares.
    /// </summary>
    bool IsPressed(KeyCode key)
    {
        if (!bDown)
        {
            bDown = Input.GetKeyDown(key);
            bUp = false;
        }
        bUp = Input.GetKeyUp(key);
        if (bDown && bUp)
        {
            bDown = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// While hidden-zombie mode is on, the hidden panel is drawn instead of this one. In boss mode
    /// the Make Zombie button extends the last boss zombie's spot list; otherwise it builds a
    /// zombie from the three grids.
    /// </summary>
    void GUIMakeZombie()
    {
        if(enableZombie)
        {
            if (canMakeHiddenZombie)
            {
                GUIMakeHiddenZombie();
                return;
            }

            GUI.BeginGroup(new Rect(0, 60, 250, 200));
            GUI.Box(new Rect(0, 0, 250, 200), string.Empty);
            // Boss mode greys out the toggle and the grids so the selections stay fixed until
            // FINISH. GUI.enabled is turned back on before the buttons are drawn.
            if (canMakeBossZombie)
            {
                GUI.enabled = false;
            }
            canMakeHiddenZombie = GUI.Toggle(new Rect(0, 10, 250, 30), canMakeHiddenZombie, "HIDDEN ZOMBIE");
            zombieTypeSelelction = GUI.SelectionGrid(new Rect(0, 40, 250, 30), zombieTypeSelelction, Zombie.zombieTypes, Zombie.zombieTypes.Length);
            directionSelection = GUI.SelectionGrid(new Rect(0, 70, 250, 30), directionSelection, MapObject.directionTypes, MapObject.directionTypes.Length);
            zombieRotateTypeSelection = GUI.SelectionGrid(new Rect(0, 100, 250, 30), zombieRotateTypeSelection, new string[] { "none", "left", "right", "opposite" }, 4);

            GUI.enabled = true;

            if (GUI.Button(new Rect(0, 130, 250, 30), "Make Zombie"))
            {
                if (canMakeBossZombie)
                {
                    if (selectedTile != null)
                    {
                        // Searches from the end of zombieList, so the selected tile goes to the
                        // most recently added boss zombie. With no boss zombie in the list, the
                        // click adds nothing.
                        for (int i = 0; i < zombieList.Count; i++)
                        {
                            if (zombieList[zombieList.Count - 1 - i].type == "boss")
                            {
                                zombieList[zombieList.Count - 1 - i].bossZombieTileList.Add(selectedTile);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // A left-facing zombie uses the right-facing idle asset, which is mirrored
                    // below. Example: zombie type index 0 facing left loads zombieTypes[0] +
                    // "_idle_right" and negates its x scale. Any other direction keeps its own
                    // name as the suffix.
                    string k = MapObject.directionTypes[directionSelection];
                    if (k == "left")
                    {
                        k = "right";
                    }

                    Zombie zombie = mapObjectContainer.CreateGameObject<Zombie>("ep1", "zombie", Zombie.zombieTypes[zombieTypeSelelction] + "_idle_" + k);

                    if (MapObject.directionTypes[directionSelection] == "left")
                    {
                        zombie.transform.localScale = new Vector3(zombie.transform.localScale.x * -1, zombie.transform.localScale.y, zombie.transform.localScale.z);
                    }

                    zombie = mapObjectContainer.SetZombie(zombie);
                    // Ordinary zombies get set number -1; triggers and hidden zombies get their
                    // own numbers.
                    zombie.SetZombie(Zombie.zombieTypes[zombieTypeSelelction], MapObject.directionTypes[directionSelection], (ZOMBIE_ROTATE_TYPE)zombieRotateTypeSelection, -1);
                }
            }

            // FINISH is drawn only in boss mode and ends it, which also ends tile selection on the
            // next frame.
            if (canMakeBossZombie && GUI.Button(new Rect(0, 160, 250, 30), "FINISH"))
            {
                Debug.Log("Making Boss Zombie Finished");
                canMakeBossZombie = false;
            }
            GUI.EndGroup();
        }
    }

    /// <summary>
    /// Makes an obstacle from the asset key chosen in the list, by button or M key. The Flip button
    /// or F key flips the last obstacle made.
    /// </summary>
    void GUIMakeObstacle()
    {
        if (enableObstacle)
        {
            GUI.BeginGroup(new Rect(0, 90, 250, 1000));
            GUI.Box(new Rect(0, 0, 250, 110), string.Empty);
            if (GUI.Button(new Rect(0, 10, 250, 30), "Make MapObject") || IsPressed(KeyCode.M))
            {
                Obstacle obstacle = mapObjectContainer.CreateGameObjectFromKey<Obstacle>(LevelAndScaleMaker.instance.episodeText, "bg", assetNameText);
                obstacle = mapObjectContainer.SetMapObject(obstacle);
                bUp = false;

                // A null result from SetMapObject shows a two-second notice and leaves
                // justCreatedMapObject as it was.
                if (obstacle == null)
                {
                    isNotice = true;
                    noticeText = "Enter the Asset name Correctly";
                }
                else
                {
                    justCreatedMapObject = obstacle;
                }
            }

            if (GUI.Button(new Rect(0, 40, 250, 30), "Flip") || IsPressed(KeyCode.F))
            {
                if (justCreatedMapObject != null)
                {
                    justCreatedMapObject.Flip();
                }
            }

            Rect rect = new Rect((100), 70, 250, 300);

            List<string> spriteKeyList = mapObjectContainer.GetSpriteKeyList(LevelAndScaleMaker.instance.episodeText, "bg");

            // The list is drawn inside the obstacle group, 70 pixels down, and previews the chosen
            // bg asset at the default preview position.
            GUIScrollView(rect, spriteKeyList, ref show, ref scrollViewVector, ref indexNumber, ref assetNameText, "bg"); GUI.EndGroup();
        }
    }

	/// <summary>
	/// Builds the trap's asset name from its type and direction, then records its set number, open
	/// and close counts, direction and button flag through SetTrap. The controls below the button
	/// set these inputs for the next click.
	/// </summary>
	void GUIMakeTrap()
	{
        if (enableTrap)
        {
            GUI.BeginGroup(new Rect(0, 120, 250, 200));
            GUI.Box(new Rect(0, 0, 250, 200), string.Empty);
            if (GUI.Button(new Rect(0, 10, 250, 30), "Make Trap"))
            {
                // Left and right both load the right-facing attack asset, and a right-facing trap
                // is then mirrored. Example: range facing up becomes "range_attack_up", and a
                // plain trap with no direction becomes "trap_idle".
                string trapDirectionString = string.Empty;
                if (trapDirectionText == "left" || trapDirectionText == "right")
                {
                    trapDirectionString = "_attack_right";
                }
                else if (trapDirectionText == "up")
                {
                    trapDirectionString = "_attack_up";
                }
                else if (trapDirectionText == "down")
                {
                    trapDirectionString = "_attack_down";
                }

                string stateSuffix = string.Empty;
                if (trapTypes[trapTypeNum] == "trap")
                {
                    stateSuffix = "_idle";
                }
                else
                {
                    stateSuffix = string.Empty;
                }

                Trap trap = mapObjectContainer.CreateGameObject<Trap>(LevelAndScaleMaker.instance.episodeText, "object", trapTypes[trapTypeNum] + stateSuffix + trapDirectionString);
                trap = mapObjectContainer.SetTrap(trap);

                // Only the right direction sets the x scale to -1; left keeps the asset as drawn.
                if (trapDirectionText == "right")
                {
                    trap.transform.localScale = new Vector3(-1, trap.transform.localScale.y, trap.transform.localScale.z);
                }

                // With a button, the set number is one more than the number of traps in trapList
                // that already have a button, so two such traps give set 3. Without a button the
                // set is -1.
                int setCount = 0;

                if (hasTrapButton)
                {
                    setCount++;
                    for (int i = 0; i < trapList.Count; i++)
                    {
                        if (trapList[i].hasButton)
                        {
                            setCount++;
                        }
                    }
                }
                else
                {
                    setCount = -1;
                }

                // Empty fields and counts of 0 or less become -1. Example: open "3" and close "0"
                // give open 3 and close -1. Text that is not an integer makes int.Parse throw.
                int open = -1, close = -1;

                if (!string.IsNullOrEmpty(openNumText) && int.Parse(openNumText) > 0)
                {
                    open = int.Parse(openNumText);
                }
                if (!string.IsNullOrEmpty(closeNumText) && int.Parse(closeNumText) > 0)
                {
                    close = int.Parse(closeNumText);
                }

                trap.SetTrap(trapTypes[trapTypeNum], setCount, open, close, trapDirectionText, hasTrapButton);
            }

            trapTypeNum = GUI.SelectionGrid(new Rect(0, 40, 250, 30), trapTypeNum, trapTypes, trapTypes.Length);

            // The direction grid is shown only for range traps. Every other type resets the
            // direction to "none", so a leftover direction never reaches the asset name.
            if (trapTypeNum == 2)
            {
                trapDirectionNum = GUI.SelectionGrid(new Rect(0, 70, 250, 30), trapDirectionNum, new string[] { "none", "left", "right", "up", "down" }, 5);
                switch (trapDirectionNum)
                {
                    case 0:
                        trapDirectionText = "none";
                        break;
                    case 1:
                        trapDirectionText = "left";
                        break;
                    case 2:
                        trapDirectionText = "right";
                        break;
                    case 3:
                        trapDirectionText = "up";
                        break;
                    case 4:
                        trapDirectionText = "down";
                        break;
                    default:
                        trapDirectionText = "none";
                        break;
                }
            }
            else
            {
                trapDirectionText = "none";
            }

            openNumText = GUI.TextField(new Rect(0, 100, 250, 30), openNumText);
            closeNumText = GUI.TextField(new Rect(0, 130, 250, 30), closeNumText);

            // Swamps (index 1) never have a button, so the flag is forced off when swamp is
            // chosen.
            if (trapTypeNum == 0 || trapTypeNum == 2)
            {
                hasTrapButton = GUI.Toggle(new Rect(0, 170, 250, 30), hasTrapButton, "Has Button");
            }
            else
            {
                hasTrapButton = false;
            }
            
            GUI.EndGroup();
        }
	}

	/// <summary>
	/// Lets the user pick an item type and an asset key, and optionally a real item behind a fake
	/// one. Make Item creates the item from the key's file name.
	/// </summary>
	void GUIMakeWeapon()
	{
        if (enableItem)
        {
            GUI.BeginGroup(new Rect(0, 150, 250, 1000));
            GUI.Box(new Rect(0, 0, 250, 170), string.Empty);

            string[] itemTypes = new string[] { "weapon", "article", "citizen" };
            preItemTypeNum = itemTypeNum;
            itemTypeNum = GUI.SelectionGrid(new Rect(0, 10, 250, 30), itemTypeNum, itemTypes, itemTypes.Length);

            // Switching the item type swaps the key list, so both indexes go back to the first
            // entry to stay in range.
            if (preItemTypeNum != itemTypeNum)
            {
                weaponIndexNumber = 0;
                realIndexNumber = 0;
            }

            if (GUI.Button(new Rect(0, 40, 250, 30), "Make Item"))
            {
                // The list holds art keys, and FindFileName turns the chosen key into the file
                // name the container expects. An unknown key gives an empty name.
                Weapon weapon = mapObjectContainer.CreateGameObject<Weapon>(LevelAndScaleMaker.instance.episodeText, "object", FindFileName(weaponAssetNameText));
                weapon.type = itemTypes[itemTypeNum];

                // A fake item stores the real item's key and an ordinary item stores its own key,
                // so realItemArtKey is always filled.
                if (isFakeItem)
                {
                    weapon.realItemArtKey = realAssetNameText;
                }
                else
                {
                    weapon.realItemArtKey = weaponAssetNameText;
                }
            }

            Rect rect = new Rect((100), 70, 250, 300);

            // The closed label below indexes this list with weaponIndexNumber, so the list for the
            // chosen type must hold at least one key.
            List<string> spriteKeyList = mapObjectContainer.GetSpriteKeyList(LevelAndScaleMaker.instance.episodeText, "object", itemTypes[itemTypeNum]);

            // The blank button over the label toggles the list open and closed.
            if (GUI.Button(new Rect(rect.x - 100, rect.y, rect.width, 30), string.Empty))
            {
                if (!weaponShow)
                {
                    weaponShow = true;
                }
                else
                {
                    weaponShow = false;
                }
            }

            if (weaponShow)
            {
                // The content height is the larger of 300 pixels and 30 pixels per key. Example:
                // 14 keys need 420 pixels, so the view scrolls.
                weaponScrollViewVector = GUI.BeginScrollView(new Rect(rect.x - 100, rect.y + 30, rect.width, rect.height),
                weaponScrollViewVector, new Rect(0f, 0f, rect.width, Mathf.Max(rect.height, spriteKeyList.Count * 30)));
                GUI.Box(new Rect(0, 0, rect.width, Mathf.Max(rect.height, spriteKeyList.Count * 30)), string.Empty);

                for (int i = 0; i < spriteKeyList.Count; i++)
                {
                    if (GUI.Button(new Rect(0, i * 30, rect.height, 30), string.Empty))
                    {
                        weaponShow = false;
                        weaponIndexNumber = i;
                        mapObjectContainer.MakdObjectImage(LevelAndScaleMaker.instance.episodeText, "object", spriteKeyList[i], 125, Screen.height - 400);
                    }
                    GUI.Label(new Rect(5, i * 30, rect.height, 30), spriteKeyList[i]);
                    weaponAssetNameText = spriteKeyList[i];
                }

                GUI.EndScrollView();
            }
            else
            {
                // While the list is closed, the label shows the chosen key and copies it into
                // weaponAssetNameText for Make Item.
                GUI.Label(new Rect(rect.x - 95, rect.y, 300, 30), spriteKeyList[weaponIndexNumber]);
                weaponAssetNameText = spriteKeyList[weaponIndexNumber];
            }

            if (!weaponShow)
            {
                isFakeItem = GUI.Toggle(new Rect(0, 100, 250, 30), isFakeItem, "Is Fake Item");
            }

            // The real-item list is the same key list for the current type. It is drawn only while
            // the main list is closed.
            if (isFakeItem && !weaponShow)
            {
                List<string> realSpriteKeyList = mapObjectContainer.GetSpriteKeyList(LevelAndScaleMaker.instance.episodeText, "object", itemTypes[itemTypeNum]);
                Rect rect2 = new Rect((100), 130, 250, 300);

                if (GUI.Button(new Rect(rect2.x - 100, rect2.y, rect2.width, 30), string.Empty))
                {
                    if (!realItemShow)
                    {
                        realItemShow = true;
                    }
                    else
                    {
                        realItemShow = false;
                    }
                }

                if (realItemShow)
                {
                    realScrollViewVector = GUI.BeginScrollView(new Rect(rect2.x - 100, rect2.y + 30, rect2.width, rect2.height),
                    realScrollViewVector, new Rect(0f, 0f, rect2.width, Mathf.Max(rect2.height, realSpriteKeyList.Count * 30)));
                    GUI.Box(new Rect(0, 0, rect2.width, Mathf.Max(rect2.height, realSpriteKeyList.Count * 30)), string.Empty);

                    for (int i = 0; i < realSpriteKeyList.Count; i++)
                    {
                        if (GUI.Button(new Rect(0, i * 30, rect2.height, 30), string.Empty))
                        {
                            realItemShow = false;
                            realIndexNumber = i;
                        }
                        GUI.Label(new Rect(5, i * 30, rect2.height, 30), realSpriteKeyList[i]);
                        realAssetNameText = realSpriteKeyList[i];
                    }

                    GUI.EndScrollView();
                }
                else
                {
                    GUI.Label(new Rect(rect2.x - 95, rect2.y, 300, 30), realSpriteKeyList[realIndexNumber]);
                    realAssetNameText = realSpriteKeyList[realIndexNumber];
                }

                if (!isFakeItem)
                {
                    realAssetNameText = string.Empty;
                }
            }
            GUI.EndGroup();
        }
	}
	
	/// <summary>
	/// Shows the selected tile's fences in four toggles, applies the toggles to the tile on every
	/// pass, and picks the fence asset from the episode's bg fence list.
	/// </summary>
	void GUIMakeFence()
	{
        if (enableFence)
        {
            GUI.BeginGroup(new Rect(0, 210, 250, 1000));
            // Greys out the controls when no tile is selected. This call also clears selectedTile
            // when no tile is selected. GUI.enabled is restored at the end of the panel.
            GUI.enabled = IsThereSelectedTile();
            GUI.Box(new Rect(0, 0, 250, 110), string.Empty);
            GUI.Label(new Rect(0, 10, 200, 30), "SELECT FENCE DIRECTIONS");
            // A newly selected tile sets the toggles from its own fences, so they mirror the tile.
            if (selectedTile != null && selectedTile != fenceDirectionTile)
            {
                isfenceDirectionLeft = selectedTile.fences.Exists(fence => fence.fenceDirection == FENCE_DIRECTION.Left);
                isfenceDirectionRight = selectedTile.fences.Exists(fence => fence.fenceDirection == FENCE_DIRECTION.Right);
                isfenceDirectionUp = selectedTile.fences.Exists(fence => fence.fenceDirection == FENCE_DIRECTION.Up);
                isfenceDirectionDown = selectedTile.fences.Exists(fence => fence.fenceDirection == FENCE_DIRECTION.Down);
            }
            // Stored after the check, so the toggles are loaded only once per newly selected tile.
            fenceDirectionTile = selectedTile;
            isfenceDirectionLeft = GUI.Toggle(new Rect(0, 40, 62.5f, 30), isfenceDirectionLeft, "Left");
            isfenceDirectionRight = GUI.Toggle(new Rect(62.5f, 40, 62.5f, 30), isfenceDirectionRight, "Right");
            isfenceDirectionUp = GUI.Toggle(new Rect(125, 40, 62.5f, 30), isfenceDirectionUp, "Up");
            isfenceDirectionDown = GUI.Toggle(new Rect(187.5f, 40, 62.5f, 30), isfenceDirectionDown, "Down");

            // Keyboard toggles: A is left, D right, W up and S down. The else-if chain handles at
            // most one key per pass.
            if (IsPressed(KeyCode.A))
            {
                isfenceDirectionLeft = !isfenceDirectionLeft;
            }
            else if (IsPressed(KeyCode.D))
            {
                isfenceDirectionRight = !isfenceDirectionRight;
            }
            else if (IsPressed(KeyCode.W))
            {
                isfenceDirectionUp = !isfenceDirectionUp;
            }
            else if (IsPressed(KeyCode.S))
            {
                isfenceDirectionDown = !isfenceDirectionDown;
            }

            // Runs every GUI pass while a tile is selected: checked directions are added, and
            // unchecked ones are removed below.
            if (selectedTile != null)
            {
                // The list holds a direction-specific asset, and its base name is cut before
                // "_up", or else before "_right". For example "wall_up" becomes "wall". AddFence
                // receives that base name for every direction.
                string fenceName = FindFileName(fenceNameString);
                if (fenceName.IndexOf("_up") != -1)
                {
                    fenceName = fenceName.Remove(fenceName.IndexOf("_up"));
                }
                else if (fenceName.IndexOf("_right") != -1)
                {
                    fenceName = fenceName.Remove(fenceName.IndexOf("_right"));
                }

                // Adding runs first and removing second, and both cover all four sides on every
                // pass, so the tile's fences follow the toggles.
                if (isfenceDirectionLeft)
                {
                    selectedTile.AddFence(FENCE_DIRECTION.Left, fenceName);
                }
                if (isfenceDirectionRight)
                {
                    selectedTile.AddFence(FENCE_DIRECTION.Right, fenceName);
                }
                if (isfenceDirectionUp)
                {
                    selectedTile.AddFence(FENCE_DIRECTION.Up, fenceName);
                }
                if (isfenceDirectionDown)
                {
                    selectedTile.AddFence(FENCE_DIRECTION.Down, fenceName);
                }

                if(!isfenceDirectionLeft)
                {
                    selectedTile.RemoveFence(FENCE_DIRECTION.Left);
                }
                if (!isfenceDirectionRight)
                {
                    selectedTile.RemoveFence(FENCE_DIRECTION.Right);
                }
                if (!isfenceDirectionUp)
                {
                    selectedTile.RemoveFence(FENCE_DIRECTION.Up);
                }
                if (!isfenceDirectionDown)
                {
                    selectedTile.RemoveFence(FENCE_DIRECTION.Down);
                }
            }

            // Same drop-down as GUIScrollView, drawn inline. It previews the chosen fence asset
            // and keeps fenceNameString equal to the chosen key.
            Rect rect = new Rect((100), 70, 250, 300);
            if (GUI.Button(new Rect(rect.x - 100, rect.y, rect.width, 30), string.Empty))
            {
                if (!fenceShow)
                {
                    fenceShow = true;
                }
                else
                {
                    fenceShow = false;
                }
            }

            // The closed label indexes this list with fenceIndexNumber, so the episode must have
            // at least one fence asset.
            List<string> spriteKeyList = mapObjectContainer.GetSpriteKeyListFromType(LevelAndScaleMaker.instance.episodeText, "bg", "fence");

            if (fenceShow)
            {
                fenceViewVector = GUI.BeginScrollView(new Rect(rect.x - 100, rect.y + 30, rect.width, rect.height),
                fenceViewVector, new Rect(0f, 0f, rect.width, Mathf.Max(rect.height, spriteKeyList.Count * 30)));
                GUI.Box(new Rect(0, 0, rect.width, Mathf.Max(rect.height, spriteKeyList.Count * 30)), string.Empty);

                for (int i = 0; i < spriteKeyList.Count; i++)
                {
                    if (GUI.Button(new Rect(0, i * 30, rect.height, 30), string.Empty))
                    {
                        fenceShow = false;
                        fenceIndexNumber = i;
                        mapObjectContainer.MakdObjectImage(LevelAndScaleMaker.instance.episodeText, "bg", spriteKeyList[i], 125, Screen.height - 400);
                    }
                    GUI.Label(new Rect(5, i * 30, rect.height, 30), spriteKeyList[i]);
                    fenceNameString = spriteKeyList[i];
                }

                GUI.EndScrollView();
            }
            else
            {
                GUI.Label(new Rect(rect.x - 95, rect.y, 300, 30), spriteKeyList[fenceIndexNumber]);
                fenceNameString = spriteKeyList[fenceIndexNumber];
            }
            GUI.EndGroup();

            GUI.enabled = true;
        }
	}

	/// <summary>
	/// Handles two door kinds. "door" makes a separate door object with a numbered sprite, and
	/// "door_fence" edits door fences on the selected tile the way the fence panel edits fences.
	/// </summary>
	void GUIMakeDoor()
	{ 
        if (enableDoor)
        {
            GUI.BeginGroup(new Rect(0, 240, 250, 170));
            GUI.Box(new Rect(0, 0, 250, 170), string.Empty);
            GUI.Label(new Rect(0, 10, 250, 30), "SELECT DOOR DIRECTIONS");
            doorTypeNum = GUI.SelectionGrid(new Rect(0, 40, 250, 30), doorTypeNum, Door.doorTypes, Door.doorTypes.Length);

            // The plain door clears the door-fence toggles and the remembered tile, so returning
            // to door_fence reloads them from the tile.
            if (Door.doorTypes[doorTypeNum] == "door")
            {
                isDoorDirectionLeft = false;
                isDoorDirectionRight = false;
                isDoorDirectionUp = false;
                isDoorDirectionDown = false;
                doorDirectionTile = null;

                doorDirectionNum = GUI.SelectionGrid(new Rect(0, 100, 250, 30), doorDirectionNum, new string[] { "right", "up" }, 2);

                if (isDoorDirectionUp)
                {
                    isDoorDirectionRight = false;
                }

                if (isDoorDirectionRight)
                {
                    isDoorDirectionUp = false;
                }
                
                if (GUI.Button(new Rect(0, 70, 250, 30), "Make Door And Key"))
                {
                    // Door numbers follow the count of door keys, so with two keys the new door is
                    // number 3. A count of three or more makes the click do nothing.
                    int number = doorKeyList.Count + 1;

                    if (number > 3)
                    {
                        return;
                    }

                    DOOR_DIRECTION doorDirection = DOOR_DIRECTION.none;
                    string t = string.Empty;

                    if (doorDirectionNum == 0)
                    {
                        doorDirection = DOOR_DIRECTION.Right;
                        t = "right";
                    }
                    else if (doorDirectionNum == 1)
                    {
                        doorDirection = DOOR_DIRECTION.Up;
                        t = "up";
                    }

                    // Example: door number 2 facing up loads "bg_door2_none_up". SetDoor is given
                    // -1 for both the open and close counts.
                    Door door = mapObjectContainer.CreateGameObject<Door>(LevelAndScaleMaker.instance.episodeText, "bg", "bg_door" + number + "_none_" + t);
                    door.doorDirection = doorDirection;
                    door.SetDoor(Door.doorTypes[doorTypeNum], number, -1, -1);
                }
            }
            else if (Door.doorTypes[doorTypeNum] == "door_fence")
            {
                // Greys out the controls when no tile is selected, and the call clears
                // selectedTile when none is selected.
                GUI.enabled = IsThereSelectedTile();
                // As with fences, a newly selected tile sets the toggles from its own doors.
                if (selectedTile != null && selectedTile != doorDirectionTile)
                {
                    isDoorDirectionLeft = selectedTile.doors.Exists(door => door.doorDirection == DOOR_DIRECTION.Left);
                    isDoorDirectionRight = selectedTile.doors.Exists(door => door.doorDirection == DOOR_DIRECTION.Right);
                    isDoorDirectionUp = selectedTile.doors.Exists(door => door.doorDirection == DOOR_DIRECTION.Up);
                    isDoorDirectionDown = selectedTile.doors.Exists(door => door.doorDirection == DOOR_DIRECTION.Down);
                }
                // Stored after the check, so the toggles are loaded once per newly selected tile.
                doorDirectionTile = selectedTile;

                doorOpenNumText = GUI.TextField(new Rect(0, 100, 250, 30), doorOpenNumText);
                doorCloseNumText = GUI.TextField(new Rect(0, 130, 250, 30), doorCloseNumText);
                isDoorDirectionLeft = GUI.Toggle(new Rect(0, 70, 62.5f, 30), isDoorDirectionLeft, "Left");
                isDoorDirectionRight = GUI.Toggle(new Rect(62.5f, 70, 62.5f, 30), isDoorDirectionRight, "Right");
                isDoorDirectionUp = GUI.Toggle(new Rect(125, 70, 62.5f, 30), isDoorDirectionUp, "Up");
                isDoorDirectionDown = GUI.Toggle(new Rect(187.5f, 70, 62.5f, 30), isDoorDirectionDown, "Down");

                if (selectedTile != null)
                {
                    // Door fences use -1 as their number. Each checked side asks the tile for a
                    // door, and SetDoor is called only when AddDoor returns one.
                    int number = -1;

                    if (isDoorDirectionLeft)
                    {
                        Door door = selectedTile.AddDoor(DOOR_DIRECTION.Left, Door.doorTypes[doorTypeNum], number);
                        if (door != null)
                        {
                            int open = -1, close = -1;

                            // Parsed the same way as the trap counts: positive numbers are kept
                            // and other integers become -1. Non-numeric text makes int.Parse
                            // throw.
                            if (!string.IsNullOrEmpty(doorOpenNumText) && int.Parse(doorOpenNumText) > 0)
                            {
                                open = int.Parse(doorOpenNumText);
                            }
                            if (!string.IsNullOrEmpty(doorCloseNumText) && int.Parse(doorCloseNumText) > 0)
                            {
                                close = int.Parse(doorCloseNumText);
                            }
                            // Very IMPORTANT! If set number of DOOR IS REQUIRED!
                            door.SetDoor(Door.doorTypes[doorTypeNum], number, open, close);
                        }
                    }

                    if (isDoorDirectionRight)
                    {
                        Door door = selectedTile.AddDoor(DOOR_DIRECTION.Right, Door.doorTypes[doorTypeNum], number);
                        if (door != null)
                        {
                            int open = -1, close = -1;

                            if (!string.IsNullOrEmpty(doorOpenNumText) && int.Parse(doorOpenNumText) > 0)
                            {
                                open = int.Parse(doorOpenNumText);
                            }
                            if (!string.IsNullOrEmpty(doorCloseNumText) && int.Parse(doorCloseNumText) > 0)
                            {
                                close = int.Parse(doorCloseNumText);
                            }
                            // Very IMPORTANT! If set number of DOOR IS REQUIRED!
                            door.SetDoor(Door.doorTypes[doorTypeNum], number, open, close);
                        }
                    }

                    if (isDoorDirectionUp)
                    {
                        Door door = selectedTile.AddDoor(DOOR_DIRECTION.Up, Door.doorTypes[doorTypeNum], number);
                        if (door != null)
                        {
                            int open = -1, close = -1;

                            if (!string.IsNullOrEmpty(doorOpenNumText) && int.Parse(doorOpenNumText) > 0)
                            {
                                open = int.Parse(doorOpenNumText);
                            }
                            if (!string.IsNullOrEmpty(doorCloseNumText) && int.Parse(doorCloseNumText) > 0)
                            {
                                close = int.Parse(doorCloseNumText);
                            }
                            // Very IMPORTANT! If set number of DOOR IS REQUIRED!
                            door.SetDoor(Door.doorTypes[doorTypeNum], number, open, close);
                        }
                    }

                    if (isDoorDirectionDown)
                    {
                        Door door = selectedTile.AddDoor(DOOR_DIRECTION.Down, Door.doorTypes[doorTypeNum], number);
                        if (door != null)
                        {
                            int open = -1, close = -1;

                            if (!string.IsNullOrEmpty(doorOpenNumText) && int.Parse(doorOpenNumText) > 0)
                            {
                                open = int.Parse(doorOpenNumText);
                            }
                            if (!string.IsNullOrEmpty(doorCloseNumText) && int.Parse(doorCloseNumText) > 0)
                            {
                                close = int.Parse(doorCloseNumText);
                            }
                            // Very IMPORTANT! If set number of DOOR IS REQUIRED!
                            door.SetDoor(Door.doorTypes[doorTypeNum], number, open, close);
                        }
                    }

                    // Unchecked sides are removed on every pass, so clearing a toggle deletes that
                    // side's door fence from the tile straight away.
                    if (!isDoorDirectionLeft)
                    {
                        selectedTile.RemoveDoor(DOOR_DIRECTION.Left);
                    }

                    if (!isDoorDirectionRight)
                    {
                        selectedTile.RemoveDoor(DOOR_DIRECTION.Right);
                    }

                    if (!isDoorDirectionUp)
                    {
                        selectedTile.RemoveDoor(DOOR_DIRECTION.Up);
                    }

                    if (!isDoorDirectionDown)
                    {
                        selectedTile.RemoveDoor(DOOR_DIRECTION.Down);
                    }
                }
            }
            GUI.EndGroup();
            GUI.enabled = true;
        }
	}

	/// <summary>
	/// Makes a special tile of the chosen kind. Oneway and twoway make an entrance and an exit that
	/// share one set number, and bush makes a single tile with set -1.
	/// </summary>
	void GUIMakeSpecialTile()
	{	
        if (enableSpecial)
        {
            GUI.BeginGroup(new Rect(0, 180, 250, 80));
            GUI.Box(new Rect(0, 0, 250, 80), string.Empty);
            if (GUI.Button(new Rect(0, 10, 250, 30), "Make Special Tile"))
            {
                string t = string.Empty;
                // Entrances load their "_enter" asset, while a bush loads the bare "bush" name.
                if (specialTypes[specialTileTypeNum] != "bush")
                {
                    t = "_enter";
                }

                // Create Special Tile (Oneway Entrance / Twoway Entrance / Bush)
                SpecialTile specialTile = mapObjectContainer.CreateGameObject<SpecialTile>(LevelAndScaleMaker.instance.episodeText, "object", specialTypes[specialTileTypeNum] + t);
                specialTile = mapObjectContainer.SetSpecialTile(specialTile, specialTypes[specialTileTypeNum]);
                // Only this first tile is moved to the origin at z -1; the exit of a pair keeps
                // the position the container gave it.
                specialTile.transform.position = new Vector3(0, 0, -1);

                int setCount = 0;

                // Oneway
                if (specialTile.type == "oneway")
                {
                    // Entrance
                    setCount++;
                    // The set number is one more than the number of oneway entrances already
                    // listed, so with two listed the new pair gets set 3.
                    for (int i = 0; i < specialTileList.Count; i++)
                    {
                        if (specialTileList[i].type == "oneway_enter")
                        {
                            setCount++;
                        }
                    }

                    specialTile.type = "oneway_enter";
                    specialTile.setCount = setCount;
                    specialTileList.Add(specialTile);
                    // SetSetCount is called only after setCount is assigned and the tile is
                    // listed.
                    specialTileList[specialTileList.Count - 1].SetSetCount();

                    setCount = 0;

                    // Exit
                    SpecialTile specialTile2 = mapObjectContainer.CreateGameObject<SpecialTile>(LevelAndScaleMaker.instance.episodeText, "object", specialTypes[specialTileTypeNum] + "_exit");
                    specialTile2 = mapObjectContainer.SetSpecialTile(specialTile2, specialTypes[specialTileTypeNum]);

                    // Add same number of set to paired tile
                    for (int i = 0; i < specialTileList.Count; i++)
                    {
                        // Normally the only unpaired entrance is the one just made, so the exit
                        // copies its set number and becomes its pairTile. If several are unpaired,
                        // each gets this exit as its pair and the exit takes the last one's set
                        // number.
                        if (specialTileList[i].type == "oneway_enter" && specialTileList[i].pairTile == null)
                        {
                            setCount = specialTileList[i].setCount;
                            specialTileList[i].pairTile = specialTile2;
                        }
                    }
                    specialTile2.type = "oneway_exit";
                    specialTile2.setCount = setCount;

                    specialTileList.Add(specialTile2);
                    specialTileList[specialTileList.Count - 1].SetSetCount();
                    setCount = 0;
                }
                // Twoway
                else if (specialTile.type == "twoway")
                {
                    // Enterance
                    setCount++;
                    // Twoway pairs are numbered apart from oneway pairs. For example, with one
                    // twoway entrance listed the new pair gets set 2.
                    for (int i = 0; i < specialTileList.Count; i++)
                    {
                        if (specialTileList[i].type == "twoway_enter")
                        {
                            setCount++;
                        }
                    }

                    specialTile.type = "twoway_enter";
                    specialTile.setCount = setCount;
                    specialTileList.Add(specialTile);
                    specialTileList[specialTileList.Count - 1].SetSetCount();

                    setCount = 0;

                    // Exit
                    SpecialTile specialTile3 = mapObjectContainer.CreateGameObject<SpecialTile>(LevelAndScaleMaker.instance.episodeText, "object", specialTypes[specialTileTypeNum] + "_exit");
                    specialTile3 = mapObjectContainer.SetSpecialTile(specialTile3, specialTypes[specialTileTypeNum]);

                    // Add same number of set to paired tile
                    for (int i = 0; i < specialTileList.Count; i++)
                    {
                        if (specialTileList[i].type == "twoway_enter" && specialTileList[i].pairTile == null)
                        {
                            setCount = specialTileList[i].setCount;
                            specialTileList[i].pairTile = specialTile3;
                        }
                    }
                    specialTile3.type = "twoway_exit";
                    specialTile3.setCount = setCount;

                    specialTileList.Add(specialTile3);
                    specialTileList[specialTileList.Count - 1].SetSetCount();
                    setCount = 0;
                }
                else if (specialTile.type == "bush")
                {
                    // A bush takes part in no pairing, which set -1 marks.
                    setCount = -1;
                    specialTile.setCount = setCount;
                    specialTileList.Add(specialTile);
                    specialTileList[specialTileList.Count - 1].SetSetCount();
                }
            }
            // The type grid is drawn after the button, so a new choice applies to the next click.
            specialTileTypeNum = GUI.SelectionGrid(new Rect(0, 40, 250, 30), specialTileTypeNum, specialTypes, specialTypes.Length);
            GUI.EndGroup();

        }
	}

    /// <summary>
    /// Makes a collection item from the art key chosen in the list of the episode's collection
    /// object assets.
    /// </summary>
    void GUIMakeCollection()
    {
        if (enableCollection)
        {
            GUI.BeginGroup(new Rect(0, 300, 250, 1000));
            GUI.Box(new Rect(0, 0, 250, 80), string.Empty);

            if (GUI.Button(new Rect(0, 10, 250, 30), "Make Collection"))
            {
                Collection collection = mapObjectContainer.CreateGameObjectFromKey<Collection>(LevelAndScaleMaker.instance.episodeText, "object", collectionArtKey);
            }

            Rect rect = new Rect((100), 40, 250, 300);

            List<string> spriteKeyList = mapObjectContainer.GetSpriteKeyListFromType(LevelAndScaleMaker.instance.episodeText, "object", "collection");

            // The preview is drawn at x 125, 450 pixels above the bottom of the screen.
            GUIScrollView(rect, spriteKeyList, ref collectionScrollShow, ref collectionScrollVector, ref collectionIndex, ref collectionArtKey, 125, Screen.height - 450, "object");

            GUI.EndGroup();
        }
    }

    /// <summary>
    /// Makes triggers and hidden zombies. Each trigger is numbered, and a new hidden zombie is tied
    /// to the latest trigger and shares its number.
    /// </summary>
    private void GUIMakeHiddenZombie()
    {
        if (canMakeHiddenZombie)
        {
            GUI.BeginGroup(new Rect(0, 60, 250, 260));
            GUI.Box(new Rect(0, 0, 250, 260), string.Empty);
            canMakeHiddenZombie = GUI.Toggle(new Rect(0, 10, 250, 30), canMakeHiddenZombie, "HIDDEN ZOMBIE");
            if (GUI.Button(new Rect(0, 40, 250, 30), "Make Trigger"))
            {
                string t = "trigger";
                Zombie zombie = mapObjectContainer.CreateHiddenZombieTrigger();

                // Triggers are numbered from 1 by counting those already in zombieList, so two
                // existing triggers make this one T3 with set 3.
                int number = 1;

                for (int i = 0; i < zombieList.Count; i++)
                {
                    if (zombieList[i].type == "trigger")
                    {
                        number++;
                    }
                }

                zombie.GetComponent<tk2dTextMesh>().text = "T" + number;
                zombie.isHiddenObject = true;

                // Triggers get the type "trigger", direction none, no rotation, and their number
                // as the set.
                zombie.SetZombie(t, "none", ZOMBIE_ROTATE_TYPE.None, number);
                zombieList.Add(zombie);
            }

            hiddenZombieTypeSelelction = GUI.SelectionGrid(new Rect(0, 70, 250, 30), hiddenZombieTypeSelelction, Zombie.zombieTypes, Zombie.zombieTypes.Length);
            hiddenDirectionSelection = GUI.SelectionGrid(new Rect(0, 100, 250, 30), hiddenDirectionSelection, MapObject.directionTypes, MapObject.directionTypes.Length);
            hiddenZombieRotateTypeSelection = GUI.SelectionGrid(new Rect(0, 130, 250, 30), hiddenZombieRotateTypeSelection, new string[] { "none", "left", "right", "opposite" }, 4);

            if (GUI.Button(new Rect(0, 160, 250, 30), "Make Hidden Zombie"))
            {
                string t = "hidden_" + Zombie.zombieTypes[hiddenZombieTypeSelelction];
                Zombie zombie = mapObjectContainer.CreateHiddenZombie();

                // The hidden zombie links to the last trigger in zombieList and takes the trigger
                // count as its number. Example: with triggers T1 and T2 it becomes Z2 with set 2,
                // tied to T2; with no trigger it becomes Z0 with no trigger.
                int number = 0;
                Zombie tempZombie = null;

                for (int i = 0; i < zombieList.Count; i++)
                {
                    if (zombieList[i].type == "trigger")
                    {
                        number++;
                        tempZombie = zombieList[i];
                    }
                }

                zombie.GetComponent<tk2dTextMesh>().text = "Z" + number;
                zombie.isHiddenObject = true;

                // The type is "hidden_" plus the chosen zombie type. LoadZombie spots hidden
                // zombies by "hidden" in the type and relinks them to the trigger with the same
                // set.
                zombie.SetZombie(t, MapObject.directionTypes[hiddenDirectionSelection], (ZOMBIE_ROTATE_TYPE)hiddenZombieRotateTypeSelection, number);
                zombie.trigger = tempZombie;
                zombieList.Add(zombie);
            }

            if (GUI.Button(new Rect(0, 190, 250, 30), "Make Broken Object"))
            { }
            GUI.EndGroup();
        }   
    }

	/// <summary>
	/// The button or M key applies the chosen deco art to the selected tile, and the Flip button or
	/// F key flips it. The controls grey out when no tile is selected.
	/// </summary>
	void GUIMakeTile()
	{
		if(enableTile)
		{
            GUI.enabled = IsThereSelectedTile();
            GUI.BeginGroup(new Rect(0, 270, 250, 1000));
            GUI.Box(new Rect(0, 0, 250, 80), string.Empty);

            if (GUI.Button(new Rect(0, 10, 250, 30), "Make Tile Decoration") || IsPressed(KeyCode.M))
            {
                if (selectedTile != null)
                {
                    // Tile art is stored on the tile itself: type "deco" and the art key make Save
                    // write it as a non-base tile.
                    selectedTile = tileFactory.SetTileSprite(selectedTile, LevelAndScaleMaker.instance.episodeText, tileArtKey);
                    selectedTile.type = "deco";
                    selectedTile.artKey = tileArtKey;
                }
            }

            if (GUI.Button(new Rect(0, 40, 250, 30), "Flip") || IsPressed(KeyCode.F))
            {
                if(selectedTile != null)
                {
                    selectedTile.Flip();
                }
            }

            // Decoration keys; the preview is drawn 450 pixels above the bottom of the screen.
            List<string> spriteKeyList = mapObjectContainer.GetSpriteKeyList(LevelAndScaleMaker.instance.episodeText, "deco");
            Rect rect = new Rect((100), 70, 250, 300);

            GUIScrollView(rect, spriteKeyList, ref tileShow, ref tileScrollViewVector, ref tileIndex, ref tileArtKey, 125, Screen.height - 450, "deco");

            GUI.EndGroup();
            GUI.enabled = true;
		}

	}

    /// <summary>
    /// While isNotice is set, draws noticeText in 50-point type near the centre of the screen;
    /// Update hides it after two seconds.
    /// </summary>
    void GUINotice()
    {
        GUIStyle gs = GUIStyle.none;
        gs.fontSize = 50;
        if (isNotice)
        {
            GUI.Label(new Rect(Screen.width / 2 - 300, Screen.height / 2 - 200, 250, 200), noticeText, gs);
        }
    }

    /// <summary>
    /// Saves directly when no stage file exists yet. Otherwise CheckFileExist sets isFileExist, and
    /// the prompt below asks before overwriting.
    /// </summary>
    void GUISaveButton()
    {
        if (GUI.Button(new Rect(Screen.width - 250, Screen.height - 100, 250, 100), "SAVE"))
        {
            if (!CheckFileExist("stage_data"))
            {
                Save();
            }
        }

        if (isFileExist)
        {
            GUI.Box(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 150, 300, 150), "\n\nThere is a File Already Exist.\n Are you going on?");
            if (GUI.Button(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 50, 150, 50), "YES"))
            {
                isFileExist = false;
                Save();
            }

            if (GUI.Button(new Rect(Screen.width / 2, Screen.height / 2 - 50, 150, 50), "NO"))
            {
                isFileExist = false;
            }
        }
    }

	/// <summary>
	/// PLAY saves without the overwrite prompt, then Co_Start waits for isSaved before leaving for
	/// the Stage scene.
	/// </summary>
	void GUIPlayButton()
	{
		if(GUI.Button(new Rect(Screen.width - 250, Screen.height - 200, 250, 100), "PLAY"))
		{
            CheckPointManager.resetCheckPoint = true;
            Save();
            
            StartCoroutine(Co_Start());
		}
	}

    /// <summary>
    /// Polls once per frame until isSaved is true, then clears it and the editor statics, sets
    /// LevelAndScaleMaker.isEditMode and loads the Stage scene.
    /// </summary>
    IEnumerator Co_Start()
    {
        while(!isSaved)
        {
            yield return null;
        }

        isSaved = false;

        Init();
        LevelAndScaleMaker.isEditMode = true;
        Application.LoadLevel("Stage");
    }

    /// <summary>
    /// The Delete button is shown only while a right-clicked object exists; DeleteMapObject then
    /// destroys that object and clears both selections.
    /// </summary>
    void GUIDeleteButton()
    {
        if(rightButtonSelectedMapObject != null)
        {
            // Screen y runs up from the bottom while GUI y runs down from the top, so the button
            // is placed at Screen.height minus the object's screen y.
            Vector3 screenPos = tk2dCam.camera.WorldToScreenPoint(rightButtonSelectedMapObject.transform.position);
            if (GUI.Button(new Rect(screenPos.x, Screen.height - screenPos.y, 100, 30), "Delete"))
            {
                DeleteMapObject(rightButtonSelectedMapObject.gameObject);
            }
        }
    }
    
    void GUIResetButton()
    {
        if(GUI.Button(new Rect(0, Screen.height - 50, 250, 50), "RESET"))
        {
            Reset();
        }
    }

    /// <summary>
    /// Clears the statics, destroys this component and returns to the LevelAndScaleMaker scene.
    /// </summary>
    public void Reset()
    {
        Init();
        Destroy(this);
        Application.LoadLevel("LevelAndScaleMaker");
    }

    /// <summary>
    /// The slider clamps cameraSize to the 50 to 200 range on each GUI pass, including values the
    /// wheel pushed past those limits, and applies it as pixels per meter.
    /// </summary>
    void GUICameraZoomSlider()
    {
        GUI.Label(new Rect(0, Screen.height - 130, 250, 30), "Camera Size");
        cameraSize = GUI.HorizontalSlider(new Rect(0, Screen.height - 100, 250, 50), cameraSize, 50, 200);
        tk2dCam.CameraSettings.orthographicPixelsPerMeter = cameraSize;
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Every frame, copies canSelectTile to each tile and sets each placed object's box collider to
    /// the opposite, so colliders are off while tiles are selectable and on otherwise.
    /// </summary>
    static void CheckCanSelectTile()
    {
        if (tileFactory == null)
        {
            return;
        }

        for (int i = 0; i < tileFactory.tiles.Count; i++)
        {
            tileFactory.tiles[i].canSelect = canSelectTile;
        }
        // Can Tile Select
        if (canSelectTile)
        {
            for (int i = 0; i < placedMapObjects.Count; i++)
            {
                if (placedMapObjects[i] != null)
                {
                    placedMapObjects[i].boxCollider.enabled = false;
                }
            }
        }
        // Can't Tile Select
        else
        {
            for (int i = 0; i < placedMapObjects.Count; i++)
            {
                if (placedMapObjects[i] != null)
                {
                    placedMapObjects[i].boxCollider.enabled = true;
                }
            }
        }
    }

    #region GUI Module
    /// <summary>
    /// Uses the default preview position: x 125, 280 pixels above the bottom of the screen.
    /// </summary>
    void GUIScrollView(Rect dropDownRect, List<string> stringList, ref bool scrollShow, ref Vector2 scrollVector, ref int indexNum, ref string nameText, string collectionName = "")
    {
        GUIScrollView(dropDownRect, stringList, ref scrollShow, ref scrollVector, ref indexNum, ref nameText, 125, Screen.height - 280, collectionName);
    }

    /// <summary>
    /// Draws a drop-down of keys. A blank header button toggles a scroll list of 30-pixel rows, and
    /// clicking a row closes the list, stores the index and previews the asset when collectionName
    /// is given. Each pass writes a key into nameText through the ref, so callers read the choice
    /// from their own field.
    /// </summary>
    void GUIScrollView(Rect dropDownRect, List<string> stringList, ref bool scrollShow, ref Vector2 scrollVector, ref int indexNum, ref string nameText, float objImgPosX, float objImgPosY, string collectionName = "")
    {
        if (GUI.Button(new Rect(dropDownRect.x - 100, dropDownRect.y, dropDownRect.width, 30), string.Empty))
        {
            if (!scrollShow)
            {
                scrollShow = true;
            }
            else
            {
                scrollShow = false;
            }
        }

        if (scrollShow)
        {
            // The content height is the larger of the rect height and 30 pixels per entry. With a
            // 300-pixel rect, ten entries fit exactly and eleven need 330 pixels, so the view
            // scrolls.
            scrollVector = GUI.BeginScrollView(new Rect(dropDownRect.x - 100, dropDownRect.y + 30, dropDownRect.width, dropDownRect.height),
            scrollVector, new Rect(0f, 0f, dropDownRect.width, Mathf.Max(dropDownRect.height, stringList.Count * 30)));
            GUI.Box(new Rect(0, 0, dropDownRect.width, Mathf.Max(dropDownRect.height, stringList.Count * 30)), string.Empty);

            for (int i = 0; i < stringList.Count; i++)
            {
                if (GUI.Button(new Rect(0, i * 30, dropDownRect.height, 30), string.Empty))
                {
                    scrollShow = false;
                    indexNum = i;
                    if (!string.IsNullOrEmpty(collectionName))
                    {
                        mapObjectContainer.MakdObjectImage(LevelAndScaleMaker.instance.episodeText, collectionName, stringList[i], objImgPosX, objImgPosY);
                    }
                }
                GUI.Label(new Rect(5, i * 30, dropDownRect.height, 30), stringList[i]);
                nameText = stringList[i];
            }

            GUI.EndScrollView();
        }
        else
        {
            // While the list is closed, indexNum must be a valid index into stringList, so an
            // empty list cannot be shown closed.
            GUI.Label(new Rect(dropDownRect.x - 95, dropDownRect.y, 300, 30), stringList[indexNum]);
            nameText = stringList[indexNum];
        }
    }
    #endregion

    #region Stage Mode
    /// <summary>
    /// Creates a stage spot on the selected tile from the typed spot ID, stage ID, type and
    /// prerequisite. Then it relinks each normal spot to the normal spot whose numeric ID is one
    /// higher.
    /// </summary>
    void GUIMakeStageSpot()
    {
        GUI.BeginGroup(new Rect(0, 0, 250, 200));
        GUI.enabled = IsThereSelectedTile();
        string[] types = new string[] { "stageClear", "collectionComplete", "none" };
        string[] selects = new string[] { "normal", "hidden" };
        GUI.Box(new Rect(0, 0, 250, 250), string.Empty);

        if (GUI.Button(new Rect(0, 10, 250, 30), "Make Stage Spot"))
        {
            GameObject spotObj = new GameObject();
            spotObj.AddComponent<StageSpotData>();
            StageSpotData spotData = spotObj.GetComponent<StageSpotData>();
            // The editor's spot carries only its data: the stage select's images, which its
            // Update colours, are not made here.
            spotData.enabled = false;

            // The spot's label is a clone of textMesh showing the typed spot ID.
            tk2dTextMesh number = Instantiate(textMesh) as tk2dTextMesh;
            number.text = spotID;

            spotData.type = selects[stageType];
            spotData.spotID = spotID;

            spotData.stageID = stageID;
            spotData.prerequisiteType = types[stagePrerequisiteType];
            // The prerequisite field must hold an integer when the button is pressed, because
            // int.Parse reads it.
            spotData.SetPrerequisiteValue(types[stagePrerequisiteType], int.Parse(stagePrerequisiteValue));

            spotData.text = number;
            // The spot takes the selected tile's grid position, its label moves to that tile at z
            // -2, and the tile is highlighted as occupied. With no selected tile, X and Y are left
            // unset.
            for (int i = 0; i < tileFactory.tiles.Count; i++)
            {
                Tile tile = tileFactory.tiles[i];

                if (selectedTile != null)
                {
                    if (selectedTile.X == tile.X && selectedTile.Y == tile.Y)
                    {
                        spotData.X = tile.X;
                        spotData.Y = tile.Y;
                        spotData.text.transform.position = new Vector3(tile.transform.position.x, tile.transform.position.y, -2);
                        tile.DoHilightForMapObjectPlaced();
                        Debug.Log("Spot Data Saved");
                    }
                }
            }

            stageSpotDataList.Add(spotData);

            // The links are rebuilt over all pairs each time, so adding spot 4 also links an
            // existing spot 3 to it. Example: for IDs 3 and 4, both normal, spot 3's nextText
            // points to spot 4's label. Hidden spots are skipped.
            for (int i = 0; i < stageSpotDataList.Count; i++)
            {
                for (int j = 0; j < stageSpotDataList.Count; j++)
                {
                    if (IsNextSpotID(stageSpotDataList[i].spotID, stageSpotDataList[j].spotID) && stageSpotDataList[i].type == "normal" && stageSpotDataList[j].type == "normal")
                    {
                        stageSpotDataList[i].nextText = stageSpotDataList[j].text;
                    }
                }
            }
        }

        stageType = GUI.SelectionGrid(new Rect(0, 40, 250, 30), stageType, selects, selects.Length);
        spotID = GUI.TextField(new Rect(0, 70, 250, 30), spotID);
        stageID = GUI.TextField(new Rect(0, 100, 250, 30), stageID);
        stagePrerequisiteType = GUI.SelectionGrid(new Rect(0, 130, 250, 30), stagePrerequisiteType, types, types.Length);
        stagePrerequisiteValue = GUI.TextField(new Rect(0, 160, 250, 30), stagePrerequisiteValue);
        GUI.enabled = true;
        GUI.EndGroup();
    }

    /// <summary>
    /// True only when both IDs parse as integers and the second is one more than the first. "7" and
    /// "8" give true; "7" and "9", or "a" and "8", give false.
    /// </summary>
    private static bool IsNextSpotID(string current, string next)
    {
        int currentID, nextID;
        return int.TryParse(current, out currentID) && int.TryParse(next, out nextID) && currentID + 1 == nextID;
    }

	/// <summary>
	/// Same overwrite prompt as the map save, for the episode's stage spot file.
	/// </summary>
	void GUIStageSpotSave()
	{
		if (GUI.Button(new Rect(Screen.width - 250, Screen.height - 100, 250, 100), "SAVE"))
		{
			if(!CheckFileExist("stage_spot_data"))
			{
				SaveStageMode();
			}
		}
		if (isFileExist)
		{
			GUI.Box(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 150, 300, 150), "\n\nThere is a File Already Exist.\n Are you going on?");
			if (GUI.Button(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 50, 150, 50), "YES"))
			{
				isFileExist = false;
				SaveStageMode();
			}
			if (GUI.Button(new Rect(Screen.width / 2, Screen.height / 2 - 50, 150, 50), "NO"))
			{
				isFileExist = false;
			}
		}
	}

    #endregion
    #endregion

    #region Tile
    /// <summary>
    /// Counts tiles with isSelected set, and when there are none it also sets selectedTile to null.
    /// It is a query with a side effect, called from Update and from several panels.
    /// </summary>
    static bool IsThereSelectedTile()
    {
        int selectedTileNum = 0;
        if (tileFactory == null)
        {
            return false;
        }
        for (int i = 0; i < tileFactory.tiles.Count; i++)
        {
            if (tileFactory.tiles[i].isSelected)
            {
                selectedTileNum++;
            }
        }
        if (selectedTileNum == 0)
        {
            selectedTile = null;
            return false;
        }
        return true;
    }

    /// <summary>
    /// While tile selection is on, keeps only selectedTile selected. With no selectedTile, nothing
    /// is deselected.
    /// </summary>
    void DeselectTilesButSelected()
    {
        if (!canSelectTile)
        {
            return;
        }

        if (selectedTile != null)
        {
            for (int i = 0; i < tileFactory.tiles.Count; i++)
            {
                if (tileFactory.tiles[i] != selectedTile)
                {
                    tileFactory.tiles[i].Deselecte();
                }
            }
        }
    }

    void DeselectAllTiles()
    {
        for (int i = 0; i < tileFactory.tiles.Count; i++)
        {
            tileFactory.tiles[i].Deselecte();
        }
    }

    /// <summary>
    /// Sets each tile's type and art key from its sprite name. Names containing "base" get the
    /// episode's "_bg_base" key, and names containing "deco" get FindArtKey's match. The tile scan
    /// repeats once per entry in obstacleList.
    /// </summary>
    void CheckTileType()
    {
        foreach (var obstacle in obstacleList)
        {
            foreach (var tile in tileFactory.tiles)
            {
                if (tile.GetComponent<tk2dSprite>().name.Contains("base"))
                {
                    tile.type = "base";
                    tile.artKey = LevelAndScaleMaker.instance.episodeText + "_bg_base";
                }
                else if (tile.GetComponent<tk2dSprite>().name.Contains("deco"))
                {
                    tile.type = "deco";
                    tile.artKey = FindArtKey(tile.GetComponent<tk2dSprite>().name);
                }
            }
        }
    }

    /// <summary>
    /// Recolours every tile. Tiles with an object placed turn red and lose their highlight; the
    /// rest go back to white with both highlight flags cleared.
    /// </summary>
    public static void DoHilightPlacedMapObjects()
    {
        for (int i = 0; i < tileFactory.tiles.Count; i++)
        {
            if (tileFactory.tiles[i].isMapObjectPlaced)
            {
                Color color = new Color(47, 255, 48, 255);
                tileFactory.tiles[i].sprite.color = Color.red;
                tileFactory.tiles[i].isHighLighted = false;
                tileFactory.tiles[i].isMapObjectPlaced = true;
            }
            else
            {
                Color color = new Color(1, 1, 1, 1);
                tileFactory.tiles[i].sprite.color = color;
                tileFactory.tiles[i].isHighLighted = false;
                tileFactory.tiles[i].isHiddenObjHiLighted = false;
            }
        }
    }
    #endregion

    #region Delete Method
    /// <summary>
    /// Removes an object from the editor's records. It resets the tiles under its positions, drops
    /// it from every list that holds it and from any tile's door list, and destroys it unless
    /// isReselect is set. Finally it recolours the tiles.
    /// </summary>
    public static void DeleteMapObject(GameObject mapObject, bool isReselect)
    {
        if (mapObject == null)
        {
            return;
        }

        // Any exception in the tile scan, such as one from a null positions array, is caught and
        // ignored, so the list clean-up still runs.
        try
        {
            for (int i = 0; i < tileFactory.tiles.Count; i++)
            {
                for (int p = 0; p < mapObject.GetComponent<MapObject>().positions.Length; p++)
                {
                    if (tileFactory.tiles[i].X == mapObject.GetComponent<MapObject>().positions[p].X && tileFactory.tiles[i].Y == mapObject.GetComponent<MapObject>().positions[p].Y)
                    {
                        tileFactory.tiles[i].InitTile();
                    }
                }
            }
        }
        catch
        {
        }

        if (zombieList.Contains(mapObject.GetComponent<Zombie>()))
        {
            // Deleting a trigger also removes and destroys every zombie linked to it. The matches
            // are gathered into a separate list first, because a List cannot be changed while
            // foreach runs over it.
            if (mapObject.GetComponent<Zombie>().type == "trigger")
            {
                List<Zombie> tempList = new List<Zombie>();

                foreach (var zombie in zombieList)
                {
                    if (zombie.trigger == mapObject.GetComponent<Zombie>())
                    {
                        tempList.Add(zombie);
                    }
                }

                foreach (var zombie in tempList)
                {
                    if (zombieList.Contains(zombie))
                    {
                        zombieList.Remove(zombie);
                    }

                    Destroy(zombie.gameObject);
                }
            }
            zombieList.Remove(mapObject.GetComponent<Zombie>());
        }
        if (obstacleList.Contains(mapObject.GetComponent<Obstacle>()))
        {
            obstacleList.Remove(mapObject.GetComponent<Obstacle>());
            Debug.Log("Obstacle List Count : " + obstacleList.Count);
        }
        if (trapList.Contains(mapObject.GetComponent<Trap>()))
        {
            trapList.Remove(mapObject.GetComponent<Trap>());
        }
        if (doorKeyList.Contains(mapObject.GetComponent<DoorKey>()))
        {
            doorKeyList.Remove(mapObject.GetComponent<DoorKey>());
        }
        if (specialTileList.Contains(mapObject.GetComponent<SpecialTile>()))
        {
            specialTileList.Remove(mapObject.GetComponent<SpecialTile>());
        }
        if (collectionList.Contains(mapObject.GetComponent<Collection>()))
        {
            collectionList.Remove(mapObject.GetComponent<Collection>());
        }
        if (placedMapObjects.Contains(mapObject.GetComponent<MapObject>()))
        {
            placedMapObjects.Remove(mapObject.GetComponent<MapObject>());
        }
        if (weaponList.Contains(mapObject.GetComponent<Weapon>()))
        {
            weaponList.Remove(mapObject.GetComponent<Weapon>());
        }
        if (checkPointList.Contains(mapObject.GetComponent<CheckPoint>()))
        {
            checkPointList.Remove(mapObject.GetComponent<CheckPoint>());
        }

        // Doors live in the tiles' door lists rather than in a list of their own, so every tile is
        // searched.
        foreach (var tile in tileFactory.tiles)
        {
            if (tile.doors.Contains(mapObject.GetComponent<Door>()))
            {
                tile.doors.Remove(mapObject.GetComponent<Door>());
            }
        }

        // The reselect path keeps the GameObject and the selection so the object can be placed
        // again.
        if (!isReselect)
        {
            Destroy(mapObject);
            mapObject = null;

            SelectedMapObject = null;
            rightButtonSelectedMapObject = null;
        }

        DoHilightPlacedMapObjects();
    }

    public static void DeleteMapObject(GameObject mapObject)
    {
        DeleteMapObject(mapObject, false);
    }
    #endregion

    #region File and Data
    /// <summary>
    /// Builds Application.dataPath + "/Resources/StageData/" + name + ".xml". Example: stage_data
    /// at stage level 5 gives ".../Resources/StageData/StageData_5.xml", and stage_spot_data for
    /// episode 2 gives "StageSpotData_2.xml". Every platform branch builds the same path.
    /// </summary>
    string MakeFilePath(string type)
    {
        string filePath = string.Empty;
        string fileName = string.Empty;

        int stageLevel = LevelAndScaleMaker.instance.stageLevel;
        int episodeNumber = LevelAndScaleMaker.instance.episodeNumber;

        if (type == "stage_data")
        {
            fileName = "StageData_" + stageLevel;
        }
        else if (type == "stage_spot_data")
        {
            fileName = "StageSpotData_" + episodeNumber;
        }
        else if (type == "tile_data")
        {
            fileName = "TileData_" + stageLevel;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            filePath = Application.dataPath + "/Resources/StageData/" + fileName + ".xml";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            filePath = Application.dataPath + "/Resources/StageData/" + fileName + ".xml";
        }
        else
        {
            filePath = Application.dataPath + "/Resources/StageData/" + fileName + ".xml";
        }
        return filePath;
    }

    /// <summary>
    /// Stores the path in filePath and records the result in isFileExist, which shows the overwrite
    /// prompt when it is true.
    /// </summary>
    bool CheckFileExist(string type)
    {
        int stageLevel = LevelAndScaleMaker.instance.stageLevel;
        filePath = MakeFilePath(type);

        if (System.IO.File.Exists(filePath))
        {
            isFileExist = true;
            return isFileExist;
        }
        else
        {
            isFileExist = false;
            return isFileExist;
        }
    }

    /// <summary>
    /// Finds the art key for a file name using a substring match in either direction. It searches
    /// rows whose art_episode contains the current episode text first, then all rows, and returns
    /// an empty string when nothing matches. Example: a sprite named "tree_big" matches a row whose
    /// art_filename is "tree".
    /// </summary>
    string FindArtKey(string fileName)
    {
        foreach (Hashtable artDataInfo in DataContainer.artDataInfoTableList)
        {
            if (artDataInfo["art_episode"].ToString().Contains(LevelAndScaleMaker.instance.episodeText))
            {
                if (artDataInfo["art_filename"].ToString().Contains(fileName) || fileName.Contains(artDataInfo["art_filename"].ToString()))
                {
                    Debug.Log("Found Art Key : " + artDataInfo["art_key"].ToString());
                    return artDataInfo["art_key"].ToString();
                }
            }
        }

        foreach (Hashtable artDataInfo in DataContainer.artDataInfoTableList)
        {
            if (artDataInfo["art_filename"].ToString().Contains(fileName) || fileName.Contains(artDataInfo["art_filename"].ToString()))
            {
                Debug.Log("Found Art Key : " + artDataInfo["art_key"].ToString());
                return artDataInfo["art_key"].ToString();
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Looks up art_key exactly and returns art_filename, or an empty string when no row has the
    /// key. The next two methods do the same for art_collection and art_data_type.
    /// </summary>
    string FindFileName(string artKey)
    {
        foreach (Hashtable artDataInfo in DataContainer.artDataInfoTableList)
        {
            if (artDataInfo["art_key"].ToString() == artKey)
            {
                return artDataInfo["art_filename"].ToString();
            }
        }
        return string.Empty;
    }

    string FindCollectionName(string artKey)
    {
        foreach (Hashtable artDataInfo in DataContainer.artDataInfoTableList)
        {
            if (artDataInfo["art_key"].ToString() == artKey)
            {
                Debug.Log("Found Collection Name : " + artDataInfo["art_collection"].ToString());
                return artDataInfo["art_collection"].ToString();
            }
        }
        return string.Empty;
    }

    string FindArtTypeName(string artKey)
    {
        foreach (Hashtable artDataInfo in DataContainer.artDataInfoTableList)
        {
            if (artDataInfo["art_key"].ToString() == artKey)
            {
                Debug.Log("Found Art Type Name : " + artDataInfo["art_data_type"].ToString());
                return artDataInfo["art_data_type"].ToString();
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Writes a TileData file that holds only an empty root element.
    /// </summary>
    void SaveTileData()
    {
        filePath = MakeFilePath("tile_data");

        XmlDocument xmlDoc = new XmlDocument();
        XmlElement dataTag = xmlDoc.CreateElement("TileData");

        xmlDoc.AppendChild(dataTag);

        XmlHelper.SaveToXml(filePath, xmlDoc);
    }

    /// <summary>
    /// Writes the episode text, the map size as "x,y" and one stageSpot element per spot. Each
    /// element holds the spot's ID, its position as "x,y", type, stage ID and prerequisite.
    /// LoadStageSpot reads these same element names.
    /// </summary>
    void SaveStageMode()
    {
        filePath = MakeFilePath("stage_spot_data");

        XmlDocument xmlDoc = new XmlDocument();
        XmlElement dataTag = xmlDoc.CreateElement("stageSpotData");

        xmlDoc.AppendChild(dataTag);

        XmlElement episodeID = xmlDoc.CreateElement("episodeID");
        dataTag.AppendChild(episodeID);
        episodeID.InnerText = LevelAndScaleMaker.instance.episodeText;

        XmlElement stageSize = xmlDoc.CreateElement("stageSize");
        dataTag.AppendChild(stageSize);
        stageSize.InnerText = LevelAndScaleMaker.instance.scaleX + "," + LevelAndScaleMaker.instance.scaleY;

        for (int i = 0; i < stageSpotDataList.Count; i++)
        {
            StageSpotData temp = stageSpotDataList[i];

            XmlElement stageSpot = xmlDoc.CreateElement("stageSpot");
            dataTag.AppendChild(stageSpot);

            XmlElement stageSpotID = xmlDoc.CreateElement("stageSpotID");
            stageSpot.AppendChild(stageSpotID);
            stageSpotID.InnerText = temp.spotID;

            XmlElement stagePosition = xmlDoc.CreateElement("stagePosition");
            stageSpot.AppendChild(stagePosition);
            stagePosition.InnerText = temp.X + "," + temp.Y;

            XmlElement stageType = xmlDoc.CreateElement("stageType");
            stageSpot.AppendChild(stageType);
            stageType.InnerText = temp.type;

            XmlElement stageID = xmlDoc.CreateElement("stageID");
            stageSpot.AppendChild(stageID);
            stageID.InnerText = temp.stageID;

            XmlElement stagePrerequisiteType = xmlDoc.CreateElement("stagePrerequisiteType");
            stageSpot.AppendChild(stagePrerequisiteType);
            stagePrerequisiteType.InnerText = temp.prerequisiteType;

            XmlElement stagePrerequisiteValue = xmlDoc.CreateElement("stagePrerequisiteValue");
            stageSpot.AppendChild(stagePrerequisiteValue);
            stagePrerequisiteValue.InnerText = temp.prerequisiteValue.ToString();
        }
        XmlHelper.SaveToXml(filePath, xmlDoc);
    }

    /// <summary>
    /// Writes the map to StageData_&lt;level&gt;.xml, using element names the Load coroutines read
    /// by XPath. A stage level below 1, a map size below 1, or a missing start or end position
    /// stops the save partway, and then nothing is written.
    /// </summary>
    void Save()
    {
        // Cleared first, so Co_Start waits for this save rather than acting on an earlier one.
        isSaved = false;
        int stageLevel = LevelAndScaleMaker.instance.stageLevel;
        filePath = MakeFilePath("stage_data");
        XmlDocument xmlDoc = new XmlDocument();
        XmlElement dataTag = xmlDoc.CreateElement("stageData");

        xmlDoc.AppendChild(dataTag);

        if (stageLevel < 1)
        {
            Debug.Log("You input incorrect stage level");
            return;
        }

        XmlElement episodeID = xmlDoc.CreateElement("episodeID");
        dataTag.AppendChild(episodeID);
        episodeID.InnerText = LevelAndScaleMaker.instance.episodeNumber.ToString();

        XmlElement stageID = xmlDoc.CreateElement("stageID");
        dataTag.AppendChild(stageID);
        stageID.InnerText = stageLevel.ToString();

        if (LevelAndScaleMaker.instance.scaleX < 1 || LevelAndScaleMaker.instance.scaleY < 1)
        {
            isNotice = true;
            noticeText = "You input incorrect Map Size";
            Debug.Log("You input incorrect Map Size");
            return;
        }

        XmlElement stageSize = xmlDoc.CreateElement("stageSize");
        dataTag.AppendChild(stageSize);
        stageSize.InnerText = LevelAndScaleMaker.instance.scaleX + "," + LevelAndScaleMaker.instance.scaleY;

        // All checkpoints share one element. Their positions are joined by "|", so tiles (2,3) and
        // (5,1) give "2,3|5,1", and artKey holds the art key of the last checkpoint.
        XmlElement checkPoint = xmlDoc.CreateElement("checkpoint");
        dataTag.AppendChild(checkPoint);

        XmlElement checkPointPos = xmlDoc.CreateElement("position");
        checkPoint.AppendChild(checkPointPos);
        XmlElement checkPointArtKey = xmlDoc.CreateElement("artKey");
        checkPoint.AppendChild(checkPointArtKey);

        for (int i = 0; i < checkPointList.Count; i++)
        {
            if (i == 0)
                checkPointPos.InnerText = checkPointList[i].positions[0].X + "," + checkPointList[i].positions[0].Y;
            else
                checkPointPos.InnerText += "|" + checkPointList[i].positions[0].X + "," + checkPointList[i].positions[0].Y;

            checkPointArtKey.InnerText = FindArtKey(checkPointList[i].filename);
        }

        // The start and end checks run after the episode, stage, size and checkpoint elements are
        // built, but they return before the file is written.
        if (!isStartPosition)
        {
            isNotice = true;
            noticeText = "You did NOT make start position";
            Debug.Log("You did NOT make start position");
            return;
        }

        XmlElement playerPos = xmlDoc.CreateElement("startPosition");
        dataTag.AppendChild(playerPos);
        playerPos.InnerText = createdPlayer.positions[0].X + "," + createdPlayer.positions[0].Y;

        XmlElement playerArtKey = xmlDoc.CreateElement("playerArtKey");
        dataTag.AppendChild(playerArtKey);
        playerArtKey.InnerText = FindArtKey(createdPlayer.filename);

        if (!isEndPosition)
        {
            isNotice = true;
            noticeText = "You did NOT make end position";
            Debug.Log("You did NOT make end position");
            return;
        }

        XmlElement targetPos = xmlDoc.CreateElement("endPosition");
        dataTag.AppendChild(targetPos);
        targetPos.InnerText = createdTarget.positions[0].X + "," + createdTarget.positions[0].Y;

        XmlElement targetArtKey = xmlDoc.CreateElement("endPositionArtKey");
        dataTag.AppendChild(targetArtKey);
        targetArtKey.InnerText = FindArtKey(createdTarget.filename);


        XmlElement zombieData = xmlDoc.CreateElement("zombieData");
        dataTag.AppendChild(zombieData);

        for (int i = 0; i < zombieList.Count; i++)
        {
            XmlElement zombieCreate = xmlDoc.CreateElement("zombie");
            zombieData.AppendChild(zombieCreate);

            XmlElement position = xmlDoc.CreateElement("position");
            XmlElement type = xmlDoc.CreateElement("type");
            XmlElement direction = xmlDoc.CreateElement("direction");
            XmlElement rotate = xmlDoc.CreateElement("rotate");

            XmlElement set = xmlDoc.CreateElement("set");

            XmlElement artKey = xmlDoc.CreateElement("artKey");
            XmlElement bossSpot = xmlDoc.CreateElement("bossSpot");

            zombieCreate.AppendChild(position);
            zombieCreate.AppendChild(type);
            zombieCreate.AppendChild(direction);
            zombieCreate.AppendChild(rotate);

            zombieCreate.AppendChild(set);

            zombieCreate.AppendChild(artKey);
            zombieCreate.AppendChild(bossSpot);

            // Boss zombies also list every tile added in boss mode as "x,y" entries joined by "|",
            // for example "4,2|5,2". LoadZombie takes the first entry as the boss's own position.
            if (zombieList[i].type == "boss")
            {
                bossSpot.InnerText = string.Empty;
                foreach (var tile in zombieList[i].bossZombieTileList)
                {
                    string t = string.Empty;
                    if (zombieList[i].bossZombieTileList.IndexOf(tile) != zombieList[i].bossZombieTileList.Count - 1)
                    {
                        t = "|";
                    }
                    else
                    {
                        t = string.Empty;
                    }
                    bossSpot.InnerText += tile.X + "," + tile.Y + t;
                }

                // Drops a trailing "|", which appears when the last tile also occurs earlier in
                // the list and IndexOf finds that earlier copy.
                if (bossSpot.InnerText.Length > 0 && bossSpot.InnerText[bossSpot.InnerText.Length - 1] == '|')
                {
                    bossSpot.InnerText = bossSpot.InnerText.Remove(bossSpot.InnerText.Length - 1);
                }
            }

            position.InnerText = zombieList[i].positions[0].X + "," + zombieList[i].positions[0].Y;
            type.InnerText = zombieList[i].type;
            direction.InnerText = zombieList[i].direction;
            // The rotate type is stored as its integer value, and LoadZombie casts it back.
            rotate.InnerText = ((int)zombieList[i].rotateType).ToString();

            set.InnerText = zombieList[i].setCount.ToString();

            artKey.InnerText = FindArtKey(zombieList[i].filename);
        }

        XmlElement obstacleData = xmlDoc.CreateElement("obstacleData");
        dataTag.AppendChild(obstacleData);

        for (int i = 0; i < obstacleList.Count; i++)
        {
            XmlElement obstacleCreate = xmlDoc.CreateElement("obstacle");
            obstacleData.AppendChild(obstacleCreate);

            XmlElement assetName = xmlDoc.CreateElement("assetName");
            obstacleCreate.AppendChild(assetName);
            XmlElement obstacleSize = xmlDoc.CreateElement("size");
            obstacleCreate.AppendChild(obstacleSize);
            // The size is written before the positions, and all positions follow one after
            // another. LoadObstacle reads sizeX*sizeY positions by walking siblings from the first
            // one, so this order must be kept.
            obstacleSize.InnerText = obstacleList[i].sizeX + "," + obstacleList[i].sizeY;
            for (int j = 0; j < obstacleList[i].positions.Length; j++)
            {
                XmlElement position = xmlDoc.CreateElement("position");
                obstacleCreate.AppendChild(position);

                position.InnerText = obstacleList[i].positions[j].X + "," + obstacleList[i].positions[j].Y;
            }
            XmlElement direction = xmlDoc.CreateElement("direction");
            obstacleCreate.AppendChild(direction);
            direction.InnerText = obstacleList[i].direction;

            XmlElement artKey = xmlDoc.CreateElement("artKey");
            obstacleCreate.AppendChild(artKey);
            artKey.InnerText = FindArtKey(obstacleList[i].filename);
        }

        XmlElement fenceData = xmlDoc.CreateElement("fenceData");
        dataTag.AppendChild(fenceData);

        // Writes one fence element per tile that has fences: the tile position, the art key of its
        // first fence, and one direction element per fence.
        for (int tile = 0; tile < tileFactory.tiles.Count; tile++)
        {
            if (tileFactory.tiles[tile].fences.Count > 0)
            {
                XmlElement fenceCreate = xmlDoc.CreateElement("fence");
                fenceData.AppendChild(fenceCreate);

                XmlElement position = xmlDoc.CreateElement("position");
                fenceCreate.AppendChild(position);
                position.InnerText = tileFactory.tiles[tile].X + "," + tileFactory.tiles[tile].Y;

                XmlElement artKey = xmlDoc.CreateElement("artKey");
                fenceCreate.AppendChild(artKey);
                artKey.InnerText = FindArtKey(tileFactory.tiles[tile].fences[0].filename);

                for (int fence = 0; fence < tileFactory.tiles[tile].fences.Count; fence++)
                {
                    XmlElement direction = xmlDoc.CreateElement("direction");
                    fenceCreate.AppendChild(direction);
                    direction.InnerText = tileFactory.tiles[tile].fences[fence].GetFenceDirectionToString();
                }
            }
        }

        XmlElement trapData = xmlDoc.CreateElement("trapData");
        dataTag.AppendChild(trapData);

        for (int i = 0; i < trapList.Count; i++)
        {
            XmlElement trapCreate = xmlDoc.CreateElement("trap");
            trapData.AppendChild(trapCreate);

            XmlElement assetName = xmlDoc.CreateElement("assetName");
            trapCreate.AppendChild(assetName);
            XmlElement artKey = xmlDoc.CreateElement("artKey");
            trapCreate.AppendChild(artKey);
            artKey.InnerText = FindArtKey(trapList[i].filename);
            XmlElement position = xmlDoc.CreateElement("position");
            trapCreate.AppendChild(position);
            position.InnerText = trapList[i].positions[0].X + "," + trapList[i].positions[0].Y;
            XmlElement type = xmlDoc.CreateElement("type");
            trapCreate.AppendChild(type);
            type.InnerText = trapList[i].type;
            XmlElement turn = xmlDoc.CreateElement("turn");
            trapCreate.AppendChild(turn);
            // Written as "open,close", with -1 for an unset count, for example "3,-1".
            turn.InnerText = trapList[i].openCount + "," + trapList[i].closeCount;
            XmlElement set = xmlDoc.CreateElement("set");
            trapCreate.AppendChild(set);
            set.InnerText = trapList[i].setCount.ToString();
            XmlElement direction = xmlDoc.CreateElement("direction");
            trapCreate.AppendChild(direction);
            direction.InnerText = trapList[i].direction;
        }

        XmlElement doorData = xmlDoc.CreateElement("doorData");
        dataTag.AppendChild(doorData);

        // Doors are written from the tiles' door lists, one element per door; the door keys follow
        // in the same doorData element.
        for (int i = 0; i < tileFactory.tiles.Count; i++)
        {
            if (tileFactory.tiles[i].doors.Count > 0)
            {
                for (int j = 0; j < tileFactory.tiles[i].doors.Count; j++)
                {
                    XmlElement doorCreate = xmlDoc.CreateElement("door");
                    doorData.AppendChild(doorCreate);

                    XmlElement assetName = xmlDoc.CreateElement("assetName");
                    doorCreate.AppendChild(assetName);
                    XmlElement position = xmlDoc.CreateElement("position");
                    doorCreate.AppendChild(position);
                    position.InnerText = tileFactory.tiles[i].X + "," + tileFactory.tiles[i].Y;
                    XmlElement type = xmlDoc.CreateElement("type");
                    doorCreate.AppendChild(type);
                    type.InnerText = tileFactory.tiles[i].doors[j].type;
                    XmlElement direction = xmlDoc.CreateElement("direction");
                    doorCreate.AppendChild(direction);
                    direction.InnerText = tileFactory.tiles[i].doors[j].GetDoorDirectionToString();
                    XmlElement turn = xmlDoc.CreateElement("turn");
                    doorCreate.AppendChild(turn);
                    turn.InnerText = tileFactory.tiles[i].doors[j].openCount + "," + tileFactory.tiles[i].doors[j].closeCount;
                    XmlElement set = xmlDoc.CreateElement("set");
                    doorCreate.AppendChild(set);
                    set.InnerText = tileFactory.tiles[i].doors[j].setCount.ToString();
                    XmlElement artKey = xmlDoc.CreateElement("artKey");
                    doorCreate.AppendChild(artKey);
                    artKey.InnerText = FindArtKey(tileFactory.tiles[i].doors[j].filename);
                }
            }
        }

        // Keys go into doorData as door elements with direction and turn set to "none"; LoadDoor
        // tells them apart by "_key" in the type.
        for (int i = 0; i < doorKeyList.Count; i++)
        {
            XmlElement doorCreate = xmlDoc.CreateElement("door");
            doorData.AppendChild(doorCreate);

            XmlElement assetName = xmlDoc.CreateElement("assetName");
            doorCreate.AppendChild(assetName);
            XmlElement position = xmlDoc.CreateElement("position");
            doorCreate.AppendChild(position);
            position.InnerText = doorKeyList[i].positions[0].X + "," + doorKeyList[i].positions[0].Y;
            XmlElement type = xmlDoc.CreateElement("type");
            doorCreate.AppendChild(type);
            type.InnerText = doorKeyList[i].type;
            XmlElement direction = xmlDoc.CreateElement("direction");
            doorCreate.AppendChild(direction);
            direction.InnerText = "none";
            XmlElement turn = xmlDoc.CreateElement("turn");
            doorCreate.AppendChild(turn);

            turn.InnerText = "none";

            XmlElement set = xmlDoc.CreateElement("set");

            doorCreate.AppendChild(set);
            set.InnerText = doorKeyList[i].setCount.ToString();
            XmlElement artKey = xmlDoc.CreateElement("artKey");
            doorCreate.AppendChild(artKey);
            artKey.InnerText = FindArtKey(doorKeyList[i].filename);
        }

        XmlElement specialData = xmlDoc.CreateElement("specialData");
        dataTag.AppendChild(specialData);

        for (int i = 0; i < specialTileList.Count; i++)
        {
            XmlElement specialCreate = xmlDoc.CreateElement("special");
            specialData.AppendChild(specialCreate);

            XmlElement assetName = xmlDoc.CreateElement("assetName");
            specialCreate.AppendChild(assetName);
            XmlElement position = xmlDoc.CreateElement("position");
            specialCreate.AppendChild(position);
            position.InnerText = specialTileList[i].positions[0].X + "," + specialTileList[i].positions[0].Y;
            XmlElement type = xmlDoc.CreateElement("type");
            specialCreate.AppendChild(type);
            type.InnerText = specialTileList[i].type;

            XmlElement set = xmlDoc.CreateElement("set");
            specialCreate.AppendChild(set);
            set.InnerText = specialTileList[i].setCount.ToString();

            XmlElement artKey = xmlDoc.CreateElement("artKey");
            specialCreate.AppendChild(artKey);
            artKey.InnerText = FindArtKey(specialTileList[i].filename);
        }

        XmlElement itemData = xmlDoc.CreateElement("itemData");
        dataTag.AppendChild(itemData);

        for (int i = 0; i < weaponList.Count; i++)
        {
            XmlElement itemCreate = xmlDoc.CreateElement("item");
            itemData.AppendChild(itemCreate);

            XmlElement type = xmlDoc.CreateElement("type");
            itemCreate.AppendChild(type);
            type.InnerText = weaponList[i].type;

            XmlElement realItem = xmlDoc.CreateElement("realItemArtKey");
            itemCreate.AppendChild(realItem);
            // Both realItemArtKey and artKey are stored. LoadWeapon recreates the item from artKey
            // and copies realItemArtKey back.
            realItem.InnerText = weaponList[i].realItemArtKey;

            XmlElement assetName = xmlDoc.CreateElement("assetName");
            itemCreate.AppendChild(assetName);

            XmlElement position = xmlDoc.CreateElement("position");
            itemCreate.AppendChild(position);
            position.InnerText = weaponList[i].positions[0].X + "," + weaponList[i].positions[0].Y;

            XmlElement artKey = xmlDoc.CreateElement("artKey");
            itemCreate.AppendChild(artKey);
            artKey.InnerText = FindArtKey(weaponList[i].filename);
        }

        XmlElement tileData = xmlDoc.CreateElement("tileData");
        dataTag.AppendChild(tileData);

        XmlElement baseArtKey = xmlDoc.CreateElement("baseArtKey");
        tileData.AppendChild(baseArtKey);
        // Tiles of type "base" are not listed. LoadTileData paints every tile with this key first
        // and then applies the listed tiles. For episode "ep1" the key is "ep1_bg_base".
        baseArtKey.InnerText = LevelAndScaleMaker.instance.episodeText + "_bg_base";

        for (int i = 0; i < tileFactory.tiles.Count; i++)
        {
            Tile tile = tileFactory.tiles[i];
            if (tile.type != "base")
            {
                XmlElement tileCreate = xmlDoc.CreateElement("tile");
                tileData.AppendChild(tileCreate);

                XmlElement artKey = xmlDoc.CreateElement("artKey");
                tileCreate.AppendChild(artKey);
                artKey.InnerText = tile.artKey;

                XmlElement type = xmlDoc.CreateElement("type");
                tileCreate.AppendChild(type);
                type.InnerText = tile.type;

                XmlElement position = xmlDoc.CreateElement("position");
                tileCreate.AppendChild(position);
                position.InnerText = tile.X.ToString() + "," + tile.Y.ToString();

                XmlElement direction = xmlDoc.CreateElement("direction");
                tileCreate.AppendChild(direction);
                direction.InnerText = tile.direction;
            }
        }

        XmlElement collectionData = xmlDoc.CreateElement("collectionData");
        dataTag.AppendChild(collectionData);

        foreach (var collection in collectionList)
        {
            XmlElement collectionCreate = xmlDoc.CreateElement("collection");
            collectionData.AppendChild(collectionCreate);

            XmlElement artKey = xmlDoc.CreateElement("artKey");
            collectionCreate.AppendChild(artKey);
            artKey.InnerText = collection.artKey;

            XmlElement position = xmlDoc.CreateElement("position");
            collectionCreate.AppendChild(position);
            position.InnerText = collection.positions[0].X + "," + collection.positions[0].Y;
        }

        XmlHelper.SaveToXml(filePath, xmlDoc);
    }
    #endregion

    #region Data Loading
    /// <summary>
    /// Runs Load to completion, then starts Co_Load to mark the occupied tiles.
    /// </summary>
    IEnumerator LoadAll(WELROFEN.LCCallbackOnFinish successCallback)
    {
        yield return StartCoroutine(Load());
        StartCoroutine(Co_Load());
    }

    /// <summary>
    /// Each sub-loader yields only at its end, and StartCoroutine runs a coroutine up to its first
    /// yield before returning, so every loader finishes in call order inside this method. LoadEpi
    /// must come first for the episode text, and LoadTiles second for the grid the other loaders
    /// search for positions.
    /// </summary>
    IEnumerator Load()
    {
        // Set while the loaders run, so Update does nothing in between.
        isLoad = true;
        if(placedMapObjects == null)
        {
            placedMapObjects = new List<MapObject>();
        }
        placedMapObjects.Clear();
        StartCoroutine(LoadEpi());
        StartCoroutine(LoadTiles());
        StartCoroutine(LoadPlayer());
        StartCoroutine(LoadTarget());
        StartCoroutine(LoadCheckPoint());
        StartCoroutine(LoadZombie());
        StartCoroutine(LoadObstacle());
        StartCoroutine(LoadTrap());
        StartCoroutine(LoadFence());
        StartCoroutine(LoadDoor());
        StartCoroutine(LoadSpecialTile());
        StartCoroutine(LoadWeapon());
        StartCoroutine(LoadTileData());
        StartCoroutine(LoadCollectionData());

        isLoad = false;

        yield return null;
    }

    void OnLevelWasLoaded(int level)
    {
        Debug.Log("Map Editor Loaded");
    }

    /// <summary>
    /// Waits for isLoad to clear, then finds the matching tile for every position of every placed
    /// object. Visible objects turn that tile red and mark it placed; hidden objects only set
    /// isHiddenMapObjectPlaced.
    /// </summary>
    IEnumerator Co_Load()
    {
        while(isLoad)
        {
            yield return null;
        }

        for (int i = 0; i < placedMapObjects.Count; i++)
        {
            for (int j = 0; j < placedMapObjects[i].positions.Length; j++)
            {
                for (int k = 0; k < tileFactory.tiles.Count; k++)
                {
                    if (placedMapObjects[i].positions[j].X == tileFactory.tiles[k].X && placedMapObjects[i].positions[j].Y == tileFactory.tiles[k].Y)
                    {
                        if (!placedMapObjects[i].isHiddenObject)
                        {
                            Color color = new Color(47, 255, 48, 255);
                            tileFactory.tiles[k].sprite.color = Color.red;
                            tileFactory.tiles[k].isHighLighted = false;
                            tileFactory.tiles[k].isMapObjectPlaced = true;
                        }
                        else
                        {
                            tileFactory.tiles[k].isHiddenMapObjectPlaced = true;
                        }
                    }

                }
            }
        }
        Debug.Log("Object Loaded");
    }

    #region SeparateLoad
    /// <summary>
    /// Reads "x,y" from stageSize, builds a grid of that size and writes the size back, so Save
    /// writes the loaded size. For example, "8,12" makes an 8 by 12 grid.
    /// </summary>
    IEnumerator LoadTiles()
    {
        XmlDocument xmlDoc = LevelAndScaleMaker.instance.xmlDocToLoad;

        XmlNode tempNode = xmlDoc.SelectSingleNode("/stageData/stageSize");
        string[] size = tempNode.InnerText.Split(',');

        tileFactory.CreateTiles(int.Parse(size[0]), int.Parse(size[1]), "none");
        LevelAndScaleMaker.instance.scaleX = int.Parse(size[0]);
        LevelAndScaleMaker.instance.scaleY = int.Parse(size[1]);

        yield return null;
    }

    IEnumerator LoadEpi()
    {
        XmlDocument xmlDoc = LevelAndScaleMaker.instance.xmlDocToLoad;

        XmlNode node = xmlDoc.SelectSingleNode("/stageData/episodeID");

        // The file stores the episode number, and the editor uses "ep" plus that number as the
        // episode text, so "3" gives "ep3".
        LevelAndScaleMaker.instance.episodeText = "ep" + node.InnerText;
        LevelAndScaleMaker.instance.episodeNumber = int.Parse(node.InnerText);

        yield return null;
    }

    /// <summary>
    /// Recreates the player from its art key, reads its "x,y" start position and moves it onto the
    /// matching tile, keeping its own z. It then marks the start position as made, so Save accepts
    /// it.
    /// </summary>
    IEnumerator LoadPlayer()
    {
        XmlNode tempNode = null;
        string[] tempString = null;

        XmlDocument xmlDoc = LevelAndScaleMaker.instance.xmlDocToLoad;

        tempNode = xmlDoc.SelectSingleNode("/stageData/startPosition");
        string artKey = xmlDoc.SelectSingleNode("/stageData/playerArtKey").InnerText;
        string fileName = FindFileName(artKey);
        string collectionName = FindCollectionName(artKey);

        Player player = mapObjectContainer.CreateGameObject<Player>("ep1", collectionName, fileName);
        player.filename = fileName;
        player.positions = new ObjectPosition[1];

        tempString = tempNode.InnerText.Split(',');

        player.positions[0].X = int.Parse(tempString[0]);
        player.positions[0].Y = int.Parse(tempString[1]);

        // Positions are matched by tile X and Y, and the loop stops at the first match. With no
        // matching tile, the player stays where the container put it.
        for (int i = 0; i < tileFactory.tiles.Count; i++)
        {
            if (tileFactory.tiles[i].X == player.positions[0].X && tileFactory.tiles[i].Y == player.positions[0].Y)
            {
                player.transform.position = new Vector3(tileFactory.tiles[i].transform.position.x, tileFactory.tiles[i].transform.position.y, player.transform.position.z);
                break;
            }
        }

        placedMapObjects.Add(player);
        createdPlayer = player;
        isStartPosition = true;

        yield return null;
    }

    /// <summary>
    /// Recreates the end-position target the way LoadPlayer recreates the player: it places it on
    /// the tile at its saved "x,y" and marks the end position as made.
    /// </summary>
    IEnumerator LoadTarget()
    {
        XmlNode tempNode = null;
        string[] tempString = null;

        XmlDocument xmlDoc = LevelAndScaleMaker.instance.xmlDocToLoad;

        tempString = null;
        tempNode = xmlDoc.SelectSingleNode("/stageData/endPosition");
        string artKey = xmlDoc.SelectSingleNode("/stageData/endPositionArtKey").InnerText;
        string fileName = FindFileName(artKey);
        string collectionName = FindCollectionName(artKey);

        Target target = mapObjectContainer.CreateGameObject<Target>("ep1", collectionName, "player_jack_attack");
        target.filename = fileName;
        target.positions = new ObjectPosition[1];

        tempString = tempNode.InnerText.Split(',');

        target.positions[0].X = int.Parse(tempString[0]);
        target.positions[0].Y = int.Parse(tempString[1]);

        for (int i = 0; i < tileFactory.tiles.Count; i++)
        {
            if (tileFactory.tiles[i].X == target.positions[0].X && tileFactory.tiles[i].Y == target.positions[0].Y)
            {
                target.transform.position = new Vector3(tileFactory.tiles[i].transform.position.x, tileFactory.tiles[i].transform.position.y, target.transform.position.z);
                break;
            }
        }

        placedMapObjects.Add(target);
        createdTarget = target;
        isEndPosition = true;

        yield return null;
    }

    /// <summary>
    /// Splits the joined checkpoint string on "|" and makes one checkpoint per entry on the
    /// matching tile. An empty position or art key loads no checkpoints.
    /// </summary>
    IEnumerator LoadCheckPoint()
    {
        checkPointList.Clear();

        XmlNode tempNode = null;

        XmlDocument xmlDoc = LevelAndScaleMaker.instance.xmlDocToLoad;

        tempNode = xmlDoc.SelectSingleNode("/stageData/checkpoint");

        // Save adds the checkpoint element before any of its stop checks, so in a saved file both
        // children exist even with no checkpoints, holding empty text.
        string position = tempNode["position"].InnerText;
        string artKey = tempNode["artKey"].InnerText;

        if (!string.IsNullOrEmpty(position) && !string.IsNullOrEmpty(artKey))
        {
            string[] tempPosition = position.Split('|');
            string[] tempString = null;

            for (int i = 0; i < tempPosition.Length; i++)
            {
                CheckPoint checkpoint = mapObjectContainer.CreateGameObject<CheckPoint>(LevelAndScaleMaker.instance.episodeText, "object", "checkpoint_open");
                checkpoint.positions = new ObjectPosition[1];

                string[] positions = tempPosition[i].Split(',');
                int posX = int.Parse(positions[0]);
                int posY = int.Parse(positions[1]);

                checkpoint.positions[0].X = posX;
                checkpoint.positions[0].Y = posY;

                foreach (var tile in tileFactory.tiles)
                {
                    if (tile.X == posX && tile.Y == posY)
                    {
                        checkpoint.transform.position = new Vector3(tile.transform.position.x, tile.transform.position.y, checkpoint.transform.position.z);
                    }
                }

                placedMapObjects.Add(checkpoint);
                checkPointList.Add(checkpoint);
            }
        }

        yield return null;
    }

    /// <summary>
    /// Recreates each zombie by kind: triggers and hidden zombies through their own container
    /// calls, and the rest from the art key. Boss zombies take their position and spot tiles from
    /// bossSpot, and the others from position. Hidden zombies are then tied to the trigger with the
    /// same set number.
    /// </summary>
    IEnumerator LoadZombie()
    {
        zombieList.Clear();
        XmlNodeList tempNodeList = null;

        XmlDocument xmlDoc = LevelAndScaleMaker.instance.xmlDocToLoad;

        tempNodeList = xmlDoc.SelectNodes("/stageData/zombieData/zombie");
        string[] tempStrings = null;

        for (int i = 0; i < tempNodeList.Count; i++)
        {
            Zombie zombie = null;
            string artKey = tempNodeList[i]["artKey"].InnerText;
            string fileName = FindFileName(artKey);
            string collectionName = FindCollectionName(artKey);

            // Create trigger zombie
            if (tempNodeList[i]["type"].InnerText == "trigger")
            {
                zombie = mapObjectContainer.CreateHiddenZombieTrigger();
            }
            // Create hidden zombie
            else if (tempNodeList[i]["type"].InnerText.Contains("hidden"))
            {
                zombie = mapObjectContainer.CreateHiddenZombie();
            }
            // Create normal zombie
            else
            {
                zombie = mapObjectContainer.CreateGameObject<Zombie>("ep1", collectionName, fileName);
            }

            zombie.filename = fileName;

            if (tempNodeList[i]["type"].InnerText == "boss")
            {
                
                tempStrings = tempNodeList[i]["bossSpot"].InnerText.Split('|');
                string[] zombiePos = tempStrings[0].Split(',');
                zombie.positions = new ObjectPosition[1];

                zombie.positions[0].X = int.Parse(zombiePos[0]);
                zombie.positions[0].Y = int.Parse(zombiePos[1]);
                

                // Each "x,y" entry is matched against every tile, so a tile listed twice is added
                // twice.
                for (int j = 0; j < tempStrings.Length; j++)
                {
                    for (int k = 0; k < tileFactory.tiles.Count; k++)
                    {
                        string[] tilePos = tempStrings[j].Split(',');

                        int tileX = int.Parse(tilePos[0]);
                        int tileY = int.Parse(tilePos[1]);

                        if (tileFactory.tiles[k].X == tileX && tileFactory.tiles[k].Y == tileY)
                        {
                            zombie.bossZombieTileList.Add(tileFactory.tiles[k]);
                        }
                    }
                }
            }
            else
            {
                tempStrings = tempNodeList[i]["position"].InnerText.Split(',');
                zombie.positions = new ObjectPosition[1];

                zombie.positions[0].X = int.Parse(tempStrings[0]);
                zombie.positions[0].Y = int.Parse(tempStrings[1]);
            }

            // Moves the zombie onto the tile at its first position, keeping its z.
            for (int j = 0; j < tileFactory.tiles.Count; j++)
            {
                if (tileFactory.tiles[j].X == zombie.positions[0].X && tileFactory.tiles[j].Y == zombie.positions[0].Y)
                {
                    zombie.transform.position = new Vector3(tileFactory.tiles[j].transform.position.x, tileFactory.tiles[j].transform.position.y, zombie.transform.position.z);
                    break;
                }
            }

            zombie.type = tempNodeList[i]["type"].InnerText;
            zombie.direction = tempNodeList[i]["direction"].InnerText;
            zombie.rotateType = (ZOMBIE_ROTATE_TYPE)(int.Parse(tempNodeList[i]["rotate"].InnerText));

            zombie.setCount = int.Parse(tempNodeList[i]["set"].InnerText);

            placedMapObjects.Add(zombie);
            zombieList.Add(zombie);
        }

        // The labels are rebuilt from set numbers: hidden zombies show "Z" plus the set and
        // triggers "T" plus the set. Example: a hidden zombie with set 2 shows Z2 and links to the
        // trigger with set 2; when several triggers match, the last one wins.
        for (int i = 0; i < zombieList.Count; i++)
        {
            if (zombieList[i].type.Contains("hidden"))
            {
                zombieList[i].GetComponent<tk2dTextMesh>().text = "Z" + zombieList[i].setCount;

                for (int j = 0; j < zombieList.Count; j++)
                {
                    if (zombieList[j].type == "trigger")
                    {
                        zombieList[j].GetComponent<tk2dTextMesh>().text = "T" + zombieList[j].setCount;

                        if (zombieList[i].setCount == zombieList[j].setCount)
                        {
                            zombieList[i].trigger = zombieList[j];
                        }
                    }
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// Recreates each obstacle, flips it if it was saved facing left, reads its sizeX*sizeY
    /// positions and places it over those tiles.
    /// </summary>
    IEnumerator LoadObstacle()
    {
        obstacleList.Clear();

        XmlNodeList tempNodeList = null;

        XmlDocument xmlDoc = LevelAndScaleMaker.instance.xmlDocToLoad;
        tempNodeList = xmlDoc.SelectNodes("/stageData/obstacleData/obstacle");

        for (int i = 0; i < tempNodeList.Count; i++)
        {
            string artKey = tempNodeList[i]["artKey"].InnerText;
            string fileName = FindFileName(artKey);
            string collectionName = FindCollectionName(artKey);

            Obstacle obstacle = mapObjectContainer.CreateGameObject<Obstacle>(LevelAndScaleMaker.instance.episodeText, collectionName, fileName);

            obstacle.filename = fileName;
            obstacle.direction = tempNodeList[i]["direction"].InnerText;

            if (obstacle.direction == "left")
            {
                obstacle.Flip();
            }

            obstacle.positions = new ObjectPosition[obstacle.sizeX * obstacle.sizeY];
            // Starts at the first position element and walks NextSibling, relying on Save writing
            // all positions in a row.
            XmlNode tempNode = tempNodeList[i]["position"];

            string[] tempStrings = null;

            // To able to allow bad data
            bool bContinue = false;
            // Reading stops at the first sibling whose text has no comma, such as the direction
            // element when fewer positions were saved than the size needs. That obstacle is then
            // not added to any list.
            for (int j = 0; j < obstacle.positions.Length; j++)
            {
                if (!tempNode.InnerText.Contains(","))
                {
                    bContinue = true;
                    break;
                }

                tempStrings = tempNode.InnerText.Split(',');
                obstacle.positions[j].X = int.Parse(tempStrings[0]);
                obstacle.positions[j].Y = int.Parse(tempStrings[1]);
                tempNode = tempNode.NextSibling;
            }

            if (bContinue)
            {
                continue;
            }

            // X is the sum of the matched tiles' x divided by sizeX*sizeY, and y is the lowest
            // matched tile's y. Example: a 2 by 1 obstacle on tiles at x 0 and 1, both at y 2,
            // goes to x 0.5, y 2.
            float obstacleX = 0;
            float obstacleY = 0;

            for (int j = 0; j < obstacle.positions.Length; j++)
            {
                for (int k = 0; k < tileFactory.tiles.Count; k++)
                {
                    if (tileFactory.tiles[k].X == obstacle.positions[j].X && tileFactory.tiles[k].Y == obstacle.positions[j].Y)
                    {
                        obstacleX += tileFactory.tiles[k].transform.position.x;
                        if (j == 0)
                        {
                            obstacleY = tileFactory.tiles[k].transform.position.y;
                        }
                        else
                        {
                            if (obstacleY > tileFactory.tiles[k].transform.position.y)
                            {
                                obstacleY = tileFactory.tiles[k].transform.position.y;
                            }
                        }
                    }
                }
            }

            obstacle.transform.position = new Vector3(obstacleX / (obstacle.sizeX * obstacle.sizeY), obstacleY , obstacle.transform.position.z);
            placedMapObjects.Add(obstacle);

            obstacleList.Add(obstacle);
        }
        yield return null;
    }

    /// <summary>
    /// Recreates each trap from its art key, rebuilding the sprite name from its type and
    /// direction. It copies the set, counts, direction and button flag, places the trap, and then
    /// links each trap to the button with the same set.
    /// </summary>
    IEnumerator LoadTrap()
    {
        trapList.Clear();

        XmlNodeList tempNodeList = null;
        XmlDocument xmlDoc = LevelAndScaleMaker.instance.xmlDocToLoad;

        tempNodeList = xmlDoc.SelectNodes("/stageData/trapData/trap");

        for (int i = 0; i < tempNodeList.Count; i++)
        {
            string type = tempNodeList[i]["type"].InnerText;

            int set = int.Parse(tempNodeList[i]["set"].InnerText);
            string[] turn = tempNodeList[i]["turn"].InnerText.Split(',');
            string direction = tempNodeList[i]["direction"].InnerText;

            bool button = false;

            string artKey = tempNodeList[i]["artKey"].InnerText;
            string fileName = FindFileName(artKey);
            string collectionName = FindCollectionName(artKey);

            // Data asset name and "button" type not coincide.
            if (!type.Contains("button"))
            {
                // Unless the type contains "button", any "_button" part of the file name is cut
                // off along with everything after it.
                if (fileName.IndexOf("_button") != -1)
                {
                    fileName = fileName.Remove(fileName.IndexOf("_button"));
                }
            }

            // Make full file name.
            string tempDirection = string.Empty;
            // For every type but swamp, the name is cut at "_idle_" and the idle suffix for the
            // direction is appended. Example: "spike_idle_down" with direction "up" becomes
            // "spike_idle_up". A name without "_idle_" just gets the suffix appended, and
            // direction none adds "_idle".
            if (type != "swamp")
            {
                if (fileName.IndexOf("_idle_") != -1)
                {
                    fileName = fileName.Remove(fileName.IndexOf("_idle_"));
                }

                if (direction == "left" || direction == "right")
                {
                    tempDirection = "_idle_right";
                }
                else if (direction == "up")
                {
                    tempDirection = "_idle_up";
                }
                else if (direction == "down")
                {
                    tempDirection = "_idle_down";
                }
                else
                {
                    tempDirection = "_idle";
                }
            }
            fileName += tempDirection;

            Trap trap = mapObjectContainer.CreateGameObject<Trap>(LevelAndScaleMaker.instance.episodeText, collectionName, fileName);
            trap.filename = fileName;

            // If trap is turned right, trap flip.
            if (direction == "right")
            {
                // As at creation, only a right-facing trap is mirrored.
                trap.transform.localScale = new Vector3(-1, trap.transform.localScale.y, trap.transform.localScale.z);
            }

            // Match important informations.
            if (type.Contains("_button"))
            {
                button = true;
            }

            trap.type = type;
            trap.setCount = set;
            trap.openCount = int.Parse(turn[0]);
            trap.closeCount = int.Parse(turn[1]);
            trap.hasButton = button;
            trap.direction = direction;

            // Input position.
            string[] position = tempNodeList[i]["position"].InnerText.Split(',');

            trap.positions = new ObjectPosition[1];
            trap.positions[0].X = int.Parse(position[0]);
            trap.positions[0].Y = int.Parse(position[1]);

            for (int j = 0; j < tileFactory.tiles.Count; j++)
            {
                if (tileFactory.tiles[j].X == trap.positions[0].X && tileFactory.tiles[j].Y == trap.positions[0].Y)
                {
                    trap.transform.position = new Vector3(tileFactory.tiles[j].transform.position.x, tileFactory.tiles[j].transform.position.y, trap.transform.position.z);
                    break;
                }
            }

            placedMapObjects.Add(trap);
            trapList.Add(trap);
        }

        // Traps whose type contains "_button" act as buttons. Each other trap gets the button with
        // its set number, or the last such button if several match.
        List<Trap> traps = new List<Trap>();
        List<Trap> buttons = new List<Trap>();

        for (int i = 0; i < trapList.Count; i++)
        {
            if (trapList[i].type.Contains("_button"))
            {
                buttons.Add(trapList[i]);
            }
            else
            {
                traps.Add(trapList[i]);
            }
        }

        for (int i = 0; i < traps.Count; i++)
        {
            for (int j = 0; j < buttons.Count; j++)
            {
                if (traps[i].setCount == buttons[j].setCount)
                {
                    traps[i].button = buttons[j];
                }
            }
        }

        yield return null;
    }
    
    /// <summary>
    /// Clears the fences on every tile. Then, for each saved fence element, it adds one fence per
    /// direction to the tile at its position, using the base fence name.
    /// </summary>
    IEnumerator LoadFence()
    {
        XmlNodeList tempNodeList = null;
        XmlDocument xmlDoc = LevelAndScaleMaker.instance.xmlDocToLoad;
        tempNodeList = xmlDoc.SelectNodes("/stageData/fenceData/fence");

        for (int i = 0; i < tileFactory.tiles.Count; i++)
        {
            tileFactory.tiles[i].fences.Clear();
        }

        for (int i = 0; i < tempNodeList.Count; i++)
        {
            string[] position = tempNodeList[i]["position"].InnerText.Split(',');
            XmlNodeList fenceNodeList = tempNodeList[i].SelectNodes("direction");

            string artKey = tempNodeList[i]["artKey"].InnerText;
            string filename = FindFileName(artKey);

            // Cuts the name before "_up", or else before "_right", the same base-name rule the
            // fence panel uses.
            if (filename.IndexOf("_up") != -1)
            {
                filename = filename.Remove(filename.IndexOf("_up"));
            }
            else if (filename.IndexOf("_right") != -1)
            {
                filename = filename.Remove(filename.IndexOf("_right"));
            }

            for (int j = 0; j < fenceNodeList.Count; j++)
            {
                string direction = fenceNodeList[j].InnerText;
                FENCE_DIRECTION fenceDirection = FENCE_DIRECTION.none;
                Debug.Log("Fence Direction : " + direction);

                switch (direction)
                {
                    case "left":
                        fenceDirection = FENCE_DIRECTION.Left;
                        break;
                    case "right":
                        fenceDirection = FENCE_DIRECTION.Right;
                        break;
                    case "up":
                        fenceDirection = FENCE_DIRECTION.Up;
                        break;
                    case "down":
                        fenceDirection = FENCE_DIRECTION.Down;
                        break;
                    default:
                        // Unknown direction text maps to FENCE_DIRECTION.none, which is still
                        // passed to AddFence.
                        fenceDirection = FENCE_DIRECTION.none;
                        break;
                }
                for (int k = 0; k < tileFactory.tiles.Count; k++)
                {
                    if (tileFactory.tiles[k].X == int.Parse(position[0]) && tileFactory.tiles[k].Y == int.Parse(position[1]))
                    {
                        tileFactory.tiles[k].AddFence(fenceDirection, filename);
                    }
                }

            }
        }
        yield return null;      
    }

    /// <summary>
    /// Clears every tile's doors and the key list. A first pass builds door fences and plain doors
    /// on their tiles, and a second pass builds the door keys. Then each door is linked to the key
    /// whose type is the door's type plus "_key" and whose set matches.
    /// </summary>
    IEnumerator LoadDoor()
    {
        doorKeyList.Clear();
        XmlNodeList tempNodeList = null;
        XmlDocument xmlDoc = LevelAndScaleMaker.instance.xmlDocToLoad;

        tempNodeList = xmlDoc.SelectNodes("/stageData/doorData/door");

        for (int i = 0; i < tileFactory.tiles.Count; i++)
        {
            tileFactory.tiles[i].doors.Clear();
        }

        for (int i = 0; i < tempNodeList.Count; i++)
        {
            string[] position = tempNodeList[i]["position"].InnerText.Split(',');

            string direction = tempNodeList[i]["direction"].InnerText;
            DOOR_DIRECTION doorDirection = DOOR_DIRECTION.none;

            string type = tempNodeList[i]["type"].InnerText;
            string[] turn = tempNodeList[i]["turn"].InnerText.Split(',');
            int set = int.Parse(tempNodeList[i]["set"].InnerText);

            switch (direction)
            {
                case "left":
                    doorDirection = DOOR_DIRECTION.Left;
                    break;
                case "right":
                    doorDirection = DOOR_DIRECTION.Right;
                    break;
                case "up":
                    doorDirection = DOOR_DIRECTION.Up;
                    break;
                case "down":
                    doorDirection = DOOR_DIRECTION.Down;
                    break;
                default:
                    doorDirection = DOOR_DIRECTION.none;
                    break;
            }

            for (int j = 0; j < tileFactory.tiles.Count; j++)
            {
                if (tileFactory.tiles[j].X == int.Parse(position[0]) && tileFactory.tiles[j].Y == int.Parse(position[1]) && !type.Contains("_key"))
                {
                    Door door = null;

                    // Plain doors rebuild the numbered sprite: left and right use "right", up and
                    // down use "up". Example: set 2 facing left loads "bg_door2_none_right". The
                    // door is placed on its tile and added to that tile's door list.
                    if (type == "door")
                    {
                        string t = string.Empty;
                        if (direction == "left" || direction == "right")
                        {
                            t = "right";
                        }
                        else if (direction == "up" || direction == "down")
                        {
                            t = "up";
                        }

                        door = mapObjectContainer.CreateGameObject<Door>(LevelAndScaleMaker.instance.episodeText, "bg", "bg_door" + set + "_none_" + t);
                        door.doorDirection = doorDirection;
                        door.positions = new ObjectPosition[1];
                        door.positions[0].X = tileFactory.tiles[j].X;
                        door.positions[0].Y = tileFactory.tiles[j].Y;

                        Tile tile = tileFactory.tiles[j];
                        door.transform.position = new Vector3(tile.transform.position.x, tile.transform.position.y, door.transform.position.z);
                        tile.doors.Add(door);
                    }
                    else if (type == "door_fence")
                    {
                        // The tile creates door fences itself, with the saved set number.
                        door = tileFactory.tiles[j].AddDoor(doorDirection, type, set);
                    }

                    door.type = type;
                    door.openCount = int.Parse(turn[0]);
                    door.closeCount = int.Parse(turn[1]);
                    door.setCount = set;
                }
            }
        }

        // Keys are loaded after the doors, so the link pass can see both.
        for (int i = 0; i < tempNodeList.Count; i++)
        {
            string type = tempNodeList[i]["type"].InnerText;
            if (type.Contains("_key"))
            {
                string[] position = tempNodeList[i]["position"].InnerText.Split(',');
                int set = int.Parse(tempNodeList[i]["set"].InnerText);
                string artKey = tempNodeList[i]["artKey"].InnerText;
                string fileName = FindFileName(artKey);
                string collectionName = FindCollectionName(artKey);

                DoorKey key = mapObjectContainer.CreateGameObject<DoorKey>(LevelAndScaleMaker.instance.episodeText, collectionName, fileName);
                key.filename = fileName;

                key.type = type;
                key.positions = new ObjectPosition[1];
                key.positions[0].X = int.Parse(position[0]);
                key.positions[0].Y = int.Parse(position[1]);

                key.setCount = set;

                for (int j = 0; j < tileFactory.tiles.Count; j++)
                {
                    if (tileFactory.tiles[j].X == key.positions[0].X && tileFactory.tiles[j].Y == key.positions[0].Y)
                    {
                        key.transform.position = new Vector3(tileFactory.tiles[j].transform.position.x, tileFactory.tiles[j].transform.position.y, key.transform.position.z);
                        break;
                    }
                }

                placedMapObjects.Add(key);
                doorKeyList.Add(key);
            }

        }

        for (int i = 0; i < doorKeyList.Count; i++)
        {
            for (int j = 0; j < tileFactory.tiles.Count; j++)
            {
                for (int k = 0; k < tileFactory.tiles[j].doors.Count; k++)
                {
                    // Example: a door of type "door" with set 2 gets the key of type "door_key"
                    // with set 2.
                    if (tileFactory.tiles[j].doors[k].type + "_key" == doorKeyList[i].type && tileFactory.tiles[j].doors[k].setCount == doorKeyList[i].setCount)
                    {
                        tileFactory.tiles[j].doors[k].key = doorKeyList[i];
                    }
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// Recreates each special tile and places it. Then it pairs each entrance with the exit of the
    /// same kind and set number, and calls SetSetCount on every tile.
    /// </summary>
    IEnumerator LoadSpecialTile()
    {
        XmlNodeList tempNodeList = null;
        XmlDocument xmlDoc = LevelAndScaleMaker.instance.xmlDocToLoad;

        tempNodeList = xmlDoc.SelectNodes("/stageData/specialData/special");

        specialTileList.Clear();

        for (int i = 0; i < tempNodeList.Count; i++)
        {
            string[] position = tempNodeList[i]["position"].InnerText.Split(',');
            string type = tempNodeList[i]["type"].InnerText;
            string set = tempNodeList[i]["set"].InnerText;
            string artKey = tempNodeList[i]["artKey"].InnerText;
            string fileName = FindFileName(artKey);
            string collectionName = FindCollectionName(artKey);

            SpecialTile tile = mapObjectContainer.CreateGameObject<SpecialTile>(LevelAndScaleMaker.instance.episodeText, collectionName, fileName);
            tile.filename = fileName;
            // SetSpecialTile applies the saved type after creation, the same call the special-tile
            // panel makes.
            tile = mapObjectContainer.SetSpecialTile(tile, type);

            tile.positions = new ObjectPosition[1];
            tile.positions[0].X = int.Parse(position[0]);
            tile.positions[0].Y = int.Parse(position[1]);

            for (int j = 0; j < tileFactory.tiles.Count; j++)
            {
                if (tileFactory.tiles[j].X == tile.positions[0].X && tileFactory.tiles[j].Y == tile.positions[0].Y)
                {
                    tile.transform.position = new Vector3(tileFactory.tiles[j].transform.position.x, tileFactory.tiles[j].transform.position.y, tile.transform.position.z);
                    break;
                }
            }

            tile.setCount = int.Parse(set);

            specialTileList.Add(tile);
            placedMapObjects.Add(tile);
        }

        List<SpecialTile> onewayEnterList = new List<SpecialTile>();
        List<SpecialTile> onewayExitList = new List<SpecialTile>();
        List<SpecialTile> twowayEnterList = new List<SpecialTile>();
        List<SpecialTile> twowayExitList = new List<SpecialTile>();

        for (int i = 0; i < specialTileList.Count; i++)
        {
            if (specialTileList[i].type == "oneway_enter")
            {
                onewayEnterList.Add(specialTileList[i]);
            }
            else if (specialTileList[i].type == "oneway_exit")
            {
                onewayExitList.Add(specialTileList[i]);
            }
            else if (specialTileList[i].type == "twoway_enter")
            {
                twowayEnterList.Add(specialTileList[i]);
            }
            else if (specialTileList[i].type == "twoway_exit")
            {
                twowayExitList.Add(specialTileList[i]);
            }
        }

        // Oneway and twoway sets are numbered separately, so pairing only looks within the same
        // kind. When several exits match, the last one wins.
        for (int i = 0; i < onewayEnterList.Count; i++)
        {
            for (int j = 0; j < onewayExitList.Count; j++)
            {
                if (onewayEnterList[i].setCount == onewayExitList[j].setCount)
                {
                    onewayEnterList[i].pairTile = onewayExitList[j];
                }
            }
        }

        for (int i = 0; i < twowayEnterList.Count; i++)
        {
            for (int j = 0; j < twowayExitList.Count; j++)
            {
                if (twowayEnterList[i].setCount == twowayExitList[j].setCount)
                {
                    twowayEnterList[i].pairTile = twowayExitList[j];
                }
            }
        }

        // SetSetCount runs after pairing, once setCount and pairTile are both in place.
        for (int i = 0; i < specialTileList.Count; i++)
        {
            specialTileList[i].SetSetCount();
        }

        yield return null;
    }

    /// <summary>
    /// Recreates each item from its art key, copies its type and realItemArtKey, and places it on
    /// the tile at its saved position.
    /// </summary>
    IEnumerator LoadWeapon()
    {
        Debug.Log("Load Weapon");
        XmlNode tempNode = null;
        string[] tempString = null;

        XmlDocument xmlDoc = LevelAndScaleMaker.instance.xmlDocToLoad;

        tempString = null;
        XmlNodeList tempNodeList = xmlDoc.SelectNodes("/stageData/itemData/item");

        for (int i = 0; i < tempNodeList.Count; i++)
        {
            string assetName = tempNodeList[i]["assetName"].InnerText;
            string[] positions = tempNodeList[i]["position"].InnerText.Split(',');
            string type = tempNodeList[i]["type"].InnerText;
            string realItem = tempNodeList[i]["realItemArtKey"].InnerText;
            string artKey = tempNodeList[i]["artKey"].InnerText;

            string fileName = FindFileName(artKey);
            string collectionName = FindCollectionName(artKey);

            Weapon weapon = mapObjectContainer.CreateGameObject<Weapon>(LevelAndScaleMaker.instance.episodeText, collectionName, fileName);

            weapon.type = type;
            weapon.realItemArtKey = realItem;

            weapon.positions = new ObjectPosition[1];

            weapon.positions[0].X = int.Parse(positions[0]);
            weapon.positions[0].Y = int.Parse(positions[1]);

            for (int j = 0; j < tileFactory.tiles.Count; j++)
            {
                if (tileFactory.tiles[j].X == weapon.positions[0].X && tileFactory.tiles[j].Y == weapon.positions[0].Y)
                {
                    weapon.transform.position = new Vector3(tileFactory.tiles[j].transform.position.x, tileFactory.tiles[j].transform.position.y, weapon.transform.position.z);
                    break;
                }
            }

            placedMapObjects.Add(weapon);
            weaponList.Add(weapon);

        }
        yield return null;
    }

    /// <summary>
    /// Paints every tile with the base art first, then applies each saved tile's type, direction,
    /// flip and art.
    /// </summary>
    IEnumerator LoadTileData()
    {
        XmlDocument xmlDoc = LevelAndScaleMaker.instance.xmlDocToLoad;

        XmlNodeList nodeList = xmlDoc.SelectNodes("/stageData/tileData/tile");
        string baseArtKey = xmlDoc.SelectSingleNode("stageData/tileData/baseArtKey").InnerText;

        for (int j = 0; j < tileFactory.tiles.Count; j++)
        {
            Tile tile = tileFactory.tiles[j];
            tile.type = "base";
            tileFactory.SetTileSprite(tile, LevelAndScaleMaker.instance.episodeText, baseArtKey);
        }

        for (int i = 0; i < nodeList.Count; i++)
        {
            string artKey = nodeList[i]["artKey"].InnerText;
            string type = nodeList[i]["type"].InnerText;
            string direction = "right";

            // For a tile element without a direction, the indexer returns null and reading
            // InnerText throws; the catch keeps the "right" default.
            try
            {
                direction = nodeList[i]["direction"].InnerText;
            }
            catch
            {
            }

            string[] position = nodeList[i]["position"].InnerText.Split(',');

            int posX = int.Parse(position[0]);
            int posY = int.Parse(position[1]);

            for (int j = 0; j < tileFactory.tiles.Count; j++)
            {
                Tile tile = tileFactory.tiles[j];
                if (tile.X == posX && tile.Y == posY)
                {
                    tile.type = type;
                    tile.direction = direction;

                    // Only "left" mirrors the tile. Any other direction resets the scale to 1, so
                    // a reused tile is not left flipped.
                    if (direction == "left")
                    {
                        tile.transform.localScale = new Vector3(-1, 1, 1);
                    }
                    else
                    {
                        tile.transform.localScale = new Vector3(1, 1, 1);
                    }

                    tileFactory.SetTileSprite(tile, LevelAndScaleMaker.instance.episodeText, artKey);
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// Recreates each collection from its art key and moves it onto the tile at its saved position.
    /// </summary>
    IEnumerator LoadCollectionData()
    {
        collectionList.Clear();

        XmlDocument xmlDoc = LevelAndScaleMaker.instance.xmlDocToLoad;
        XmlNodeList nodeList = xmlDoc.SelectNodes("/stageData/collectionData/collection");

        foreach (XmlNode node in nodeList)
        {
            string artKey = node["artKey"].InnerText;
            string[] position = node["position"].InnerText.Split(',');

            int posX = int.Parse(position[0]);
            int posY = int.Parse(position[1]);

            Collection col = mapObjectContainer.CreateGameObjectFromKey<Collection>(LevelAndScaleMaker.instance.episodeText, "object", artKey);
            col.positions = new ObjectPosition[1];
            col.positions[0].X = posX;
            col.positions[0].Y = posY;

            foreach (var tile in tileFactory.tiles)
            {
                if (posX == tile.X && posY == tile.Y)
                {
                    col.transform.position = new Vector3(tile.transform.position.x, tile.transform.position.y, col.transform.position.z);
                }
            }
            placedMapObjects.Add(col);
            collectionList.Add(col);
        }

        yield return null;
    }
    #endregion
    #endregion  

    #region Stage Mode
    /// <summary>
    /// Loads a stage spot file. Init runs first so the static lists start empty, and isLoad keeps
    /// Update idle while the grid and spots are built.
    /// </summary>
    void LoadStageMode()
	{
        Init();
        isLoad = true;
		stageSpotDataList.Clear();
		LoadEpisode();
		LoadStageScale();
		LoadStageSpot();
		DeselectAllTiles();
        isLoad = false;
	}

	void LoadEpisode()
	{
		XmlDocument xmlDoc = LevelAndScaleMaker.instance.xmlDocToLoad;
		XmlNode node = xmlDoc.SelectSingleNode("/stageSpotData/episodeID");

		// The spot file stores the full episode text written by SaveStageMode, for example "ep1",
		// so it is used as it is.
		LevelAndScaleMaker.instance.episodeText = node.InnerText;
	}

	/// <summary>
	/// Builds the grid from the saved "x,y" size and stores the size back for SaveStageMode.
	/// </summary>
	void LoadStageScale()
	{
		XmlDocument xmlDoc = LevelAndScaleMaker.instance.xmlDocToLoad;
		XmlNode tempNode = xmlDoc.SelectSingleNode("/stageSpotData/stageSize");
		string[] size = tempNode.InnerText.Split(',');

		int sizeX = int.Parse(size[0]);
		int sizeY = int.Parse(size[1]);

		tileFactory.CreateTiles(sizeX, sizeY, "none");
		LevelAndScaleMaker.instance.scaleX = sizeX;
		LevelAndScaleMaker.instance.scaleY = sizeY;
	}

	/// <summary>
	/// Rebuilds each spot with a disabled StageSpotData and a cloned label on its tile at z -2.
	/// Then it links each normal spot to the normal spot with the next numeric ID, as
	/// GUIMakeStageSpot does.
	/// </summary>
	void LoadStageSpot()
	{
		XmlDocument xmlDoc = LevelAndScaleMaker.instance.xmlDocToLoad;

		XmlNodeList tempNodeList = xmlDoc.SelectNodes("/stageSpotData/stageSpot");

		for (int i = 0; i < tempNodeList.Count; i++)
		{
			XmlNode tempNode = tempNodeList[i];

			GameObject spotObj = new GameObject();
			spotObj.AddComponent<StageSpotData>();
			StageSpotData spotData = spotObj.GetComponent<StageSpotData>();
			spotData.enabled = false;

			spotData.spotID = tempNode["stageSpotID"].InnerText;

			string[] tempXY = tempNode["stagePosition"].InnerText.Split(',');
			spotData.X = int.Parse(tempXY[0]);
			spotData.Y = int.Parse(tempXY[1]);

			spotData.type = tempNode["stageType"].InnerText;
			spotData.stageID = tempNode["stageID"].InnerText;

			spotData.prerequisiteType = tempNode["stagePrerequisiteType"].InnerText;
			spotData.prerequisiteValue = int.Parse(tempNode["stagePrerequisiteValue"].InnerText);

            tk2dTextMesh number = Instantiate(textMesh) as tk2dTextMesh;
            // Normal and hidden spots both show their spot ID; any other type keeps the template's
            // text.
            if (spotData.type == "normal")
            {
                number.text = spotData.spotID;
            }
            else if (spotData.type == "hidden")
            {
                number.text = spotData.spotID;
            }

            for (int j = 0; j < tileFactory.tiles.Count; j++)
            {
                Tile tile = tileFactory.tiles[j];

                if (spotData.X == tile.X && spotData.Y == tile.Y)
                {
                    number.transform.position = new Vector3(tile.transform.position.x, tile.transform.position.y, -2);
                }
            }

            spotData.text = number;
            stageSpotDataList.Add(spotData);
        }

        for (int i = 0; i < stageSpotDataList.Count; i++)
        {
            for (int j = 0; j < stageSpotDataList.Count; j++)
            {
                if (IsNextSpotID(stageSpotDataList[i].spotID, stageSpotDataList[j].spotID) && stageSpotDataList[i].type == "normal" && stageSpotDataList[j].type == "normal")
                {
                    stageSpotDataList[i].nextText = stageSpotDataList[j].text;
                }
            }
        }
	}
	#endregion
}
