using UnityEngine;
using System.Collections.Generic;

/*
	ConflictManager
	ZombieManager사이에 Conflict(충돌)이발생했을때 호출됨.
*/
public class ConflictManager : MonoBehaviour 
{
	public static ConflictManager instance;

	public AudioClip bumped;

	private ConflictGroup tempConflictGroup;			// 임시 충돌 그룹(ConflictGroup)선언
	public List<ConflictGroup> conflictGroupList;		// 충돌 그룹 리스트선언

	public ZombieInfo zombieInfo;						// 임시 좀비정보(적재됨)
	public List<ZombieInfo> moveUpList;					// 이동장애물 위쪽에서 발생한 충돌을 처리하기위한 임시리스트
	public List<ZombieInfo> moveDownList;				// 이동장애물 아래쪽에서 발생한 충돌을 처리하기위한 임시리스트
	public List<ZombieInfo> moveLeftList;				// 이동장애물 왼쪽에서 발생한 충돌을 처리하기위한 임시리스트
	public List<ZombieInfo> moveRightList;				// 이동장애물 오른쪽에서 발생한 충돌을 처리하기위한 임시리스트

	private AudioSource audioSource;

	/* 충돌 관리자 시작 메서드 */
	void Awake()
	{
		instance = this;
		audioSource = GetComponent<AudioSource>();
	}

	/* 충돌 리스트 할당 */	
	void Start () 
	{
		conflictGroupList = new List<ConflictGroup>();
	}

	/* 충돌체크 메서드 */
	public void ConflictCheck(ZombieManager manager)
	{
		bool isAddGroup = false;																				// 충돌 그룹리스트에 충돌 그룹을 추가했는지 여부를 나타내는 시작값 선언
		for(int i = 0; i < conflictGroupList.Count; i++)
		{
			// Zombies are grouped by equal world position. The first zombie on a tile creates a
			// group, and each later one joins it and plays the bump sound.
			if(manager.transform.position == conflictGroupList[i]._position)									// 만약 리스트에 들어있는 충돌 그룹의 위치가 같다면
			{
				conflictGroupList[i]._zombieManagerList.Add(manager);  											// 그룹에 좀비말가추가하고,
				manager.StartCoroutine(manager.CoPlayOneShot (bumped, 0f));										// 충돌 사운드 출력
				return;																							// 메서드 종료								
			}
		}
		
		// isAddGroup is never set to true, so reaching this point always creates a new group.
		if(isAddGroup == false)
		{
			tempConflictGroup = new ConflictGroup();															// 만약 같은 위치에 있는 충돌 그룹이없다면 그룹 생성
			tempConflictGroup._zombieManagerList = new List<ZombieManager>();									// 새그룹의 좀비 리스트 할당
			tempConflictGroup._zombieManagerList.Add(manager);													// 만약 같은 위치에 있는 충돌 그룹이없다면 새 그룹의 좀비 리스트에 좀비 추가
			tempConflictGroup._position = manager.transform.position;											// 만약 같은 위치에 있는 충돌 그룹이없다면 새그룹의 위치 값 할당
			conflictGroupList.Add (tempConflictGroup);															// 만약 같은 위치에 있는 충돌 그룹이없다면 충돌 그룹 리스트에 새그룹을 추가
			return;
		}
	}

	/* 충돌 그룹 리스트로 부터 좀비정보를 가져오는 메서드 */
	/* 가져온 좀비정보는 종류에 따라 충돌 방향별 임시 리스트로 분류됨 */
	public void SetConflictPos()
	{
		for(int i = 0; i < conflictGroupList.Count; i++)														// 충돌 그룹 리스트에 들어있는 그룹의 수만큼 반복
		{
			if(conflictGroupList[i]._zombieManagerList.Count > 1)												
			{
				moveUpList = new List<ZombieInfo>();															// 위쪽 방향 충돌 정보 리스트 초기화
				moveDownList = new List<ZombieInfo>();															// 아래쪽 방향 충돌 정보 리스트 초기화
				moveLeftList = new List<ZombieInfo>();															// 왼쪽 방향 충돌 정보 리스트 초기화
				moveRightList = new List<ZombieInfo>();															// 오른쪽 방향 충돌 정보 리스트 초기화

				for(int j = 0; j < conflictGroupList[i]._zombieManagerList.Count; j++)
				{
					zombieInfo = new ZombieInfo();																// 같은 위치에있는 좀비들이 가지고 있는 충돌 관련 정보를 쌓기 위해 zombieInfo 할당												
					// Only the first four zombies get a corner offset. A fifth or later one keeps
					// the default zero offset, which leaves it at the tile centre.
					switch(j)
					{
					case 0:
						zombieInfo._conflictPos = new Vector3(-0.2f, 0.2f, 0f);									// 4개그룹의 Conflict 실제좌표(좌상)
						break;
					case 1:
						zombieInfo._conflictPos = new Vector3(0.2f, -0.2f, 0f);									// 4개그룹의 Conflict 실제좌표(우하)
						break;
					case 2:
						zombieInfo._conflictPos = new Vector3(0.2f, 0.2f, 0f);									// 4개그룹의 Conflict 실제좌표(우상)
						break;
					case 3:
						zombieInfo._conflictPos = new Vector3(-0.2f, -0.2f, 0f);								// 4개그룹의 Conflict 실제좌표(좌하)
						break;
					}
					conflictGroupList[i]._zombieManagerList[j].SetConflict(zombieInfo);						
				}
			}
		}
		// Replacing the list drops all groups, including single-zombie ones, so grouping starts
		// fresh every call.
		conflictGroupList = new List<ConflictGroup>();															// Conflict 좀비 리스트 초기화
	}
	
