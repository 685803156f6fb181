/*
 * Runs the player's side of a grid-based turn loop. A move is checked against the board edges, may
 * first strike a zombie on the cell ahead, then tweens player and camera one cell (half a cell
 * from a swamp) and resolves the landing cell against citizens, teleports, bushes, zombies and the
 * goal before advancing traps, doors and zombie sight checks. Each zombie reports back through
 * ExitZombieTurn; when the count of reports reaches zombieCount the round closes and SetPlayerTurn
 * returns control, replaying any queued move. Stages with range traps hand the zombie phase to
 * PlayerMoveInRangeTrapStage, and DestroyArrow's counter can gate the return of control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each Awake overwrites the static instance, so if a scene held several of these, other scripts
/// would reach whichever woke last; OnDestroy clears it again.
/// </summary>
public class PlayerManager : MonoBehaviour
{
	public static PlayerManager instance;
	public LoadingManager loadingManager;

	/// <summary>
	/// Hidden when every move starts and re-enabled only when a round closes outside a swamp in
	/// ExitZombieTurn, right before the MovableCheck calls.
	/// </summary>
	public GameObject MovableObject;
	/// <summary>
	/// Position in the array picks the block flag passed to MovableCheck: 0 left, 1 right, 2 up, 3
	/// down; the switches skip any entry past index 3.
	/// </summary>
	public MovableManager[] movableManagers;

	public SkinnedMeshRenderer playerSkinMesh;
	public GameObject playerRoot;
	public tk2dSprite tkShadowSprite;
	public Animation anim;
	public ParticleSystem fxBloodArrowLeft;
	public ParticleSystem fxBloodArrowRight;
	public ParticleSystem fxBloodArrowCenter;
	public ParticleSystem fxBloodZombie1;
	public ParticleSystem fxBloodZombie2;
	public ParticleSystem fxBloodZombie3;
	public ParticleSystem fxElecDie;
	public ParticleSystem fxDetect;
	public ParticleSystem fxMuse;
	public ParticleSystem fxNinjaLeft;
	public ParticleSystem fxNinjaRight;
	public ParticleSystem fxAlienOut;
	public ParticleSystem fxAlienIn;
	public MeshRenderer weaponMesh;
	public SpriteRenderer ArrowBack;
	public SpriteRenderer ArrowFront;
	/// <summary>
	/// Placed on the struck zombie's cell at z 0, mirrored opposite to playerRoot's x scale, then
	/// plays the worn costume's attack clip; untouched when no costume is worn.
	/// </summary>
	public tk2dSpriteAnimator costumeAttackAnimator;

	/// <summary>
	/// PlayerState is a struct, so its flags are written in place through this field; a local copy
	/// of it would not change the player's state.
	/// </summary>
	public PlayerState playerState;
	/// <summary>
	/// Mirrors EnumMove without RESET; ExitZombieTurn maps each value back to its EnumMove case one
	/// by one when it continues a swamp crossing.
	/// </summary>
	public enum EnumDirection {Left, Right, Up, Down}
	/// <summary>
	/// Moves travel as ints: PlayerMove, CoPlayerMove and inSwampPlayerDir take 0 to 3 for a
	/// direction, and RESET (4) is the value TouchManager.keepMove holds when no move is queued.
	/// </summary>
	public enum EnumMove {LEFT, RIGHT, UP, DOWN, RESET}
	/// <summary>
	/// Set when each tween starts; InSwampAttackCheck uses it to look only ahead of the player, and
	/// ExitZombieTurn repeats it for a swamp crossing's second half-step.
	/// </summary>
	public EnumDirection direction;
	/// <summary>
	/// Only horizontal moves write it, so it keeps the last left or right facing through vertical
	/// moves.
	/// </summary>
	public EnumDirection leftOrRight;
	/// <summary>
	/// Raised when a move starts from a Swamp trap's cell and kept for both half-steps of the
	/// crossing; cleared when tempSwampTurn reaches 2.
	/// </summary>
	public bool isSwamp;
	/// <summary>
	/// Counts half-steps of the current swamp crossing: 1 after the first, which makes
	/// ExitZombieTurn move again, and 2 after the second, which restores normal movement and resets
	/// it to 0.
	/// </summary>
	private int tempSwampTurn = 0;

	public struct PlayerState
	{
		public bool isGetWeapon;
		public bool isNearZombie;
		/// <summary>
		/// inTracked stays true from the first tracking report until the relief at a round close;
		/// outTracked is cleared by any tracking report and set at every round close, so both true
		/// means a whole round passed with no zombie tracking.
		/// </summary>
		public bool inTracked;
		public bool outTracked;
	}

	public GameObject conflictMgr;
	public GameObject stageManager;
	public Transform cameraTr;

	/// <summary>
	/// Indices 0 to 6 are read: 0 move, 1 near-zombie round close, 2 tracking relief, 3 first
	/// detection, 4 key, 5 weapon pickup, 6 weapon hit, so the array needs at least seven clips.
	/// </summary>
	public AudioClip[] audioClips;
	/// <summary>
	/// PlaySFXClips reads indices 0 to 3, so at least four clips are needed.
	/// </summary>
	public AudioClip[] citizenClips;
	public AudioClip getItemClip;
	/// <summary>
	/// CITIZEN needs an art key to choose a clip, KEY plays nothing here, and ARTICLE and
	/// COLLECTION both play getItemClip.
	/// </summary>
	public enum SFXType {CITIZEN, ARTICLE, COLLECTION, KEY}

	/// <summary>
	/// Multiplies the tween rate computed in CoPlayerMove; set to 1 during a swamp crossing and to
	/// 4 once a crossing ends.
	/// </summary>
	public float moveSpeed = 2f;
	/// <summary>
	/// Distance of one tween along the moved axis: 1 for a normal step, 0.5 for each half-step of a
	/// swamp crossing.
	/// </summary>
	public float moveDistance = 1f;
	
	/// <summary>
	/// Cleared at the start of every move and set from outside through the IsBlock properties;
	/// CheckForUI, SetPlayerTurn and the MovableCheck calls read them, so a block reported before
	/// that reset is lost.
	/// </summary>
	private bool isBlockLeft = false;
	private bool isBlockRight = false;
	private bool isBlockUp = false;
	private bool isBlockDown = false;
	/// <summary>
	/// Cleared while zombies act, in CoPlayerAttack and at a swamp round close, and set again by
	/// SetPlayerTurn or when PlayerMove refuses a move at the board edge; PlayerMove itself never
	/// clears it.
	/// </summary>
	private bool isPlayerTurn = true;
	private OrderManager orderManager;
	
	/// <summary>
	/// Copied from the zombie list in Start and compared with flagCount; a round closes only when
	/// ExitZombieTurn has been called exactly this many times, so each zombie must report once per
	/// round.
	/// </summary>
	public int zombieCount;
	/// <summary>
	/// Set when the player lands on a bush and cleared only when a boss that is already tracking
	/// re-targets the player's cell.
	/// </summary>
	public bool isSafe;

	/// <summary>
	/// Number of ExitZombieTurn calls in the current round; reset to 0 when it reaches zombieCount.
	/// </summary>
	private int flagCount = 0;
	/// <summary>
	/// Counts of RangeSet and Range traps, taken once in Start; their sum is how many
	/// PlayerMoveInRangeTrapStage calls are needed before its zombie phase runs.
	/// </summary>
	private int rangeButtonTrapCount = 0;
	private int rangeTurnTrapCount = 0;
	/// <summary>
	/// Calls of PlayerMoveInRangeTrapStage received since its zombie phase last ran.
	/// </summary>
	private int flagRangeCount = 0;
	private StageManager stageMgr;
	private AudioSource audioSource;
	private Transform girlFriendTr;
	private List<GameObject> traps;
	private List<TrapManager> rangeTrapManagers;
	private List<TrapManager> trapManagers;
	private List<GameObject> zombies;
	private List<ZombieManager> zombieManagers;
	private List<ItemManager> citizenItemManagers;
	private List<GameObject> doors;
	private List<SpecialManager> specialManagerList;
	private List<GameObject> bushes;
	private List<CheckPointArea> checkPoints;
	private List<KeyCheck> keyChecks;
	/// <summary>
	/// Scratch fields reused by several methods; they hold nothing meaningful between calls, except
	/// that Vibrate reads tempPos every frame as its rest position while it shakes.
	/// </summary>
	private SightManager[] tempSights;
	private SpriteRenderer[] tempSprites;
	private Animation[] tempAnimation;
	private Animator[] tempAnimators;
	private Vector3 tempPos;
	private ZombieManager tempZombieManager;
	private tk2dSprite[] tempTk2dSprites;
	private string[] tempStrings;
	/// <summary>
	/// Board bounds from StageManager: [0] caps x and [1] caps y, so the last column is at
	/// limitPos[0] - 1 and the top row at limitPos[1] - 1.
	/// </summary>
	private float[] limitPos;
	/// <summary>
	/// rangeTrapCount is how many DestroyArrow calls close one volley; rangeTrapDestroyCount counts
	/// the calls received so far.
	/// </summary>
	private float rangeTrapCount = 0;
	private float rangeTrapDestroyCount = 0;
	private bool flagForTrap = false;
	/// <summary>
	/// Direction of the move that started a swamp crossing; the swamp sight checks read it to
	/// decide which neighbouring cell a zombie should target.
	/// </summary>
	public int inSwampPlayerDir;
	/// <summary>
	/// Camera position after the last completed move, or the camera start position when a
	/// checkpoint reset begins the stage.
	/// </summary>
	public Vector3 cameraReturnPos;
	
	/// <summary>
	/// Incremented for each move that passes the edge checks, including the automatic second
	/// half-step of a swamp crossing.
	/// </summary>
	public int turnCount = 0;
	/// <summary>
	/// Seconds since the last move, counted by CoPlayTimeCheck; reaching 8 plays the guard pose.
	/// </summary>
	float playTime = 0;
	/// <summary>
	/// Most recent dir passed to CoPlayerMove; starts at 4, the RESET value, until the first move.
	/// </summary>
	public int forCrowdir = 4;
	/// <summary>
	/// Caches scene references; the scene must contain objects named OrderManager and EndPosition,
	/// since calling GetComponent on the null returned by a failed GameObject.Find throws.
	/// </summary>
	private void Awake()
	{
		instance = this;
		orderManager = GameObject.Find("OrderManager").GetComponent<OrderManager>();
		girlFriendTr = GameObject.Find("EndPosition").GetComponent<Transform>();
		stageMgr = stageManager.GetComponent<StageManager>();
		audioSource = GetComponent<AudioSource>();
	}
	
	private void Start()
	{
		// An x scale of -1 faces the player right and 1 faces left; every move, strike and
		// SetDieAnim follows that convention.
		playerRoot.transform.localScale = new Vector3(-1, 1, 1);
		limitPos = StageManager.instance.GetLimitPos();
		
		// On a checkpoint reset the camera intro plays and TouchManager.isStartGame starts false;
		// otherwise the loading screen and checkpoint end-position effect play and isStartGame is
		// set true at once.
		if(CheckPointManager.resetCheckPoint)
		{
			TouchManager.isStartGame = false;
			CameraManager.instance.StartCameraAction();
			cameraReturnPos = CameraManager.instance.GetCameraStartPos();
		}
		else
		{
			loadingManager.PlayLoadingScreen(true);
			CameraManager.instance.CheckPointEndPosEffect();
			TouchManager.isStartGame = true;
		}
		
		// Stage lists are fetched once here and read every turn afterwards; citizenItemManagers is
		// the only one this class shrinks, removing citizens as they are rescued.
		zombies = StageManager.instance.GetZombies();
		zombieManagers = StageManager.instance.GetZombieManagers();
		citizenItemManagers = StageManager.instance.GetCitizenItemManagers();
		// zombieCount is fixed here, so the round-close count in ExitZombieTurn holds only while
		// the number of reporting zombies stays the same.
		zombieCount = zombies.Count;
		traps = StageManager.instance.GetTraps();
		doors = StageManager.instance.GetDoors();
		bushes = StageManager.instance.GetBushes();
		checkPoints = StageManager.instance.GetCheckPointAreas();
		specialManagerList = StageManager.instance.GetSpecialManagers();
		rangeTrapManagers = StageManager.instance.GetRangeTrapManagers();
		trapManagers = StageManager.instance.GetTrapManagers();
		rangeTrapCount = StageManager.instance.GetRangeTrapCount();
		keyChecks = StageManager.instance.GetKeyChecks();
		
		// Same SetNum 1 SFXFireCheck pass that runs after every landing, so the stage starts in
		// the state a landed move would leave.
		for(int i = 0; i < keyChecks.Count; i++)
		{
			if(keyChecks[i].SetNum == 1)
				keyChecks[i].SFXFireCheck();
		}
		
		// Only Range and RangeSet types are counted; other types in this list still get
		// Interchange each move but add nothing to the call count PlayerMoveInRangeTrapStage waits
		// for.
		for(int i = 0; i < rangeTrapManagers.Count; i++)
		{
			if(rangeTrapManagers[i].trapState._type == TrapManager.EnumType.Range)
			{
				rangeTurnTrapCount++;
			}
			else if(rangeTrapManagers[i].trapState._type == TrapManager.EnumType.RangeSet)
			{
				rangeButtonTrapCount++;
			}
		}
		
		// Sorting order is set from the current position for both the player and its shadow;
		// CoPlayerMove repeats this after each landing.
		orderManager.SetOrder(gameObject, gameObject.transform.position, OrderManager.OrderType.People);
		orderManager.SetOrder(tkShadowSprite.gameObject, gameObject.transform.position, OrderManager.OrderType.Shadow);
		
		// CoPlayTimeCheck restarts itself every second for the life of this component.
		StartCoroutine(CoPlayTimeCheck());
		StartCoroutine(CoStartMovableCheck());
		
		// Shows the enter and key prompts around the starting cell before any move.
		CheckForUI();
	}
	
	/// <summary>
	/// Refuses a move that would leave the board by setting isPlayerTurn back to true and returning
	/// before the turn counter or the tween start. Example for RIGHT with limitPos[0] = 7: x = 6
	/// lies in (5.5, 6], so the move is refused, while x = 5 proceeds.
	/// </summary>
	public void PlayerMove(int dir)
	{
		switch(dir)
		{
			case (int)EnumMove.LEFT:
				// x in [0, 0.5) means the player is in the leftmost column; a half-cell position
				// such as 0.5 mid-swamp still moves.
				if(transform.position.x >= 0)
				{
					if(transform.position.x < 0.5f)
					{
						isPlayerTurn = true;
						return;
					}
				}
				break;
			case (int)EnumMove.RIGHT:
				if(transform.position.x <= limitPos[0] - 1)
				{
					if(transform.position.x > limitPos[0] - 1.5f)
					{
						isPlayerTurn = true;
						return;
					}
				}
				break;
			case (int)EnumMove.UP:
				if(transform.position.y <= limitPos[1] - 1)
				{
					if(transform.position.y > limitPos[1] - 1.5f)
					{
						isPlayerTurn = true;
						return;
					}
				}
				break;
			case (int)EnumMove.DOWN:
				if(transform.position.y >= 0)
				{
					if(transform.position.y < 0.5f)
					{
						isPlayerTurn = true;
						return;
					}
				}
				break;
		}
		// Only moves that pass the edge check count as a turn and reset the idle timer.
		turnCount++;
		playTime = 0;
		StartCoroutine(CoPlayerMove(dir));
	}
	
	/// <summary>
	/// Spends the player's turn without moving: no edge check and no turn count, just the zombies'
	/// Interchange.
	/// </summary>
	public void PlayerAttack()
	{
		StartCoroutine(CoPlayerAttack());
	}
	
	private IEnumerator CoPlayerAttack()
	{
		// Waits one frame before clearing isPlayerTurn, so the zombies are told to act only on the
		// frame after the call.
		yield return null;
		isPlayerTurn = false;
		
		for(int i = 0; i < zombies.Count; i++)
			zombies[i].GetComponent<ZombieManager>().Interchange();
	}

	/// <summary>
	/// Plays one step: optional weapon strike, half-cell swamp handling, the tween, landing checks,
	/// then traps, doors and the zombie phase. It ends early at a zombie collision, at the goal or
	/// on a stage with range traps.
	/// </summary>
	private IEnumerator CoPlayerMove(int dir)
	{
		// Time.timeScale takes the TimeScaleManager value for the whole move; SetPlayerTurn or a
		// round close in ExitZombieTurn set it back to 1.
		MovableObject.SetActive(false);
		Time.timeScale = TimeScaleManager.instance.scaleValue;
		forCrowdir = dir;

		// Asked before the tween starts; when false, only the player moves and the camera stays
		// where it is.
		bool checkCameraMove = CameraManager.instance.CheckCameraMove(dir);
		isBlockLeft = false;
		isBlockRight = false;
		isBlockUp = false;
		isBlockDown = false;
		
		Transform playerTransform = transform;
		
		float startPos = 0;
		float endPos = 0;
		float cameraStartPos = 0;
		float cameraEndPos = 0;
		bool flag = false;
		bool swampFlag = false;
		// The strike below reaches exactly one cell ahead in the move's direction.
		float weaponRange = 1;

		//InSwampCheck
		for(int i = 0; i < traps.Count; i++)
		{
			// Decided from the position before the move: standing exactly on a Swamp trap's cell
			// makes this move a half-step. The flag is not cleared here, so the automatic move
			// that follows is shortened too even though it starts between cells.
			if(traps[i].GetComponent<TrapManager>().trapState._type == TrapManager.EnumType.Swamp)
			{
				if(transform.position.x == traps[i].transform.position.x)
				{
					if(transform.position.y == traps[i].transform.position.y)
					{
						isSwamp = true;
					}
				}
			}
		}
		
		//InSwampSightCheck
		if(isSwamp)
		{
			// With distance 0.5 and speed 1 the rate below is 1 / 0.5 * 1 = 2, so each half-step
			// takes half a second of scaled time.
			inSwampPlayerDir = dir;
			moveDistance = 0.5f;
			moveSpeed = 1f;
			// The first half-step makes this 1, the automatic second one makes it 2, which
			// triggers the reset at the end of this coroutine or of PlayerMoveInRangeTrapStage.
			tempSwampTurn++;
			
			// Sight is tested from the pre-move position using inSwampPlayerDir, so a zombie can
			// start tracking before the player leaves the swamp cell; the inner loop stops at the
			// first sight tile that reports a hit for that zombie.
			for(int i = 0; i < zombies.Count; i++)
			{
				tempSights = zombies[i].GetComponent<ZombieManager>().sightManagers;
				for(int j = 0; j < tempSights.Length; j++)
				{
					if(zombies[i].GetComponent<ZombieManager>().zombieState._type == ZombieManager.EnumType.Boss)
					{
						swampFlag = InSwampBossSightCheck(tempSights[j], zombies[i].GetComponent<ZombieManager>());
						if(swampFlag)
							break;
					}
					else
					{
						swampFlag = InSwampSightCheck(tempSights[j], zombies[i]);
						if(swampFlag)
							break;
					}
				}
			}
		}
		
		// A held weapon strikes a zombie on the cell the player is about to enter, unless that
		// zombie faces the player while neither in conflict nor stunned.
		if(playerState.isGetWeapon)
		{
			for(int i = 0; i < zombieManagers.Count; i++)
			{
				switch(dir)
				{
				case (int)EnumMove.LEFT:
					// Example: player at (3,2) moving left strikes a zombie at (2,2) unless it
					// looks Right, toward the player, while not in conflict and not stunned.
					if(zombieManagers[i].transform.position.x == transform.position.x - weaponRange)
					{
						if(zombieManagers[i].transform.position.y == transform.position.y)
						{
							if(zombieManagers[i].zombieState._lookDir != ZombieManager.EnumLookDirection.Right || zombieManagers[i].zombieState.isConflict || zombieManagers[i].zombieState.isSturn)
							{
								// UseWeapon drops the weapon and clears every attack mark before
								// the animation starts.
								UseWeapon();
								// Faces left for a strike to the left; up and down strikes keep
								// the current facing.
								playerRoot.transform.localScale = new Vector3(1, 1, 1);
								anim.Play("Attack");
								// The costume effect, hit and stun come 0.6 s into the Attack
								// animation and the weapon stays visible another 0.6 s; the tween
								// starts only after both waits, 1.2 s in all.
								yield return new WaitForSeconds(0.6f);
								if(UserData.costumeNum != (int)ShopManager.Costumes.NONE)
								{
									tempPos = zombieManagers[i].transform.position;
									tempPos.z = 0;
						
									costumeAttackAnimator.transform.position = tempPos;
									// Scale 1 means the player faces left, so the effect is
									// flipped to -1; facing right gives it 1.
									if(playerRoot.transform.localScale.x == 1)
									{
										costumeAttackAnimator.transform.localScale = new Vector3(-1, 1, 1);
									}
									else
									{
										costumeAttackAnimator.transform.localScale = new Vector3(1, 1, 1);
									}
									
									switch(UserData.costumeNum)
									{
									case (int)ShopManager.Costumes.LEGEND:
										costumeAttackAnimator.Play("effect_attack_costume1");
										break;
									case (int)ShopManager.Costumes.GENTLEMAN:
										costumeAttackAnimator.Play("effect_attack_costume2");
										break;
									case (int)ShopManager.Costumes.CRIMINAL:
										costumeAttackAnimator.Play("effect_attack_costume3");
										break;
									case (int)ShopManager.Costumes.ALIEN:
										costumeAttackAnimator.Play("effect_attack_costume4");
										break;
									}
								}
								// The hit effect receives playerRoot's x scale, 1 when facing left
								// and -1 when facing right; stun, direction mark, camera shake,
								// the attack mission and the hit sound follow.
								zombieManagers[i].SetHitEffect(playerRoot.transform.localScale.x);
								zombieManagers[i].SetSturnByWeapon();
								zombieManagers[i].SetDirectionMark();
								StartCoroutine(Vibrate());
								MissionManager.instance.UpdateMission(MissionManager.EnumMissionType.attack, null);
								if(UserData.enableSFX)
									audioSource.PlayOneShot(audioClips[6]);
								yield return new WaitForSeconds(0.6f);
								weaponMesh.enabled = false;
								anim.Play("Idle1");
							}
						}
					}
					break;
				case (int)EnumMove.RIGHT:
					// Same sequence as the left strike, mirrored: the zombie must be one cell to
					// the right and not look Left unless in conflict or stunned.
					if(zombieManagers[i].transform.position.x == transform.position.x + weaponRange)
					{
						if(zombieManagers[i].transform.position.y == transform.position.y)
						{
							if(zombieManagers[i].zombieState._lookDir != ZombieManager.EnumLookDirection.Left || zombieManagers[i].zombieState.isConflict || zombieManagers[i].zombieState.isSturn)
							{
								UseWeapon();
								playerRoot.transform.localScale = new Vector3(-1, 1, 1);
								anim.Play("Attack");
								yield return new WaitForSeconds(0.6f);
								if(UserData.costumeNum != (int)ShopManager.Costumes.NONE)
								{
									tempPos = zombieManagers[i].transform.position;
									tempPos.z = 0;
						
									costumeAttackAnimator.transform.position = tempPos;
									if(playerRoot.transform.localScale.x == 1)
									{
										costumeAttackAnimator.transform.localScale = new Vector3(-1, 1, 1);
									}
									else
									{
										costumeAttackAnimator.transform.localScale = new Vector3(1, 1, 1);
									}
									
									switch(UserData.costumeNum)
									{
									case (int)ShopManager.Costumes.LEGEND:
										costumeAttackAnimator.Play("effect_attack_costume1");
										break;
									case (int)ShopManager.Costumes.GENTLEMAN:
										costumeAttackAnimator.Play("effect_attack_costume2");
										break;
									case (int)ShopManager.Costumes.CRIMINAL:
										costumeAttackAnimator.Play("effect_attack_costume3");
										break;
									case (int)ShopManager.Costumes.ALIEN:
										costumeAttackAnimator.Play("effect_attack_costume4");
										break;
									}
								}
								zombieManagers[i].SetHitEffect(playerRoot.transform.localScale.x);
								zombieManagers[i].SetSturnByWeapon();
								zombieManagers[i].SetDirectionMark();
								StartCoroutine(Vibrate());
								MissionManager.instance.UpdateMission(MissionManager.EnumMissionType.attack, null);
								if(UserData.enableSFX)
									audioSource.PlayOneShot(audioClips[6]);
								yield return new WaitForSeconds(0.6f);
								weaponMesh.enabled = false;
								anim.Play("Idle1");
							}
						}
					}
					break;
				case (int)EnumMove.UP:
					// Up and down strikes compare x exactly and y one cell away, and leave the
					// player's facing as it was.
					if(zombieManagers[i].transform.position.x == transform.position.x)
					{
						if(zombieManagers[i].transform.position.y == transform.position.y + weaponRange)
						{
							if(zombieManagers[i].zombieState._lookDir != ZombieManager.EnumLookDirection.Down || zombieManagers[i].zombieState.isConflict || zombieManagers[i].zombieState.isSturn)
							{
								UseWeapon();
								anim.Play("Attack");
								yield return new WaitForSeconds(0.6f);
								if(UserData.costumeNum != (int)ShopManager.Costumes.NONE)
								{
									tempPos = zombieManagers[i].transform.position;
									tempPos.z = 0;
						
									costumeAttackAnimator.transform.position = tempPos;
									if(playerRoot.transform.localScale.x == 1)
									{
										costumeAttackAnimator.transform.localScale = new Vector3(-1, 1, 1);
									}
									else
									{
										costumeAttackAnimator.transform.localScale = new Vector3(1, 1, 1);
									}
									
									switch(UserData.costumeNum)
									{
									case (int)ShopManager.Costumes.LEGEND:
										costumeAttackAnimator.Play("effect_attack_costume1");
										break;
									case (int)ShopManager.Costumes.GENTLEMAN:
										costumeAttackAnimator.Play("effect_attack_costume2");
										break;
									case (int)ShopManager.Costumes.CRIMINAL:
										costumeAttackAnimator.Play("effect_attack_costume3");
										break;
									case (int)ShopManager.Costumes.ALIEN:
										costumeAttackAnimator.Play("effect_attack_costume4");
										break;
									}
								}
								zombieManagers[i].SetHitEffect(playerRoot.transform.localScale.x);
								zombieManagers[i].SetSturnByWeapon();
								zombieManagers[i].SetDirectionMark();
								StartCoroutine(Vibrate());
								MissionManager.instance.UpdateMission(MissionManager.EnumMissionType.attack, null);
								if(UserData.enableSFX)
									audioSource.PlayOneShot(audioClips[6]);
								yield return new WaitForSeconds(0.6f);
								weaponMesh.enabled = false;
								anim.Play("Idle1");
							}
						}
					}
					break;
				case (int)EnumMove.DOWN:
					if(zombieManagers[i].transform.position.x == transform.position.x)
					{
						if(zombieManagers[i].transform.position.y == transform.position.y - weaponRange)
						{
							if(zombieManagers[i].zombieState._lookDir != ZombieManager.EnumLookDirection.Up || zombieManagers[i].zombieState.isConflict || zombieManagers[i].zombieState.isSturn)
							{
								UseWeapon();
								anim.Play("Attack");
								yield return new WaitForSeconds(0.6f);
								if(UserData.costumeNum != (int)ShopManager.Costumes.NONE)
								{
									tempPos = zombieManagers[i].transform.position;
									tempPos.z = 0;
						
									costumeAttackAnimator.transform.position = tempPos;
									if(playerRoot.transform.localScale.x == 1)
									{
										costumeAttackAnimator.transform.localScale = new Vector3(-1, 1, 1);
									}
									else
									{
										costumeAttackAnimator.transform.localScale = new Vector3(1, 1, 1);
									}
									
									switch(UserData.costumeNum)
									{
									case (int)ShopManager.Costumes.LEGEND:
										costumeAttackAnimator.Play("effect_attack_costume1");
										break;
									case (int)ShopManager.Costumes.GENTLEMAN:
										costumeAttackAnimator.Play("effect_attack_costume2");
										break;
									case (int)ShopManager.Costumes.CRIMINAL:
										costumeAttackAnimator.Play("effect_attack_costume3");
										break;
									case (int)ShopManager.Costumes.ALIEN:
										costumeAttackAnimator.Play("effect_attack_costume4");
										break;
									}
								}
								zombieManagers[i].SetHitEffect(playerRoot.transform.localScale.x);
								zombieManagers[i].SetSturnByWeapon();
								zombieManagers[i].SetDirectionMark();
								StartCoroutine(Vibrate());
								MissionManager.instance.UpdateMission(MissionManager.EnumMissionType.attack, null);
								if(UserData.enableSFX)
									audioSource.PlayOneShot(audioClips[6]);
								yield return new WaitForSeconds(0.6f);
								weaponMesh.enabled = false;
								anim.Play("Idle1");
							}
						}
					}
					break;
				}
			}
		}
		
		// Enter and key prompts are hidden for the tween and rebuilt by CheckForUI after landing.
		TurnOffUI();
	
		if(dir == (int)EnumMove.LEFT)
		{
			direction = EnumDirection.Left;
			
			// Start and end lie on one axis only, x for left and right, y for up and down, and the
			// camera is tweened the same distance along that axis.
			startPos = playerTransform.position.x;
			cameraStartPos = cameraTr.position.x;
			endPos = startPos - moveDistance;
			cameraEndPos = cameraStartPos - moveDistance;
			playerRoot.transform.localScale = new Vector3(1, 1, 1);
			leftOrRight = EnumDirection.Left;
		}
		else if(dir == (int)EnumMove.RIGHT)
		{
			direction = EnumDirection.Right;
			startPos = playerTransform.position.x;
			cameraStartPos = cameraTr.position.x;
			endPos = startPos + moveDistance;
			cameraEndPos = cameraStartPos + moveDistance;
			playerRoot.transform.localScale = new Vector3(-1, 1, 1);
			leftOrRight = EnumDirection.Right;
		}
		else if(dir == (int)EnumMove.UP)
		{
			direction = EnumDirection.Up;
			startPos = playerTransform.position.y;
			cameraStartPos = cameraTr.position.y;
			endPos = startPos + moveDistance;
			cameraEndPos = cameraStartPos + moveDistance;
		}
		else if(dir == (int)EnumMove.DOWN)
		{
			direction = EnumDirection.Down;
			startPos = playerTransform.position.y;
			cameraStartPos = cameraTr.position.y;
			endPos = startPos - moveDistance;
			cameraEndPos = cameraStartPos - moveDistance;
			// Only downward moves re-sort before the tween, from the pre-move position; every
			// direction re-sorts again after landing.
			orderManager.SetOrderToDown(gameObject, gameObject.transform.position, OrderManager.OrderType.People);
			orderManager.SetOrderToDown(tkShadowSprite.gameObject, gameObject.transform.position, OrderManager.OrderType.Shadow);
		}
		
		// The rate is 1 over the distance times moveSpeed, so a tween lasts distance / moveSpeed
		// scaled seconds. Example: distance 1 at speed 4 gives rate 4 and a 0.25 s step; distance
		// 0.5 at speed 1 gives rate 2 and 0.5 s.
		float rate = 1f / Mathf.Abs(startPos - endPos) * moveSpeed;
		float t = 0f;

		if(UserData.enableSFX)
			audioSource.PlayOneShot(audioClips[0]); // 서걱서걱
		
		anim.Play("Move");
		
		// Costume trails: GENTLEMAN plays at the start cell, CRIMINAL picks the trail for the
		// current facing, and ALIEN hides the body during the tween with a burst one unit above
		// the start.
		if(UserData.costumeNum == (int)ShopManager.Costumes.GENTLEMAN)
		{
			fxMuse.transform.position = transform.position;
			fxMuse.Stop(true);
			fxMuse.Play(true);
		}
		else if(UserData.costumeNum == (int)ShopManager.Costumes.CRIMINAL)
		{
			if(playerRoot.transform.localScale.x == 1)
			{
				fxNinjaLeft.Stop(true);
				fxNinjaLeft.Play(true);
			}
			else
			{
				fxNinjaRight.Stop(true);
				fxNinjaRight.Play(true);
			}
		}
		else if(UserData.costumeNum == (int)ShopManager.Costumes.ALIEN)
		{
			tempPos = transform.position;
			tempPos.y += 1;
			fxAlienOut.transform.position = tempPos;
			fxAlienOut.Stop(true);
			fxAlienOut.Play(true);
			playerRoot.SetActive(false);
		}
		
		// t can pass 1 on the last frame, but Mathf.Lerp clamps it, so the player lands on endPos,
		// which the exact == position checks after landing depend on.
		while(t < 1f)
		{	
			t += Time.deltaTime * rate;
			Vector3 pos = playerTransform.position;
			Vector3 cameraPos = cameraTr.position;
			
			if(dir == (int)EnumMove.LEFT || dir == (int)EnumMove.RIGHT)
            {
                pos.x = Mathf.Lerp(startPos, endPos, t);
                cameraPos.x = Mathf.Lerp(cameraStartPos, cameraEndPos, t);
            }
            else if(dir == (int)EnumMove.UP || dir == (int)EnumMove.DOWN)
            {
                pos.y = Mathf.Lerp(startPos, endPos, t);
                cameraPos.y = Mathf.Lerp(cameraStartPos, cameraEndPos, t);
            }

			// The player's other coordinates keep their values; the camera is written only when
			// CheckCameraMove allowed it.
			playerTransform.position = pos;
			if(checkCameraMove) cameraTr.position = cameraPos;
			
			yield return null;
        }
        
		// fxAlienIn plays wherever it already sits; only fxAlienOut is repositioned in this
		// method.
		if(UserData.costumeNum == (int)ShopManager.Costumes.ALIEN)
		{
			playerRoot.SetActive(true);
			fxAlienIn.Stop(true);
			fxAlienIn.Play(true);
		}

		anim.Play("Idle1");
		playTime = 0;
		// Recorded after the tween, so it reflects the camera after this move whether or not the
		// camera moved.
		cameraReturnPos = cameraTr.position;
		orderManager.SetOrder(gameObject, gameObject.transform.position, OrderManager.OrderType.People);
		orderManager.SetOrder(tkShadowSprite.gameObject, gameObject.transform.position, OrderManager.OrderType.Shadow);

		// Repeats the SetNum 1 SFXFireCheck pass from Start after every landing.
		for(int i = 0; i < keyChecks.Count; i++)
		{
			if(keyChecks[i].SetNum == 1)
				keyChecks[i].SFXFireCheck();
		}

		// 시민과 마주했을때
		for(int i = 0; i < citizenItemManagers.Count; i++)
		{
			// Null entries are skipped, and rescued citizens are removed from the list so they
			// cannot be rescued twice.
			if(citizenItemManagers[i] == null) continue;
			if(citizenItemManagers[i].transform.position.x == transform.position.x)
			{
				if(citizenItemManagers[i].transform.position.y == transform.position.y)
				{
					BubbleManager.instance.BubblePop(citizenItemManagers[i].GetBubbleArtKey());
					citizenItemManagers[i].CitizenRescueEffect(playerRoot.transform.localScale.x);
					// Removing inside the loop works only because the break follows at once; at
					// most one citizen is rescued per landing.
					citizenItemManagers.Remove(citizenItemManagers[i]);
					AchieveManager.instance.GoalAchieve(AchieveManager.AchieveType.Citizen);
					break;
				}
			}
		}
		
		// 텔레포트와 마주했을때
		for(int i = 0; i < specialManagerList.Count; i++)
		{
			// Every special at the landing cell counts here, Exit type included, and only the
			// first match teleports.
			if(transform.position.x == specialManagerList[i].transform.position.x)
			{
				if(transform.position.y == specialManagerList[i].transform.position.y)
				{
					specialManagerList[i].Teleport();
					break;
				}
			}
		}

		// 덤불 체크
		for(int i = 0; i < bushes.Count; i++)
		{
			// This loop only sets isSafe, never clears it, so it stays true after leaving a bush
			// until a tracking boss clears it.
			if(transform.position.x == bushes[i].transform.position.x)
			{
				if(transform.position.y == bushes[i].transform.position.y)
				{
					isSafe = true;
					break;
				}
			}
			// Runs once for each bush checked before a match is found, resetting the skin colour
			// to opaque white; with an empty bush list it does not run.
			playerSkinMesh.renderer.material.color = new Color(1, 1, 1, 1);
		}
		
		// After a half-step, a zombie exactly half a cell ahead in the move's direction ends the
		// game; flag then blocks the zombie sight pass further down.
		if(isSwamp)
		{
			for(int i = 0; i < zombieManagers.Count; i++)
			{
				flag = InSwampAttackCheck(zombieManagers[i]);
				if(flag)
					break;
			}
		}
		
		// 좀비와 마주했을때
		for(int i = 0; i < zombieManagers.Count; i++)
		{
			// Unity's Vector3 == is approximate and includes z, unlike the exact float compares
			// elsewhere; a zombie in conflict or stunned can share the cell without ending the
			// game.
			if(zombieManagers[i].transform.position == transform.position && !zombieManagers[i].zombieState.isConflict && !zombieManagers[i].zombieState.isSturn)
			{
				stageMgr.GameOver(zombieManagers[i].gameObject);
				yield break;
			}
		}
		// Counted only when no zombie collision ended the move; a move that reaches the goal right
		// after still counts.
		MissionManager.instance.UpdateMission(MissionManager.EnumMissionType.turn, null);
		// 게임종료 지점과 마주했을때
		if(playerTransform.position.x == girlFriendTr.position.x)
		{
			if(playerTransform.position.y == girlFriendTr.position.y)
			{
				flag = true;
				stageMgr.GameWin();
				yield break;
			}
		}
		
		// 트랩
		for(int i = 0; i < traps.Count; i++)
		{
			// Traps and doors advance once per player move, before the zombie phase.
			traps[i].GetComponent<TrapManager>().Interchange();
		}

		// 문 체크
		for(int i = 0; i < doors.Count; i++)
		{
			doors[i].GetComponent<DoorManager>().Interchange();
		}
		CheckForUI();
		
		// On stages with range traps every range trap advances and the coroutine stops here; the
		// zombie phase and the swamp-counter reset then come from PlayerMoveInRangeTrapStage.
		if(rangeTrapManagers.Count > 0)
		{
			for(int i = 0; i < rangeTrapManagers.Count; i++)
			{
				rangeTrapManagers[i].Interchange();
			}
			yield break;
		}
		else
		{
			// flag can only be true here when InSwampAttackCheck already ended the game this move.
			if(!flag)
			{
				for(int i = 0; i < zombies.Count; i++)
				{
					tempSights = zombies[i].GetComponent<ZombieManager>().sightManagers;
					
					// While crossing a swamp a zombie's sight tiles are tested for a half-cell
					// offset; otherwise the landing cell must match a tile whose box is enabled.
					if(isSwamp)
					{
						for(int j = 0; j < tempSights.Length; j++)
						{
							if(zombies[i].GetComponent<ZombieManager>().zombieState._type == ZombieManager.EnumType.Boss)
							{
								swampFlag = InSwampBossSightCheck(tempSights[j], zombies[i].GetComponent<ZombieManager>());
								if(swampFlag)
									break;
							}
							else
							{
								swampFlag = InSwampSightCheck(tempSights[j], zombies[i]);
								if(swampFlag)
									break;
							}
						}
					}
					else
					{
						// 하나라도 시야에 들어오면 강제 tracking
						for(int j = 0; j < tempSights.Length; j++)
						{
							if(transform.position.x == tempSights[j].transform.position.x)
							{
								if(transform.position.y == tempSights[j].transform.position.y && tempSights[j].box.enabled)
								{
									if(!anim.name.Equals("Idle_Guard"))
									{
										// CoPlayAnimIdle switches back to Idle1 after 2.2 s if the
										// guard pose is still playing.
										anim.Play("Idle_Guard");
										StartCoroutine(CoPlayAnimIdle());
									}
									
									tempZombieManager = zombies[i].GetComponent<ZombieManager>();
									// A boss not tracking yet appends the player's cell to its
									// route and restarts at index 0; a boss already tracking has
									// its route replaced by this single cell and clears isSafe.
									if(tempZombieManager.zombieState._type == ZombieManager.EnumType.Boss && !tempZombieManager.zombieState.isTracking)
									{
										ZombieManager.BossSpot spot = new ZombieManager.BossSpot();
										spot.x = transform.position.x;
										spot.y = transform.position.y;
										tempZombieManager.zombieState.moveTargetList.Add(spot);
										tempZombieManager.zombieState.curSpot = 0;
									}
									else if(tempZombieManager.zombieState._type == ZombieManager.EnumType.Boss && tempZombieManager.zombieState.isTracking)
									{
										ZombieManager.BossSpot spot = new ZombieManager.BossSpot();
										spot.x = transform.position.x;
										spot.y = transform.position.y;
										tempZombieManager.zombieState.moveTargetList = new List<ZombieManager.BossSpot>();
										tempZombieManager.zombieState.moveTargetList.Add(spot);
										isSafe = false;
										tempZombieManager.zombieState.curSpot = 0;
									}
									else
									{
										// Other zombie types just take the player's cell as their
										// track target.
										tempZombieManager.zombieState.trackX = transform.position.x;
										tempZombieManager.zombieState.trackY = transform.position.y;
									}
									
									// A first sighting plays clip 3 after 0.5 s through the
									// zombie's own coroutine and raises the global sight; a repeat
									// sighting plays the zombie's second alarm at once. This is
									// tested before isTracking is set below, which is what tells
									// the two apart.
									if(!tempZombieManager.zombieState.isTracking)
									{
										tempZombieManager.StartCoroutine(tempZombieManager.CoPlayOneShot(audioClips[3], 0.5f));
										GlobalSightManager.instance.SetGlobalSight(zombies[i].GetComponent<ZombieManager>());
									}
									else
									{
										tempZombieManager.StartCoroutine(tempZombieManager.CoPlayOneShot(tempZombieManager.SFXZombieAlarm2, 0f));
									}
									
									zombies[i].GetComponent<ZombieManager>().zombieState.isTracking = true;
									zombies[i].GetComponent<ZombieManager>().SetExMark(true);
									
									// Close tracking uses the five-argument SetTrackingSight: Run
									// zombies qualify within 3 units on both axes, others within
									// 1. Example: player at (3,2) and a Run zombie at (5,2) is 2
									// away and qualifies; a non-Run zombie there does not and gets
									// the four-argument call.
									bool isCloseTracking = false;
									if(tempZombieManager.zombieState._type == ZombieManager.EnumType.Run)
									{
										if(tempZombieManager.transform.position.x >= transform.position.x - 3f)
										{
											if(tempZombieManager.transform.position.x <= transform.position.x + 3f)
											{
												if(tempZombieManager.transform.position.y >= transform.position.y - 3f)
												{
													if(tempZombieManager.transform.position.y <= transform.position.y + 3f)
													{
														TrackingManager.instance.SetTrackingSight(tempZombieManager, true, true, transform.position.x, transform.position.y);
														isCloseTracking = true;
													}
												}
											}
										}
									}
									if(tempZombieManager.zombieState._type != ZombieManager.EnumType.Run)
									{
										if(tempZombieManager.transform.position.x >= transform.position.x - 1f)
										{
											if(tempZombieManager.transform.position.x <= transform.position.x + 1f)
											{
												if(tempZombieManager.transform.position.y >= transform.position.y - 1f)
												{
													if(tempZombieManager.transform.position.y <= transform.position.y + 1f)
													{
														TrackingManager.instance.SetTrackingSight(tempZombieManager, true, true, transform.position.x, transform.position.y);
														isCloseTracking = true;
													}
												}
											}
										}
									}
										
									if(!isCloseTracking)
										TrackingManager.instance.SetTrackingSight(tempZombieManager, true, transform.position.x, transform.position.y);
									
									// Marks this zombie so ExitZombieTurn does not raise the
									// global sight again this round; the marks are cleared when
									// the round closes.
									zombies[i].GetComponent<ZombieManager>().isEarlyTracking = true;
									// Only the first matching sight tile per zombie is handled.
									break;
								}
							}
						}
					}
					// Every zombie is told to act, seen or not, after its tracking state has been
					// written.
					zombies[i].GetComponent<ZombieManager>().Interchange();
				}
			}
		}
		// After the second half-step of a swamp crossing, movement returns to full cells at speed
		// 4.
		if(tempSwampTurn == 2)
		{
			isSwamp = false;
			tempSwampTurn = 0;
			moveDistance = 1f;
			moveSpeed = 4f;
		}
	}
	
	/// <summary>
	/// Runs the zombie phase on range-trap stages once it has been called as many times as there
	/// are Range and RangeSet traps. Example: two Range traps and one RangeSet make three; the
	/// first two calls only count, the third resets the counter and runs. With no such traps the
	/// first call runs it.
	/// </summary>
	public void PlayerMoveInRangeTrapStage()
	{
		bool flag = false;
			flagRangeCount++;
			if(flagRangeCount < rangeTurnTrapCount + rangeButtonTrapCount)
			{
				return;
			}
			flagRangeCount = 0;
		
			// Same sight pass as the end of CoPlayerMove, without the guard animation and without
			// the flag that skips the pass after a swamp game over.
			for(int i = 0; i < zombies.Count; i++)
			{
				tempSights = zombies[i].GetComponent<ZombieManager>().sightManagers;
				tempZombieManager = zombies[i].GetComponent<ZombieManager>();
				if(isSwamp)
				{
					for(int j = 0; j < tempSights.Length; j++)
					{
						if(zombies[i].GetComponent<ZombieManager>().zombieState._type == ZombieManager.EnumType.Boss)
						{
							flag = InSwampBossSightCheck(tempSights[j], zombies[i].GetComponent<ZombieManager>());
							if(flag)
								break;
						}
						else
						{
							flag = InSwampSightCheck(tempSights[j], zombies[i]);
							if(flag)
								break;
						}
					}
				}
				else
				{
					for(int j = 0; j < tempSights.Length; j++)
					{
						if(transform.position.x == tempSights[j].transform.position.x)
						{
							if(transform.position.y == tempSights[j].transform.position.y && tempSights[j].box.enabled)
							{
								if(zombies[i].GetComponent<ZombieManager>().zombieState._type == ZombieManager.EnumType.Boss && !zombies[i].GetComponent<ZombieManager>().zombieState.isTracking)
								{
									ZombieManager.BossSpot spot = new ZombieManager.BossSpot();
									spot.x = transform.position.x;
									spot.y = transform.position.y;
									zombies[i].GetComponent<ZombieManager>().zombieState.moveTargetList.Add(spot);
									zombies[i].GetComponent<ZombieManager>().zombieState.curSpot = 0;
								}
								else if(zombies[i].GetComponent<ZombieManager>().zombieState._type == ZombieManager.EnumType.Boss && zombies[i].GetComponent<ZombieManager>().zombieState.isTracking)
								{
									ZombieManager.BossSpot spot = new ZombieManager.BossSpot();
									spot.x = transform.position.x;
									spot.y = transform.position.y;
									zombies[i].GetComponent<ZombieManager>().zombieState.moveTargetList = new List<ZombieManager.BossSpot>();
									zombies[i].GetComponent<ZombieManager>().zombieState.moveTargetList.Add(spot);
									isSafe = false;
									zombies[i].GetComponent<ZombieManager>().zombieState.curSpot = 0;
								}
								else
								{
									zombies[i].GetComponent<ZombieManager>().zombieState.trackX = transform.position.x;
									zombies[i].GetComponent<ZombieManager>().zombieState.trackY = transform.position.y;
								}
								
								
								if(!zombies[i].GetComponent<ZombieManager>().zombieState.isTracking)
								{
									tempZombieManager.StartCoroutine(tempZombieManager.CoPlayOneShot(audioClips[3], 0.5f));
									GlobalSightManager.instance.SetGlobalSight(zombies[i].GetComponent<ZombieManager>());
								}
								else
								{
									tempZombieManager.StartCoroutine(tempZombieManager.CoPlayOneShot(tempZombieManager.SFXZombieAlarm2, 0f));
								}
								
								zombies[i].GetComponent<ZombieManager>().zombieState.isTracking = true;
								zombies[i].GetComponent<ZombieManager>().SetExMark(true);
								
								bool isCloseTracking = false;
								if(tempZombieManager.zombieState._type == ZombieManager.EnumType.Run)
								{
									if(tempZombieManager.transform.position.x >= transform.position.x - 3f)
									{
										if(tempZombieManager.transform.position.x <= transform.position.x + 3f)
										{
											if(tempZombieManager.transform.position.y >= transform.position.y - 3f)
											{
												if(tempZombieManager.transform.position.y <= transform.position.y + 3f)
												{
													TrackingManager.instance.SetTrackingSight(tempZombieManager, true, true, transform.position.x, transform.position.y);
													isCloseTracking = true;
												}
											}
										}
									}
								}
								if(tempZombieManager.zombieState._type != ZombieManager.EnumType.Run)
								{
									if(tempZombieManager.transform.position.x >= transform.position.x - 1f)
									{
										if(tempZombieManager.transform.position.x <= transform.position.x + 1f)
										{
											if(tempZombieManager.transform.position.y >= transform.position.y - 1f)
											{
												if(tempZombieManager.transform.position.y <= transform.position.y + 1f)
												{
													TrackingManager.instance.SetTrackingSight(tempZombieManager, true, true, transform.position.x, transform.position.y);
													isCloseTracking = true;
												}
											}
										}
									}
								}
									
								if(!isCloseTracking)
									TrackingManager.instance.SetTrackingSight(tempZombieManager, true, transform.position.x, transform.position.y);
								
								zombies[i].GetComponent<ZombieManager>().isEarlyTracking = true;
								break;
							}
						}
					}
				}
				zombies[i].GetComponent<ZombieManager>().Interchange();
			}
		
		// The swamp reset lives here as well because CoPlayerMove ends before its own reset on
		// stages with range traps.
		if(tempSwampTurn == 2)
		{
			isSwamp = false;
			tempSwampTurn = 0;
			moveDistance = 1f;
			moveSpeed = 4f;
		}
		
	}
	
	public bool IsPlayerTurn
	{
		get{return isPlayerTurn;}
		set{isPlayerTurn = value;}
	}

	/// <summary>
	/// Called once per zombie after it acts. Each call updates that zombie's attack mark, tracking
	/// effects, conflict check and trap hit; the call that brings flagCount up to zombieCount also
	/// closes the round and decides how control goes back to the player.
	/// </summary>
	public void ExitZombieTurn(GameObject obj)
	{
		flagCount++;
		bool flag = false;
		
		tempZombieManager = obj.GetComponent<ZombieManager>();
		
		// An attack mark shows only while a weapon is held and the zombie is on a neighbouring
		// cell not facing the player. Example: a zombie at (x-1, y) looking Right faces the player
		// and gets no mark; looking Up it gets one.
		if(playerState.isGetWeapon)
		{
			bool isAttackable = false;
			if(obj.transform.position.x == transform.position.x - 1f) 
			{
				if(obj.transform.position.y == transform.position.y && tempZombieManager.zombieState._lookDir != ZombieManager.EnumLookDirection.Right)
				{
					isAttackable = true;
				}
			}
			if(obj.transform.position.x == transform.position.x + 1f) 
			{
				if(obj.transform.position.y == transform.position.y && tempZombieManager.zombieState._lookDir != ZombieManager.EnumLookDirection.Left)
				{
					isAttackable = true;
				}
			}
			if(obj.transform.position.x == transform.position.x) 
			{
				if(obj.transform.position.y == transform.position.y + 1f && tempZombieManager.zombieState._lookDir != ZombieManager.EnumLookDirection.Down)
				{
					isAttackable = true;
				}
			}
			if(obj.transform.position.x == transform.position.x) 
			{
				if(obj.transform.position.y == transform.position.y - 1f && tempZombieManager.zombieState._lookDir != ZombieManager.EnumLookDirection.Up)
				{
					isAttackable = true;
				}
			}
			
			tempZombieManager.SetAttackMark(isAttackable);
		}
		else
		{
			tempZombieManager.SetAttackMark(false);
		}
		
		// Any tracking zombie marks this round as tracked: heartbeat, detect music, and the global
		// sight unless a sight pass already raised it this round.
		if(obj.GetComponent<ZombieManager>().zombieState.isTracking)
		{
			float tempTrackX = obj.GetComponent<ZombieManager>().zombieState.trackX;
			float tempTrackY = obj.GetComponent<ZombieManager>().zombieState.trackY;
			
			playerState.inTracked= true;
			playerState.outTracked = false;
			SoundManager.instance.HeartBeat(obj);
			
			// Any exception from the music switch is caught and logged, so a scene without
			// BGMManager still finishes the zombie's report.
			try {
				BGMManager.instance.PlayBGM(BGMManager.BGMType.DETECT);
			}
			catch (System.Exception)
			{
				Debug.Log("BGMManager null exception");
			}
			
			tempSights = obj.GetComponent<ZombieManager>().sightManagers;
			
			if(!obj.GetComponent<ZombieManager>().isEarlyTracking)
			{
				GlobalSightManager.instance.SetGlobalSight(obj.GetComponent<ZombieManager>());
			}
		}
		
		// Conflict checking is skipped for zombies already in conflict or stunned.
		if(!obj.GetComponent<ZombieManager>().zombieState.isConflict && !obj.GetComponent<ZombieManager>().zombieState.isSturn)
		{
			ConflictManager.instance.ConflictCheck(obj.GetComponent<ZombieManager>());
		}
		
		// A zombie standing on an active trap is stunned; only the first such trap on its cell is
		// used.
		for(int i = 0; i < traps.Count; i++)
		{
			if(obj.transform.position.x == traps[i].transform.position.x)
			{
				if(obj.transform.position.y == traps[i].transform.position.y)
				{
					if(traps[i].GetComponent<TrapManager>().trapState._isTrapOn)
					{
						traps[i].GetComponent<TrapManager>().fxTrapHit.Play(true);
						traps[i].GetComponent<TrapManager>().fxTrapOn.Stop(true);
						traps[i].GetComponent<TrapManager>().fxTrapReady.Stop(true);
						obj.GetComponent<ZombieManager>().SetSelfSturn();
						break;
					}
				}
			}
		}

		
		// Round close. The test is equality, so the round closes only on the exact zombieCount-th
		// report.
		if(flagCount == zombieCount)
		{
			for(int i = 0; i < zombieManagers.Count; i++)
			{
				zombieManagers[i].isEarlyTracking = false;
			}

			// Per-round global-sight state is reset for the next round.
			GlobalSightManager.instance.useIndex = -1;
			GlobalSightManager.instance.zombieLocateSoundCount = 0;
			
			// Relief fires at the first round close with no tracking report after a tracked
			// stretch. Example: in round 1 a zombie tracks (inTracked true, outTracked false), so
			// nothing happens and outTracked becomes true; round 2 has no tracking, both are true,
			// and the relief sound and episode music play.
			if(playerState.inTracked && playerState.outTracked)
			{
				if(UserData.enableSFX)
					audioSource.PlayOneShot(audioClips[2]);
				
				playerState.inTracked = false;
				SoundManager.instance.StartCoroutine(SoundManager.instance.HeartRelieve());
				
				try {
					BGMManager.instance.PlayBGM(BGMManager.BGMType.EPISODE);
				}
				catch (System.Exception)
				{
					Debug.Log("BGMManager null exception");
				}
				
			}
			playerState.outTracked = true;
			
			if(playerState.isNearZombie)
			{
				if(UserData.enableSFX)
					audioSource.PlayOneShot(audioClips[1]);
			}
			ConflictManager.instance.SetConflictPos();
			
			flagCount = 0;

			// Mid-swamp the player's turn stays cleared; trap sets and range-trap buttons still
			// advance, and after the first half-step a second one starts instead of control
			// returning.
			if(isSwamp)
			{
				isPlayerTurn = false;
				
				for(int i = 0; i < traps.Count; i++)
				{
					if(traps[i].GetComponent<TrapManager>().trapState._type == TrapManager.EnumType.TrapSet)
					{
						traps[i].GetComponent<TrapManager>().Interchange();
					}
				}
				for(int i = 0; i < rangeTrapManagers.Count; i++)
				{
					if(rangeTrapManagers[i].trapState._type == TrapManager.EnumType.RangeSet)
					{
						rangeTrapManagers[i].RangeTrapButtonCheckInZombie();
					}
				}
				if(tempSwampTurn == 1)	// 늦추기를 했으므로 이동 코드 추가
				{
					// direction still holds the first half-step's direction, so the crossing
					// continues the same way; PlayerMove can still refuse it at a board edge.
					switch(direction)
					{
						case EnumDirection.Left:
							PlayerMove((int)EnumMove.LEFT);
							break;
						case EnumDirection.Right:
							PlayerMove((int)EnumMove.RIGHT);
							break;
						case EnumDirection.Up:
							PlayerMove((int)EnumMove.UP);
							break;
						case EnumDirection.Down:
							PlayerMove((int)EnumMove.DOWN);
							break;
					}
				}
				else
				{
					// After the second half-step control returns normally; on this path
					// MovableObject stays hidden and no MovableCheck runs.
					SetPlayerTurn();
				}
			}
			else
			{	
				for(int i = 0; i < traps.Count; i++)
				{
					if(traps[i].GetComponent<TrapManager>().trapState._type == TrapManager.EnumType.TrapSet)
					{
						traps[i].GetComponent<TrapManager>().Interchange();
					}
				}
				
				for(int i = 0; i < rangeTrapManagers.Count; i++)
				{
					if(rangeTrapManagers[i].trapState._type == TrapManager.EnumType.RangeSet)
					{
						rangeTrapManagers[i].RangeTrapButtonCheckInZombie();
						
						// Any RangeSet trap makes this branch skip SetPlayerTurn; in this class
						// DestroyArrow is the other caller that returns control, after
						// rangeTrapCount arrows.
						flag = true;
					}
				}
				if(!flag)
				{
					SetPlayerTurn();
				}
				
				MovableObject.SetActive(true);
				// Each direction indicator is refreshed from the block flags gathered during this
				// round.
				for(int i = 0; i < movableManagers.Length; i++)
				{
					switch(i)
					{
						case 0:
							movableManagers[i].MovableCheck(isBlockLeft);
							break;
						case 1:
							movableManagers[i].MovableCheck(isBlockRight);
							break;
						case 2:
							movableManagers[i].MovableCheck(isBlockUp);
							break;
						case 3:
							movableManagers[i].MovableCheck(isBlockDown);
							break;
					}
				}
			}
			// Scaled time returns to normal at every round close, in the swamp and normal branches
			// alike.
			Time.timeScale = 1;
		}
	}
	
	/// <summary>
	/// Rebuilds the enter prompts of non-Exit specials and the key prompts for the four cells next
	/// to the player, skipping directions flagged as blocked. A neighbouring special is shown
	/// unless a KeyCheck on its cell has an enabled box whose key KeyManager reports as held, in
	/// which case the prompt is left as it was. Specials next to the player in no unblocked
	/// direction are hidden.
	/// </summary>
	private void CheckForUI()
	{
		bool showEnterMesh = true;
		for(int i = 0; i < specialManagerList.Count; i++)
		{
			if(specialManagerList[i].specialState._type == SpecialManager.EnumType.Exit) continue;
			showEnterMesh = true;
			
			if(specialManagerList[i].transform.position.x == transform.position.x - 1)
			{
				if(specialManagerList[i].transform.position.y == transform.position.y && !isBlockLeft)
				{
					if(keyChecks.Count > 0)
					{
						for(int j = 0; j < keyChecks.Count; j++)
						{
							if(keyChecks[j].transform.position.x == transform.position.x - 1)
							{
								if(keyChecks[j].transform.position.y == transform.position.y)
								{
									// A KeyCheck on the same cell withholds the prompt unless its
									// box is disabled or its key is not yet held. Example: box
									// enabled and GetKeyInfo true leave showEnterMesh false and
									// the mesh untouched.
									showEnterMesh = false;
									if((keyChecks[j].box.enabled && !KeyManager.instance.GetKeyInfo(keyChecks[j].SetNum))
									   || !keyChecks[j].box.enabled)
									{
										showEnterMesh = true;
										specialManagerList[i].enterMesh.enabled = true;
									}
								}
							}
						}
						if(showEnterMesh)
							specialManagerList[i].enterMesh.enabled = true;
					}
					else
						specialManagerList[i].enterMesh.enabled = true;
							
					// continue keeps a special that matched one direction from being hidden by the
					// fallback at the end of the loop.
					continue;
				}
			}
			if(specialManagerList[i].transform.position.x == transform.position.x + 1)
			{
				if(specialManagerList[i].transform.position.y == transform.position.y && !isBlockRight)
				{
					if(keyChecks.Count > 0)
					{
						for(int j = 0; j < keyChecks.Count; j++)
						{
							if(keyChecks[j].transform.position.x == transform.position.x + 1)
							{
								if(keyChecks[j].transform.position.y == transform.position.y)
								{
									showEnterMesh = false;
									if((keyChecks[j].box.enabled && !KeyManager.instance.GetKeyInfo(keyChecks[j].SetNum))
									   || !keyChecks[j].box.enabled)
									{
										showEnterMesh = true;
										specialManagerList[i].enterMesh.enabled = true;
									}
								}
							}
						}
						if(showEnterMesh)
							specialManagerList[i].enterMesh.enabled = true;
					}
					else
						specialManagerList[i].enterMesh.enabled = true;
							
					continue;
				}
			}
			if(specialManagerList[i].transform.position.x == transform.position.x)
			{
				if(specialManagerList[i].transform.position.y == transform.position.y + 1 && !isBlockUp)
				{
					if(keyChecks.Count > 0)
					{
						for(int j = 0; j < keyChecks.Count; j++)
						{
							if(keyChecks[j].transform.position.x == transform.position.x)
							{
								if(keyChecks[j].transform.position.y == transform.position.y + 1)
								{
									showEnterMesh = false;
									if((keyChecks[j].box.enabled && !KeyManager.instance.GetKeyInfo(keyChecks[j].SetNum))
									   || !keyChecks[j].box.enabled)
									{
										showEnterMesh = true;
										specialManagerList[i].enterMesh.enabled = true;
									}
								}
							}
						}
						if(showEnterMesh)
							specialManagerList[i].enterMesh.enabled = true;
					}
					else
						specialManagerList[i].enterMesh.enabled = true;
							
					continue;
				}
			}
			if(specialManagerList[i].transform.position.x == transform.position.x)
			{
				if(specialManagerList[i].transform.position.y == transform.position.y - 1 && !isBlockDown)
				{
					if(keyChecks.Count > 0)
					{
						for(int j = 0; j < keyChecks.Count; j++)
						{
							if(keyChecks[j].transform.position.x == transform.position.x)
							{
								if(keyChecks[j].transform.position.y == transform.position.y - 1)
								{
									showEnterMesh = false;
									if((keyChecks[j].box.enabled && !KeyManager.instance.GetKeyInfo(keyChecks[j].SetNum))
									   || !keyChecks[j].box.enabled)
									{
										showEnterMesh = true;
										specialManagerList[i].enterMesh.enabled = true;
									}
								}
							}
						}
						if(showEnterMesh)
							specialManagerList[i].enterMesh.enabled = true;
					}
					else
						specialManagerList[i].enterMesh.enabled = true;
							
					continue;
				}
			}
			// Reached only when the special sits in none of the four unblocked neighbour cells.
			specialManagerList[i].enterMesh.enabled = false;
		}
		// Key prompts are only switched on here, for any of the four neighbour cells without
		// regard to block flags; TurnOffUI switches them all off when each move starts.
		for(int i = 0; i < keyChecks.Count; i++)
		{
			if(keyChecks[i].transform.position.x == transform.position.x - 1)
			{
				if(keyChecks[i].transform.position.y == transform.position.y)
				{
					keyChecks[i].CheckUI(true);
					continue;
				}
			}
			if(keyChecks[i].transform.position.x == transform.position.x + 1)
			{
				if(keyChecks[i].transform.position.y == transform.position.y)
				{
					keyChecks[i].CheckUI(true);
					continue;
				}
			}
			if(keyChecks[i].transform.position.x == transform.position.x)
			{
				if(keyChecks[i].transform.position.y == transform.position.y + 1)
				{
					keyChecks[i].CheckUI(true);
					continue;
				}
			}
			if(keyChecks[i].transform.position.x == transform.position.x)
			{
				if(keyChecks[i].transform.position.y == transform.position.y - 1)
				{
					keyChecks[i].CheckUI(true);
					continue;
				}
			}
		}
	}
	/// <summary>
	/// Exit specials are skipped here and in CheckForUI, so this class never changes their enter
	/// mesh.
	/// </summary>
	private void TurnOffUI()
	{
		for(int i = 0; i < specialManagerList.Count; i++)
		{
			if(specialManagerList[i].specialState._type == SpecialManager.EnumType.Exit) continue;
			specialManagerList[i].enterMesh.enabled = false;
		}
		for(int i = 0; i < keyChecks.Count; i++)
		{
			keyChecks[i].CheckUI(false);
		}
	}
	
	/// <summary>
	/// Setters called by other components; each move starts with all four cleared.
	/// </summary>
	public bool IsBlockLeft
	{
		set {isBlockLeft = value;}
		get {return isBlockLeft;}
	}
	
	public bool IsBlockRight
	{
		set {isBlockRight = value;}
		get {return isBlockRight;}
	}
	
	public bool IsBlockUp
	{
		set {isBlockUp = value;}
		get {return isBlockUp;}
	}
	
	public bool IsBlockDown
	{
		set {isBlockDown = value;}
		get {return isBlockDown;}
	}
		
	/// <summary>
	/// After a second, advances the stored stage number and loads the matching scene, first adding
	/// the current scene to GameManager.loadedSceneList. Example: curStage 2 becomes 3 and loads
	/// Stage3; curStage 4 becomes 5, which stores 1 and loads Stage2.
	/// </summary>
	private IEnumerator Re()
	{
		yield return new WaitForSeconds(1f);
		int level = PlayerPrefs.GetInt("curStage");
		level++;
		
		if(level == 5)
		{
			PlayerPrefs.SetInt("curStage", 1);
			GameManager.loadedSceneList.Add(Application.loadedLevelName);
			Application.LoadLevel("Stage2");
		}
		else
		{
			PlayerPrefs.SetInt("curStage", level);
			GameManager.loadedSceneList.Add(Application.loadedLevelName);
			Application.LoadLevel("Stage" + level);	
		}	
	}

	/// <summary>
	/// Used mid-swamp when the player sits half a cell from a boss's sight tile. A fresh track
	/// starts the route at the sight tile and, if no bush blocks it, adds the cell the player is
	/// heading for; an ongoing track appends that cell unless it is already last. Moving toward the
	/// tile resets the route to just the tile. It returns true after any of these; other direction
	/// combinations, a bush ahead of an ongoing track or a disabled box return false.
	/// </summary>
	private bool InSwampBossSightCheck(SightManager sightManager, ZombieManager zManager)
	{
		if(sightManager.box.enabled)
		{
			ZombieManager.BossSpot spot;
			// Example: sight tile at (4,2), player at (3.5,2) moving left and boss not tracking:
			// the route becomes [(4,2), (3,2)], or just [(4,2)] if a bush is at (3,2).
			if(transform.position.x == sightManager.transform.position.x - 0.5f)
			{
				if(transform.position.y == sightManager.transform.position.y)
				{
					switch(inSwampPlayerDir)
					{
						case (int)EnumMove.LEFT:	// left
							if(zManager.zombieState.isTracking)
							{
								if(!InSwampBushCheck(transform.position.x - 0.5f, transform.position.y))
								{
									spot = new ZombieManager.BossSpot();
									spot.x = transform.position.x - 0.5f;
									spot.y = transform.position.y;
									// Reads the last queued spot, so a tracking boss must already
									// have at least one entry in moveTargetList; the comparison
									// keeps the same cell from being queued twice in a row.
									if(zManager.zombieState.moveTargetList[zManager.zombieState.moveTargetList.Count-1].x != spot.x || zManager.zombieState.moveTargetList[zManager.zombieState.moveTargetList.Count-1].y != spot.y)
									{
										zManager.zombieState.moveTargetList.Add(spot);
									}
									return true;
								}
							}
							else
							{
								zManager.zombieState.isTracking = true;
								zManager.zombieState.curSpot = 0;
								
								spot = new ZombieManager.BossSpot();
								spot.x = transform.position.x + 0.5f;
								spot.y = transform.position.y;
								zManager.zombieState.moveTargetList = new List<ZombieManager.BossSpot>();
								zManager.zombieState.moveTargetList.Add(spot);
								TrackingManager.instance.SetTrackingSight(zManager, true, spot.x, spot.y);
								GlobalSightManager.instance.SetGlobalSight(zManager);
								zManager.isEarlyTracking = true;
								
								if(!InSwampBushCheck(transform.position.x - 0.5f, transform.position.y))
								{
									spot = new ZombieManager.BossSpot();
									spot.x = transform.position.x - 0.5f;
									spot.y = transform.position.y;
									zManager.zombieState.moveTargetList.Add(spot);
								}
								return true;
							}
							// A bush ahead of an ongoing track breaks out here; the remaining
							// offset checks cannot match on this axis, so the method returns
							// false.
							break;
						case (int)EnumMove.RIGHT:	// right
							zManager.zombieState.isTracking = true;
							zManager.zombieState.curSpot = 0;
								
							spot = new ZombieManager.BossSpot();
							spot.x = transform.position.x + 0.5f;
							spot.y = transform.position.y;
							zManager.zombieState.moveTargetList = new List<ZombieManager.BossSpot>();
							zManager.zombieState.moveTargetList.Add(spot);
							TrackingManager.instance.SetTrackingSight(zManager, true, spot.x, spot.y);
							GlobalSightManager.instance.SetGlobalSight(zManager);
							zManager.isEarlyTracking = true;
							return true;
					}
				}
			}
			// Mirror of the case above for a player half a cell to the right of the tile.
			if(transform.position.x == sightManager.transform.position.x + 0.5f)
			{
				if(transform.position.y == sightManager.transform.position.y)
				{
					switch(inSwampPlayerDir)
					{
						case (int)EnumMove.LEFT:	// left
							zManager.zombieState.isTracking = true;
							zManager.zombieState.curSpot = 0;
							
							spot = new ZombieManager.BossSpot();
							spot.x = transform.position.x - 0.5f;
							spot.y = transform.position.y;
							zManager.zombieState.moveTargetList = new List<ZombieManager.BossSpot>();
							zManager.zombieState.moveTargetList.Add(spot);
							TrackingManager.instance.SetTrackingSight(zManager, true, spot.x, spot.y);
							GlobalSightManager.instance.SetGlobalSight(zManager);
							zManager.isEarlyTracking = true;
							return true;
						case (int)EnumMove.RIGHT:	// right
							if(zManager.zombieState.isTracking)
							{
								if(!InSwampBushCheck(transform.position.x + 0.5f, transform.position.y))
								{
									spot = new ZombieManager.BossSpot();
									spot.x = transform.position.x + 0.5f;
									spot.y = transform.position.y;
									if(zManager.zombieState.moveTargetList[zManager.zombieState.moveTargetList.Count-1].x != spot.x || zManager.zombieState.moveTargetList[zManager.zombieState.moveTargetList.Count-1].y != spot.y)
									{
										zManager.zombieState.moveTargetList.Add(spot);
									}
									return true;
								}
							}
							else
							{
								zManager.zombieState.isTracking = true;
								zManager.zombieState.curSpot = 0;
								
								spot = new ZombieManager.BossSpot();
								spot.x = transform.position.x - 0.5f;
								spot.y = transform.position.y;
								zManager.zombieState.moveTargetList = new List<ZombieManager.BossSpot>();
								zManager.zombieState.moveTargetList.Add(spot);
								TrackingManager.instance.SetTrackingSight(zManager, true, spot.x, spot.y);
								GlobalSightManager.instance.SetGlobalSight(zManager);
								zManager.isEarlyTracking = true;
								
								if(!InSwampBushCheck(transform.position.x + 0.5f, transform.position.y))
								{
									spot = new ZombieManager.BossSpot();
									spot.x = transform.position.x + 0.5f;
									spot.y = transform.position.y;
									zManager.zombieState.moveTargetList.Add(spot);
								}
								return true;
							}
							break;
					}
				}
			}
			// Vertical counterparts: the player half a cell above or below the tile, matched only
			// for up and down moves.
			if(transform.position.x == sightManager.transform.position.x)
			{
				if(transform.position.y == sightManager.transform.position.y + 0.5f)
				{
					switch(inSwampPlayerDir)
					{
						case (int)EnumMove.UP:	// up
							if(zManager.zombieState.isTracking)
							{
								if(!InSwampBushCheck(transform.position.x, transform.position.y + 0.5f))
								{
									spot = new ZombieManager.BossSpot();
									spot.x = transform.position.x;
									spot.y = transform.position.y + 0.5f;
									if(zManager.zombieState.moveTargetList[zManager.zombieState.moveTargetList.Count-1].x != spot.x || zManager.zombieState.moveTargetList[zManager.zombieState.moveTargetList.Count-1].y != spot.y)
									{
										zManager.zombieState.moveTargetList.Add(spot);
									}
									return true;
								}
							}
							else
							{
								zManager.zombieState.isTracking = true;
								zManager.zombieState.curSpot = 0;
								
								spot = new ZombieManager.BossSpot();
								spot.x = transform.position.x;
								spot.y = transform.position.y - 0.5f;
								zManager.zombieState.moveTargetList = new List<ZombieManager.BossSpot>();
								zManager.zombieState.moveTargetList.Add(spot);
								TrackingManager.instance.SetTrackingSight(zManager, true, spot.x, spot.y);
								GlobalSightManager.instance.SetGlobalSight(zManager);
								zManager.isEarlyTracking = true;
								
								if(!InSwampBushCheck(transform.position.x, transform.position.y + 0.5f))
								{
									spot = new ZombieManager.BossSpot();
									spot.x = transform.position.x;
									spot.y = transform.position.y + 0.5f;
									zManager.zombieState.moveTargetList.Add(spot);
								}
								return true;
							}
							break;
						case (int)EnumMove.DOWN:	// down
							zManager.zombieState.isTracking = true;
							zManager.zombieState.curSpot = 0;
								
							spot = new ZombieManager.BossSpot();
							spot.x = transform.position.x;
							spot.y = transform.position.y - 0.5f;
							zManager.zombieState.moveTargetList = new List<ZombieManager.BossSpot>();
							zManager.zombieState.moveTargetList.Add(spot);
							TrackingManager.instance.SetTrackingSight(zManager, true, spot.x, spot.y);
							GlobalSightManager.instance.SetGlobalSight(zManager);
							zManager.isEarlyTracking = true;
							return true;
					}
				}
			}
			if(transform.position.x == sightManager.transform.position.x)
			{
				if(transform.position.y == sightManager.transform.position.y - 0.5f)
				{
					switch(inSwampPlayerDir)
					{
						case (int)EnumMove.UP:	// up
							zManager.zombieState.isTracking = true;
							zManager.zombieState.curSpot = 0;
							
							spot = new ZombieManager.BossSpot();
							spot.x = transform.position.x;
							spot.y = transform.position.y + 0.5f;
							zManager.zombieState.moveTargetList = new List<ZombieManager.BossSpot>();
							zManager.zombieState.moveTargetList.Add(spot);
							TrackingManager.instance.SetTrackingSight(zManager, true, spot.x, spot.y);
							GlobalSightManager.instance.SetGlobalSight(zManager);
							zManager.isEarlyTracking = true;
							return true;
						case (int)EnumMove.DOWN:	// down
							if(zManager.zombieState.isTracking)
							{
								if(!InSwampBushCheck(transform.position.x, transform.position.y - 0.5f))
								{
									spot = new ZombieManager.BossSpot();
									spot.x = transform.position.x;
									spot.y = transform.position.y - 0.5f;
									if(zManager.zombieState.moveTargetList[zManager.zombieState.moveTargetList.Count-1].x != spot.x || zManager.zombieState.moveTargetList[zManager.zombieState.moveTargetList.Count-1].y != spot.y)
									{
										zManager.zombieState.moveTargetList.Add(spot);
									}
									return true;
								}
							}
							else
							{
								zManager.zombieState.isTracking = true;
								zManager.zombieState.curSpot = 0;
								
								spot = new ZombieManager.BossSpot();
								spot.x = transform.position.x;
								spot.y = transform.position.y + 0.5f;
								zManager.zombieState.moveTargetList = new List<ZombieManager.BossSpot>();
								zManager.zombieState.moveTargetList.Add(spot);
								TrackingManager.instance.SetTrackingSight(zManager, true, spot.x, spot.y);
								GlobalSightManager.instance.SetGlobalSight(zManager);
								zManager.isEarlyTracking = true;
								
								if(!InSwampBushCheck(transform.position.x, transform.position.y - 0.5f))
								{
									spot = new ZombieManager.BossSpot();
									spot.x = transform.position.x;
									spot.y = transform.position.y - 0.5f;
									zManager.zombieState.moveTargetList.Add(spot);
								}
								return true;
							}
							break;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Non-boss counterpart: sets trackX and trackY instead of a route and returns true once the
	/// player is half a cell from an enabled sight tile. On a move along that axis, a zombie in
	/// line with the player targets the cell the player is heading for unless a bush is there,
	/// otherwise the sight tile. For a move on the other axis the switch writes nothing and the old
	/// target is kept, yet tracking is still raised.
	/// </summary>
	private bool InSwampSightCheck(SightManager sightManager, GameObject zombie)
	{
		tempZombieManager = zombie.GetComponent<ZombieManager>();
		if(sightManager.box.enabled)
		{
			if(transform.position.x == sightManager.transform.position.x - 0.5f)
			{
				if(transform.position.y == sightManager.transform.position.y)
				{
					switch(inSwampPlayerDir)
					{
						case (int)EnumMove.LEFT:	// left
							// Example: player at (3.5,2) moving left, sight tile (4,2), zombie at
							// (6,2): same row and no bush at (3,2), so it tracks (3,2); a zombie
							// at (6,3) would track (4,2).
							if(transform.position.y == zombie.transform.position.y)
							{
								if(!InSwampBushCheck(transform.position.x - 0.5f, transform.position.y))
								{
									tempZombieManager.zombieState.trackX = transform.position.x - 0.5f;
									tempZombieManager.zombieState.trackY = transform.position.y;
								}
								else
								{
									tempZombieManager.zombieState.trackX = sightManager.transform.position.x;
									tempZombieManager.zombieState.trackY = sightManager.transform.position.y;
								}
							}
							else
							{
								tempZombieManager.zombieState.trackX = sightManager.transform.position.x;
								tempZombieManager.zombieState.trackY = sightManager.transform.position.y;
							}
							break;
						case (int)EnumMove.RIGHT:	// right
							if(transform.position.y == zombie.transform.position.y)
							{
								if(!InSwampBushCheck(transform.position.x + 0.5f, transform.position.y))
								{
									tempZombieManager.zombieState.trackX = transform.position.x + 0.5f;
									tempZombieManager.zombieState.trackY = transform.position.y;
								}
								else
								{
									tempZombieManager.zombieState.trackX = sightManager.transform.position.x;
									tempZombieManager.zombieState.trackY = sightManager.transform.position.y;
								}
							}
							else
							{
								tempZombieManager.zombieState.trackX = sightManager.transform.position.x;
								tempZombieManager.zombieState.trackY = sightManager.transform.position.y;
							}
							break;
					}
					
					tempZombieManager.zombieState.isTracking = true;
					tempZombieManager.SetExMark(true);
					
					bool isCloseTracking = false;
					// Close-tracking ranges match the main sight pass, 3 units for Run zombies and
					// 1 for others, but the sight is aimed at trackX and trackY instead of the
					// player's position.
					if(tempZombieManager.zombieState._type == ZombieManager.EnumType.Run)
					{
						if(tempZombieManager.transform.position.x >= transform.position.x - 3f)
						{
							if(tempZombieManager.transform.position.x <= transform.position.x + 3f)
							{
								if(tempZombieManager.transform.position.y >= transform.position.y - 3f)
								{
									if(tempZombieManager.transform.position.y <= transform.position.y + 3f)
									{
										TrackingManager.instance.SetTrackingSight(tempZombieManager, true, true, tempZombieManager.zombieState.trackX, tempZombieManager.zombieState.trackY);
										isCloseTracking = true;
									}
								}
							}
						}
					}
					if(tempZombieManager.zombieState._type != ZombieManager.EnumType.Run)
					{
						if(tempZombieManager.transform.position.x >= transform.position.x - 1f)
						{
							if(tempZombieManager.transform.position.x <= transform.position.x + 1f)
							{
								if(tempZombieManager.transform.position.y >= transform.position.y - 1f)
								{
									if(tempZombieManager.transform.position.y <= transform.position.y + 1f)
									{
										TrackingManager.instance.SetTrackingSight(tempZombieManager, true, true, tempZombieManager.zombieState.trackX, tempZombieManager.zombieState.trackY);
										isCloseTracking = true;
									}
								}
							}
						}
					}
						
					if(!isCloseTracking)
						TrackingManager.instance.SetTrackingSight(tempZombieManager, true, tempZombieManager.zombieState.trackX, tempZombieManager.zombieState.trackY);
					// Global sight is raised once per round; isEarlyTracking then makes
					// ExitZombieTurn skip it.
					if(!tempZombieManager.isEarlyTracking)
					{
						GlobalSightManager.instance.SetGlobalSight(tempZombieManager);
					}
					tempZombieManager.isEarlyTracking = true;
					return true;
				}
			}
			if(transform.position.x == sightManager.transform.position.x + 0.5f)
			{
				if(transform.position.y == sightManager.transform.position.y)
				{
					switch(inSwampPlayerDir)
					{
						case (int)EnumMove.LEFT:	// left
							if(transform.position.y == zombie.transform.position.y)
							{
								if(!InSwampBushCheck(transform.position.x - 0.5f, transform.position.y))
								{
									tempZombieManager.zombieState.trackX = transform.position.x - 0.5f;
									tempZombieManager.zombieState.trackY = transform.position.y;
								}
								else
								{
									tempZombieManager.zombieState.trackX = sightManager.transform.position.x;
									tempZombieManager.zombieState.trackY = sightManager.transform.position.y;
								}
							}
							else
							{
								tempZombieManager.zombieState.trackX = sightManager.transform.position.x;
								tempZombieManager.zombieState.trackY = sightManager.transform.position.y;
							}
							break;
						case (int)EnumMove.RIGHT:	// right
							if(transform.position.y == zombie.transform.position.y)
							{
								if(!InSwampBushCheck(transform.position.x + 0.5f, transform.position.y))
								{
									tempZombieManager.zombieState.trackX = transform.position.x + 0.5f;
									tempZombieManager.zombieState.trackY = transform.position.y;
								}
								else
								{
									tempZombieManager.zombieState.trackX = sightManager.transform.position.x;
									tempZombieManager.zombieState.trackY = sightManager.transform.position.y;
								}
							}
							else
							{
								tempZombieManager.zombieState.trackX = sightManager.transform.position.x;
								tempZombieManager.zombieState.trackY = sightManager.transform.position.y;
							}
							break;
					}
					
					tempZombieManager.zombieState.isTracking = true;
					tempZombieManager.SetExMark(true);
					
					bool isCloseTracking = false;
					if(tempZombieManager.zombieState._type == ZombieManager.EnumType.Run)
					{
						if(tempZombieManager.transform.position.x >= transform.position.x - 3f)
						{
							if(tempZombieManager.transform.position.x <= transform.position.x + 3f)
							{
								if(tempZombieManager.transform.position.y >= transform.position.y - 3f)
								{
									if(tempZombieManager.transform.position.y <= transform.position.y + 3f)
									{
										TrackingManager.instance.SetTrackingSight(tempZombieManager, true, true, tempZombieManager.zombieState.trackX, tempZombieManager.zombieState.trackY);
										isCloseTracking = true;
									}
								}
							}
						}
					}
					if(tempZombieManager.zombieState._type != ZombieManager.EnumType.Run)
					{
						if(tempZombieManager.transform.position.x >= transform.position.x - 1f)
						{
							if(tempZombieManager.transform.position.x <= transform.position.x + 1f)
							{
								if(tempZombieManager.transform.position.y >= transform.position.y - 1f)
								{
									if(tempZombieManager.transform.position.y <= transform.position.y + 1f)
									{
										TrackingManager.instance.SetTrackingSight(tempZombieManager, true, true, tempZombieManager.zombieState.trackX, tempZombieManager.zombieState.trackY);
										isCloseTracking = true;
									}
								}
							}
						}
					}
						
					if(!isCloseTracking)
						TrackingManager.instance.SetTrackingSight(tempZombieManager, true, tempZombieManager.zombieState.trackX, tempZombieManager.zombieState.trackY);
					if(!tempZombieManager.isEarlyTracking)
					{
						GlobalSightManager.instance.SetGlobalSight(tempZombieManager);
					}
					tempZombieManager.isEarlyTracking = true;
					return true;
				}
			}
			// Vertical cases test y first, then x; otherwise they follow the horizontal pattern
			// for up and down moves.
			if(transform.position.y == sightManager.transform.position.y + 0.5f)
			{
				if(transform.position.x == sightManager.transform.position.x)
				{
					switch(inSwampPlayerDir)
					{
						case (int)EnumMove.UP:	// up
							if(transform.position.x == zombie.transform.position.x)
							{
								if(!InSwampBushCheck(transform.position.x, transform.position.y + 0.5f))
								{
									tempZombieManager.zombieState.trackX = transform.position.x;
									tempZombieManager.zombieState.trackY = transform.position.y + 0.5f;
								}
								else
								{
									tempZombieManager.zombieState.trackX = sightManager.transform.position.x;
									tempZombieManager.zombieState.trackY = sightManager.transform.position.y;
								}
							}
							else
							{
								tempZombieManager.zombieState.trackX = sightManager.transform.position.x;
								tempZombieManager.zombieState.trackY = sightManager.transform.position.y;
							}
							break;
						case (int)EnumMove.DOWN:	// down
							if(transform.position.x == zombie.transform.position.x)
							{
								if(!InSwampBushCheck(transform.position.x, transform.position.y - 0.5f))
								{
									tempZombieManager.zombieState.trackX = transform.position.x;
									tempZombieManager.zombieState.trackY = transform.position.y - 0.5f;
								}
								else
								{
									tempZombieManager.zombieState.trackX = sightManager.transform.position.x;
									tempZombieManager.zombieState.trackY = sightManager.transform.position.y;
								}
							}
							else
							{
								tempZombieManager.zombieState.trackX = sightManager.transform.position.x;
								tempZombieManager.zombieState.trackY = sightManager.transform.position.y;
							}
							break;
					}
					
					tempZombieManager.zombieState.isTracking = true;
					tempZombieManager.SetExMark(true);
					
					bool isCloseTracking = false;
					if(tempZombieManager.zombieState._type == ZombieManager.EnumType.Run)
					{
						if(tempZombieManager.transform.position.x >= transform.position.x - 3f)
						{
							if(tempZombieManager.transform.position.x <= transform.position.x + 3f)
							{
								if(tempZombieManager.transform.position.y >= transform.position.y - 3f)
								{
									if(tempZombieManager.transform.position.y <= transform.position.y + 3f)
									{
										TrackingManager.instance.SetTrackingSight(tempZombieManager, true, true, tempZombieManager.zombieState.trackX, tempZombieManager.zombieState.trackY);
										isCloseTracking = true;
									}
								}
							}
						}
					}
					if(tempZombieManager.zombieState._type != ZombieManager.EnumType.Run)
					{
						if(tempZombieManager.transform.position.x >= transform.position.x - 1f)
						{
							if(tempZombieManager.transform.position.x <= transform.position.x + 1f)
							{
								if(tempZombieManager.transform.position.y >= transform.position.y - 1f)
								{
									if(tempZombieManager.transform.position.y <= transform.position.y + 1f)
									{
										TrackingManager.instance.SetTrackingSight(tempZombieManager, true, true, tempZombieManager.zombieState.trackX, tempZombieManager.zombieState.trackY);
										isCloseTracking = true;
									}
								}
							}
						}
					}
						
					if(!isCloseTracking)
						TrackingManager.instance.SetTrackingSight(tempZombieManager, true, tempZombieManager.zombieState.trackX, tempZombieManager.zombieState.trackY);
					if(!tempZombieManager.isEarlyTracking)
					{
						GlobalSightManager.instance.SetGlobalSight(tempZombieManager);
					}
					tempZombieManager.isEarlyTracking = true;
					return true;
				}
			}
			if(transform.position.y == sightManager.transform.position.y - 0.5f)
			{
				if(transform.position.x == sightManager.transform.position.x)
				{
					switch(inSwampPlayerDir)
					{
						case (int)EnumMove.UP:	// up
							if(transform.position.x == zombie.transform.position.x)
							{
								if(!InSwampBushCheck(transform.position.x, transform.position.y + 0.5f))
								{
									tempZombieManager.zombieState.trackX = transform.position.x;
									tempZombieManager.zombieState.trackY = transform.position.y + 0.5f;
								}
								else
								{
									tempZombieManager.zombieState.trackX = sightManager.transform.position.x;
									tempZombieManager.zombieState.trackY = sightManager.transform.position.y;
								}
							}
							else
							{
								tempZombieManager.zombieState.trackX = sightManager.transform.position.x;
								tempZombieManager.zombieState.trackY = sightManager.transform.position.y;
							}
							break;
						case (int)EnumMove.DOWN:	// down
							if(transform.position.x == zombie.transform.position.x)
							{
								if(!InSwampBushCheck(transform.position.x, transform.position.y - 0.5f))
								{
									tempZombieManager.zombieState.trackX = transform.position.x;
									tempZombieManager.zombieState.trackY = transform.position.y - 0.5f;
								}
								else
								{
									tempZombieManager.zombieState.trackX = sightManager.transform.position.x;
									tempZombieManager.zombieState.trackY = sightManager.transform.position.y;
								}
							}
							else
							{
								tempZombieManager.zombieState.trackX = sightManager.transform.position.x;
								tempZombieManager.zombieState.trackY = sightManager.transform.position.y;
							}
							break;
					}
					
					tempZombieManager.zombieState.isTracking = true;
					tempZombieManager.SetExMark(true);
					
					bool isCloseTracking = false;
					if(tempZombieManager.zombieState._type == ZombieManager.EnumType.Run)
					{
						if(tempZombieManager.transform.position.x >= transform.position.x - 3f)
						{
							if(tempZombieManager.transform.position.x <= transform.position.x + 3f)
							{
								if(tempZombieManager.transform.position.y >= transform.position.y - 3f)
								{
									if(tempZombieManager.transform.position.y <= transform.position.y + 3f)
									{
										TrackingManager.instance.SetTrackingSight(tempZombieManager, true, true, tempZombieManager.zombieState.trackX, tempZombieManager.zombieState.trackY);
										isCloseTracking = true;
									}
								}
							}
						}
					}
					if(tempZombieManager.zombieState._type != ZombieManager.EnumType.Run)
					{
						if(tempZombieManager.transform.position.x >= transform.position.x - 1f)
						{
							if(tempZombieManager.transform.position.x <= transform.position.x + 1f)
							{
								if(tempZombieManager.transform.position.y >= transform.position.y - 1f)
								{
									if(tempZombieManager.transform.position.y <= transform.position.y + 1f)
									{
										TrackingManager.instance.SetTrackingSight(tempZombieManager, true, true, tempZombieManager.zombieState.trackX, tempZombieManager.zombieState.trackY);
										isCloseTracking = true;
									}
								}
							}
						}
					}
						
					if(!isCloseTracking)
						TrackingManager.instance.SetTrackingSight(tempZombieManager, true, tempZombieManager.zombieState.trackX, tempZombieManager.zombieState.trackY);
					if(!tempZombieManager.isEarlyTracking)
					{
						GlobalSightManager.instance.SetGlobalSight(tempZombieManager);
					}
					tempZombieManager.isEarlyTracking = true;
					return true;
				}
			}
		}
		return false;
	}


	
	/// <summary>
	/// Exact-coordinate match against every bush; an empty list returns false.
	/// </summary>
	private bool InSwampBushCheck(float x, float y)
	{
		for(int i = 0; i < bushes.Count; i++)
		{
			if(bushes[i].transform.position.x == x)
			{
				if(bushes[i].transform.position.y == y)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Mid-swamp collision: a zombie not in conflict and not stunned, exactly half a cell ahead in
	/// the move's direction, ends the game. Example: player at (2.5,3) moving Right with a zombie
	/// at (3,3) loses; a zombie at (2,3) behind it does not count.
	/// </summary>
	private bool InSwampAttackCheck(ZombieManager z)
	{
		if(z.zombieState.isConflict || z.zombieState.isSturn)
				return false;
		if(transform.position.x + 0.5f == z.transform.position.x)
		{
			if(transform.position.y == z.transform.position.y && direction == EnumDirection.Right)
			{
				stageMgr.GameOver(z.gameObject);
				return true;
			}
		}
		if(transform.position.x - 0.5f == z.transform.position.x)
		{
			if(transform.position.y == z.transform.position.y && direction == EnumDirection.Left)
			{
				stageMgr.GameOver(z.gameObject);
				return true;
			}
		}
		if(transform.position.y + 0.5f == z.transform.position.y)
		{
			if(transform.position.x == z.transform.position.x && direction == EnumDirection.Up)
			{
				stageMgr.GameOver(z.gameObject);
				return true;
			}
		}
		if(transform.position.y - 0.5f == z.transform.position.y)
		{
			if(transform.position.x == z.transform.position.x && direction == EnumDirection.Down)
			{
				stageMgr.GameOver(z.gameObject);
				return true;
			}
		}
		return false;
	}
	
	
	/// <summary>
	/// Only plays the key sound, clip 4, when SFX are on.
	/// </summary>
	public void GetKey()
	{
		if(UserData.enableSFX)
			audioSource.PlayOneShot(audioClips[4]);
	}
	
	/// <summary>
	/// Arms the next strike in CoPlayerMove and shows the weapon mesh; the mesh is hidden again 0.6
	/// s after a strike lands.
	/// </summary>
	public void GetWeapon()
	{
		playerState.isGetWeapon = true;
		weaponMesh.enabled = true;
		
		if(UserData.enableSFX)
			audioSource.PlayOneShot(audioClips[5]);
	}
	
	/// <summary>
	/// Drops the weapon and clears attack marks on every zombie, since ExitZombieTurn sets them
	/// only while a weapon is held.
	/// </summary>
	public void UseWeapon()
	{
		playerState.isGetWeapon = false;
		
		for(int i = 0; i < zombieManagers.Count; i++)
		{
			zombieManagers[i].SetAttackMark(false);
		}
	}
	
	/// <summary>
	/// Faces the player left before the Hit animation.
	/// </summary>
	public void SetDieAnim()
	{
		playerRoot.transform.localScale = new Vector3(1, 1, 1);
		anim.Play("Hit");
	}
	
	/// <summary>
	/// The SFX setting is read after the delay, so turning sound off during the wait silences the
	/// clip.
	/// </summary>
	public IEnumerator CoPlayOneShot(AudioClip clip, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		if(UserData.enableSFX)
			audioSource.PlayOneShot(clip);
	}
	
	/// <summary>
	/// Counts destroyed arrows and returns control once rangeTrapCount have been counted. Example:
	/// with rangeTrapCount 3 the first two calls only count, the third resets the counter and calls
	/// SetPlayerTurn.
	/// </summary>
	public void DestroyArrow()
	{
		rangeTrapDestroyCount++;
		if(rangeTrapDestroyCount < rangeTrapCount)
			return;
		rangeTrapDestroyCount = 0;
		
		SetPlayerTurn();
	}
	
	/// <summary>
	/// Hands control back: restores Time.timeScale, checks in the first unchecked checkpoint on the
	/// player's cell, then either replays the move queued in TouchManager.keepMove or sets
	/// isPlayerTurn.
	/// </summary>
	public void SetPlayerTurn()
	{
		Time.timeScale = 1;
		for(int i = 0; i < checkPoints.Count; i++)
		{
			tempPos = checkPoints[i].transform.position;
			if(tempPos.x == transform.position.x)
			{
				if(tempPos.y == transform.position.y)
				{
					// Checkpoints already checked in are passed over, so standing on one again
					// does not save twice.
					if(!checkPoints[i].isCheckIn)
					{
						checkPoints[i].SetCheckIn();
						CheckPointManager.instance.SetCheckPoint();
						break;
					}
				}
			}
		}
		
		// A queued move toward a blocked side is dropped and control returned; keepMove goes back
		// to RESET either way, so a queued move is replayed at most once.
		if(TouchManager.instance.keepMove != (int)EnumMove.RESET)
		{
			switch(TouchManager.instance.keepMove)
			{
				case (int)EnumMove.LEFT:
					if(!isBlockLeft)
					{
						PlayerMove((int)EnumMove.LEFT);
					}
					else
					{
						isPlayerTurn = true;
					}
					break;
				case (int)EnumMove.RIGHT:
					if(!isBlockRight)
					{
						PlayerMove((int)EnumMove.RIGHT);
					}
					else
					{
						isPlayerTurn = true;
					}
					break;
				case (int)EnumMove.UP:
					if(!isBlockUp)
					{
						PlayerMove((int)EnumMove.UP);
					}
					else
					{
						isPlayerTurn = true;
					}
					break;
				case (int)EnumMove.DOWN:
					if(!isBlockDown)
					{
						PlayerMove((int)EnumMove.DOWN);
					}
					else
					{
						isPlayerTurn = true;
					}
					break;
			}
			TouchManager.instance.keepMove = (int)EnumMove.RESET;
		}
		else
		{
			isPlayerTurn = true;
		}
	}
	
	/// <summary>
	/// Passes a null art key, so it suits only types other than CITIZEN; the CITIZEN branch calls
	/// Contains on the key.
	/// </summary>
	public void PlaySFXClips(SFXType type)
	{
		PlaySFXClips(type, null);
	}
	
	/// <summary>
	/// Chooses a clip from the type and, for citizens, from the art key and worn costume: citizen1
	/// plays clip 0 with LEGEND and clip 3 otherwise, citizen2 plays clip 1, citizen3 plays clip 3
	/// with CRIMINAL and clip 2 otherwise. Keys are tested in that order, and a key matching none
	/// plays nothing.
	/// </summary>
	public void PlaySFXClips(SFXType type, string artKey)
	{
		switch(type)
		{
		case SFXType.CITIZEN:
			if(artKey.Contains("citizen1"))
			{
				switch(UserData.costumeNum)
				{
				case (int)ShopManager.Costumes.LEGEND:
					StartCoroutine(CoPlayOneShot(citizenClips[0], 0));
					break;
				default:
					StartCoroutine(CoPlayOneShot(citizenClips[3], 0));
					break;
				}
			}
			else if(artKey.Contains("citizen2"))
			{
				StartCoroutine(CoPlayOneShot(citizenClips[1], 0));
			}
			else if(artKey.Contains("citizen3"))
			{
				switch(UserData.costumeNum)
				{
				case (int)ShopManager.Costumes.CRIMINAL:
					StartCoroutine(CoPlayOneShot(citizenClips[3], 0));
					break;
				default:
					StartCoroutine(CoPlayOneShot(citizenClips[2], 0));
					break;
				}
			}
			break;
		case SFXType.KEY:
			break;
		default:
			StartCoroutine(CoPlayOneShot(getItemClip, 0));
			break;
		}
	}

	/// <summary>
	/// Shakes the camera for 0.3 s of scaled time around the position it had at the start. Each
	/// frame the camera is put back on that rest position and offset by a random amount up to 0.1
	/// on x and y, then restored exactly at the end.
	/// </summary>
	private IEnumerator Vibrate() {
		float deltaTime = 0;
		float shakeTime = 0.3f;
		float shakeSense = 0.1f;

		tempPos = cameraTr.position;
		
		while(deltaTime < shakeTime)
		{
			deltaTime += Time.deltaTime;
			cameraTr.position = tempPos;
			
			// pos starts as a copy of the rest position, but all three components are overwritten,
			// so it is purely an offset.
			Vector3 pos = tempPos;
			pos.x = Random.Range(-shakeSense, shakeSense);
			pos.y = Random.Range(-shakeSense, shakeSense);
			pos.z = 0;
			cameraTr.position += pos;
			yield return new WaitForEndOfFrame();
		}
		cameraTr.position = tempPos;
	}
	
	/// <summary>
	/// Leaves the guard pose only if it is still playing, so an animation started meanwhile is not
	/// cut short.
	/// </summary>
	private IEnumerator CoPlayAnimIdle()
	{
		yield return new WaitForSeconds(2.2f);
		

		if(anim.IsPlaying("Idle_Guard"))
		{
			anim.Play("Idle1");	
		}
	}
	
	/// <summary>
	/// Ticks once per scaled second; moves reset playTime, so the guard pose plays after 8 idle
	/// seconds. Each tick starts a fresh copy of the coroutine, giving one chain for the life of
	/// the component.
	/// </summary>
	private IEnumerator CoPlayTimeCheck()
	{
		yield return new WaitForSeconds(1);
		playTime++;
		if(playTime >= 8)
		{
			anim.Play("Idle_Guard");
			playTime = 0;
			StartCoroutine(CoPlayAnimIdle());
		}
		StartCoroutine(CoPlayTimeCheck());
	}
	
	/// <summary>
	/// Runs the first MovableCheck 0.1 s after Start, with whatever block flags have been set by
	/// then; later checks happen at round close.
	/// </summary>
	private IEnumerator CoStartMovableCheck()
	{
		yield return new WaitForSeconds(0.1f);
		
		for(int i = 0; i < movableManagers.Length; i++)
		{
			switch(i)
			{
				case 0:
					movableManagers[i].MovableCheck(isBlockLeft);
					break;
				case 1:
					movableManagers[i].MovableCheck(isBlockRight);
					break;
				case 2:
					movableManagers[i].MovableCheck(isBlockUp);
					break;
				case 3:
					movableManagers[i].MovableCheck(isBlockDown);
					break;
			}
		}
	}
	
	/// <summary>
	/// Clears the static reference so it does not outlive this component.
	/// </summary>
	private void OnDestroy()
	{
		instance = null;
	}
}
