using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class Target : MapObject {
	protected override void Awake ()	{
		base.Awake ();
	}
	
	protected override void OnMouseDown ()	{
		base.OnMouseDown ();
	}
	
	protected override void OnMouseDrag ()	{
		base.OnMouseDrag ();
	}
	
	protected override void OnMouseUp ()	{
		base.OnMouseUp ();
		if (this.positions != null) {
			MapEditorManager.isEndPosition = true;
		}
	}
}
