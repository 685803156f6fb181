/*
 * Once the base handler has run and positions is non-null, mouse release adds this collection to
 * the shared collection list, never twice.
 */
using UnityEngine;

public class Collection : MapObject {

	protected override void OnMouseUp() {
		base.OnMouseUp();

		if(positions != null)
		{
			if(!MapEditorManager.collectionList.Contains(this)) 
				MapEditorManager.collectionList.Add(this);
		}
		
	}
}
