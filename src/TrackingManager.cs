/*
 * Pairs each ZombieManager with one pooled TrackingSight. SetTrackingSight finds the zombie's
 * group or claims the first sight whose isUse is false. It then either aims that sight at trackX,
 * trackY or releases it. Both shorter overloads pass isFlash as false, and the two-argument one
 * also passes zero coordinates.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackingManager : MonoBehaviour
{
	#region Custom_Struct
	/// <summary>
	/// Links a zombie to the index of its sight in trackingSights.
	/// </summary>
	public struct TrackingGroup
	{
		public ZombieManager zombieManager;
		public int sightNum;
	}
	#endregion

	#region Variable
	public static TrackingManager instance;
	public TrackingSight[] trackingSights;
	private List<TrackingGroup> groups;
	#endregion

	#region System_Method
	private void Awake()
	{
		instance = this;
		groups = new List<TrackingGroup>();
	}
	#endregion

	#region Custom_Method
	public void SetTrackingSight(ZombieManager zombieManager, bool isShow)
	{
		SetTrackingSight(zombieManager, isShow, false, 0.0f, 0.0f);
	}

	public void SetTrackingSight(ZombieManager zombieManager, bool isShow, float trackX, float trackY)
	{
		SetTrackingSight(zombieManager, isShow, false, trackX, trackY);
	}

	public void SetTrackingSight(ZombieManager zombieManager, bool isShow, bool isFlash, float trackX, float trackY)
	{
		bool needsSight = true;
		for (int i = 0; i < groups.Count; i++)
		{
			if (groups[i].zombieManager == zombieManager)
			{
				needsSight = false;
				break;
			}
		}

		// If every sight is in use, no group is made and the rest of the call finds nothing to do.
		if (needsSight)
		{
			for (int i = 0; i < trackingSights.Length; i++)
			{
				if (trackingSights[i].isUse == false)
				{
					TrackingGroup group = new TrackingGroup();
					group.zombieManager = zombieManager;
					group.sightNum = i;
					groups.Add(group);

					trackingSights[i].isUse = true;
					break;
				}
			}
		}

		for (int i = 0; i < groups.Count; i++)
		{
			if (groups[i].zombieManager == zombieManager)
			{
				if (isShow)
				{
                    // An early-tracking zombie keeps its claimed sight, but the sight is not
                    // aimed.
                    if (zombieManager.isEarlyTracking) return;
					trackingSights[groups[i].sightNum].SetTracking(trackX, trackY, isFlash);
					break;
				}
				else
				{
					// Releasing marks the sight free, stops its flashing, parks it at this
					// manager's position and drops the group; a hide call for an untracked zombie
					// claims a free sight and frees it again at once.
					trackingSights[groups[i].sightNum].isUse = false;
                    trackingSights[groups[i].sightNum].isFlashing = false;
					trackingSights[groups[i].sightNum].transform.position = transform.position;
					groups.Remove(groups[i]);
					break;
				}
			}
		}
	}
	#endregion

	#region Destroy_Method
	private void OnDestroy()
	{
		instance = null;
	}
	#endregion
}
