/*
 * Holds a speed factor computed in Start as UserData.moveSpeed divided by 10, so a moveSpeed of 10
 * gives 1.
 */
using UnityEngine;

public class TimeScaleManager : MonoBehaviour
{
	#region Variable
	public static TimeScaleManager instance;

	public float scaleValue = 1.0f;
	#endregion

	#region System_Method
	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		scaleValue = UserData.moveSpeed / 10;
	}
	#endregion

	#region Destroy_Method
	private void OnDestroy()
	{
		instance = null;
	}
	#endregion
}
