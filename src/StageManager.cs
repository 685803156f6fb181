/*
 * Builds and runs one playable stage from a stage XML definition. Awake parses the stage into
 * StageData, resolving each entry's art key against the shared art table to get an episode name
 * and a tk2d clip name, then calls SetStage. SetStage spawns every object and fills the runtime
 * lists that other components read through the Get methods. After that, the GameOver overloads,
 * GameWin and the checkpoint methods drive the end of a run: they stop input, play effects, save
 * clear or collection progress to storage, and either show the clear modal or reload the scene.
 * LoadSaveData restores a checkpoint by list index, so the spawn order in SetStage must match the
 * order used when the checkpoint was saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene-wide singleton: Awake stores itself in the static instance and OnDestroy clears it. Prefab
/// arrays, audio and UI references are assigned in the inspector, and the code indexes them by
/// fixed positions, so reordering an array changes what spawns.
/// </summary>
public class StageManager : MonoBehaviour
{
    /// <summary>
    /// Stage width and height parsed from stageSize in SetStage, as [0] = width and [1] = height;
    /// it stays null until SetStage has run.
    /// </summary>
    private float[] limitPos;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other scripts see a live StageManager only between
    /// those two calls.
    /// </summary>
    public static StageManager instance;
    /// <summary>
    /// Parsed stage definition. It is a struct, so the lists inside it are created in Awake before
    /// any entry is added.
    /// </summary>
    public StageData stageData;
    /// <summary>
    /// Scratch values reused by Awake for every parsed entry. Each is reset to default first, and
    /// because these are structs, adding one to a StageData list stores a copy, so the next
    /// iteration does not change entries already added.
    /// </summary>
    public ZombieData zombieData;
    public ObstacleData obstacleData;
    public FenceData fenceData;
    public TrapData trapData;
    public DoorData doorData;
    public SpecialData specialData;
    public ItemData itemData;
    public TileData tileData;
    public CollectionData collectionData;
    /// <summary>
    /// Art key of the last collection entry parsed in Awake. GameWin matches it against the
    /// collection table to mark which collection the player obtained.
    /// </summary>
    public string collectionArtKey = string.Empty;
    public CheckPointData checkPointData;
    public Camera subCamera;
    public PopupUI tipPopup;
    public PopupUI saveDiscPopup;
    public TkAnimationManager tkAnimationManager;
    public OrderManager orderManager;
    public LoadingManager loadingManager;
    public GameObject background;
    public GameObject player;
    public GameObject exit;
    public GameObject tipBoard;
    public GameObject fxBloodArrowLeft;
    public GameObject fxBloodArrowRight;
    public GameObject fxBloodArrowCenter;
    public GameObject fxBloodArrowFront;
    public GameObject fxBloodArrowBack;
    public ParticleSystem fxRain;
    public AudioSource SFXRain1;
    public AudioSource SFXRain2;
    public AudioSource SFXThunder1;
    public AudioSource SFXThunder2;
    /// <summary>
    /// Four edge objects placed and stretched by SetStage: [0] left edge, [1] right edge, [2] top
    /// edge, [3] bottom edge.
    /// </summary>
    public GameObject[] gradations;
    /// <summary>
    /// Zombie prefabs by type string in SetStage: [0] guard, [1] watcher, [2] runner, [3] boss.
    /// </summary>
    public GameObject[] zombies;
    public GameObject hiddenTrigger;
    public AudioClip WinMaleSound;
    public AudioClip WinMaleSound2;
    public AudioClip PlayerDieSound;
    public AudioClip zombieAttackSound;
    public GameObject crow;
    public GameObject tutorial;
    public GameObject pauseButton;
    /// <summary>
    /// One background material per episode, selected as bgMaterials[episodeID - 1]. Episode IDs
    /// must therefore start at 1 and stay within the array length.
    /// </summary>
    public Material[] bgMaterials;
    /// <summary>
    /// Nine obstacle prefabs, one per size string "1,1" through "3,3" in row-major order. Index 0
    /// is also reused for black tiles in SetTile.
    /// </summary>
    public GameObject[] obstacles;
    public GameObject tile;
    /// <summary>
    /// Fifteen fence prefabs, one per combination of left/right/up/down sides. SetFence maps each
    /// combination to an index.
    /// </summary>
    public GameObject[] fences;
    /// <summary>
    /// Trap prefabs by type in SetTrap: [0] trap, [1] trap_button, [2] swamp, [3] range, [4]
    /// range_button.
    /// </summary>
    public GameObject[] traps;
    /// <summary>
    /// Door prefabs used by SetDoor: [0] fence door facing down, [1] key, [3] fence door facing up,
    /// [4] left, [5] right, and [6]/[7]/[8] locked doors for key sets 1/2/3.
    /// </summary>
    public GameObject[] doors;
    /// <summary>
    /// Special prefabs: [0] bush, [1] oneway_enter (also used for any unrecognised special type),
    /// [2] oneway_exit.
    /// </summary>
    public GameObject[] specials;
    /// <summary>
    /// Item prefabs used by SetItem and SetCollection: [0] weapon, [2] article, [3] collection, and
    /// [4]/[5]/[6] citizens 1/2/3.
    /// </summary>
    public GameObject[] items;
    public GameObject checkpoint;
    public GameObject fadeObject;
    public Image fadeImage;
    /// <summary>
    /// Four targets placed by SetLimitTargetPos at fixed insets from the stage edges.
    /// </summary>
    public GameObject[] MoveLimitTargets;
    public Animation dieByWatcher;
    public Animation dieByRunner;
    public Animation dieByTanker;
    public GameObject fxDieByWatcher;
    public GameObject fxDieByRunner;
    public GameObject fxDieByTanker;
    public ClearModal clearModal;
    /// <summary>
    /// Each guards a one-time action: isGameOver stops CoGameOver from opening the fail modal
    /// twice, and isGameClear stops CoGameWin from sending the clear analytics event twice.
    /// </summary>
    private bool isGameOver;
    private bool isGameClear;
    /// <summary>
    /// Set by the first GameOver call of any kind; every later GameOver call returns early, so only
    /// one death sequence runs.
    /// </summary>
    private bool isDiePlayer;
    /// <summary>
    /// Raised while a tutorial, tip or end-of-stage popup is showing. It is cleared only through
    /// SetShowPopupFalse.
    /// </summary>
    public bool isShowPopup;
    public bool isShowTip;
    /// <summary>
    /// Scratch fields shared by Awake and the Set* methods. Each call overwrites them, so their
    /// contents are only meaningful inside the method that last set them.
    /// </summary>
    private XmlNode tempNode;
    private XmlNodeList tempNodeList;
    private XmlNodeList tempNodeList2;
    private string[] tempStrings;
    private GameObject tempGameObject;
    private BoxCollider2D[] tempCollider;
    private SpriteRenderer[] tempSpriteRenderers;
    private tk2dSprite[] tempTk2dSprites;
    private tk2dSprite tempTk2dSprite;
    private tk2dSpriteAnimator tempTkAnimator;
    private PlayerManager playerManager;
    private StringBuilder sb;
    /// <summary>
    /// Art-table row found by the most recent lookup loop. If a lookup finds no matching key, this
    /// keeps the row from the previous lookup, and the fields read next come from that row.
    /// </summary>
    private Hashtable tempHashTable;
    private tk2dSpriteAnimator[] tempTkAnimators;
    /// <summary>
    /// Number of door_key objects spawned by SetDoor. Start passes it to KeyManager, which is why
    /// SetStage has to finish during Awake.
    /// </summary>
    private int keyCount;
    private Vector3 tempVector;
    private float zombieSpeed = 2f;
    private float playerSpeed = 2f;
    /// <summary>
    /// Runtime registries filled while spawning. Several are indexed in parallel with checkpoint
    /// save data, which ties their order to the spawn order in SetStage.
    /// </summary>
    private List<GameObject> zombieList;
    private List<ZombieManager> zombieManagerList;
    private List<ItemManager> citizenItemManagerList;
    private List<GameObject> obstacleList;
    private List<BoxCollider2D> obstacleBoxList;
    private List<GameObject> fenceList;
    private List<BoxCollider2D> fenceBoxList;
    private List<GameObject> trapList;
    /// <summary>
    /// Both range and range_button traps go into this list. Only range traps go into
    /// trapManagerList and are counted in rangeTrapCount.
    /// </summary>
    private List<TrapManager> rangeTrapManagerList;
    private List<GameObject> doorList;
    private List<BoxCollider2D> doorBoxList;
    private List<SpecialManager> specialManagerList;
    private List<GameObject> bushList;
    /// <summary>
    /// Counts only "range" traps, not range_button.
    /// </summary>
    private int rangeTrapCount;
    /// <summary>
    /// Filled in spawn order. LoadSaveData pairs entry i with checkPointDatas[i].
    /// </summary>
    private List<CheckPointArea> checkPointAreaList;
    private List<DoorManager> fenceDoorManagerList;
    private List<TrapManager> trapManagerList;
    private List<GameObject> itemList;
    /// <summary>
    /// KeyCheck components of locked doors. LoadSaveData matches them by SetNum, not by index.
    /// </summary>
    private List<KeyCheck> keyCheckList;
    private List<Hashtable> artHashTableList;
    private List<Hashtable> clearInfoHashTableList;
    private List<Hashtable> collectionHashTableList;
    private List<Hashtable> ingameTipHashTableList;
    /// <summary>
    /// Read by GameWin; when true, the collection table row for this stage is marked as owned and
    /// saved.
    /// </summary>
    public bool isGetCollection;
    public InGameMission missionInGame;
    /// <summary>
    /// Assigned at the end of SetStage from the same player object as playerManager.
    /// </summary>
    private PlayerManager pManager;

    /// <summary>
    /// Awake loads the base tables, reads the stage XML into stageData, and then spawns the stage
    /// through SetStage. All of this happens before any Start runs, so Start can rely on keyCount
    /// and the spawned lists.
    /// </summary>
    private void Awake()
    {
        // Runs first because the Set* methods fetch animation libraries through
        // TkAnimationManager.instance while SetStage runs inside this Awake.
        this.tkAnimationManager.Initialize();
        this.tempHashTable = new Hashtable();
        this.sb = new StringBuilder();
        // Fills the DataContainer tables that the next four lines take references to. Those lists
        // are shared, so edits made later, such as in GameWin, change DataContainer's copy too.
        DataIOManager.LoadBaseAll();
        // Each row is a Hashtable of string columns keyed by column name. Rows are found by a
        // linear scan on "art_key".
        this.artHashTableList = DataContainer.artDataInfoTableList;
        this.clearInfoHashTableList = DataContainer.stageClearDataInfoTableList;
        this.collectionHashTableList = DataContainer.userCollectionDataInfoTableList;
        this.ingameTipHashTableList = DataContainer.ingameTipDataInfoTableList;
        StageManager.instance = this;
        this.stageData = new StageData();
        // Every list is created up front so the parsing loops can Add without null checks and
        // SetStage can loop over empty lists when the XML has no entries of a kind.
        this.stageData._checkpoints = new List<CheckPointData>();
        this.stageData._zombies = new List<ZombieData>();
        this.stageData._hiddens = new List<ZombieData>();
        this.stageData._obstacles = new List<ObstacleData>();
        this.stageData._fences = new List<FenceData>();
        this.stageData._traps = new List<TrapData>();
        this.stageData._doors = new List<DoorData>();
        this.stageData._specials = new List<SpecialData>();
        this.stageData._items = new List<ItemData>();
        this.stageData._tiles = new List<TileData>();
        this.stageData._collections = new List<CollectionData>();
        // The runtime lists are created before SetStage fills them. They are never cleared,
        // because a stage reload creates a new StageManager.
        this.zombieList = new List<GameObject>();
        this.zombieManagerList = new List<ZombieManager>();
        this.citizenItemManagerList = new List<ItemManager>();
        this.obstacleList = new List<GameObject>();
        this.obstacleBoxList = new List<BoxCollider2D>();
        this.fenceList = new List<GameObject>();
        this.fenceBoxList = new List<BoxCollider2D>();
        this.trapList = new List<GameObject>();
        this.rangeTrapManagerList = new List<TrapManager>();
        this.doorList = new List<GameObject>();
        this.doorBoxList = new List<BoxCollider2D>();
        this.specialManagerList = new List<SpecialManager>();
        this.bushList = new List<GameObject>();
        this.checkPointAreaList = new List<CheckPointArea>();
        this.fenceDoorManagerList = new List<DoorManager>();
        this.trapManagerList = new List<TrapManager>();
        this.itemList = new List<GameObject>();
        this.keyCheckList = new List<KeyCheck>();
        this.playerManager = this.player.GetComponent<PlayerManager>();
        string stageDataString = string.Empty;
        XmlDocument xmlDocument = new XmlDocument();
        // With no resolver, the parser does not fetch external DTDs or entities referenced by the
        // stage XML.
        xmlDocument.XmlResolver = null;
        TextAsset textAsset = null;
        // Edit mode reads StageData_<level> from Resources. Normal play reads the stage chosen in
        // GameManager from storage. Both produce an XML string in the same format.
        if (LevelAndScaleMaker.isEditMode)
        {
            textAsset = (TextAsset)Resources.Load("StageData/StageData_" + LevelAndScaleMaker.instance.stageLevel.ToString(), typeof(TextAsset));
            xmlDocument.LoadXml(textAsset.text);
        }
        else
        {
            int selectedStageNumber = GameManager.selectedStageNumber;
            stageDataString = DataIOManager.LoadXMLFromStorage("StageData_" + selectedStageNumber);
            xmlDocument.LoadXml(stageDataString);
        }
        if (xmlDocument != null)
        {
            // These root elements are required. A missing one makes SelectSingleNode return null,
            // and the next line throws a NullReferenceException, which stops the rest of Awake and
            // SetStage.
            this.tempNode = xmlDocument.SelectSingleNode("/stageData/stageID");
            this.stageData._stageID = XmlConvert.ToInt32(this.tempNode.InnerText);
            this.tempNode = xmlDocument.SelectSingleNode("/stageData/episodeID");
            this.stageData._episodeID = XmlConvert.ToInt32(this.tempNode.InnerText);
            this.tempNode = xmlDocument.SelectSingleNode("/stageData/stageSize");
            this.stageData._stageSize = this.tempNode.InnerText;
            this.tempNode = xmlDocument.SelectSingleNode("/stageData/startPosition");
            this.stageData._startPos = this.tempNode.InnerText;
            this.tempNode = xmlDocument.SelectSingleNode("/stageData/endPosition");
            this.stageData._endPos = this.tempNode.InnerText;
            this.tempNode = xmlDocument.SelectSingleNode("/stageData/playerArtKey");
            this.stageData._playerArtKey = this.tempNode.InnerText;
            this.tempNode = xmlDocument.SelectSingleNode("/stageData/checkpoint");
            // All checkpoints in a stage share one art key, so the art lookup and clip name are
            // computed once here and copied into each checkpoint entry.
            string checkPointArtKey = this.tempNode["artKey"].InnerText;
            // The first row whose art_key equals the key wins; the break stops the scan there. The
            // same lookup pattern repeats for every entry kind below.
            for (int i = 0; i < this.artHashTableList.Count; i++)
            {
                if (this.artHashTableList[i]["art_key"].Equals(checkPointArtKey))
                {
                    this.tempHashTable = this.artHashTableList[i];
                    break;
                }
            }
            // art_episode later selects the animation library, for example "animation_<ep>_object"
            // in SetCheckPoint.
            string ep = (string)this.tempHashTable["art_episode"];
            this.sb.Remove(0, this.sb.Length);
            // Clip names are "<sprite id>_<state>_<direction>". For example, sprite "cp1", state
            // "idle" and direction "down" give "cp1_idle_down". The StringBuilder is emptied
            // before each use because it is shared.
            string clip = this.sb.AppendFormat("{0}_{1}_{2}", new object[]
			{
				(string)this.tempHashTable["art_sprite_id"],
				(string)this.tempHashTable["art_state"],
				(string)this.tempHashTable["art_direction"]
			}).ToString();
            // InnerText here covers all the child texts of the checkpoint node. A '|' splits the
            // position list into several checkpoints, so "3,4|10,2" adds two entries. A single
            // "x,y" adds one, and text with neither character adds no checkpoint.
            if (this.tempNode.InnerText.Contains("|"))
            {
                this.tempStrings = this.tempNode["position"].InnerText.Split(new char[]
				{
					'|'
				});
                for (int i = 0; i < this.tempStrings.Length; i++)
                {
                    this.checkPointData = default(CheckPointData);

                    this.checkPointData._position = this.tempStrings[i];
                    this.checkPointData._artKey = checkPointArtKey;
                    this.checkPointData._ep = ep;
                    this.checkPointData._clip = clip;
                    this.stageData._checkpoints.Add(this.checkPointData);
                }
            }
            else if (this.tempNode.InnerText.Contains(","))
            {
                // The single-position case reads the position element directly. It does not split.
                this.checkPointData = default(CheckPointData);

                this.checkPointData._position = this.tempNode["position"].InnerText;
                this.checkPointData._artKey = checkPointArtKey;
                this.checkPointData._ep = ep;
                this.checkPointData._clip = clip;
                this.stageData._checkpoints.Add(this.checkPointData);
            }
            // Each zombie node becomes one of three things: a trigger spawned right away, a hidden
            // zombie stored in _hiddens, or a regular zombie stored in _zombies. The choice
            // depends on type and set.
            this.tempNodeList = xmlDocument.SelectNodes("/stageData/zombieData/zombie");
            for (int i = 0; i < this.tempNodeList.Count; i++)
            {
                this.zombieData = default(ZombieData);

                this.zombieData._position = this.tempNodeList[i]["position"].InnerText;
                this.zombieData._type = this.tempNodeList[i]["type"].InnerText;
                this.zombieData._direction = this.tempNodeList[i]["direction"].InnerText;
                this.zombieData._rotate = this.tempNodeList[i]["rotate"].InnerText;
                // int.Parse throws a FormatException on non-numeric text, which aborts the rest of
                // Awake.
                this.zombieData._set = int.Parse(this.tempNodeList[i]["set"].InnerText);
                this.zombieData._bossSpot = this.tempNodeList[i]["bossSpot"].InnerText;
                this.zombieData._artKey = this.tempNodeList[i]["artKey"].InnerText;
                // The art lookup runs before the type check, so trigger entries also need an
                // artKey that the table can resolve.
                for (int j = 0; j < this.artHashTableList.Count; j++)
                {
                    if (this.artHashTableList[j]["art_key"].Equals(this.zombieData._artKey))
                    {
                        this.tempHashTable = this.artHashTableList[j];
                        break;
                    }
                }
                // art_ani maps "TRUE" to true and "FALSE" to false. Any other value, or a missing
                // column, leaves _isAnim at false.
                this.zombieData._ep = (string)this.tempHashTable["art_episode"];
                string artAni = (string)this.tempHashTable["art_ani"];
                if (artAni != null)
                {
                    if (artAni == "TRUE")
                    {
                        this.zombieData._isAnim = true;
                    }
                    else if (artAni == "FALSE")
                    {
                        this.zombieData._isAnim = false;
                    }
                }
                this.sb.Remove(0, this.sb.Length);
                // A "left" direction asks for the "right" clip, so no left-facing clip name is
                // ever built. Art key "z1" with state "walk" and direction left gives
                // "z1_walk_right".
                this.zombieData._clip = this.sb.AppendFormat("{0}_{1}_{2}", new object[]
				{
					(string)this.tempHashTable["art_sprite_id"],
					(string)this.tempHashTable["art_state"],
					(this.zombieData._direction == "left") ? "right" : this.zombieData._direction
				}).ToString();

                // A trigger entry (the map editor's "trigger") is not a zombie. It spawns a trigger
                // immediately, stores its set number in it, and is not added to any list.
                if (this.zombieData._type.Equals("trigger"))
                {
                    // The position "x,y" is parsed with float.Parse, which uses the current
                    // culture's decimal separator.
                    this.tempStrings = this.zombieData._position.Split(new char[]
					{
						','
					});
                    float num = float.Parse(this.tempStrings[0]);
                    float num2 = float.Parse(this.tempStrings[1]);
                    this.tempGameObject = (Instantiate(this.hiddenTrigger, new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                    // The trigger receives the entry's set number. No ZombieData is kept for it,
                    // so it never reaches SetStage or LoadSaveData.
                    this.tempGameObject.GetComponent<TriggerManager>().SetTrigger(this.zombieData._set);
                }
                else if (this.zombieData._set != -1)
                {
                    // Hidden zombies rebuild the clip from the art table's own direction instead
                    // of the entry's direction, replacing the name built above.
                    this.sb.Remove(0, this.sb.Length);
                    this.zombieData._clip = this.sb.AppendFormat("{0}_{1}_{2}", new object[]
					{
						(string)this.tempHashTable["art_sprite_id"],
						(string)this.tempHashTable["art_state"],
						(string)this.tempHashTable["art_direction"]
					}).ToString();
                    // SetStage spawns only _zombies; _hiddens are only stored in stageData here.
                    this.stageData._hiddens.Add(this.zombieData);
                }
                else
                {
                    // A set of -1 marks a regular zombie. These are spawned in SetStage in this
                    // order, which decides their index in zombieManagerList.
                    this.stageData._zombies.Add(this.zombieData);
                }
            }
            // Obstacles keep the art table's direction in the clip. The entry's own direction is
            // applied later in SetObstacle as a horizontal flip when it is "left".
            this.tempNodeList = xmlDocument.SelectNodes("/stageData/obstacleData/obstacle");
            for (int i = 0; i < this.tempNodeList.Count; i++)
            {
                this.obstacleData = default(ObstacleData);

                this.obstacleData._artKey = this.tempNodeList[i]["artKey"].InnerText;
                this.obstacleData._name = this.tempNodeList[i]["assetName"].InnerText;
                this.obstacleData._size = this.tempNodeList[i]["size"].InnerText;
                this.obstacleData._position = this.tempNodeList[i]["position"].InnerText;
                this.obstacleData._direction = this.tempNodeList[i]["direction"].InnerText;
                for (int j = 0; j < this.artHashTableList.Count; j++)
                {
                    if (this.artHashTableList[j]["art_key"].Equals(this.obstacleData._artKey))
                    {
                        this.tempHashTable = this.artHashTableList[j];
                        break;
                    }
                }
                this.obstacleData._ep = (string)this.tempHashTable["art_episode"];
                string artAni = (string)this.tempHashTable["art_ani"];
                if (artAni != null)
                {
                    if (artAni == "TRUE")
                    {
                        this.obstacleData._isAnim = true;
                    }
                    else if (artAni == "FALSE")
                    {
                        this.obstacleData._isAnim = false;
                    }
                }
                this.sb.Remove(0, this.sb.Length);
                // Also built for art keys containing "black", although SetObstacle plays "null"
                // for those and does not use this clip.
                this.obstacleData._clip = this.sb.AppendFormat("{0}_{1}_{2}", new object[]
				{
					(string)this.tempHashTable["art_sprite_id"],
					(string)this.tempHashTable["art_state"],
					(string)this.tempHashTable["art_direction"]
				}).ToString();
                this.stageData._obstacles.Add(this.obstacleData);
            }
            // A fence can list several direction children. Together they choose one of the fifteen
            // fence prefabs in SetFence.
            this.tempNodeList = xmlDocument.SelectNodes("/stageData/fenceData/fence");
            for (int i = 0; i < this.tempNodeList.Count; i++)
            {
                this.fenceData = default(FenceData);

                this.fenceData._directions = new List<string>();
                this.fenceData._artKey = this.tempNodeList[i]["artKey"].InnerText;
                this.fenceData._position = this.tempNodeList[i]["position"].InnerText;
                // The XPath is relative to the current fence node, so only that fence's direction
                // children are collected.
                this.tempNodeList2 = this.tempNodeList[i].SelectNodes("direction");
                for (int j = 0; j < this.tempNodeList2.Count; j++)
                {
                    this.fenceData._directions.Add(this.tempNodeList2[j].InnerText);
                }
                for (int j = 0; j < this.artHashTableList.Count; j++)
                {
                    if (this.artHashTableList[j]["art_key"].Equals(this.fenceData._artKey))
                    {
                        this.tempHashTable = this.artHashTableList[j];
                        break;
                    }
                }
                this.fenceData._ep = (string)this.tempHashTable["art_episode"];
                string artAni = (string)this.tempHashTable["art_ani"];
                if (artAni != null)
                {
                    if (artAni == "TRUE")
                    {
                        this.fenceData._isAnim = true;
                    }
                    else if (artAni == "FALSE")
                    {
                        this.fenceData._isAnim = false;
                    }
                }
                this.sb.Remove(0, this.sb.Length);
                // Only "<sprite id>_<state>" is built here. SetFence appends "_right" or "_up" for
                // each side piece.
                this.fenceData._clip = this.sb.AppendFormat("{0}_{1}", (string)this.tempHashTable["art_sprite_id"], (string)this.tempHashTable["art_state"]).ToString();
                this.stageData._fences.Add(this.fenceData);
            }
            // Traps carry type, direction, turn and set. TrapManager.SetTrapState receives the
            // whole struct.
            this.tempNodeList = xmlDocument.SelectNodes("/stageData/trapData/trap");
            for (int i = 0; i < this.tempNodeList.Count; i++)
            {
                this.trapData = default(TrapData);

                this.trapData._type = this.tempNodeList[i]["type"].InnerText;
                this.trapData._position = this.tempNodeList[i]["position"].InnerText;
                this.trapData._direction = this.tempNodeList[i]["direction"].InnerText;
                this.trapData._turn = this.tempNodeList[i]["turn"].InnerText;
                // set is parsed as an integer, and a non-numeric value throws.
                this.trapData._set = int.Parse(this.tempNodeList[i]["set"].InnerText);
                this.trapData._artKey = this.tempNodeList[i]["artKey"].InnerText;
                for (int j = 0; j < this.artHashTableList.Count; j++)
                {
                    if (this.artHashTableList[j]["art_key"].Equals(this.trapData._artKey))
                    {
                        this.tempHashTable = this.artHashTableList[j];
                        break;
                    }
                }
                this.trapData._ep = (string)this.tempHashTable["art_episode"];
                string artAni = (string)this.tempHashTable["art_ani"];
                if (artAni != null)
                {
                    if (artAni == "TRUE")
                    {
                        this.trapData._isAnim = true;
                    }
                    else if (artAni == "FALSE")
                    {
                        this.trapData._isAnim = false;
                    }
                }
                this.sb.Remove(0, this.sb.Length);
                // As with zombies, a left-facing trap uses the right clip name.
                this.trapData._clip = this.sb.AppendFormat("{0}_{1}_{2}", new object[]
				{
					(string)this.tempHashTable["art_sprite_id"],
					(string)this.tempHashTable["art_state"],
					(this.trapData._direction == "left") ? "right" : this.trapData._direction
				}).ToString();
                this.stageData._traps.Add(this.trapData);
            }
            // Doors fold directions into two clip directions: left becomes right and down becomes
            // up. A door facing down with art "d2" and state "close" gets "d2_close_up".
            this.tempNodeList = xmlDocument.SelectNodes("/stageData/doorData/door");
            for (int i = 0; i < this.tempNodeList.Count; i++)
            {
                this.doorData = default(DoorData);

                this.doorData._artKey = this.tempNodeList[i]["artKey"].InnerText;
                this.doorData._type = this.tempNodeList[i]["type"].InnerText;
                this.doorData._position = this.tempNodeList[i]["position"].InnerText;
                this.doorData._direction = this.tempNodeList[i]["direction"].InnerText;
                this.doorData._turn = this.tempNodeList[i]["turn"].InnerText;
                this.doorData._set = int.Parse(this.tempNodeList[i]["set"].InnerText);
                for (int j = 0; j < this.artHashTableList.Count; j++)
                {
                    if (this.artHashTableList[j]["art_key"].Equals(this.doorData._artKey))
                    {
                        this.tempHashTable = this.artHashTableList[j];
                        break;
                    }
                }
                this.doorData._ep = (string)this.tempHashTable["art_episode"];
                string artAni = (string)this.tempHashTable["art_ani"];
                if (artAni != null)
                {
                    if (artAni == "TRUE")
                    {
                        this.doorData._isAnim = true;
                    }
                    else if (artAni == "FALSE")
                    {
                        this.doorData._isAnim = false;
                    }
                }
                this.sb.Remove(0, this.sb.Length);
                // The same direction folding is used for the normal clip and the after clip, so
                // the two always refer to the same facing.
                this.doorData._clip = this.sb.AppendFormat("{0}_{1}_{2}", new object[]
				{
					(string)this.tempHashTable["art_sprite_id"],
					(string)this.tempHashTable["art_state"],
					(this.doorData._direction == "left") ? "right" : ((this.doorData._direction == "down") ? "up" : this.doorData._direction)
				}).ToString();
                this.sb.Remove(0, this.sb.Length);
                // The after clip inserts "_after" after the sprite id, for example
                // "d2_after_close_up". KeyCheck receives it as afterClip for locked doors.
                this.doorData._afterClip = this.sb.AppendFormat("{0}_after_{1}_{2}", new object[]
				{
					(string)this.tempHashTable["art_sprite_id"],
					(string)this.tempHashTable["art_state"],
					(this.doorData._direction == "left") ? "right" : ((this.doorData._direction == "down") ? "up" : this.doorData._direction)
				}).ToString();
                this.stageData._doors.Add(this.doorData);
            }
            // Specials use the art table's direction in their clip. Their type decides which
            // prefab SetSpecial spawns.
            this.tempNodeList = xmlDocument.SelectNodes("/stageData/specialData/special");
            for (int i = 0; i < this.tempNodeList.Count; i++)
            {
                this.specialData = default(SpecialData);

                this.specialData._type = this.tempNodeList[i]["type"].InnerText;
                this.specialData._position = this.tempNodeList[i]["position"].InnerText;
                this.specialData._set = int.Parse(this.tempNodeList[i]["set"].InnerText);
                this.specialData._artKey = this.tempNodeList[i]["artKey"].InnerText;
                for (int j = 0; j < this.artHashTableList.Count; j++)
                {
                    if (this.artHashTableList[j]["art_key"].Equals(this.specialData._artKey))
                    {
                        this.tempHashTable = this.artHashTableList[j];
                        break;
                    }
                }
                this.specialData._ep = (string)this.tempHashTable["art_episode"];
                string artAni = (string)this.tempHashTable["art_ani"];
                if (artAni != null)
                {
                    if (artAni == "TRUE")
                    {
                        this.specialData._isAnim = true;
                    }
                    else if (artAni == "FALSE")
                    {
                        this.specialData._isAnim = false;
                    }
                }
                this.sb.Remove(0, this.sb.Length);
                this.specialData._clip = this.sb.AppendFormat("{0}_{1}_{2}", new object[]
				{
					(string)this.tempHashTable["art_sprite_id"],
					(string)this.tempHashTable["art_state"],
					(string)this.tempHashTable["art_direction"]
				}).ToString();
                this.stageData._specials.Add(this.specialData);
            }
            // Items read realItemArtKey as well. It is kept in _realItem, and SetItem does not use
            // it.
            this.tempNodeList = xmlDocument.SelectNodes("/stageData/itemData/item");
            for (int i = 0; i < this.tempNodeList.Count; i++)
            {
                this.itemData = default(ItemData);

                this.itemData._artKey = this.tempNodeList[i]["artKey"].InnerText;
                this.itemData._type = this.tempNodeList[i]["type"].InnerText;
                // The element is required. A missing realItemArtKey makes the indexer return null,
                // and InnerText then throws.
                this.itemData._realItem = this.tempNodeList[i]["realItemArtKey"].InnerText;
                this.itemData._position = this.tempNodeList[i]["position"].InnerText;
                for (int j = 0; j < this.artHashTableList.Count; j++)
                {
                    if (this.artHashTableList[j]["art_key"].Equals(this.itemData._artKey))
                    {
                        this.tempHashTable = this.artHashTableList[j];
                        break;
                    }
                }
                this.itemData._ep = (string)this.tempHashTable["art_episode"];
                string artAni = (string)this.tempHashTable["art_ani"];
                if (artAni != null)
                {
                    if (artAni == "TRUE")
                    {
                        this.itemData._isAnim = true;
                    }
                    else if (artAni == "FALSE")
                    {
                        this.itemData._isAnim = false;
                    }
                }
                this.sb.Remove(0, this.sb.Length);
                // Articles and weapons get a costume suffix when costumeNum is not zero: "_0"
                // followed by the number. costumeNum 2 gives "..._02", and costumeNum 12 gives
                // "..._012". With costume 0 the plain three-part name is used.
                if (this.itemData._type.Equals("article") && UserData.costumeNum != 0)
                {
                    this.itemData._clip = this.sb.AppendFormat("{0}_{1}_{2}_0{3}", new object[]
					{
						(string)this.tempHashTable["art_sprite_id"],
						(string)this.tempHashTable["art_state"],
						(string)this.tempHashTable["art_direction"],
						UserData.costumeNum
					}).ToString();
                }
                else if (this.itemData._type.Equals("weapon") && UserData.costumeNum != 0)
                {
                    this.itemData._clip = this.sb.AppendFormat("{0}_{1}_{2}_0{3}", new object[]
					{
						(string)this.tempHashTable["art_sprite_id"],
						(string)this.tempHashTable["art_state"],
						(string)this.tempHashTable["art_direction"],
						UserData.costumeNum
					}).ToString();
                }
                else
                {
                    this.itemData._clip = this.sb.AppendFormat("{0}_{1}_{2}", new object[]
					{
						(string)this.tempHashTable["art_sprite_id"],
						(string)this.tempHashTable["art_state"],
						(string)this.tempHashTable["art_direction"]
					}).ToString();
                }
                this.stageData._items.Add(this.itemData);
            }
            // Tiles keep type ("black" or "deco") and direction. SetTile uses the type to pick the
            // prefab and uses direction for flipping.
            this.tempNodeList = xmlDocument.SelectNodes("/stageData/tileData/tile");
            for (int i = 0; i < this.tempNodeList.Count; i++)
            {
                this.tileData = default(TileData);

                this.tileData._artKey = this.tempNodeList[i]["artKey"].InnerText;
                this.tileData._type = this.tempNodeList[i]["type"].InnerText;
                this.tileData._position = this.tempNodeList[i]["position"].InnerText;
                this.tileData._direction = this.tempNodeList[i]["direction"].InnerText;
                for (int j = 0; j < this.artHashTableList.Count; j++)
                {
                    if (this.artHashTableList[j]["art_key"].Equals(this.tileData._artKey))
                    {
                        this.tempHashTable = this.artHashTableList[j];
                        break;
                    }
                }
                this.tileData._ep = (string)this.tempHashTable["art_episode"];
                string artAni = (string)this.tempHashTable["art_ani"];
                if (artAni != null)
                {
                    if (artAni == "TRUE")
                    {
                        this.tileData._isAnim = true;
                    }
                    else if (artAni == "FALSE")
                    {
                        this.tileData._isAnim = false;
                    }
                }
                this.sb.Remove(0, this.sb.Length);
                this.tileData._clip = this.sb.AppendFormat("{0}_{1}_{2}", new object[]
				{
					(string)this.tempHashTable["art_sprite_id"],
					(string)this.tempHashTable["art_state"],
					(string)this.tempHashTable["art_direction"]
				}).ToString();
                this.stageData._tiles.Add(this.tileData);
            }
            // Collection entries are parsed only if the user collection table has a row for this
            // episode and stage that is still "false". Once every collection for the stage is
            // owned, none is spawned.
            bool hasUnownedCollection = false;
            for (int i = 0; i < this.collectionHashTableList.Count; i++)
            {
                // Table cells are strings, so the integer IDs are turned into strings by
                // concatenating them with an empty string before comparing.
                if (this.collectionHashTableList[i]["episodeID"].Equals(string.Empty + this.stageData._episodeID) && this.collectionHashTableList[i]["stageID"].Equals(string.Empty + this.stageData._stageID) && this.collectionHashTableList[i]["userHaveCollection"].Equals("false"))
                {
                    hasUnownedCollection = true;
                    break;
                }
            }
            if (hasUnownedCollection)
            {
                // When several collections are listed, all are spawned, but collectionArtKey keeps
                // only the last one's key.
                this.tempNodeList = xmlDocument.SelectNodes("/stageData/collectionData/collection");
                for (int i = 0; i < this.tempNodeList.Count; i++)
                {
                    this.collectionData = default(CollectionData);

                    this.collectionData._artKey = this.tempNodeList[i]["artKey"].InnerText;
                    // Overwritten on each iteration. This single key is the one GameWin later
                    // marks as owned.
                    this.collectionArtKey = this.collectionData._artKey;
                    this.collectionData._position = this.tempNodeList[i]["position"].InnerText;
                    for (int j = 0; j < this.artHashTableList.Count; j++)
                    {
                        if (this.artHashTableList[j]["art_key"].Equals(this.collectionData._artKey))
                        {
                            this.tempHashTable = this.artHashTableList[j];
                            break;
                        }
                    }
                    this.collectionData._ep = (string)this.tempHashTable["art_episode"];
                    string artAni = (string)this.tempHashTable["art_ani"];
                    if (artAni != null)
                    {
                        if (artAni == "TRUE")
                        {
                            this.collectionData._isAnim = true;
                        }
                        else if (artAni == "FALSE")
                        {
                            this.collectionData._isAnim = false;
                        }
                    }
                    this.sb.Remove(0, this.sb.Length);
                    this.collectionData._clip = this.sb.AppendFormat("{0}_{1}_{2}", new object[]
					{
						(string)this.tempHashTable["art_sprite_id"],
						(string)this.tempHashTable["art_state"],
						(string)this.tempHashTable["art_direction"]
					}).ToString();
                    this.stageData._collections.Add(this.collectionData);
                }
            }
        }
        // Runs after all parsing because it reads every StageData list. It also creates the
        // objects whose lists Start and the checkpoint loader depend on.
        this.SetStage();
    }

    /// <summary>
    /// Start runs after every Awake in the scene, so the stage is fully spawned and keyCount is
    /// final when KeyManager reads it.
    /// </summary>
    private void Start()
    {
        // Costume, missions and keys are set up from the stage that Awake loaded. MissionManager
        // receives the stage ID, not the selected stage number.
        CostumeManager.instance.SetCostume();
        MissionManager.instance.SetMission(this.stageData._stageID);
        // keyCount counts door_key entries spawned in SetDoor.
        KeyManager.instance.SetKeyStage(this.keyCount);
        this.missionInGame.Init();
        // The checkpoint restore runs as a coroutine, so it happens after Start has finished and
        // one second has passed.
        base.StartCoroutine(this.CoLoadCheckPoint());
        // Stages 1 and 101 show the tutorial only while their clear row still has mission1_clear
        // "false". Raising gameEnd and isShowPopup keeps the popup in front until it is dismissed
        // elsewhere.
        if (GameManager.selectedStageNumber == 1)
        {
            List<Hashtable> list = DataContainer.stageClearDataInfoTableList;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i]["stage_id"].Equals(GameManager.selectedStageNumber.ToString()) && list[i]["mission1_clear"].Equals("false"))
                {
                    MissionManager.instance.gameEnd = true;
                    this.tutorial.SetActive(true);
                    this.isShowPopup = true;
                    break;
                }
            }
        }
        // The same tutorial check for stage 101. It is written as a separate block from the stage
        // 1 check.
        if (GameManager.selectedStageNumber == 101)
        {
            List<Hashtable> list2 = DataContainer.stageClearDataInfoTableList;
            for (int j = 0; j < list2.Count; j++)
            {
                if (list2[j]["stage_id"].Equals(GameManager.selectedStageNumber.ToString()) && list2[j]["mission1_clear"].Equals("false"))
                {
                    MissionManager.instance.gameEnd = true;
                    this.tutorial.SetActive(true);
                    this.isShowPopup = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Restores a saved checkpoint after a one-second delay, and only when the checkpoint's episode
    /// and stage match this stage and CheckPointManager.resetCheckPoint is false.
    /// </summary>
    private IEnumerator CoLoadCheckPoint()
    {
        yield return new WaitForSeconds(1f);
        // For a different stage or after a reset, nothing is restored and the stage starts from
        // its XML state.
        if (this.stageData._episodeID == CheckPointManager.CheckPointData.episode && this.stageData._stageID == CheckPointManager.CheckPointData.stage && !CheckPointManager.resetCheckPoint)
        {
            this.LoadSaveData();
        }
        yield break;
    }

    /// <summary>
    /// SetStage sizes the play area from stageSize, sets the weather, the background, the player
    /// and the exit, and then spawns every stage entry. The spawn order fixes the index order of
    /// the lists that LoadSaveData restores by position.
    /// </summary>
    private void SetStage()
    {
        // stageSize is "width,height". For "30,20", num = 30 and num2 = 20 are used for the
        // limits, the edges and the background.
        this.tempStrings = this.stageData._stageSize.Split(new char[]
			{
				','
			});
        float num = float.Parse(this.tempStrings[0]);
        float num2 = float.Parse(this.tempStrings[1]);
        this.limitPos = new float[2];
        this.limitPos[0] = num;
        this.limitPos[1] = num2;
        this.SetLimitTargetPos(num, num2);
        // Edge pieces sit at the midpoints of the four sides at z = -301. For 30×20 these are left
        // (0,10), right (30,10), top (15,20) and bottom (15,0).
        this.tempVector = new Vector3(0f, num2 / 2f, -301f);
        this.gradations[0].transform.position = this.tempVector;
        this.tempVector = new Vector3(num, num2 / 2f, -301f);
        this.gradations[1].transform.position = this.tempVector;
        this.tempVector = new Vector3(num / 2f, num2, -301f);
        this.gradations[2].transform.position = this.tempVector;
        this.tempVector = new Vector3(num / 2f, 0f, -301f);
        this.gradations[3].transform.position = this.tempVector;
        // The sides are scaled to five times the height and the top and bottom to five times the
        // width, so for 30×20 they become 100 and 150 units long.
        this.tempVector = new Vector3(1f, num2 * 5f, 1f);
        this.gradations[0].transform.localScale = this.tempVector;
        this.gradations[1].transform.localScale = this.tempVector;
        this.tempVector = new Vector3(num * 5f, 1f, 1f);
        this.gradations[2].transform.localScale = this.tempVector;
        this.gradations[3].transform.localScale = this.tempVector;
        // Rain is rolled once per load. Random.Range(1, 101) returns 1 to 100, so "<= 70" is a 70%
        // chance. Episode 1 rains 70% of the time and episodes 2 and 3 30%. Episode 4 rains 90% of
        // the time with heavier emission and two repeating thunder loops. Other episodes never
        // rain.
        switch (this.stageData._episodeID)
        {
            case 1:
                {
                    // Rain audio starts only when UserData.enableSFX is true, but the particles
                    // play either way.
                    int num4 = UnityEngine.Random.Range(1, 101);
                    if (num4 <= 70)
                    {
                        this.fxRain.emissionRate = 400f;
                        this.fxRain.Play(true);
                        if (UserData.enableSFX)
                        {
                            this.SFXRain1.Play();
                        }
                    }
                    break;
                }
            // Episodes 2 and 3 share one case.
            case 2:
            case 3:
                {
                    int num4 = UnityEngine.Random.Range(1, 101);
                    if (num4 <= 30)
                    {
                        this.fxRain.emissionRate = 400f;
                        this.fxRain.Play(true);
                        if (UserData.enableSFX)
                        {
                            this.SFXRain1.Play();
                        }
                    }
                    break;
                }
            // The thunder coroutines restart themselves, so once started here they keep running
            // for the life of this object.
            case 4:
                {
                    int num4 = UnityEngine.Random.Range(1, 101);
                    if (num4 <= 90)
                    {
                        this.fxRain.emissionRate = 1600f;
                        this.fxRain.Play(true);
                        if (UserData.enableSFX)
                        {
                            this.SFXRain2.Play();
                            base.StartCoroutine(this.CoSFXThunder1());
                            base.StartCoroutine(this.CoSFXThunder2());
                        }
                    }
                    break;
                }
        }
        // The material index is episodeID - 1, so episode 1 uses bgMaterials[0].
        this.background.renderer.material = this.bgMaterials[this.stageData._episodeID - 1];
        // Scale and texture tiling both equal the stage size, so the texture repeats once per
        // world unit; a 30×20 stage tiles it 30 by 20 times.
        this.background.transform.localScale = new Vector3(num, num2, 0f);
        this.background.renderer.material.mainTextureScale = new Vector2(num, num2);
        // The centre is taken with integer division, so an odd size rounds down: 31×21 centres at
        // (15,10). The z of 250 keeps it behind deco tiles, which are placed at z 249.
        this.background.transform.position = new Vector3((float)((int)num / 2), (float)((int)num2 / 2), 250f);
        // startPos and endPos are "x,y" strings, parsed the same way as the stage size.
        this.tempStrings = this.stageData._startPos.Split(new char[]
			{
				','
			});
        num = float.Parse(this.tempStrings[0]);
        num2 = float.Parse(this.tempStrings[1]);
        this.player.transform.position = new Vector3(num, num2, 0f);
        for (int i = 0; i < this.artHashTableList.Count; i++)
        {
            if (this.artHashTableList[i]["art_key"].Equals(this.stageData._playerArtKey))
            {
                this.tempHashTable = this.artHashTableList[i];
                break;
            }
        }
        tk2dSpriteAnimator playerAnimator = this.player.GetComponentInChildren<tk2dSpriteAnimator>();
        // The player always starts in the "Idle1" animation.
        this.playerManager.anim.Play("Idle1");
        this.tempStrings = this.stageData._endPos.Split(new char[]
			{
				','
			});
        num = float.Parse(this.tempStrings[0]);
        num2 = float.Parse(this.tempStrings[1]);
        // The exit's z is ten times its y, so an exit at y = 12 sits at z = 120.
        this.exit.transform.position = new Vector3(num, num2, num2 * 10f);
        // Spawn order: obstacles, tiles, fences, traps, doors, specials, items, collections,
        // checkpoints, tip boards, then zombies. Changing it reorders lists that checkpoint data
        // indexes.
        for (int i = 0; i < this.stageData._obstacles.Count; i++)
        {
            this.SetObstacle(this.stageData._obstacles[i]);
        }
        for (int i = 0; i < this.stageData._tiles.Count; i++)
        {
            this.SetTile(this.stageData._tiles[i]);
        }
        for (int i = 0; i < this.stageData._fences.Count; i++)
        {
            this.SetFence(this.stageData._fences[i]);
        }
        for (int i = 0; i < this.stageData._traps.Count; i++)
        {
            this.SetTrap(this.stageData._traps[i]);
        }
        for (int i = 0; i < this.stageData._doors.Count; i++)
        {
            this.SetDoor(this.stageData._doors[i]);
        }
        for (int i = 0; i < this.stageData._specials.Count; i++)
        {
            this.SetSpecial(this.stageData._specials[i]);
        }
        for (int i = 0; i < this.stageData._items.Count; i++)
        {
            this.SetItem(this.stageData._items[i]);
        }
        for (int i = 0; i < this.stageData._collections.Count; i++)
        {
            this.SetCollection(this.stageData._collections[i]);
        }
        // Checkpoints are spawned in XML order, which gives each CheckPointArea the index
        // LoadSaveData uses.
        for (int i = 0; i < this.stageData._checkpoints.Count; i++)
        {
            this.SetCheckPoint(this.stageData._checkpoints[i]);
        }
        // Tip boards come from the in-game tip table, not from the stage XML.
        this.SetTipBoard();
        // Zombies are spawned last. zombieList and zombieManagerList get entries in the same
        // order, so index i in both lists refers to the same zombie.
        for (int i = 0; i < this.stageData._zombies.Count; i++)
        {
            this.tempStrings = this.stageData._zombies[i]._position.Split(new char[]
				{
					','
				});
            num = float.Parse(this.tempStrings[0]);
            num2 = float.Parse(this.tempStrings[1]);
            // Only guard, watcher, runner and boss have prefabs here. Triggers and hidden zombies
            // never reach this loop.
            switch (this.stageData._zombies[i]._type)
            {
                case "guard":
                    this.tempGameObject = (Instantiate(this.zombies[0], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                    break;
                case "watcher":
                    this.tempGameObject = (Instantiate(this.zombies[1], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                    break;
                case "runner":
                    this.tempGameObject = (Instantiate(this.zombies[2], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                    break;
                case "boss":
                    this.tempGameObject = (Instantiate(this.zombies[3], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                    break;
            }
            // zombieManagerList order is what LoadSaveData pairs with the saved zombieDatas.
            this.zombieList.Add(this.tempGameObject);
            this.zombieManagerList.Add(this.tempGameObject.GetComponent<ZombieManager>());
            this.tempGameObject.GetComponent<ZombieManager>().SetZombieState(this.stageData._zombies[i]);
        }
        this.pManager = this.player.GetComponent<PlayerManager>();
    }

    /// <summary>
    /// Death by zombie contact. It starts the death sequence and the hit effect.
    /// </summary>
    public void GameOver(GameObject zb)
    {
        // When the player is already dead, a second zombie reaching them just switches to its
        // "idle1" animation.
        if (this.isDiePlayer)
        {
            zb.GetComponent<ZombieManager>().SetAnim("idle1");
            return;
        }
        this.isDiePlayer = true;
        base.StartCoroutine(this.CoGameOver(DieType.Zombie, zb));
        base.StartCoroutine(this.CoHitEffect());
    }

    /// <summary>
    /// Death by a cause other than a zombie or an arrow, such as DieType.Elec. It skips the hit
    /// effect coroutine.
    /// </summary>
    public void GameOver(DieType type)
    {
        if (this.isDiePlayer)
        {
            return;
        }
        this.isDiePlayer = true;
        base.StartCoroutine(this.CoGameOver(type, null));
    }

    /// <summary>
    /// Arrow death. The arrow's direction combined with the player's facing chooses a front or back
    /// hit animation, arrow mesh and blood effect.
    /// </summary>
    public void GameOver(string dir)
    {
        if (this.isDiePlayer)
        {
            return;
        }
        this.isDiePlayer = true;
        // localScale.x of exactly 1 is one facing; any other value takes the mirrored table. With
        // scale 1, "left" and "down" give back hits and "right" and "up" give front hits.
        if (this.playerManager.playerRoot.transform.localScale.x == 1f)
        {
            // An unrecognised dir string starts no CoGameOver, but isDiePlayer is already set and
            // the achievement below still fires.
            switch (dir)
            {
                case "left":
                    this.playerManager.ArrowBack.enabled = true;
                    UnityEngine.Object.Instantiate(this.fxBloodArrowBack, new Vector3(this.player.transform.position.x, this.player.transform.position.y, this.player.transform.position.z), this.player.transform.rotation);
                    base.StartCoroutine(this.CoGameOver(DieType.ArrowBack, null));
                    break;
                case "right":
                    this.playerManager.ArrowFront.enabled = true;
                    UnityEngine.Object.Instantiate(this.fxBloodArrowFront, new Vector3(this.player.transform.position.x, this.player.transform.position.y, this.player.transform.position.z), this.player.transform.rotation);
                    base.StartCoroutine(this.CoGameOver(DieType.ArrowFront, null));
                    break;
                case "up":
                    this.playerManager.ArrowFront.enabled = true;
                    UnityEngine.Object.Instantiate(this.fxBloodArrowFront, new Vector3(this.player.transform.position.x, this.player.transform.position.y, this.player.transform.position.z), this.player.transform.rotation);
                    base.StartCoroutine(this.CoGameOver(DieType.ArrowFront, null));
                    break;
                case "down":
                    this.playerManager.ArrowBack.enabled = true;
                    UnityEngine.Object.Instantiate(this.fxBloodArrowBack, new Vector3(this.player.transform.position.x, this.player.transform.position.y, this.player.transform.position.z), this.player.transform.rotation);
                    base.StartCoroutine(this.CoGameOver(DieType.ArrowBack, null));
                    break;
            }
        }
        else
        {
            // With the player mirrored, "left" and "up" give front hits and "right" and "down"
            // give back hits, so only the left and right cases swap compared with the unmirrored
            // table.
            switch (dir)
            {
                case "left":
                    this.playerManager.ArrowFront.enabled = true;
                    UnityEngine.Object.Instantiate(this.fxBloodArrowFront, new Vector3(this.player.transform.position.x, this.player.transform.position.y, this.player.transform.position.z), this.player.transform.rotation);
                    base.StartCoroutine(this.CoGameOver(DieType.ArrowFront, null));
                    break;
                case "right":
                    this.playerManager.ArrowBack.enabled = true;
                    UnityEngine.Object.Instantiate(this.fxBloodArrowBack, new Vector3(this.player.transform.position.x, this.player.transform.position.y, this.player.transform.position.z), this.player.transform.rotation);
                    base.StartCoroutine(this.CoGameOver(DieType.ArrowBack, null));
                    break;
                case "up":
                    this.playerManager.ArrowFront.enabled = true;
                    UnityEngine.Object.Instantiate(this.fxBloodArrowFront, new Vector3(this.player.transform.position.x, this.player.transform.position.y, this.player.transform.position.z), this.player.transform.rotation);
                    base.StartCoroutine(this.CoGameOver(DieType.ArrowFront, null));
                    break;
                case "down":
                    this.playerManager.ArrowBack.enabled = true;
                    UnityEngine.Object.Instantiate(this.fxBloodArrowBack, new Vector3(this.player.transform.position.x, this.player.transform.position.y, this.player.transform.position.z), this.player.transform.rotation);
                    base.StartCoroutine(this.CoGameOver(DieType.ArrowBack, null));
                    break;
            }
        }
        // Counted for every arrow death, whichever direction matched.
        AchieveManager.instance.GoalAchieve(AchieveManager.AchieveType.DieByArrow);
    }

    /// <summary>
    /// Waits one frame, then plays "Hit". A player at scale x 1 is first mirrored to -1, so the hit
    /// always plays with the player facing the mirrored way.
    /// </summary>
    private IEnumerator CoHitEffect()
    {
        yield return null;
        // A player already mirrored keeps its scale and only plays the animation.
        if (this.playerManager.playerRoot.transform.localScale.x == 1f)
        {
            this.playerManager.playerRoot.transform.localScale = new Vector3(-1f, 1f, 1f);
            this.playerManager.anim.Play("Hit");
        }
        else
        {
            this.playerManager.anim.Play("Hit");
        }
        float deltaTime = 0f;
        float effectTime = 0.3f;
        Color color = new Color(1f, 1f, 1f, 1f);
        Color whiteColor = new Color(1f, 1f, 1f, 0f);
        Vector3 curPos = playerManager.transform.position;
        bool shakePos = false;
        Vector3 leftPos = curPos;
        leftPos.x -= 0.1f;
        Vector3 rightPos = curPos;
        rightPos.x += 0.1f;
        yield break;
    }

    /// <summary>
    /// Shared death sequence. It stops input and audio, plays the death presentation for dType,
    /// shakes the camera, and after gameoverTime opens the fail modal once.
    /// </summary>
    private IEnumerator CoGameOver(DieType dType, GameObject zb)
    {
        // Default wait before the modal. The boss case raises it to one second.
        float gameoverTime = 0.5f;
        this.pauseButton.SetActive(false);
        this.isShowPopup = true;
        try
        {
            if (UserData.enableBGM)
            {
                BGMManager.instance.GameEnd();
            }
        }
        catch
        {
            Debug.Log("BGMManager null exception");
        }
        // Traps that have an electric audio source are turned down. Traps without one are skipped.
        for (int i = 0; i < this.trapManagerList.Count; i++)
        {
            if (this.trapManagerList[i].elecAudioSource != null)
            {
                this.trapManagerList[i].TrapClipControl(TrapManager.TrapClipType.VolumeDown);
            }
        }
        // HeartRelieve runs on SoundManager, not on this object.
        SoundManager.instance.StartCoroutine(SoundManager.instance.HeartRelieve());
        // Restores normal time. WaitForSeconds below uses scaled time, so a paused or slowed time
        // scale would stall or stretch the delay before the modal.
        Time.timeScale = 1f;
        TouchManager.instance.isPlaying = false;
        this.player.GetComponent<PlayerManager>().IsPlayerTurn = false;
        this.playerManager.StartCoroutine(this.playerManager.CoPlayOneShot(this.PlayerDieSound, 0f));
        // zb is used only in the Zombie case. Other die types are passed null.
        switch (dType)
        {
            case DieType.Zombie:
                this.playerManager.StartCoroutine(this.playerManager.CoPlayOneShot(this.zombieAttackSound, 0f));
                // Guards play the death in place, shifting the player 0.3 units left and the
                // zombie 0.3 units right. Watcher, runner and boss hide both objects and play a
                // dedicated death animation at the player's position.
                string zombieType = zb.GetComponent<ZombieManager>().zombieType;
                switch (zombieType)
                {
                    // The guard's zombie root is moved to z -1, which puts it one unit toward
                    // negative z from the player.
                    case "guard":
                        AchieveManager.instance.GoalAchieve(AchieveManager.AchieveType.DieByGuard);
                        this.playerManager.SetDieAnim();
                        this.playerManager.playerRoot.transform.localPosition = new Vector3(-0.3f, 0f, 0f);
                        zb.GetComponent<ZombieManager>().zombieRoot.transform.localPosition = new Vector3(0.3f, 0f, -1f);
                        this.playerManager.fxBloodZombie1.Play(true);
                        this.playerManager.fxBloodZombie2.Play(true);
                        this.playerManager.fxBloodZombie3.Play(true);
                        zb.GetComponent<ZombieManager>().SetAttackAnim();
                        this.playerManager.StartCoroutine(this.playerManager.CoPlayOneShot(this.zombieAttackSound, 0f));
                        break;
                    // The death effect is spawned one unit farther along z than the death
                    // animation object.
                    case "watcher":
                        AchieveManager.instance.GoalAchieve(AchieveManager.AchieveType.DieByWatcher);
                        this.playerManager.playerRoot.SetActive(false);
                        zb.SetActive(false);
                        this.dieByWatcher.Play("Die");
                        this.dieByWatcher.transform.position = this.playerManager.transform.position;
                        Instantiate(this.fxDieByWatcher, new Vector3(this.dieByWatcher.transform.position.x, this.dieByWatcher.transform.position.y, this.dieByWatcher.transform.position.z + 1f), base.transform.rotation);
                        break;
                    case "runner":
                        AchieveManager.instance.GoalAchieve(AchieveManager.AchieveType.DieByRunner);
                        this.playerManager.playerRoot.SetActive(false);
                        zb.SetActive(false);
                        this.dieByRunner.Play("Die");
                        this.dieByRunner.transform.position = this.playerManager.transform.position;
                        Instantiate(this.fxDieByRunner, new Vector3(this.dieByRunner.transform.position.x, this.dieByRunner.transform.position.y, this.dieByRunner.transform.position.z + 1f), base.transform.rotation);
                        break;
                    // Boss deaths wait a full second before the fail modal.
                    case "boss":
                        gameoverTime = 1f;
                        AchieveManager.instance.GoalAchieve(AchieveManager.AchieveType.DieByTanker);
                        this.playerManager.playerRoot.SetActive(false);
                        zb.SetActive(false);
                        this.dieByTanker.Play("Die");
                        this.dieByTanker.transform.position = this.playerManager.transform.position;
                        Instantiate(this.fxDieByTanker, new Vector3(this.dieByTanker.transform.position.x, this.dieByTanker.transform.position.y, this.dieByTanker.transform.position.z + 1f), base.transform.rotation);
                        break;
                }
                break;
            // Electric death plays an effect and a dedicated hit animation.
            case DieType.Elec:
                AchieveManager.instance.GoalAchieve(AchieveManager.AchieveType.DieByElec);
                this.playerManager.fxElecDie.Play(true);
                this.playerManager.anim.Play("Hit_Elec");
                break;
            case DieType.ArrowFront:
                this.playerManager.anim.Play("Hit_Arrow_Front");
                break;
            case DieType.ArrowBack:
                this.playerManager.anim.Play("Hit_Arrow_Back");
                break;
        }
        // The camera shake runs alongside the wait below.
        base.StartCoroutine(this.Vibrate());
        yield return new WaitForSeconds(gameoverTime);
        // The flag keeps a second call from reopening the modal or sending the fail analytics
        // event twice.
        if (!this.isGameOver)
        {
            this.isGameOver = true;
            this.clearModal.gameObject.SetActive(true);
            this.clearModal.SetGameClear(false);
            GA.API.Design.NewEvent("Stage:GameFail:" + UserData.currentStage.ToString(), 1);
        }
        // The failure UI sound is attempted even if the modal was already shown, and a missing
        // BGMManager is only logged.
        try
        {
            BGMManager.instance.PlayUIClip(BGMManager.UIType.FAILED);
        }
        catch
        {
            Debug.Log("BGMManager null exception");
        }
        yield break;
    }

    /// <summary>
    /// Reaching the exit. GameWin stops play, records an obtained collection, updates missions and
    /// plays the win sound, and then CoGameWin shows the clear modal after a delay.
    /// </summary>
    public void GameWin()
    {
        this.pauseButton.SetActive(false);
        this.isShowPopup = true;
        try
        {
            if (UserData.enableBGM)
            {
                BGMManager.instance.GameEnd();
            }
        }
        catch
        {
            Debug.Log("BGMManager null exception");
        }
        SoundManager.instance.StartCoroutine(SoundManager.instance.HeartRelieve());
        // Electric trap audio is turned down the same way as on death.
        for (int i = 0; i < this.trapManagerList.Count; i++)
        {
            if (this.trapManagerList[i].elecAudioSource != null)
            {
                this.trapManagerList[i].TrapClipControl(TrapManager.TrapClipType.VolumeDown);
            }
        }
        // The collection row matches on episode, stage and collectionArtKey. It is flagged as
        // owned and new, and GameManager is told a collection was obtained.
        if (this.isGetCollection)
        {
            // Only the first matching row is updated, because of the break.
            for (int i = 0; i < this.collectionHashTableList.Count; i++)
            {
                if (this.collectionHashTableList[i]["episodeID"].Equals(string.Empty + this.stageData._episodeID) && this.collectionHashTableList[i]["stageID"].Equals(string.Empty + this.stageData._stageID) && this.collectionHashTableList[i]["collectionArtKey"].Equals(this.collectionArtKey))
                {
                    this.collectionHashTableList[i]["userHaveCollection"] = "true";
                    this.collectionHashTableList[i]["isNewCollection"] = "true";
                    GameManager.isGetCollection = true;
                    break;
                }
            }
            // The whole collection table is written back as CSV with the column order from
            // UserCollectionDataIOManager.keyList, replacing the stored file.
            string data = string.Empty;
            WELROFEN.LCStringParser.ParseTableListToCSV(this.collectionHashTableList, out data, UserCollectionDataIOManager.keyList);
            DataIOManager.SaveCSVToStorage("UserCollectionData", data);
        }
        // gameEnd is raised before the goal mission update, and input is stopped through
        // TouchManager.
        MissionManager.instance.gameEnd = true;
        MissionManager.instance.UpdateMission(MissionManager.EnumMissionType.goal, null);
        TouchManager.instance.isPlaying = false;
        Time.timeScale = 1f;
        this.playerManager.anim.Play("Hurray");
        EndPositionManager.instance.GoalEndPosition();
        // Clearing all three missions plays the second win sound. Any other result plays the
        // first.
        if (MissionManager.instance.mission1Clear && MissionManager.instance.mission2Clear && MissionManager.instance.mission3Clear)
        {
            this.playerManager.StartCoroutine(this.playerManager.CoPlayOneShot(this.WinMaleSound2, 0f));
            // For stageID 320 only, a full clear also reports MissionManager.clearTimeCheck
            // through WELROFEN.LCGooglePlayGames.ReportScore.
            if (this.stageData._stageID == 320)
            {
                WELROFEN.LCGooglePlayGames.ReportScore(MissionManager.instance.clearTimeCheck, "LEADERBOARD_ID_PLACEHOLDER");
            }
        }
        else
        {
            this.playerManager.StartCoroutine(this.playerManager.CoPlayOneShot(this.WinMaleSound, 0f));
        }
        // Turns off the player's turn so no further moves are handled.
        this.player.GetComponent<PlayerManager>().IsPlayerTurn = false;
        base.StartCoroutine(this.CoGameWin());
    }

    /// <summary>
    /// Waits three seconds, saves clear data from the current mission flags, and then shows the
    /// clear modal.
    /// </summary>
    private IEnumerator CoGameWin()
    {
        Vector3 temp = new Vector3(0f, 0f, 0f);
        Vector3 temp2 = new Vector3(0f, 0f, 0f);
        temp = exit.transform.position;
        temp2 = exit.transform.position;
        temp.x += 0.2f;
        temp2.x -= 0.2f;

        // The mission flags are read after the delay, so they reflect MissionManager's state at
        // that moment.
        yield return new WaitForSeconds(3f);
        SetStageClearData(MissionManager.instance.mission1Clear, MissionManager.instance.mission2Clear, MissionManager.instance.mission3Clear);
        this.clearModal.gameObject.SetActive(true);
        this.clearModal.SetGameClear(true);
        // Only the analytics event is guarded. The modal and the clear data save run on every
        // call.
        if (!this.isGameClear)
        {
            this.isGameClear = true;
            GA.API.Design.NewEvent("Stage:GameClear:" + UserData.currentStage.ToString(), 1);
        }
        try
        {
            BGMManager.instance.PlayUIClip(BGMManager.UIType.CLEAR);
        }
        catch
        {
            Debug.Log("BGMManager null exception");
        }
        yield break;
    }

    /// <summary>
    /// The getters below hand out the live objects and lists, not copies. Anything a caller adds to
    /// or removes from a list changes this manager's state, including the index alignment
    /// LoadSaveData relies on.
    /// </summary>
    public GameObject GetPlayer()
    {
        return this.player;
    }

    public PlayerManager GetPlayerManager()
    {
        return this.playerManager;
    }

    public float[] GetLimitPos()
    {
        return this.limitPos;
    }

    /// <summary>
    /// Holds the zombies spawned in SetStage plus any added through AddZombies.
    /// </summary>
    public List<GameObject> GetZombies()
    {
        return this.zombieList;
    }

    public List<ZombieManager> GetZombieManagers()
    {
        return this.zombieManagerList;
    }

    public List<ItemManager> GetCitizenItemManagers()
    {
        return this.citizenItemManagerList;
    }

    /// <summary>
    /// Adds only to zombieList. zombieManagerList is left unchanged.
    /// </summary>
    public void AddZombies(GameObject zombie)
    {
        this.zombieList.Add(zombie);
    }

    public List<GameObject> GetObstacles()
    {
        return this.obstacleList;
    }

    public void AddObstacles(GameObject obstacle)
    {
        this.obstacleList.Add(obstacle);
    }

    public void AddObstacleBoxs(BoxCollider2D col)
    {
        this.obstacleBoxList.Add(col);
    }

    public List<BoxCollider2D> GetObstacleBoxs()
    {
        return this.obstacleBoxList;
    }

    public List<GameObject> GetFences()
    {
        return this.fenceList;
    }

    public List<BoxCollider2D> GetFenceBoxs()
    {
        return this.fenceBoxList;
    }

    public List<GameObject> GetTraps()
    {
        return this.trapList;
    }

    /// <summary>
    /// Contains range and range_button trap managers, in spawn order.
    /// </summary>
    public List<TrapManager> GetRangeTrapManagers()
    {
        return this.rangeTrapManagerList;
    }

    public List<GameObject> GetDoors()
    {
        return this.doorList;
    }

    public List<BoxCollider2D> GetDoorBoxs()
    {
        return this.doorBoxList;
    }

    public List<SpecialManager> GetSpecialManagers()
    {
        return this.specialManagerList;
    }

    public List<GameObject> GetBushes()
    {
        return this.bushList;
    }

    public List<DoorManager> GetFenceDoorManagers()
    {
        return this.fenceDoorManagerList;
    }

    public List<TrapManager> GetTrapManagers()
    {
        return this.trapManagerList;
    }

    public List<CheckPointArea> GetCheckPointAreas()
    {
        return this.checkPointAreaList;
    }

    public List<KeyCheck> GetKeyChecks()
    {
        return this.keyCheckList;
    }

    /// <summary>
    /// Number of "range" traps spawned. range_button traps are not counted.
    /// </summary>
    public int GetRangeTrapCount()
    {
        return this.rangeTrapCount;
    }

    /// <summary>
    /// Spawns one obstacle from its size string, sets its art and facing, sets its draw order, and
    /// registers every child BoxCollider2D as an obstacle.
    /// </summary>
    private void SetObstacle(ObstacleData obsData)
    {
        this.tempStrings = obsData._position.Split(new char[]
			{
				','
			});
        float num = float.Parse(this.tempStrings[0]);
        float num2 = float.Parse(this.tempStrings[1]);
        // A size "r,c" maps to index (r - 1) * 3 + (c - 1), so "2,3" gives obstacles[5] and "3,1"
        // gives obstacles[6].
        switch (obsData._size)
        {
            case "1,1":
                this.tempGameObject = (Instantiate(this.obstacles[0], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                break;
            case "1,2":
                this.tempGameObject = (Instantiate(this.obstacles[1], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                break;
            case "1,3":
                this.tempGameObject = (Instantiate(this.obstacles[2], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                break;
            case "2,1":
                this.tempGameObject = (Instantiate(this.obstacles[3], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                break;
            case "2,2":
                this.tempGameObject = (Instantiate(this.obstacles[4], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                break;
            case "2,3":
                this.tempGameObject = (Instantiate(this.obstacles[5], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                break;
            case "3,1":
                this.tempGameObject = (Instantiate(this.obstacles[6], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                break;
            case "3,2":
                this.tempGameObject = (Instantiate(this.obstacles[7], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                break;
            case "3,3":
                this.tempGameObject = (Instantiate(this.obstacles[8], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                break;
        }
        // Only the first tk2dSpriteAnimator found in the children is set up.
        this.tempTkAnimator = this.tempGameObject.GetComponentInChildren<tk2dSpriteAnimator>();
        this.sb.Remove(0, this.sb.Length);
        // Art keys containing "black" use the episode's object library and play the clip "null".
        // Other keys use the "animation_<ep>_bg" library and the parsed clip, so episode "2" uses
        // "animation_2_bg".
        if (obsData._artKey.Contains("black"))
        {
            this.sb.AppendFormat("animation_{0}_object", new object[]
			{
				obsData._ep
			});
            this.tempTkAnimator.Library = TkAnimationManager.instance.GetTk2dSpriteAnimation(this.sb.ToString());
            this.tempTkAnimator.Play("null");
        }
        else
        {
            this.sb.AppendFormat("animation_{0}_bg", new object[]
			{
				obsData._ep
			});
            this.tempTkAnimator.Library = TkAnimationManager.instance.GetTk2dSpriteAnimation(this.sb.ToString());
            this.tempTkAnimator.Play(obsData._clip);
        }
        // For non-animated art, the wrap mode is set to Single so the sprite shows one frame
        // instead of looping.
        if (!obsData._isAnim)
        {
            this.tempTkAnimator.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Single;
        }
        // Only the animator's object is mirrored. The root and its colliders keep their
        // orientation.
        if (obsData._direction.Equals("left"))
        {
            this.tempTkAnimator.gameObject.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Obstacle);
        // Every collider in the prefab is registered, so a multi-collider obstacle adds several
        // entries. The stored GameObject is the collider's own object, not the spawned root.
        this.tempCollider = this.tempGameObject.GetComponentsInChildren<BoxCollider2D>();
        for (int i = 0; i < this.tempCollider.Length; i++)
        {
            this.obstacleList.Add(this.tempCollider[i].gameObject);
            this.obstacleBoxList.Add(this.tempCollider[i]);
        }
    }

    /// <summary>
    /// Spawns a tile from its type. "black" tiles act as 1×1 obstacles and return early. "deco"
    /// tiles are floor decoration and may spawn crows. Both deco and other non-black types fall
    /// through to the shared animation setup at the end.
    /// </summary>
    private void SetTile(TileData tileData)
    {
        this.tempStrings = tileData._position.Split(new char[]
			{
				','
			});
        float num = float.Parse(this.tempStrings[0]);
        float num2 = float.Parse(this.tempStrings[1]);
        string type = tileData._type;
        // A null type skips both branches and goes straight to the shared setup.
        if (type != null)
        {
            // Black tiles reuse the 1×1 obstacle prefab with the OrderType.Black draw order and
            // play the "null" clip from the object library.
            if (type == "black")
            {
                this.tempGameObject = (Instantiate(this.obstacles[0], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Black);
                this.sb.Remove(0, this.sb.Length);
                this.sb.AppendFormat("animation_{0}_object", new object[]
				{
					tileData._ep
				});
                this.tempTkAnimator = this.tempGameObject.GetComponentInChildren<tk2dSpriteAnimator>();
                this.tempTkAnimator.Library = TkAnimationManager.instance.GetTk2dSpriteAnimation(this.sb.ToString());
                this.tempTkAnimator.Play("null");
                if (!tileData._isAnim)
                {
                    this.tempTkAnimator.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Single;
                }
                this.tempCollider = this.tempGameObject.GetComponentsInChildren<BoxCollider2D>();
                for (int i = 0; i < this.tempCollider.Length; i++)
                {
                    this.obstacleList.Add(this.tempCollider[i].gameObject);
                    this.obstacleBoxList.Add(this.tempCollider[i]);
                }
                // The early return keeps black tiles out of the shared tail, which would otherwise
                // replace their library and play the parsed clip.
                return;
            }
            // Deco tiles sit at z 249, just in front of the background at z 250.
            if (type == "deco")
            {
                // The library name is built before the crow block, and the shared tail reads it
                // from sb after the branches.
                this.tempGameObject = (Instantiate(this.tile, new Vector3(num, num2, 249f), base.transform.rotation) as GameObject);
                this.sb.Remove(0, this.sb.Length);
                this.sb.AppendFormat("animation_{0}_deco", new object[]
				{
					tileData._ep
				});
                // Only deco tiles whose art key contains "road" can spawn crows.
                if (tileData._artKey.Contains("road"))
                {
                    // Random.Range(1, 101) returns 1 to 100, so "<= 4" gives a 4% chance per road
                    // tile.
                    int num3 = UnityEngine.Random.Range(1, 101);
                    if (num3 <= 4)
                    {
                        // The crow count is rolled on the same 1 to 100 scale: 1 to 50 gives one
                        // crow (50%), 51 to 80 gives two (30%), 81 to 100 gives three (20%).
                        int num4 = UnityEngine.Random.Range(1, 101);
                        if (num4 <= 50)
                        {
                            num4 = 1;
                        }
                        else if (num4 <= 80)
                        {
                            num4 = 2;
                        }
                        else
                        {
                            num4 = 3;
                        }
                        // Each crow lands within half a unit of the tile centre on both axes.
                        // Random.Range(0, 2) returns 0 or 1, so half of the crows are mirrored.
                        for (int j = 0; j < num4; j++)
                        {
                            float x = UnityEngine.Random.Range(num - 0.5f, num + 0.5f);
                            float y = UnityEngine.Random.Range(num2 - 0.5f, num2 + 0.5f);
                            GameObject gameObject = Instantiate(this.crow, new Vector3(x, y, 0f), base.transform.rotation) as GameObject;
                            // Integer Random.Range excludes its upper bound, so this value is only
                            // ever 0 or 1.
                            int num5 = UnityEngine.Random.Range(0, 2);
                            if (num5 == 0)
                            {
                                gameObject.transform.localScale = new Vector3(-1f, 1f, 1f);
                            }
                        }
                    }
                }
            }
        }
        // Shared tail: it flips left-facing tiles, assigns the library built in sb, and plays the
        // tile's parsed clip.
        this.tempTkAnimator = this.tempGameObject.GetComponentInChildren<tk2dSpriteAnimator>();
        if (tileData._direction.Equals("left"))
        {
            this.tempTkAnimator.gameObject.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        this.tempTkAnimator.Library = TkAnimationManager.instance.GetTk2dSpriteAnimation(this.sb.ToString());
        this.tempTkAnimator.Play(tileData._clip);
        if (!tileData._isAnim)
        {
            this.tempTkAnimator.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Single;
        }
    }

    /// <summary>
    /// Spawns one fence piece. The set of sides listed in the XML picks one of fifteen prefabs, and
    /// each side sprite inside it gets the matching clip.
    /// </summary>
    private void SetFence(FenceData fenceData)
    {
        this.tempStrings = fenceData._position.Split(new char[]
			{
				','
			});
        float num = float.Parse(this.tempStrings[0]);
        float num2 = float.Parse(this.tempStrings[1]);
        // Duplicated directions are counted by the list length, but each side sets only one flag.
        int count = fenceData._directions.Count;
        bool hasLeft = false;
        bool hasRight = false;
        bool hasUp = false;
        bool hasDown = false;
        for (int i = 0; i < count; i++)
        {
            switch (fenceData._directions[i])
            {
                case "left":
                    hasLeft = true;
                    break;
                case "right":
                    hasRight = true;
                    break;
                case "up":
                    hasUp = true;
                    break;
                case "down":
                    hasDown = true;
                    break;
            }
        }
        count = fenceData._directions.Count;
        // The count picks the group, and the flags pick the prefab within it. One side: left 0,
        // right 1, up 2, down 3. Two sides: left+right 4, left+up 5, left+down 6, right+up 7,
        // right+down 8, up+down 9. Three sides: missing down 10, missing up 11, missing right 12,
        // missing left 13. Four sides: 14.
        switch (count)
        {
            case 1:
                if (hasLeft)
                {
                    this.tempGameObject = (Instantiate(this.fences[0], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                }
                else if (hasRight)
                {
                    this.tempGameObject = (Instantiate(this.fences[1], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                }
                else if (hasUp)
                {
                    this.tempGameObject = (Instantiate(this.fences[2], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                }
                else if (hasDown)
                {
                    this.tempGameObject = (Instantiate(this.fences[3], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                }
                break;
            case 2:
                if (hasLeft && hasRight)
                {
                    this.tempGameObject = (Instantiate(this.fences[4], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                }
                else if (hasLeft && hasUp)
                {
                    this.tempGameObject = (Instantiate(this.fences[5], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                }
                else if (hasLeft && hasDown)
                {
                    this.tempGameObject = (Instantiate(this.fences[6], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                }
                else if (hasRight && hasUp)
                {
                    this.tempGameObject = (Instantiate(this.fences[7], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                }
                else if (hasRight && hasDown)
                {
                    this.tempGameObject = (Instantiate(this.fences[8], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                }
                else if (hasUp && hasDown)
                {
                    this.tempGameObject = (Instantiate(this.fences[9], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                }
                break;
            case 3:
                if (hasLeft && hasRight && hasUp)
                {
                    this.tempGameObject = (Instantiate(this.fences[10], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                }
                else if (hasLeft && hasRight && hasDown)
                {
                    this.tempGameObject = (Instantiate(this.fences[11], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                }
                else if (hasLeft && hasUp && hasDown)
                {
                    this.tempGameObject = (Instantiate(this.fences[12], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                }
                else if (hasRight && hasUp && hasDown)
                {
                    this.tempGameObject = (Instantiate(this.fences[13], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                }
                break;
            // All four sides use the last prefab, whatever their order in the XML.
            case 4:
                this.tempGameObject = (Instantiate(this.fences[14], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                break;
        }
        this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Fence);
        // Every animator in the fence prefab gets the episode's bg library.
        this.tempTkAnimators = this.tempGameObject.GetComponentsInChildren<tk2dSpriteAnimator>();
        for (int i = 0; i < this.tempTkAnimators.Length; i++)
        {
            this.sb.Remove(0, this.sb.Length);
            this.sb.AppendFormat("animation_{0}_bg", new object[]
			{
				fenceData._ep
			});
            this.tempTkAnimators[i].Library = TkAnimationManager.instance.GetTk2dSpriteAnimation(this.sb.ToString());
            // The sprite tag picks the clip suffix. Left and right pieces both play "_right", and
            // up and down pieces both play "_up". Fence clip "f1_idle" therefore becomes
            // "f1_idle_right" on side pieces.
            if (this.tempTkAnimators[i].gameObject.CompareTag("FenceL"))
            {
                this.tempTkAnimators[i].Play(fenceData._clip + "_right");
            }
            else if (this.tempTkAnimators[i].gameObject.CompareTag("FenceR"))
            {
                this.tempTkAnimators[i].Play(fenceData._clip + "_right");
            }
            else if (this.tempTkAnimators[i].gameObject.CompareTag("FenceU"))
            {
                this.tempTkAnimators[i].Play(fenceData._clip + "_up");
            }
            else if (this.tempTkAnimators[i].gameObject.CompareTag("FenceD"))
            {
                this.tempTkAnimators[i].Play(fenceData._clip + "_up");
            }
            if (!fenceData._isAnim)
            {
                this.tempTkAnimators[i].CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Single;
            }
        }
        // Every collider becomes a fence blocker, registered both as a GameObject and as a
        // BoxCollider2D.
        this.tempCollider = this.tempGameObject.GetComponentsInChildren<BoxCollider2D>();
        for (int i = 0; i < this.tempCollider.Length; i++)
        {
            this.fenceList.Add(this.tempCollider[i].gameObject);
            this.fenceBoxList.Add(this.tempCollider[i]);
        }
    }

    /// <summary>
    /// Spawns a trap by type and registers it. The order of trapManagerList follows XML order and
    /// is what LoadSaveData pairs with the saved trapDatas.
    /// </summary>
    private void SetTrap(TrapData tdata)
    {
        this.tempStrings = tdata._position.Split(new char[]
			{
				','
			});
        float num = float.Parse(this.tempStrings[0]);
        float num2 = float.Parse(this.tempStrings[1]);
        // Each recognised type returns from inside its case. The lines after the switch run only
        // for an unrecognised type.
        switch (tdata._type)
        {
            case "trap":
                this.tempGameObject = (Instantiate(this.traps[0], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Trap);
                this.trapList.Add(this.tempGameObject);
                this.trapManagerList.Add(this.tempGameObject.GetComponent<TrapManager>());
                this.tempGameObject.GetComponent<TrapManager>().SetTrapState(tdata);
                return;
            case "trap_button":
                this.tempGameObject = (Instantiate(this.traps[1], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.TrapButton);
                this.trapList.Add(this.tempGameObject);
                this.trapManagerList.Add(this.tempGameObject.GetComponent<TrapManager>());
                this.tempGameObject.GetComponent<TrapManager>().SetTrapState(tdata);
                return;
            case "swamp":
                this.tempGameObject = (Instantiate(this.traps[2], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Swamp);
                this.trapList.Add(this.tempGameObject);
                this.trapManagerList.Add(this.tempGameObject.GetComponent<TrapManager>());
                this.tempGameObject.GetComponent<TrapManager>().SetTrapState(tdata);
                return;
            // Range traps also block movement. The object goes into obstacleList, and only its
            // first collider goes into obstacleBoxList.
            case "range":
                this.tempGameObject = (Instantiate(this.traps[3], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Range);
                this.rangeTrapManagerList.Add(this.tempGameObject.GetComponent<TrapManager>());
                this.trapManagerList.Add(this.tempGameObject.GetComponent<TrapManager>());
                this.tempGameObject.GetComponent<TrapManager>().SetTrapState(tdata);
                // Here the whole trap object is stored, where obstacles store each collider's own
                // object.
                this.obstacleList.Add(this.tempGameObject);
                this.tempCollider = this.tempGameObject.GetComponentsInChildren<BoxCollider2D>();
                this.obstacleBoxList.Add(this.tempCollider[0]);
                this.rangeTrapCount++;
                return;
            // Range buttons get sorting layers from SetSort as well as an OrderManager order. They
            // are not added to trapList or trapManagerList, so checkpoints do not restore them.
            case "range_button":
                this.tempGameObject = (Instantiate(this.traps[4], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                this.SetSort(this.tempGameObject);
                this.rangeTrapManagerList.Add(this.tempGameObject.GetComponent<TrapManager>());
                this.tempGameObject.GetComponent<TrapManager>().SetTrapState(tdata);
                this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.TrapButton);
                return;
        }
        // The fallback spawns nothing new: it registers whatever tempGameObject last referred to.
        this.trapList.Add(this.tempGameObject);
        this.trapManagerList.Add(this.tempGameObject.GetComponent<TrapManager>());
        this.tempGameObject.GetComponent<TrapManager>().SetTrapState(tdata);
    }

    /// <summary>
    /// Spawns one of three door kinds: fence doors that block like fences, locked doors tied to a
    /// key set, or the keys themselves. A null or unrecognised type spawns nothing.
    /// </summary>
    private void SetDoor(DoorData dData)
    {
        this.tempStrings = dData._position.Split(new char[]
			{
				','
			});
        float num = float.Parse(this.tempStrings[0]);
        float num2 = float.Parse(this.tempStrings[1]);
        string type = dData._type;
        if (type != null)
        {
            // The fence door's direction picks the prefab and the draw order: left uses doors[4],
            // right doors[5], up doors[3] and down doors[0].
            if (type == "door_fence")
            {
                // An unrecognised direction spawns nothing here, so the code after the switch
                // works on the previous tempGameObject.
                switch (dData._direction)
                {
                    case "left":
                        this.tempGameObject = (Instantiate(this.doors[4], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                        this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.DoorFenceSide);
                        break;
                    case "right":
                        this.tempGameObject = (Instantiate(this.doors[5], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                        this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.DoorFenceSide);
                        break;
                    case "up":
                        this.tempGameObject = (Instantiate(this.doors[3], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                        this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.DoorFenceBack);
                        break;
                    case "down":
                        this.tempGameObject = (Instantiate(this.doors[0], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                        this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.DoorFenceFront);
                        break;
                }
                this.tempTkAnimator = this.tempGameObject.GetComponentInChildren<tk2dSpriteAnimator>();
                this.sb.Remove(0, this.sb.Length);
                this.sb.AppendFormat("animation_{0}_bg", new object[]
				{
					dData._ep
				});
                this.tempTkAnimator.Library = TkAnimationManager.instance.GetTk2dSpriteAnimation(this.sb.ToString());
                this.tempTkAnimator.Play(dData._clip);
                if (!dData._isAnim)
                {
                    this.tempTkAnimator.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Single;
                }
                // Only the first collider is registered, and it goes into three lists: fence
                // GameObjects, fence boxes and door boxes.
                this.doorList.Add(this.tempGameObject);
                this.tempGameObject.GetComponent<DoorManager>().SetDoorState(dData);
                // GetComponentsInChildren returns an empty array when the prefab has no collider,
                // and [0] then throws.
                this.tempCollider = this.tempGameObject.GetComponentsInChildren<BoxCollider2D>();
                this.fenceList.Add(this.tempCollider[0].gameObject);
                this.fenceBoxList.Add(this.tempCollider[0]);
                this.doorBoxList.Add(this.tempCollider[0]);
                this.fenceDoorManagerList.Add(this.tempGameObject.GetComponent<DoorManager>());
                return;
            }
            // Locked doors pick their prefab by key set: set 1 uses doors[6], set 2 doors[7] and
            // set 3 doors[8]. Each registers its KeyCheck, blocks as an obstacle, and stores its
            // set number and after clip on the KeyCheck.
            if (type == "door")
            {
                // Only set 1 assigns the animation library and clip here. Sets 2 and 3 keep
                // whatever animation their prefab already has.
                switch (dData._set)
                {
                    case 1:
                        this.tempGameObject = (Instantiate(this.doors[6], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                        this.keyCheckList.Add(this.tempGameObject.GetComponentInChildren<KeyCheck>());
                        this.tempTkAnimator = this.tempGameObject.GetComponentInChildren<tk2dSpriteAnimator>();
                        this.sb.Remove(0, this.sb.Length);
                        this.sb.AppendFormat("animation_{0}_bg", new object[]
						{
							dData._ep
						});
                        this.tempTkAnimator.Library = TkAnimationManager.instance.GetTk2dSpriteAnimation(this.sb.ToString());
                        this.tempTkAnimator.Play(dData._clip);
                        if (!dData._isAnim)
                        {
                            this.tempTkAnimator.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Single;
                        }
                        this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Door);
                        this.obstacleList.Add(this.tempGameObject);
                        this.tempGameObject.GetComponentInChildren<KeyCheck>().SetNum = dData._set;
                        this.tempGameObject.GetComponentInChildren<KeyCheck>().afterClip = dData._afterClip;
                        this.tempCollider = this.tempGameObject.GetComponentsInChildren<BoxCollider2D>();
                        this.obstacleBoxList.Add(this.tempCollider[0]);
                        return;
                    // Set 2 assigns its draw order before registering the KeyCheck, but otherwise
                    // registers the same things as set 3.
                    case 2:
                        this.tempGameObject = (Instantiate(this.doors[7], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                        this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Door);
                        this.keyCheckList.Add(this.tempGameObject.GetComponentInChildren<KeyCheck>());
                        this.obstacleList.Add(this.tempGameObject);
                        this.tempGameObject.GetComponentInChildren<KeyCheck>().SetNum = dData._set;
                        this.tempGameObject.GetComponentInChildren<KeyCheck>().afterClip = dData._afterClip;
                        this.tempCollider = this.tempGameObject.GetComponentsInChildren<BoxCollider2D>();
                        this.obstacleBoxList.Add(this.tempCollider[0]);
                        return;
                    case 3:
                        this.tempGameObject = (Instantiate(this.doors[8], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                        this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Door);
                        this.keyCheckList.Add(this.tempGameObject.GetComponentInChildren<KeyCheck>());
                        this.obstacleList.Add(this.tempGameObject);
                        this.tempGameObject.GetComponentInChildren<KeyCheck>().SetNum = dData._set;
                        this.tempGameObject.GetComponentInChildren<KeyCheck>().afterClip = dData._afterClip;
                        this.tempCollider = this.tempGameObject.GetComponentsInChildren<BoxCollider2D>();
                        this.obstacleBoxList.Add(this.tempCollider[0]);
                        return;
                    // Any set other than 1, 2 or 3 spawns no door.
                    default:
                        return;
                }
            }
            // Keys are items: they go into itemList, so a checkpoint can remove already-collected
            // keys by their position.
            if (type == "door_key")
            {
                this.tempGameObject = (Instantiate(this.doors[1], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                this.itemList.Add(this.tempGameObject);
                this.tempTkAnimator = this.tempGameObject.GetComponentInChildren<tk2dSpriteAnimator>();
                this.tempGameObject.GetComponentInChildren<ItemManager>().SetArtKey(dData._artKey);
                this.sb.Remove(0, this.sb.Length);
                this.sb.AppendFormat("animation_{0}_bg", new object[]
				{
					dData._ep
				});
                this.tempTkAnimator.Library = TkAnimationManager.instance.GetTk2dSpriteAnimation(this.sb.ToString());
                this.tempTkAnimator.Play(dData._clip);
                if (!dData._isAnim)
                {
                    this.tempTkAnimator.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Single;
                }
                this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Key);
                // KeyNum links the key to the locked door with the same set number.
                this.tempGameObject.GetComponent<ItemManager>().KeyNum = dData._set;
                this.keyCount++;
            }
        }
    }

    /// <summary>
    /// Spawns a special object. Bushes become obstacles. Every other type becomes a portal driven
    /// by SpecialManager.
    /// </summary>
    private void SetSpecial(SpecialData speData)
    {
        this.tempStrings = speData._position.Split(new char[]
			{
				','
			});
        float num = float.Parse(this.tempStrings[0]);
        float num2 = float.Parse(this.tempStrings[1]);
        string type = speData._type;
        if (type != null)
        {
            // Bushes register all their colliders as obstacles and are tracked in bushList. No
            // draw order is set for them here.
            if (type == "bush")
            {
                this.tempGameObject = (Instantiate(this.specials[0], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                this.tempCollider = this.tempGameObject.GetComponentsInChildren<BoxCollider2D>();
                for (int i = 0; i < this.tempCollider.Length; i++)
                {
                    this.obstacleList.Add(this.tempCollider[i].gameObject);
                    this.obstacleBoxList.Add(this.tempCollider[i]);
                }
                // bushList keeps the spawned root object, where the obstacle lists keep each
                // collider's own object.
                this.bushList.Add(this.tempGameObject);
                return;
            }
            // One-way entry and exit portals get their state from the whole SpecialData, including
            // its set number.
            if (type == "oneway_enter")
            {
                this.tempGameObject = (Instantiate(this.specials[1], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                this.specialManagerList.Add(this.tempGameObject.GetComponent<SpecialManager>());
                this.tempGameObject.GetComponent<SpecialManager>().SetSpecialState(speData);
                this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Portal);
                return;
            }
            if (type == "oneway_exit")
            {
                this.tempGameObject = (Instantiate(this.specials[2], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                this.specialManagerList.Add(this.tempGameObject.GetComponent<SpecialManager>());
                this.tempGameObject.GetComponent<SpecialManager>().SetSpecialState(speData);
                this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Portal);
                return;
            }
        }
        // A null or unrecognised type is treated like oneway_enter.
        this.tempGameObject = (Instantiate(this.specials[1], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
        this.specialManagerList.Add(this.tempGameObject.GetComponent<SpecialManager>());
        this.tempGameObject.GetComponent<SpecialManager>().SetSpecialState(speData);
        this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Portal);
    }

    /// <summary>
    /// Spawns a weapon, citizen or article item and records it in itemList. A null or other type
    /// spawns nothing.
    /// </summary>
    private void SetItem(ItemData idata)
    {
        this.tempStrings = idata._position.Split(new char[]
			{
				','
			});
        float num = float.Parse(this.tempStrings[0]);
        float num2 = float.Parse(this.tempStrings[1]);
        string type = idata._type;
        if (type != null)
        {
            // The weapon clip may carry the costume suffix that Awake built.
            if (type == "weapon")
            {
                this.tempGameObject = (Instantiate(this.items[0], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                this.itemList.Add(this.tempGameObject);
                this.tempTkAnimator = this.tempGameObject.GetComponentInChildren<tk2dSpriteAnimator>();
                this.tempGameObject.GetComponentInChildren<ItemManager>().SetArtKey(idata._artKey);
                this.sb.Remove(0, this.sb.Length);
                this.sb.AppendFormat("animation_{0}_object", new object[]
				{
					idata._ep
				});
                this.tempTkAnimator.Library = TkAnimationManager.instance.GetTk2dSpriteAnimation(this.sb.ToString());
                this.tempTkAnimator.Play(idata._clip);
                if (!idata._isAnim)
                {
                    this.tempTkAnimator.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Single;
                }
                this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Weapon);
                return;
            }
            // Citizens keep the prefab's own animation. SetCitizenDir sets their facing, and they
            // are also tracked in citizenItemManagerList.
            if (type == "citizen")
            {
                // The art key is tested in order for "citizen1", "citizen2" and "citizen3", so the
                // first substring found picks the prefab.
                if (idata._artKey.Contains("citizen1"))
                {
                    this.tempGameObject = (Instantiate(this.items[4], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                }
                else if (idata._artKey.Contains("citizen2"))
                {
                    this.tempGameObject = (Instantiate(this.items[5], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                }
                else if (idata._artKey.Contains("citizen3"))
                {
                    this.tempGameObject = (Instantiate(this.items[6], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                }
                this.itemList.Add(this.tempGameObject);
                // When the art key matches none of the three, tempGameObject still refers to the
                // previously spawned object, and that object is registered again.
                this.citizenItemManagerList.Add(this.tempGameObject.GetComponentInChildren<ItemManager>());
                this.tempGameObject.GetComponentInChildren<ItemManager>().SetArtKey(idata._artKey);
                this.tempGameObject.GetComponentInChildren<ItemManager>().SetCitizenDir();
                this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Citizen);
                return;
            }
            // The article clip may carry the costume suffix, the same as weapons.
            if (type == "article")
            {
                this.tempGameObject = (Instantiate(this.items[2], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
                this.itemList.Add(this.tempGameObject);
                this.tempGameObject.GetComponentInChildren<ItemManager>().SetArtKey(idata._artKey);
                this.tempTkAnimator = this.tempGameObject.GetComponentInChildren<tk2dSpriteAnimator>();
                this.sb.Remove(0, this.sb.Length);
                this.sb.AppendFormat("animation_{0}_object", new object[]
				{
					idata._ep
				});
                this.tempTkAnimator.Library = TkAnimationManager.instance.GetTk2dSpriteAnimation(this.sb.ToString());
                this.tempTkAnimator.Play(idata._clip);
                if (!idata._isAnim)
                {
                    this.tempTkAnimator.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Single;
                }
                this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Article);
                return;
            }
        }
    }

    /// <summary>
    /// Spawns a collection pickup. It is not added to itemList, so checkpoints do not remove it.
    /// </summary>
    private void SetCollection(CollectionData cdata)
    {
        this.tempStrings = cdata._position.Split(new char[]
			{
				','
			});
        float num = float.Parse(this.tempStrings[0]);
        float num2 = float.Parse(this.tempStrings[1]);
        this.tempGameObject = (Instantiate(this.items[3], new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
        // The art key passed here is the same kind of key that GameWin matches against
        // collectionArtKey.
        this.tempGameObject.GetComponentInChildren<CollectionManager>().SetCollectionInfo(this.stageData._episodeID, this.stageData._stageID, cdata._artKey);
        this.tempTkAnimator = this.tempGameObject.GetComponentInChildren<tk2dSpriteAnimator>();
        this.sb.Remove(0, this.sb.Length);
        this.sb.AppendFormat("animation_{0}_object", new object[]
			{
				cdata._ep
			});
        this.tempTkAnimator.Library = TkAnimationManager.instance.GetTk2dSpriteAnimation(this.sb.ToString());
        this.tempTkAnimator.Play(cdata._clip);
        if (!cdata._isAnim)
        {
            this.tempTkAnimator.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Single;
        }
        this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Collection);
    }

    /// <summary>
    /// Spawns a checkpoint. Its CheckPointArea index in checkPointAreaList follows XML order.
    /// Unlike other objects, its wrap mode is never changed.
    /// </summary>
    private void SetCheckPoint(CheckPointData cdata)
    {
        this.tempStrings = cdata._position.Split(new char[]
			{
				','
			});
        float num = float.Parse(this.tempStrings[0]);
        float num2 = float.Parse(this.tempStrings[1]);
        this.tempGameObject = (Instantiate(this.checkpoint, new Vector3(num, num2, 0f), base.transform.rotation) as GameObject);
        // LoadSaveData reads checkPointDatas[i] for each area, so the saved list needs at least as
        // many entries as there are areas.
        this.checkPointAreaList.Add(this.tempGameObject.GetComponentInChildren<CheckPointArea>());
        this.tempTkAnimator = this.tempGameObject.GetComponentInChildren<tk2dSpriteAnimator>();
        this.sb.Remove(0, this.sb.Length);
        this.sb.AppendFormat("animation_{0}_object", new object[]
			{
				cdata._ep
			});
        this.tempTkAnimator.Library = TkAnimationManager.instance.GetTk2dSpriteAnimation(this.sb.ToString());
        this.tempTkAnimator.Play(cdata._clip);
        this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.CheckPoint);
    }

    /// <summary>
    /// Places up to three tip boards from the in-game tip table row for this stage. A grid value of
    /// "-1" means no board in that slot.
    /// </summary>
    private void SetTipBoard()
    {
        // String comparison against the stage ID, stopping at the first match.
        for (int i = 0; i < this.ingameTipHashTableList.Count; i++)
        {
            if (this.ingameTipHashTableList[i]["stageID"].Equals(string.Empty + this.stageData._stageID))
            {
                this.tempHashTable = this.ingameTipHashTableList[i];
                break;
            }
        }
        // Each slot holds an "x,y" grid, a title index and a text index. The indices are parsed
        // with int.Parse and handed to the board's TipInput.
        if (!this.tempHashTable["tipGrid1"].Equals("-1"))
        {
            this.tempStrings = ((string)this.tempHashTable["tipGrid1"]).Split(new char[]
				{
					','
				});
            float x = float.Parse(this.tempStrings[0]);
            float y = float.Parse(this.tempStrings[1]);
            this.tempGameObject = (Instantiate(this.tipBoard, new Vector3(x, y, 0f), base.transform.rotation) as GameObject);
            // Tip boards use the obstacle draw order.
            this.tempGameObject.GetComponentInChildren<TipInput>().titleIndex = int.Parse((string)this.tempHashTable["tipTitle1"]);
            this.tempGameObject.GetComponentInChildren<TipInput>().contentIndex = int.Parse((string)this.tempHashTable["tipText1"]);
            this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Obstacle);
        }
        if (!this.tempHashTable["tipGrid2"].Equals("-1"))
        {
            this.tempStrings = ((string)this.tempHashTable["tipGrid2"]).Split(new char[]
				{
					','
				});
            float x2 = float.Parse(this.tempStrings[0]);
            float y2 = float.Parse(this.tempStrings[1]);
            this.tempGameObject = (Instantiate(this.tipBoard, new Vector3(x2, y2, 0f), base.transform.rotation) as GameObject);
            this.tempGameObject.GetComponentInChildren<TipInput>().titleIndex = int.Parse((string)this.tempHashTable["tipTitle2"]);
            this.tempGameObject.GetComponentInChildren<TipInput>().contentIndex = int.Parse((string)this.tempHashTable["tipText2"]);
            this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Obstacle);
        }
        if (!this.tempHashTable["tipGrid3"].Equals("-1"))
        {
            this.tempStrings = ((string)this.tempHashTable["tipGrid3"]).Split(new char[]
				{
					','
				});
            float x3 = float.Parse(this.tempStrings[0]);
            float y3 = float.Parse(this.tempStrings[1]);
            this.tempGameObject = (Instantiate(this.tipBoard, new Vector3(x3, y3, 0f), base.transform.rotation) as GameObject);
            this.tempGameObject.GetComponentInChildren<TipInput>().titleIndex = int.Parse((string)this.tempHashTable["tipTitle3"]);
            this.tempGameObject.GetComponentInChildren<TipInput>().contentIndex = int.Parse((string)this.tempHashTable["tipText3"]);
            this.orderManager.SetOrder(this.tempGameObject, this.tempGameObject.transform.position, OrderManager.OrderType.Obstacle);
        }
    }

    /// <summary>
    /// Sets sprite sorting layers from the object's row. Row 0 goes to "Level10" and row 9 to
    /// "Level1", so lower rows draw in front.
    /// </summary>
    public void SetSort(GameObject obj)
    {
        this.tempSpriteRenderers = obj.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < this.tempSpriteRenderers.Length; i++)
        {
            // The cast truncates toward zero: y 3.7 becomes 3, giving "Level7", and y -0.5 becomes
            // 0. Rows of 10 or more, or -1 and below, leave the layer unchanged.
            switch ((int)obj.transform.position.y)
            {
                case 0:
                    this.tempSpriteRenderers[i].sortingLayerName = "Level10";
                    break;
                case 1:
                    this.tempSpriteRenderers[i].sortingLayerName = "Level9";
                    break;
                case 2:
                    this.tempSpriteRenderers[i].sortingLayerName = "Level8";
                    break;
                case 3:
                    this.tempSpriteRenderers[i].sortingLayerName = "Level7";
                    break;
                case 4:
                    this.tempSpriteRenderers[i].sortingLayerName = "Level6";
                    break;
                case 5:
                    this.tempSpriteRenderers[i].sortingLayerName = "Level5";
                    break;
                case 6:
                    this.tempSpriteRenderers[i].sortingLayerName = "Level4";
                    break;
                case 7:
                    this.tempSpriteRenderers[i].sortingLayerName = "Level3";
                    break;
                case 8:
                    this.tempSpriteRenderers[i].sortingLayerName = "Level2";
                    break;
                case 9:
                    this.tempSpriteRenderers[i].sortingLayerName = "Level1";
                    break;
            }
        }
    }

    private void OnGUI()
    {
    }

    /// <summary>
    /// Sets tk2d sorting orders from the object's row and each sprite's position among the
    /// children.
    /// </summary>
    public void SetSortingLayer(GameObject obj)
    {
        this.tempTk2dSprites = obj.GetComponentsInChildren<tk2dSprite>();
        for (int i = 0; i < this.tempTk2dSprites.Length; i++)
        {
            // Order is 20 - row - child index. At y 4.2 with three sprites, the orders are 16, 15
            // and 14, so earlier children draw above later ones and lower rows draw above higher
            // rows.
            this.tempTk2dSprites[i].SortingOrder = 20 - (int)obj.transform.position.y - i;
        }
    }

    /// <summary>
    /// Records a clear in the stage clear table. It unlocks the next stage, upgrades the stored
    /// mission flags only when more missions were cleared than before, and then writes the table to
    /// storage and updates achievements.
    /// </summary>
    public void SetStageClearData(bool m1, bool m2, bool m3)
    {
        for (int i = 0; i < this.clearInfoHashTableList.Count; i++)
        {
            if (this.clearInfoHashTableList[i]["episode_id"].Equals(string.Empty + this.stageData._episodeID) && this.clearInfoHashTableList[i]["stage_id"].Equals(string.Empty + this.stageData._stageID))
            {
                // Stage IDs below 10000 unlock stageID + 1 in the same episode. For stage 12 in
                // episode 1, the row for stage 13 gets stage_enable "true".
                if (this.stageData._stageID < 10000)
                {
                    for (int j = 0; j < this.clearInfoHashTableList.Count; j++)
                    {
                        if (this.clearInfoHashTableList[j]["episode_id"].Equals(string.Empty + this.stageData._episodeID) && this.clearInfoHashTableList[j]["stage_id"].Equals(string.Empty + (this.stageData._stageID + 1)))
                        {
                            this.clearInfoHashTableList[j]["stage_enable"] = "true";
                            break;
                        }
                    }
                }
                // A stored mission1_clear of "false" marks the first clear of the stage, which is
                // sent as an analytics event.
                if (this.clearInfoHashTableList[i]["mission1_clear"].Equals("false"))
                {
                    GA.API.Design.NewEvent("Stage:FirstClear:" + this.stageData._stageID.ToString(), 1);
                }
                // Stored and earned clears are compared as counts of cleared missions, not flag by
                // flag.
                int storedStars = 0;
                if (this.clearInfoHashTableList[i]["mission1_clear"].Equals("true"))
                {
                    storedStars++;
                }
                if (this.clearInfoHashTableList[i]["mission2_clear"].Equals("true"))
                {
                    storedStars++;
                }
                if (this.clearInfoHashTableList[i]["mission3_clear"].Equals("true"))
                {
                    storedStars++;
                }
                int earnedStars = 0;
                if (m1)
                {
                    earnedStars++;
                }
                if (m2)
                {
                    earnedStars++;
                }
                if (m3)
                {
                    earnedStars++;
                }
                // Flags are only set to true, never back to false, and only when the earned count
                // is higher. With missions 1 and 2 stored (count 2) and missions 1 and 3 earned
                // (count 2), nothing is written, so mission 3 stays uncleared.
                if (storedStars < earnedStars)
                {
                    if (m1)
                    {
                        this.clearInfoHashTableList[i]["mission1_clear"] = "true";
                    }
                    if (m2)
                    {
                        this.clearInfoHashTableList[i]["mission2_clear"] = "true";
                    }
                    if (m3)
                    {
                        this.clearInfoHashTableList[i]["mission3_clear"] = "true";
                    }
                    // earnedStars is 3 only when all three missions are cleared, and that case
                    // sends the perfect-clear event.
                    if (earnedStars >= 3)
                    {
                        GA.API.Design.NewEvent("Stage:FirstPerfect:" + this.stageData._stageID.ToString(), 1);
                    }
                }
                break;
            }
        }
        // The whole table is saved even when no row matched, and the achievements update either
        // way.
        string data = string.Empty;
        WELROFEN.LCStringParser.ParseTableListToCSV(this.clearInfoHashTableList, out data);
        DataIOManager.SaveCSVToStorage("StageClearData", data);
        AchieveManager.instance.GoalAchieve(AchieveManager.AchieveType.Star);
        AchieveManager.instance.GoalAchieve(AchieveManager.AchieveType.StageClear);
    }

    /// <summary>
    /// Applies CheckPointManager's saved snapshot to the freshly spawned stage. The lists are
    /// paired with the saved lists by index, so this stage must have spawned the same objects in
    /// the same order as when the snapshot was taken.
    /// </summary>
    private void LoadSaveData()
    {
        // The player's position, weapon, tracking flags and draw order are restored first. Then
        // the camera position and CameraManager's stage bounds are restored.
        this.player.transform.position = CheckPointManager.CheckPointData.playerPos;
        this.playerManager.playerState.isGetWeapon = CheckPointManager.CheckPointData.playerGetWeapon;
        if (this.playerManager.playerState.isGetWeapon)
        {
            this.playerManager.weaponMesh.enabled = true;
        }
        this.playerManager.playerState.isNearZombie = CheckPointManager.CheckPointData.playerNearZombie;
        this.playerManager.playerState.inTracked = CheckPointManager.CheckPointData.playerInTracked;
        this.playerManager.playerState.outTracked = CheckPointManager.CheckPointData.playerOutTracked;
        this.orderManager.SetOrder(this.playerManager.gameObject, CheckPointManager.CheckPointData.playerPos, OrderManager.OrderType.People);
        this.playerManager.cameraTr.position = CheckPointManager.CheckPointData.cameraPos;
        this.playerManager.cameraReturnPos = this.playerManager.cameraTr.position;
        CameraManager.instance.stageInfo.x = CheckPointManager.CheckPointData.stageInfoX;
        CameraManager.instance.stageInfo.y = CheckPointManager.CheckPointData.stageInfoY;
        CameraManager.instance.stageInfo.limitX = CheckPointManager.CheckPointData.stageInfoLimitX;
        CameraManager.instance.stageInfo.limitY = CheckPointManager.CheckPointData.stageInfoLimitY;
        // Each saved list has to be at least as long as the matching runtime list, or indexing it
        // throws.
        for (int i = 0; i < this.fenceDoorManagerList.Count; i++)
        {
            this.fenceDoorManagerList[i].LoadSaveData(CheckPointManager.CheckPointData.fenceDoorDatas[i]);
        }
        for (int i = 0; i < this.zombieManagerList.Count; i++)
        {
            this.zombieManagerList[i].LoadSaveData(CheckPointManager.CheckPointData.zombieDatas[i]);
        }
        for (int i = 0; i < this.trapManagerList.Count; i++)
        {
            this.trapManagerList[i].LoadSaveData(CheckPointManager.CheckPointData.trapDatas[i]);
        }
        // A collected item is identified only by its spawn position. Any item whose position
        // equals a saved one is destroyed.
        List<Vector3> itemDatas = CheckPointManager.CheckPointData.itemDatas;
        for (int i = 0; i < itemDatas.Count; i++)
        {
            for (int j = 0; j < this.itemList.Count; j++)
            {
                // Unity's Vector3 equality tolerates tiny float differences, so positions read
                // back from XML still match.
                if (itemDatas[i] == this.itemList[j].transform.position)
                {
                    UnityEngine.Object.Destroy(this.itemList[j]);
                }
            }
        }
        // Doors opened before the checkpoint are matched by key set number. Every KeyCheck with
        // that number is restored as opened.
        List<int> doorSetNumDatas = CheckPointManager.CheckPointData.doorSetNumDatas;
        for (int i = 0; i < doorSetNumDatas.Count; i++)
        {
            for (int j = 0; j < this.keyCheckList.Count; j++)
            {
                if (doorSetNumDatas[i] == this.keyCheckList[j].SetNum)
                {
                    this.keyCheckList[j].LoadSaveData();
                }
            }
        }
        // Key ownership is copied straight into KeyManager.
        KeyManager.instance.isGetKey1 = CheckPointManager.CheckPointData.isGetKey1;
        KeyManager.instance.isGetKey2 = CheckPointManager.CheckPointData.isGetKey2;
        KeyManager.instance.isGetKey3 = CheckPointManager.CheckPointData.isGetKey3;
        // An area whose saved flag is true is marked as already checked in.
        for (int i = 0; i < this.checkPointAreaList.Count; i++)
        {
            if (CheckPointManager.CheckPointData.checkPointDatas[i])
            {
                this.checkPointAreaList[i].SetCheckIn();
            }
        }
        // Mission progress, elapsed time and clear flags are restored, so mission progress
        // continues from the checkpoint values.
        MissionManager.instance.mission1curValue = CheckPointManager.CheckPointData.missionData.mission1curValue;
        MissionManager.instance.mission2curValue = CheckPointManager.CheckPointData.missionData.mission2curValue;
        MissionManager.instance.mission3curValue = CheckPointManager.CheckPointData.missionData.mission3curValue;
        MissionManager.instance.curTime = CheckPointManager.CheckPointData.missionData.curTime;
        MissionManager.instance.mission1Clear = CheckPointManager.CheckPointData.missionData.mission1Clear;
        MissionManager.instance.mission2Clear = CheckPointManager.CheckPointData.missionData.mission2Clear;
        MissionManager.instance.mission3Clear = CheckPointManager.CheckPointData.missionData.mission3Clear;
        // Hides the loading screen once restoration has finished.
        this.loadingManager.PlayLoadingScreen(false);
    }

    /// <summary>
    /// Shakes the main camera for about 0.3 s. Each frame it resets the camera to its starting
    /// position and adds a random offset of up to 0.1 on x and y.
    /// </summary>
    private IEnumerator Vibrate()
    {
        float deltaTime = 0f;
        float shakeTime = 0.3f;
        float shakeSense = 0.1f;
        Vector3 tempPos = Camera.main.transform.position;

        // Resetting to tempPos every frame keeps the offsets from piling up, and it also overrides
        // any other camera movement during the shake.
        while (deltaTime < shakeTime)
        {
            deltaTime += Time.deltaTime;
            Camera.main.transform.position = tempPos;

            // x, y and z are all replaced, so pos is a pure offset even though it is copied from
            // tempPos.
            Vector3 pos = tempPos;
            pos.x = UnityEngine.Random.Range(-shakeSense, shakeSense);
            pos.y = UnityEngine.Random.Range(-shakeSense, shakeSense);
            pos.z = 0f;
            Camera.main.transform.position += pos;
            yield return new WaitForEndOfFrame();
        }
        // After the loop the camera goes back to exactly where it started.
        Camera.main.transform.position = tempPos;
        yield break;
    }

    /// <summary>
    /// Plays the first thunder sound every 30 to 60 whole seconds, then starts itself again, so it
    /// repeats for the life of this object.
    /// </summary>
    private IEnumerator CoSFXThunder1()
    {
        int period = UnityEngine.Random.Range(30, 61);
        yield return new WaitForSeconds(period);
        SFXThunder1.Play();
        base.StartCoroutine(this.CoSFXThunder1());
        yield break;
    }

    /// <summary>
    /// Second thunder loop, repeating every 15 to 30 whole seconds on its own schedule.
    /// </summary>
    private IEnumerator CoSFXThunder2()
    {
        int period = UnityEngine.Random.Range(15, 31);
        yield return new WaitForSeconds(period);
        SFXThunder2.Play();
        base.StartCoroutine(this.CoSFXThunder2());
        yield break;
    }

    /// <summary>
    /// Restart from checkpoint. It sends an analytics event, resumes normal time and episode music,
    /// records the current scene, and fades out before reloading the "Stage" scene.
    /// </summary>
    public void CheckPoint()
    {
        GA.API.Design.NewEvent("Stage:Fail:Pause:CheckPoint:" + UserData.currentStage.ToString(), 1);
        try
        {
            BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
            BGMManager.instance.PlayBGM(BGMManager.BGMType.EPISODE);
        }
        catch
        {
            Debug.Log("BGMManager null exception");
        }
        Time.timeScale = 1f;
        // The current scene name is added to GameManager's list before the reload.
        GameManager.loadedSceneList.Add(Application.loadedLevelName);
        base.StartCoroutine(this.CoCheckPoint());
    }

    /// <summary>
    /// Fades a white overlay in by 0.05 alpha per frame, about twenty frames, and then reloads the
    /// stage scene. The new scene's Awake then loads the checkpoint snapshot.
    /// </summary>
    private IEnumerator CoCheckPoint()
    {
        Color fColor = new Color(1f, 1f, 1f, 0f);
        this.fadeImage.color = fColor;
        this.fadeObject.SetActive(true);
        // The loop checks the image's alpha, which is updated on every iteration from fColor.
        while (this.fadeImage.color.a < 1f)
        {
            fColor.a += 0.05f;
            this.fadeImage.color = fColor;
            yield return null;
        }
        // The loaded scene is always "Stage", whatever the current scene is.
        Application.LoadLevel("Stage");
        yield break;
    }

    /// <summary>
    /// Places the four limit targets at fixed insets: 15 from the right edge, x 14 on the left, y 8
    /// at the bottom and 9 from the top. For a 60×40 stage they land at (45,20), (14,20), (30,8)
    /// and (30,31).
    /// </summary>
    private void SetLimitTargetPos(float x, float y)
    {
        this.MoveLimitTargets[0].transform.position = new Vector3(x - 15f, y / 2f, 0f);
        this.MoveLimitTargets[1].transform.position = new Vector3(14f, y / 2f, 0f);
        this.MoveLimitTargets[2].transform.position = new Vector3(x / 2f, 8f, 0f);
        this.MoveLimitTargets[3].transform.position = new Vector3(x / 2f, y - 9f, 0f);
    }

    /// <summary>
    /// Clears the popup flags after a short delay rather than immediately.
    /// </summary>
    public void SetShowPopupFalse()
    {
        base.StartCoroutine(this.CoSetShowPopupFalse());
    }

    /// <summary>
    /// isShowPopup and isShowTip stay true for 0.3 s after a popup closes, then both clear
    /// together.
    /// </summary>
    private IEnumerator CoSetShowPopupFalse()
    {
        yield return new WaitForSeconds(0.3f);
        this.isShowPopup = false;
        this.isShowTip = false;
        yield break;
    }

    /// <summary>
    /// Escape closes the tip popup when one is open, and separately closes the save disc popup if
    /// it is active. Both checks run in the same frame.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && this.isShowTip)
        {
            try
            {
                BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
                BGMManager.instance.PlayUIClip(BGMManager.UIType.CLOSE);
            }
            catch
            {
                Debug.Log("BGMManager null exception");
            }
            this.tipPopup.gameObject.SetActive(false);
            this.SetShowPopupFalse();
        }
        // The save disc popup is checked by its active state, not by a flag, and closing it does
        // not touch isShowPopup.
        if (Input.GetKeyDown(KeyCode.Escape) && this.saveDiscPopup.gameObject.activeSelf)
        {
            try
            {
                BGMManager.instance.PlayUIClip(BGMManager.UIType.CLICK);
                BGMManager.instance.PlayUIClip(BGMManager.UIType.CLOSE);
            }
            catch
            {
                Debug.Log("BGMManager null exception");
            }
            this.saveDiscPopup.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the static reference when the scene unloads, so StageManager.instance is null until
    /// the next stage's Awake sets it.
    /// </summary>
    private void OnDestroy()
    {
        StageManager.instance = null;
    }

    /// <summary>
    /// Parsed stage entries keep positions as "x,y" strings and are parsed only when spawned. _ep
    /// selects the animation library, and _clip is the clip played on spawn.
    /// </summary>
    public struct CheckPointData
	{
		public string _artKey;
		public string _position;
		public string _ep;
		public string _clip;
	}

	/// <summary>
	/// A collection pickup. _artKey is also what SetCollection passes to CollectionManager.
	/// </summary>
	public struct CollectionData
	{
		public string _artKey;
		public string _position;
		public bool _isAnim;
		public string _ep;
		public string _clip;
	}

	/// <summary>
	/// Death causes passed to CoGameOver. Arrow deaths resolve to front or back from the arrow
	/// direction and the player's facing.
	/// </summary>
	public enum DieType
	{
		ArrowFront,
		ArrowBack,
		Elec,
		Zombie
	}

	/// <summary>
	/// A door, fence door or key. _set ties locked doors to keys; _afterClip is the clip handed to
	/// KeyCheck.
	/// </summary>
	public struct DoorData
	{
		public string _artKey;
		public string _position;
		public string _type;
		public string _direction;
		public string _turn;
		public int _set;
		public bool _isAnim;
		public string _ep;
		public string _clip;
		public string _afterClip;
	}

	/// <summary>
	/// A fence tile. _directions lists its sides, and _clip has no direction suffix.
	/// </summary>
	public struct FenceData
	{
		public string _artKey;
		public string _position;
		public List<string> _directions;
		public bool _isAnim;
		public string _ep;
		public string _clip;
	}

	/// <summary>
	/// An item. _clip may end in a costume suffix for weapons and articles.
	/// </summary>
	public struct ItemData
	{
		public string _artKey;
		public string _type;
		public string _realItem;
		public string _position;
		public bool _isAnim;
		public string _ep;
		public string _clip;
	}

	/// <summary>
	/// An obstacle. _size is an "r,c" string selecting one of nine prefabs.
	/// </summary>
	public struct ObstacleData
	{
		public string _artKey;
		public string _name;
		public string _size;
		public string _position;
		public string _direction;
		public bool _isAnim;
		public string _ep;
		public string _clip;
	}

	/// <summary>
	/// A special object. _type picks the bush, entry or exit prefab.
	/// </summary>
	public struct SpecialData
	{
		public string _artKey;
		public string _position;
		public string _type;
		public int _set;
		public bool _isAnim;
		public string _ep;
		public string _clip;
	}

	/// <summary>
	/// Whole stage definition. _stageSize, _startPos and _endPos are "x,y" strings, and each list
	/// holds its entries in XML order.
	/// </summary>
	public struct StageData
	{
		public int _stageID;
		public int _episodeID;
		public string _stageSize;
		public string _startPos;
		public string _endPos;
		public string _playerArtKey;
		public List<CheckPointData> _checkpoints;
		public List<ZombieData> _zombies;
		public List<ZombieData> _hiddens;
		public List<ObstacleData> _obstacles;
		public List<FenceData> _fences;
		public List<TrapData> _traps;
		public List<DoorData> _doors;
		public List<SpecialData> _specials;
		public List<ItemData> _items;
		public List<TileData> _tiles;
		public List<CollectionData> _collections;
	}

	/// <summary>
	/// A floor tile. _type "black" makes an obstacle and "deco" a decoration.
	/// </summary>
	public struct TileData
	{
		public string _artKey;
		public string _type;
		public string _position;
		public bool _isAnim;
		public string _ep;
		public string _clip;
		public string _direction;
	}

	/// <summary>
	/// A trap. _type picks the prefab, and TrapManager receives the whole struct.
	/// </summary>
	public struct TrapData
	{
		public string _artKey;
		public string _position;
		public string _type;
		public string _direction;
		public string _turn;
		public int _set;
		public bool _isAnim;
		public string _ep;
		public string _clip;
	}

	/// <summary>
	/// A zombie entry. _set -1 marks a regular zombie, any other value a hidden one stored in
	/// _hiddens. A "trigger" type is spawned at parse time instead of being stored.
	/// </summary>
	public struct ZombieData
	{
		public string _artKey;
		public string _position;
		public string _type;
		public string _direction;
		public string _rotate;
		public int _set;
		public string _bossSpot;
		public bool _isAnim;
		public string _ep;
		public string _clip;
	}

}
