/*
 * Places objects in depth by encoding draw order into z. SetOrder sets z to ten times the object's
 * y plus a per-type offset from GetDetailOrder. Because the offset stays between 0 and 9, rows one
 * unit apart never overlap, and the offset orders the types within a row.
 */
using UnityEngine;

public class OrderManager : MonoBehaviour {

	public static OrderManager instance;
	public enum OrderType {

		Black,
		Deco,
		Door,
		People,
		Shadow,

		Obstacle,
		FenceSide, // against zombie
		FenceFront, // against zombie
		FenceBack, // against hero

		Trap,
		TrapButton,
		Range, // Range (of monster vision)

		Swamp,

		DoorFenceFront, // for across door
		DoorFenceSide, // for across door
		DoorFenceBack, // for across door

		Key,
		Portal,

		Weapon,
		Citizen,
		Article,
		Collection,
		CheckPoint,

		Zombie,
		MoveTarget,

		Fence

	}

	Vector3 tempPos;

	void Awake () {

		instance = this;

	}


	public void SetOrder (GameObject obj, Vector3 parentPos, OrderType type) {

		int order = GetDetailOrder (type);

		tempPos = parentPos;
		// For example, y 3 gives z 38 for a Trap and 35 for a Zombie.
		tempPos.z = tempPos.y * 10 + order;
		parentPos = tempPos;

		obj.transform.position = tempPos;

	}


	public void SetOrderToDown (GameObject obj, Vector3 parentPos, OrderType type) {

		int order = GetDetailOrder (type);
		
		tempPos = parentPos;
		// Uses the row below: a Zombie at y 3 gets z 25, the same depth as a Zombie at y 2 placed
		// with SetOrder.
		tempPos.z = (tempPos.y-1) * 10 + order;
		parentPos = tempPos;
		
		obj.transform.position = tempPos;
		
	}


	public int GetDetailOrder (OrderType type) {

		switch (type) {

			case OrderType.Black :
			case OrderType.Deco :

			return 9;

			case OrderType.Trap : 
			case OrderType.TrapButton : 
			case OrderType.Swamp : 
			case OrderType.Portal : 
			case OrderType.MoveTarget : 

			return 8;

			case OrderType.FenceBack : 
			case OrderType.DoorFenceBack : 

			return 7;

			case OrderType.Door :
			case OrderType.Key :
			case OrderType.Weapon :
			case OrderType.Article :
			case OrderType.Collection :
			case OrderType.CheckPoint :

			return 6;

			case OrderType.People :
			case OrderType.Shadow :

			case OrderType.Obstacle :

			case OrderType.FenceSide :
			case OrderType.Range :
			case OrderType.DoorFenceSide :
			case OrderType.Citizen:

			case OrderType.Zombie:

			return 5;

			case OrderType.FenceFront : 
			case OrderType.DoorFenceFront : // for across door

			return 3;

			case OrderType.Fence :

			return 0;

		}

		// Every enum member has a case, so -1000 is returned only for an integer cast to OrderType
		// outside the defined members.
		return -1000;

	}

	void OnDestroy() {

		instance = null;

	}

}
