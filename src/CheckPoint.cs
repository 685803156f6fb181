/*
 * Once the base handler has run and positions is non-null, mouse release adds this checkpoint to
 * the shared checkpoint list, never twice.
 */
using UnityEngine;

public class CheckPoint : MapObject {

	protected override void OnMouseUp() {
		base.OnMouseUp();

		if(positions != null)
		{
			if(!MapEditorManager.checkPointList.Contains(this)) 
				MapEditorManager.checkPointList.Add(this);
		}

	}
}
