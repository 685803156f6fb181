/*
 * Checks OrderManager's depth rule and its instance: a door on row 3 gets z 36, and a zombie one
 * row lower gets a smaller z than the door.
 */
using UnityEngine;
using Xunit;

public class PlayRulesTests : EngineTest
{
	[Fact]
	public void DrawOrderPutsLowerRowsInFront()
	{
		OrderManager order = new GameObject("OrderManager").AddComponent<OrderManager>();
		GameObject door = new GameObject("door"), zombie = new GameObject("zombie");

		order.SetOrder(door, new Vector3(2, 3, 0), OrderManager.OrderType.Door);
		order.SetOrder(zombie, new Vector3(2, 2, 0), OrderManager.OrderType.Zombie);

		Assert.Same(order, OrderManager.instance);
		Assert.Equal(36f, door.transform.position.z);
		Assert.True(zombie.transform.position.z < door.transform.position.z);
	}
}
