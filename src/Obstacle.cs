/*
 * Obstacle form of MapObject. After a release that leaves positions set, it adds itself once to
 * MapEditorManager.obstacleList, and Flip keeps direction matching the sign of the x scale.
 */
using System;
using UnityEngine;

public class Obstacle : MapObject {
	
	public string direction = "right";

	protected override void Awake ()
	{
		base.Awake ();
	}
	
	protected override void OnMouseDown()
	{
		base.OnMouseDown();
	}
	
	protected override void OnMouseDrag()
	{
		base.OnMouseDrag();
	}
	
	protected override void OnMouseUp()
	{
		base.OnMouseUp();
		if(this.positions != null && !(MapEditorManager.obstacleList.Contains(this)))
		{
			MapEditorManager.obstacleList.Add(this);
		}
	}
	
	public override void Flip()
	{
		base.Flip();
		
		if(transform.localScale.x > 0)
		{
			direction = "right";
		}
		else
		{
			direction = "left";
		}
	}
}
