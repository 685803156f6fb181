/*
 * Keeps one checkpoint snapshot of the running stage in static storage. Start decides whether that
 * snapshot still applies: its lists and mission data are replaced with empty ones when the saved
 * episode or stage differs from the current stage, or when resetCheckPoint is set. During play,
 * AddDeleteItem and AddOpenDoorSetNum collect item positions and door set numbers in per-instance
 * lists. SetCheckPoint copies those lists, together with live state read from the stage, player,
 * camera, key and mission singletons, into CheckPointData. The per-instance lists start empty each
 * time the component starts, while CheckPointData is static and outlives the component.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckPointManager : MonoBehaviour 
{
	/// <summary>
	/// Set to true by SetCheckPoint once a snapshot exists; being static, it keeps its value after
	/// this component is destroyed.
	/// </summary>
	public static bool existCheckPoint = false;
	/// <summary>
	/// When true at Start, the snapshot lists are replaced even on the same stage; SetCheckPoint
	/// sets it back to false so a later Start keeps the new snapshot.
	/// </summary>
	public static bool resetCheckPoint = false;

	/// <summary>
	/// Scratch structs reused by SetCheckPoint; as value types, each Add into a CheckPointData list
	/// stores a copy, so reusing them on the next loop pass leaves earlier entries unchanged.
	/// </summary>
	private FenceDoorData fenceDoorData;
	private ZombieData zombieData;
	private TrapData trapData;
	private MissionData missionData;

	/// <summary>
	/// Scratch lists that SetCheckPoint fills from StageManager on each save.
	/// </summary>
	private List<DoorManager> tempDoorManagerList;
	private List<ZombieManager> tempZombieManagerList;
	private List<TrapManager> tempTrapManagerList;
	/// <summary>
	/// World positions passed to AddDeleteItem; they stay here for the component's lifetime and are
	/// appended to itemDatas on every save.
	/// </summary>
	private List<Vector3> deleteItemList;
	private List<int> openedDoorSetNumList;
	private List<CheckPointArea> tempCheckPointAreaList;

	/// <summary>
	/// Assigned in Start, so it is null until this component's Start has run.
	/// </summary>
	public static CheckPointManager instance = null;
	void Start () 
	{
		instance = this;
		deleteItemList = new List<Vector3>();
		openedDoorSetNumList = new List<int>();
		
		// The snapshot belongs to one episode and stage; for example, with a saved episode 1,
		// stage 3 and a current episode 1, stage 4, every list and missionData are replaced, while
		// scalar fields such as playerPos and the key flags keep their old values.
		if(CheckPointData.episode != StageManager.instance.stageData._episodeID ||
		   CheckPointData.stage != StageManager.instance.stageData._stageID)
		{
			CheckPointData.fenceDoorDatas = new List<FenceDoorData>();
			CheckPointData.zombieDatas = new List<ZombieData>();
			CheckPointData.trapDatas = new List<TrapData>();
			CheckPointData.itemDatas = new List<Vector3>();
			CheckPointData.checkPointDatas = new List<bool>();
			CheckPointData.missionData = new MissionData();
			CheckPointData.doorSetNumDatas = new List<int>();
		}
		// A reset discards the lists on the same stage too; if both conditions hold, the second
		// replacement still leaves one fresh set of empty lists.
		if(resetCheckPoint == true)
		{
			CheckPointData.fenceDoorDatas = new List<FenceDoorData>();
			CheckPointData.zombieDatas = new List<ZombieData>();
			CheckPointData.trapDatas = new List<TrapData>();
			CheckPointData.itemDatas = new List<Vector3>();
			CheckPointData.checkPointDatas = new List<bool>();
			CheckPointData.missionData = new MissionData();
			CheckPointData.doorSetNumDatas = new List<int>();
		}
	}

	/// <summary>
	/// One snapshot shared by the whole game; it is static, so it outlives this component and is
	/// what Start compares against the current stage.
	/// </summary>
	public static class CheckPointData
	{
		public static int episode;
		public static int stage;
		public static Vector3 playerPos;
		public static bool playerGetWeapon;
		public static bool playerNearZombie;
		public static bool playerInTracked;
		public static bool playerOutTracked;
		public static Vector3 cameraPos;
		public static float stageInfoX;
		public static float stageInfoY;
		public static float stageInfoLimitX;
		public static float stageInfoLimitY;
		public static Vector3 lightPos;
		public static List<FenceDoorData> fenceDoorDatas;
		public static List<ZombieData> zombieDatas;
		public static List<TrapData> trapDatas;
		public static List<Vector3> itemDatas;
		public static List<bool> checkPointDatas;
		public static MissionData missionData;
		public static bool isGetKey1;
		public static bool isGetKey2;
		public static bool isGetKey3;
		public static List<int> doorSetNumDatas;
	}

	public struct FenceDoorData
	{
		public int curTurn;
		public bool isOpenDoor;
	}

	/// <summary>
	/// moveTargetList, curSpot and bossWait are filled only for boss zombies; for others they stay
	/// null, 0 and false from new ZombieData().
	/// </summary>
	public struct ZombieData
	{
		public Vector3 pos;
		public Vector3 localPos;
		public Vector3 scale;
		public ZombieManager.EnumLookDirection lookDir;
		public bool isTracking;
		public bool isConflict;
		public bool isSturn;
		public float trackX;
		public float trackY;
		public float returnX;
		public float returnY;
		public List<ZombieManager.BossSpot> moveTargetList;
		public int curSpot;
		public bool bossWait;
		public int curConflict;
		public int maxConflict;
		public int sturnCount;
		public int curSturn;
		public int maxSturn;
	}

	public struct TrapData
	{
		public int openTurn;
		public int closeTurn;
		public int curTurn;
		public bool isTrapOn;
		public bool isButtonOn;
		public bool isRangeOn;
		public bool isButtonRangeOn;
		public bool isButtonInPlayer;
		public bool isButtonInZombie;
		public int trapCount;
	}

	/// <summary>
	/// As a struct, new MissionData() gives zero counters and false clear flags, which Start stores
	/// as the empty mission state.
	/// </summary>
	public struct MissionData
	{
		public int mission1curValue;
		public int mission2curValue;
		public int mission3curValue;
		public int curTime;
		public bool mission1Clear;
		public bool mission2Clear;
		public bool mission3Clear;
	}

	/// <summary>
	/// The position reaches CheckPointData only at the next SetCheckPoint; positions added after
	/// the last save are not part of the stored snapshot.
	/// </summary>
	public void AddDeleteItem(Vector3 pos)
	{
		deleteItemList.Add(pos);
	}

	/// <summary>
	/// Same flow as AddDeleteItem: numbers collect here and SetCheckPoint appends them to
	/// doorSetNumDatas; repeated numbers are not filtered.
	/// </summary>
	public void AddOpenDoorSetNum(int setNum)
	{
		openedDoorSetNumList.Add (setNum);
	}

	/// <summary>
	/// Snapshots player, camera, keys, doors, zombies, traps, collected items, opened door sets,
	/// checkpoint areas and missions into CheckPointData. The door, zombie, trap and area lists
	/// are read back by index, so each save replaces them; collected items and opened door sets
	/// are appended to. The stored lists must already exist, which Start ensures for a changed
	/// stage or a reset.
	/// </summary>
	public void SetCheckPoint()
	{
		// Cleared first so the next Start on this stage keeps this snapshot instead of wiping it.
		resetCheckPoint = false;
		// These four lists are rebuilt from scratch because their lengths must follow the stage's
		// current door, zombie, trap and area counts.
		CheckPointData.fenceDoorDatas.Clear();
		CheckPointData.zombieDatas.Clear();
		CheckPointData.trapDatas.Clear();
		CheckPointData.checkPointDatas.Clear();

		existCheckPoint = true;
		CheckPointData.episode = StageManager.instance.stageData._episodeID;
		CheckPointData.stage = StageManager.instance.stageData._stageID;
		CheckPointData.playerPos = PlayerManager.instance.transform.position;
		CheckPointData.playerGetWeapon = PlayerManager.instance.playerState.isGetWeapon;
		CheckPointData.playerNearZombie = PlayerManager.instance.playerState.isNearZombie;
		CheckPointData.playerInTracked = PlayerManager.instance.playerState.inTracked;
		CheckPointData.playerOutTracked = PlayerManager.instance.playerState.outTracked;
		CheckPointData.cameraPos = PlayerManager.instance.cameraTr.position;
		CheckPointData.stageInfoX = CameraManager.instance.stageInfo.x;
		CheckPointData.stageInfoY = CameraManager.instance.stageInfo.y;
		CheckPointData.stageInfoLimitX = CameraManager.instance.stageInfo.limitX;
		CheckPointData.stageInfoLimitY = CameraManager.instance.stageInfo.limitY;
		CheckPointData.isGetKey1 = KeyManager.instance.isGetKey1;
		CheckPointData.isGetKey2 = KeyManager.instance.isGetKey2;
		CheckPointData.isGetKey3 = KeyManager.instance.isGetKey3;

		tempDoorManagerList = new List<DoorManager>();
		tempDoorManagerList = StageManager.instance.GetFenceDoorManagers();
		for(int i = 0; i < tempDoorManagerList.Count; i++)
		{
			fenceDoorData = new FenceDoorData();
			fenceDoorData.curTurn = tempDoorManagerList[i].doorState._curTurn;
			fenceDoorData.isOpenDoor = tempDoorManagerList[i].doorState._isOpenDoor;
			CheckPointData.fenceDoorDatas.Add(fenceDoorData);
		}

		tempZombieManagerList = new List<ZombieManager>();
		tempZombieManagerList = StageManager.instance.GetZombieManagers();
		for(int i = 0; i < tempZombieManagerList.Count; i++)
		{
			zombieData = new ZombieData();
			zombieData.pos = tempZombieManagerList[i].transform.position;
			zombieData.localPos = tempZombieManagerList[i].zombieRoot.transform.localPosition;
			zombieData.scale = tempZombieManagerList[i].zombieRoot.transform.localScale;
			zombieData.lookDir = tempZombieManagerList[i].zombieState._lookDir;
			zombieData.isTracking = tempZombieManagerList[i].zombieState.isTracking;
			zombieData.isConflict = tempZombieManagerList[i].zombieState.isConflict;
			zombieData.isSturn = tempZombieManagerList[i].zombieState.isSturn;
			zombieData.trackX = tempZombieManagerList[i].zombieState.trackX;
			zombieData.trackY = tempZombieManagerList[i].zombieState.trackY;
			zombieData.returnX = tempZombieManagerList[i].zombieState.returnX;
			zombieData.returnY = tempZombieManagerList[i].zombieState.returnY;
			// Only bosses carry a route; the spots are copied into a fresh list so the snapshot
			// does not share the live moveTargetList.
			if(tempZombieManagerList[i].zombieState._type == ZombieManager.EnumType.Boss)
			{
				zombieData.moveTargetList = new List<ZombieManager.BossSpot>();
				for(int j = 0; j < tempZombieManagerList[i].zombieState.moveTargetList.Count; j++)
				{
					ZombieManager.BossSpot temp = new ZombieManager.BossSpot();
					temp.x = tempZombieManagerList[i].zombieState.moveTargetList[j].x;
					temp.y = tempZombieManagerList[i].zombieState.moveTargetList[j].y;
					zombieData.moveTargetList.Add(temp);
					// Assigned inside the loop, so a boss with an empty route is saved with
					// curSpot 0 and bossWait false.
					zombieData.curSpot = tempZombieManagerList[i].zombieState.curSpot;
					zombieData.bossWait = tempZombieManagerList[i].zombieState.bossWait;
				}
			}
			zombieData.curConflict = tempZombieManagerList[i].curConflict;
			zombieData.maxConflict = tempZombieManagerList[i].maxConflict;
			zombieData.sturnCount = tempZombieManagerList[i].sturnCount;
			zombieData.curSturn = tempZombieManagerList[i].curSturn;
			zombieData.maxSturn = tempZombieManagerList[i].maxSturn;
			CheckPointData.zombieDatas.Add(zombieData);
		}

		tempTrapManagerList = new List<TrapManager>();
		tempTrapManagerList = StageManager.instance.GetTrapManagers();
		for(int i = 0; i < tempTrapManagerList.Count; i++)
		{
			trapData = new TrapData();
			trapData.openTurn = tempTrapManagerList[i].trapState._openTurn;
			trapData.closeTurn = tempTrapManagerList[i].trapState._closeTurn;
			trapData.curTurn = tempTrapManagerList[i].trapState._curTurn;
			trapData.isTrapOn = tempTrapManagerList[i].trapState._isTrapOn;
			trapData.isButtonOn = tempTrapManagerList[i].trapState._isButtonOn;
			trapData.isRangeOn = tempTrapManagerList[i].trapState._isRangeOn;
			trapData.isButtonRangeOn = tempTrapManagerList[i].trapState._isButtonRangeOn;
			trapData.isButtonInPlayer = tempTrapManagerList[i].trapState._isButtonInPlayer;
			trapData.isButtonInZombie = tempTrapManagerList[i].trapState._isButtonInZombie;
			trapData.trapCount = tempTrapManagerList[i].trapCount;
			CheckPointData.trapDatas.Add(trapData);
		}

		// itemDatas keeps entries from earlier saves of this stage and gains every position this
		// instance has recorded so far.
		for(int i = 0; i < deleteItemList.Count; i++)
		{
			CheckPointData.itemDatas.Add(deleteItemList[i]);
		}

		for(int i = 0; i < openedDoorSetNumList.Count; i++)
		{
			CheckPointData.doorSetNumDatas.Add(openedDoorSetNumList[i]);
		}

		tempCheckPointAreaList = new List<CheckPointArea>();
		tempCheckPointAreaList = StageManager.instance.GetCheckPointAreas();
		for(int i = 0; i < tempCheckPointAreaList.Count; i++)
		{
			CheckPointData.checkPointDatas.Add(tempCheckPointAreaList[i].isCheckIn);
		}

		// Built as a whole struct and assigned at the end, replacing the previous mission
		// snapshot.
		missionData = new MissionData();
		missionData.mission1curValue = MissionManager.instance.mission1curValue;
		missionData.mission2curValue = MissionManager.instance.mission2curValue;
		missionData.mission3curValue = MissionManager.instance.mission3curValue;
		missionData.curTime = MissionManager.instance.curTime;
		missionData.mission1Clear = MissionManager.instance.mission1Clear;
		missionData.mission2Clear = MissionManager.instance.mission2Clear;
		missionData.mission3Clear = MissionManager.instance.mission3Clear;
		CheckPointData.missionData = missionData;
	}
}
