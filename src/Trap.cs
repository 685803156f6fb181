using System;
using System.Linq;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class Trap : MapObject {
	
	public string type;
	public bool hasButton;
	public Trap buttonPrefab;
	public Trap button;
	public int setCount = -1;
	public int openCount = -1;
	public int closeCount = -1;
	
	public string direction = "none";
	
	protected override void Awake ()	{
		base.Awake ();
		
		LineRenderer lRenderer = this.gameObject.AddComponent<LineRenderer>();
		lRenderer.material = new Material (Shader.Find ("Particles/Alpha Blended"));
		lRenderer.SetColors(Color.green, Color.green);
		lRenderer.SetWidth(0.01f, 0.01f);
	}
	protected override void OnMouseDown ()	{
		base.OnMouseDown ();
	}
	
	protected override void OnMouseDrag ()	{
		base.OnMouseDrag ();
	}
	
	protected override void OnMouseUp ()	{
		base.OnMouseUp ();
		if (this.positions != null && !MapEditorManager.trapList.Contains(this)) {
			MapEditorManager.trapList.Add (this);
		}
	}
	
	void Update () {
		LineRenderer lRenderer = GetComponent<LineRenderer>();
		if(this.button != null && lRenderer != null)
		{
			Debug.DrawLine(transform.position, this.button.transform.position, Color.green);
			lRenderer.SetPosition(0, this.transform.position);
			lRenderer.SetPosition(1, this.button.transform.position);
		}
	}

	public void SetTrap(string _type, int _setCount, int _openCount, int _closeCount, string _direction, bool _hasButton) {
		this.type = _type;
		this.setCount = _setCount;
		this.openCount = _openCount;
		this.closeCount = _closeCount;
		this.hasButton = _hasButton;
		this.direction = _direction;
		
		Debug.Log ("TRAP OPEN COUNT : " + openCount.ToString() + ", CLOSE COUNT : " + closeCount.ToString()); 
		
		if(type != "range") {
			direction = "none";
		}
		
		if (hasButton) {
			this.button = MapEditorManager.mapObjectContainer.CreateGameObject <Trap> (LevelAndScaleMaker.instance.episodeText, "object", "trap_button_idle");
			if(button != null)
			{
				this.button.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
				string _buttonType = type + "_button";
				this.button.SetTrap(_buttonType, this.setCount, -1, -1, "none", false);
			}
		}
	}
}