	/* 이동 장애물, 왼쪽에서 좀비가 충돌했을 때 실행 */
	private void SetConflictOrderLeft()
	{
		// Ranks by type: Hold 1, Patrol 2, Rotation 3, Run 4, Boss 5. ZombieInfo is a struct, so
		// each entry is copied, changed and written back into the list.
		for(int i = 0; i < moveLeftList.Count; i++)																// 왼쪽 방향으로 충돌한 좀비의 수만큼 반복
		{
			switch(moveLeftList[i]._zombieManager.zombieState._type)
			{
			case ZombieManager.EnumType.Hold :
				zombieInfo = moveLeftList[i];
				zombieInfo._order = 1;																			// 홀드 좀비의 우선순위는 1순위이다
				moveLeftList[i] = zombieInfo;
				break;
			case ZombieManager.EnumType.Patrol :
				zombieInfo = moveLeftList[i];																	// 패트롤 좀비의 우선순위는 2순위이다
				zombieInfo._order = 2;
				moveLeftList[i] = zombieInfo;
				break;
			case ZombieManager.EnumType.Rotation :
				zombieInfo = moveLeftList[i];
				zombieInfo._order = 3;																			// 로테이션 좀비의 우선순위는 3순위이다
				moveLeftList[i] = zombieInfo;
				break;
			case ZombieManager.EnumType.Run :
				zombieInfo = moveLeftList[i];
				zombieInfo._order = 4;																			// 질주 좀비의 우선순위는 4순위이다
				moveLeftList[i] = zombieInfo;
				break;
			case ZombieManager.EnumType.Boss :
				zombieInfo = moveLeftList[i];
				zombieInfo._order = 5;																			// 보스 좀비의 우선순위는 5순위이다(역시 다른 좀비는 동시에 움직일 수 없다)
				moveLeftList[i] = zombieInfo;
				break;
			}
		}

		/* moveLeftList 우선순위에 따른 무빙 조정 */
		if(moveLeftList[0]._order >= moveLeftList[1]._order)													// moveLeftList의 0번째 좀비보다 1번째 좀비가 우선순위가 낮다면
		{
			zombieInfo = moveLeftList[0];
			zombieInfo._moveDistance = 2;																		// 0번째 좀비가 움직이게 함
			moveLeftList[0] = zombieInfo;
		}
		else if(moveLeftList[0]._order < moveLeftList[1]._order)												// moveLeftList의 0번째 좀비보다 1번째 좀비가 우선순위가 높다면
		{
			zombieInfo = moveLeftList[1];
			zombieInfo._moveDistance = 2;																		// 1번째 좀비가 움직이게 함
			moveLeftList[1] = zombieInfo;
		}
	}

	/* 이동 장애물, 오른쪽에서 좀비가 충돌했을 때 실행 */
	private void SetConflictOrderRight()
	{
		// Same ranking as the left side: Hold 1 through Boss 5, copied and written back because
		// ZombieInfo is a struct.
		for(int i = 0; i < moveRightList.Count; i++)
		{
			switch(moveRightList[i]._zombieManager.zombieState._type)
			{
			case ZombieManager.EnumType.Hold :
				zombieInfo = moveRightList[i];
				zombieInfo._order = 1;																			// 홀드 좀비의 우선순위는 1순위이다
				moveRightList[i] = zombieInfo;
				break;
			case ZombieManager.EnumType.Patrol :
				zombieInfo = moveRightList[i];																	// 패트롤 좀비의 우선순위는 2순위이다
				zombieInfo._order = 2;
				moveRightList[i] = zombieInfo;
				break;
			case ZombieManager.EnumType.Rotation :
				zombieInfo = moveRightList[i];
				zombieInfo._order = 3;																			// 로테이션 좀비의 우선순위는 3순위이다
				moveRightList[i] = zombieInfo;
				break;
			case ZombieManager.EnumType.Run :
				zombieInfo = moveRightList[i];
				zombieInfo._order = 4;																			// 질주 좀비의 우선순위는 4순위이다
				moveRightList[i] = zombieInfo;
				break;
			case ZombieManager.EnumType.Boss :
				zombieInfo = moveRightList[i];
				zombieInfo._order = 5;																			// 보스 좀비의 우선순위는 5순위이다(역시 다른 좀비는 동시에 움직일 수 없다)
				moveRightList[i] = zombieInfo;
				break;
			}
		}

		/* moveRightList 우선순위에 따른 무빙 조정 */
		if(moveRightList[0]._order >= moveRightList[1]._order)
		{
			zombieInfo = moveRightList[0];
			zombieInfo._moveDistance = 2;
			moveRightList[0] = zombieInfo;
		}
		else if(moveRightList[0]._order < moveRightList[1]._order)
		{
			zombieInfo = moveRightList[1];
			zombieInfo._moveDistance = 2;
			moveRightList[1] = zombieInfo;
		}
	}

