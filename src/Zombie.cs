/*
 * A map-editor zombie piece that draws a magenta line to its trigger zombie and, for a boss,
 * through its recorded tiles. Dropping it registers it in the editor's zombie list. A boss also
 * records the tile under its first position, and once bossPlaced is above zero, mouse down, drag
 * and up are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Zombie : MapObject
{

	public static string[] zombieTypes = { "guard", "watcher", "runner", "boss" };

	public string type;
	public string direction;
	public ZOMBIE_ROTATE_TYPE rotateType;
	public int setCount = -1;

	public Zombie trigger = null;

	public int bossPlaced = 0;

	public List<Tile> bossZombieTileList = new List<Tile> ();

	protected override void Awake()
	{
		base.Awake ();
		// Each zombie adds its own thin line renderer when it wakes; Update draws on it.
		LineRenderer lineRenderer = base.gameObject.AddComponent<LineRenderer>();
		lineRenderer.material = new Material(Shader.Find("Particles/Alpha Blended"));
		lineRenderer.SetColors(Color.magenta, Color.magenta);
		lineRenderer.SetWidth(0.01f, 0.01f);
	}

	IEnumerator Co_DrawBossZombieLine(){
		LineRenderer lineRenderer = base.GetComponent <LineRenderer>();
		while(true){
			yield return null;
		}
	}

	void Update(){
		LineRenderer lineRenderer = base.GetComponent <LineRenderer>();
		if (trigger != null && lineRenderer != null) {
			lineRenderer.SetPosition(0, base.transform.position);
			lineRenderer.SetPosition(1, trigger.transform.position);
		}

		// With more than one boss tile, the line gets one vertex per tile, lifted by one on z.
		// Vertex 0 is then reset to the first tile's unlifted position.
		if(bossZombieTileList.Count>1){
			lineRenderer.SetVertexCount(bossZombieTileList.Count);
			for(int i=0;i<bossZombieTileList.Count;i++){
				Tile t = bossZombieTileList[i];
				Vector3 pos = t.transform.position;
				pos.z -= 1;
				lineRenderer.SetPosition(i, pos);
			}
			lineRenderer.SetPosition(0, bossZombieTileList[0].transform.position);
		}

	}

	protected override void OnMouseDown()
	{
		if(bossPlaced > 0) return;
		base.OnMouseDown ();
	}

	protected override void OnMouseDrag()
	{
		if(bossPlaced > 0) return;
		base.OnMouseDrag ();
	}

	protected override void OnMouseUp()
	{
		if(bossPlaced > 0) return;
		base.OnMouseUp ();

		if (positions != null)
		{
			if(!MapEditorManager.zombieList.Contains(this))
			{
				MapEditorManager.zombieList.Add(this);
			}
			if(type == "boss"){
				MapEditorManager.canMakeBossZombie =true;
				bossZombieTileList.Clear();
				foreach(Tile t in MapEditorManager.tileFactory.tiles){
					// Every tile whose X and Y match the first position is added and counted in
					// bossPlaced.
					if(t.X == positions[0].X && t.Y == positions[0].Y){
						bossZombieTileList.Add(t);
						bossPlaced++;
					}
				}
			}
		}
	}
	public void SetZombie(string _type , string _direction, ZOMBIE_ROTATE_TYPE _rotateType, int _setCount = -1)
	{
		type = _type;
		direction = _direction;
		rotateType = _rotateType;
		setCount = _setCount;


	}

}
