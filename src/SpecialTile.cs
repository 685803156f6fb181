using System;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class SpecialTile : MapObject {
	public SpecialTile pairTile;

	public string type = "none";
	public int setCount = -1;
	public tk2dTextMesh setTextPrefab;
	public tk2dTextMesh setTextMesh;
	
	protected override void Awake ()	{
		base.Awake ();
		
		LineRenderer lRenderer = this.gameObject.AddComponent<LineRenderer>();
		lRenderer.material = new Material (Shader.Find ("Particles/Alpha Blended"));
		lRenderer.SetColors(Color.yellow, Color.yellow);
		lRenderer.SetWidth(0.01f, 0.01f);
	}
	
	// Update is called once per frame
	void Update () {
		LineRenderer lRenderer = GetComponent<LineRenderer>();
		if(this.pairTile != null && lRenderer != null)
		{
			lRenderer.SetPosition(0, this.transform.position);
			lRenderer.SetPosition(1, this.pairTile.transform.position);
		}
	}
	
	protected override void OnMouseUp ()	{
		base.OnMouseUp ();
		if (this.positions != null && !MapEditorManager.specialTileList.Contains(this)) {
			MapEditorManager.specialTileList.Add (this);
		}
	}
	
	public void SetSpecialTile(string _type, int _setCount) {
		this.type = _type;
		this.setCount = _setCount;
	}
	
	public void SetSetCount() {
		if (this.setTextPrefab != null && this.type != "bush") {
			tk2dTextMesh setTM = Instantiate(this.setTextPrefab) as tk2dTextMesh;
			setTM.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, -2);
			setTM.transform.parent = this.transform;
			string suffixString = string.Empty;
			if(type == "oneway_enter") {
				suffixString = "_IN";
			} else if(type == "oneway_exit") {
				suffixString = "_OUT";
			}
			setTM.text = this.setCount.ToString() + suffixString;
			if(type.Contains("oneway")) {
				setTM.color = new Color(0f, 1f, 0f, 1);
			} else if (type.Contains("twoway")) {
				setTM.color = new Color(1f, 0f, 0f, 1);
			}
			
			setTextMesh = setTM;
		}
	}
}