	/* 이동 장애물, 위쪽에서 좀비가 충돌했을 때 실행 */
	private void SetConflictOrderUp()
	{
		// Same ranking as the left side, written back because ZombieInfo is a struct.
		for(int i = 0; i < moveUpList.Count; i++)
		{
			switch(moveUpList[i]._zombieManager.zombieState._type)
			{
			case ZombieManager.EnumType.Hold :
				zombieInfo = moveUpList[i];
				zombieInfo._order = 1;																			// 홀드 좀비의 우선순위는 1순위이다
				moveUpList[i] = zombieInfo;
				break;
			case ZombieManager.EnumType.Patrol :
				zombieInfo = moveUpList[i];																		// 패트롤 좀비의 우선순위는 2순위이다
				zombieInfo._order = 2;
				moveUpList[i] = zombieInfo;
				break;
			case ZombieManager.EnumType.Rotation :
				zombieInfo = moveUpList[i];
				zombieInfo._order = 3;																			// 로테이션 좀비의 우선순위는 3순위이다
				moveUpList[i] = zombieInfo;
				break;
			case ZombieManager.EnumType.Run :
				zombieInfo = moveUpList[i];
				zombieInfo._order = 4;																			// 질주 좀비의 우선순위는 4순위이다
				moveUpList[i] = zombieInfo;
				break;
			case ZombieManager.EnumType.Boss :
				zombieInfo = moveUpList[i];
				zombieInfo._order = 5;																			// 보스 좀비의 우선순위는 5순위이다(역시 다른 좀비는 동시에 움직일 수 없다)
				moveUpList[i] = zombieInfo;
				break;
			}
		}

		/* moveUpList 우선순위에 따른 무빙 조정 */
		if(moveUpList[0]._order >= moveUpList[1]._order)
		{
			zombieInfo = moveUpList[0];
			zombieInfo._moveDistance = 2;
			moveUpList[0] = zombieInfo;
		}
		else if(moveUpList[0]._order < moveUpList[1]._order)
		{
			zombieInfo = moveUpList[1];
			zombieInfo._moveDistance = 2;
			moveUpList[1] = zombieInfo;
		}
	}

	/* 이동 장애물, 아래쪽에서 좀비가 충돌했을 때 실행 */
	private void SetConflictOrderDown()
	{
		// Same ranking as the left side, written back because ZombieInfo is a struct.
		for(int i = 0; i < moveDownList.Count; i++)
		{
			switch(moveDownList[i]._zombieManager.zombieState._type)
			{
			case ZombieManager.EnumType.Hold :
				zombieInfo = moveDownList[i];
				zombieInfo._order = 1;																			// 홀드 좀비의 우선순위는 1순위이다
				moveDownList[i] = zombieInfo;
				break;
			case ZombieManager.EnumType.Patrol :
				zombieInfo = moveDownList[i];																	// 패트롤 좀비의 우선순위는 2순위이다
				zombieInfo._order = 2;
				moveDownList[i] = zombieInfo;
				break;
			case ZombieManager.EnumType.Rotation :
				zombieInfo = moveDownList[i];
				zombieInfo._order = 3;																			// 로테이션 좀비의 우선순위는 3순위이다
				moveDownList[i] = zombieInfo;
				break;
			case ZombieManager.EnumType.Run :
				zombieInfo = moveDownList[i];
				zombieInfo._order = 4;																			// 질주 좀비의 우선순위는 4순위이다
				moveDownList[i] = zombieInfo;
				break;
			case ZombieManager.EnumType.Boss :
				zombieInfo = moveDownList[i];
				zombieInfo._order = 5;																			// 보스 좀비의 우선순위는 5순위이다(역시 다른 좀비는 동시에 움직일 수 없다)
				moveDownList[i] = zombieInfo;
				break;
			}
		}

		/* moveDownList 우선순위에 따른 무빙 조정 */
		if(moveDownList[0]._order >= moveDownList[1]._order)
		{
			zombieInfo = moveDownList[0];
			zombieInfo._moveDistance = 2;
			moveDownList[0] = zombieInfo;
		}
		else if(moveDownList[0]._order < moveDownList[1]._order)
		{
			zombieInfo = moveDownList[1];
			zombieInfo._moveDistance = 2;
			moveDownList[1] = zombieInfo;
		}
	}	

	/* 충돌 그룹 구조체 */
	public struct ConflictGroup
	{
		public List<ZombieManager> _zombieManagerList;
		public Vector3 _position;
	}

	/* 충돌 정보 구조체 */
	public struct ZombieInfo
	{
		public ZombieManager _zombieManager;
		public int _moveDistance;
		public int _order;
		public Vector3 _conflictPos;
	}

	void OnDestroy()
	{
		instance = null;
	}
}
