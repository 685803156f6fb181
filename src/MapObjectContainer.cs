/*
 * Builds map-editor objects from prefabs and tk2d sprite collections and puts them in front of the
 * camera. The prefab Create methods clone a serialized prefab and place it at the screen centre;
 * the matching Set methods move an existing instance there without cloning. CreateGameObject
 * builds an object from the art data table: it picks the episode's collection list, finds a sprite
 * by file name, adds a component of the requested type and sizes its collider from the table's
 * cell counts. The key-list methods query the same table and remove repeated keys. Every placing
 * method depends on tk2dCam, which Awake and Start look up.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class MapObjectContainer : MonoBehaviour {
	/// <summary>
	/// Prefabs that CreateMapObject matches by exact GameObject name.
	/// </summary>
	public Obstacle[] mapObjects;
	public Player player;
	public Target target;
	public Zombie zombie;
	public Zombie hiddenZombie;
	public Zombie hiddenZombieTrigger;
	/// <summary>
	/// Index 0 serves "trap", index 1 serves both "swamp" and "range", and index 2 serves any type
	/// containing "_button".
	/// </summary>
	public Trap[] traps;
	public DoorKey doorKey;
	/// <summary>
	/// Five prefabs, indexed by the special-tile type string in CreateSpecialTile.
	/// </summary>
	public SpecialTile[] specialTiles;
	/// <summary>
	/// CreateWeapon clones only index 0.
	/// </summary>
	public Weapon[] weapons;

	/// <summary>
	/// Template cloned by CreateGameObject and MakdObjectImage. CreateGameObject needs a
	/// BoxCollider2D on it.
	/// </summary>
	public tk2dSprite sprite;
	public List<tk2dSpriteCollection[]> spriteCollectionList = new List<tk2dSpriteCollection[]>();
	/// <summary>
	/// Collection lists, one per episode. The lookups test them in order with a substring match on
	/// the collection name.
	/// </summary>
	public tk2dSpriteCollection[] spriteCollections_ep1;
	public tk2dSpriteCollection[] spriteCollections_ep2;
	public tk2dSpriteCollection[] spriteCollections_ep3;
	public tk2dSpriteCollection[] spriteCollections_ep4;
	
	private tk2dCamera tk2dCam;
	/// <summary>
	/// Screen centre in pixels, read once when the component is created and used by every Create
	/// and Set placement. Integer division applies, so a width of 1025 gives 512.
	/// </summary>
	private float initPosX = Screen.width / 2;
	private float initPosY = Screen.height / 2;
	private float initPosZ = -1;
	
	/// <summary>
	/// The single preview sprite; each MakdObjectImage call destroys the previous one.
	/// </summary>
	public tk2dSprite objectImage;
	
	void Awake()
	{
		tk2dCam = FindObjectOfType<tk2dCamera>();
	}
	
	void Start()
	{
		// Start repeats the camera lookup. Only the ep1 list is added to spriteCollectionList.
		tk2dCam = FindObjectOfType<tk2dCamera>();
		spriteCollectionList.Add(spriteCollections_ep1);
	}
	
	public void MakdObjectImage(string episode, string collectionName, string artKey)
	{
		// Default preview position: 125 px from the left edge and 280 px below the top, since
		// screen y counts up from the bottom.
		MakdObjectImage(episode, collectionName, artKey, 125, (float)(Screen.height - 280));
	}
	
	public void MakdObjectImage(string episode, string collectionName, string artKey, float posX, float posY)
	{
		if(objectImage != null)
		{
			Destroy(objectImage.gameObject);
			objectImage = null;
		}
		
		string fileName = string.Empty;
		
		#region idToArtKeyValue
		// Maps the art key to a file name from the first row whose art_key equals it.
		for(int i = 0; i < DataContainer.artDataInfoTableList.Count; i++)
		{
			Hashtable artDataInfoTable = DataContainer.artDataInfoTableList[i];
			
			if(artDataInfoTable["art_key"].ToString() == artKey)
			{
				fileName = artDataInfoTable["art_filename"].ToString();
				break;
			}
		}
		#endregion
		
		
		tk2dSprite objectSprite = Instantiate(sprite) as tk2dSprite;
		
		// Disabling the preview's collider keeps it out of mouse hit tests, so it never receives
		// the editor's OnMouse handlers.
		objectSprite.collider2D.enabled = false;
		
		tk2dSpriteCollection collection = null;
		
		Debug.Log("CreateGameObject.episode : " + episode);
		
		// "ep3" becomes "3" and then 3. int.Parse throws a FormatException when the rest is not a
		// number.
		episode = episode.Replace("ep", string.Empty);
		
		int episodeNum = int.Parse(episode);
		
		// Episode numbers outside 1 to 4 keep the ep1 list.
		tk2dSpriteCollection[] collectionList = this.spriteCollections_ep1;
		
		if(episodeNum == 1)
		{
			collectionList = this.spriteCollections_ep1;
		}
		else if(episodeNum == 2)
		{
			collectionList = this.spriteCollections_ep2;
		}
		else if(episodeNum == 3)
		{
			collectionList = this.spriteCollections_ep3;
		}
		else if(episodeNum == 4)
		{
			collectionList = this.spriteCollections_ep4;
		}
		
		// The first collection whose name contains collectionName wins. In a list ordered
		// [props_big, props], the argument "props" picks props_big.
		for(int i = 0; i < collectionList.Length; i++)
		{
			if(collectionList[i].name.Contains(collectionName))
			{
				collection = collectionList[i];
				break;
			}
		}
		
		string spriteName = string.Empty;
		tk2dSpriteCollectionData spData = collection.spriteCollection;
		
		tk2dSpriteDefinition[] spdef = spData.spriteDefinitions;
		
		//match it with the file name (for sub collection usage)
		for(int i = 0; i < spdef.Length; i++)
		{
			// The first definition whose name contains the file name is used, so names with extra
			// prefixes or suffixes still match.
			if(spdef[i].name.Contains(fileName))
			{
				spriteName = spdef[i].name;
				break;
			}
			
		}
		
		objectSprite.SetSprite(spData, spriteName);
		objectSprite.gameObject.name = spriteName;
	
		
		// Converts the screen point to world space and keeps the clone's own depth.
		Vector3 pos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(posX, posY, this.initPosZ));
		objectSprite.transform.position = new Vector3(pos.x, pos.y, objectSprite.transform.position.z);
		
		this.objectImage = objectSprite;
	}

	public Obstacle CreateMapObject(string name)
	{
		for(int i = 0; i < this.mapObjects.Length; i++)
		{
			// Needs an exact name match. A null or empty name, or a name with no match, returns
			// null.
			if(!string.IsNullOrEmpty(name) && name == this.mapObjects[i].name)
			{
				Obstacle newObject = Instantiate(this.mapObjects[i]) as Obstacle;
				
				Vector3 pos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(initPosX, initPosY, initPosZ));
				newObject.transform.position = new Vector3(pos.x, pos.y, newObject.transform.position.z);
				
				return newObject;
			}
			
		}
		
		return null;
	}

	public Obstacle SetMapObject(Obstacle obstacle)
	{
		// Set methods move an instance that already exists to the screen centre and return it
		// unchanged otherwise.
		Vector3 pos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(initPosX, initPosY, initPosZ));
		obstacle.transform.position = new Vector3(pos.x, pos.y, obstacle.transform.position.z);
		
		return obstacle;
	}
	
	public Player CreatePlayer()
	{
		Player player = Instantiate(this.player) as Player;
		
		Vector3 pos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(initPosX, initPosY, initPosZ));
		player.transform.position = new Vector3(pos.x, pos.y, player.transform.position.z);
		return player;
	}
	
	public Player SetPlayer(Player player)
	{
		Vector3 pos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(initPosX, initPosY, initPosZ));
		player.transform.position = new Vector3(pos.x, pos.y, player.transform.position.z);
		return player;
	}

	public Zombie CreateZombie()
	{
		Zombie zombie = Instantiate(this.zombie) as Zombie;
		
		Vector3 pos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(initPosX, initPosY, initPosZ));
		zombie.transform.position = new Vector3(pos.x, pos.y, zombie.transform.position.z);
		return zombie;
	}
	
	public Zombie SetZombie(Zombie zombie)
	{
		Vector3 pos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(initPosX, initPosY, initPosZ));
		zombie.transform.position = new Vector3(pos.x, pos.y, zombie.transform.position.z);
		return zombie;
	}
	
	public Target CreateTarget()
	{
		Target target = Instantiate(this.target) as Target;
		
		Vector3 pos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(initPosX, initPosY, initPosZ));
		target.transform.position = new Vector3(pos.x, pos.y, target.transform.position.z);
		return target;
	}

	public Target SetTarget(Target target)
	{
		Vector3 pos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(initPosX, initPosY, initPosZ));
		target.transform.position = new Vector3(pos.x, pos.y, target.transform.position.z);
		return target;
	}
	
	/// <summary>
	/// Chooses the prefab by type string as noted on traps, then centres the clone on screen.
	/// </summary>
	public Trap CreateTrap(string type)
	{
		Trap trap = null;
		if(type == "trap")
		{
			trap = Instantiate(this.traps[0]) as Trap;
		}
		else if(type == "swamp")
		{
			trap = Instantiate(this.traps[1]) as Trap;
		}
		else if(type == "range")
		{
			trap = Instantiate(this.traps[1]) as Trap;
		}
		
		else if(type.Contains("_button"))
		{
			trap = Instantiate(this.traps[2]) as Trap;
		}	
		
		Vector3 pos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(initPosX, initPosY, initPosZ));
		trap.transform.position = new Vector3(pos.x, pos.y, trap.transform.position.z);
		return trap;
	}

	public Trap SetTrap(Trap trap)
	{
		Vector3 pos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(initPosX, initPosY, initPosZ));
		trap.transform.position = new Vector3(pos.x, pos.y, trap.transform.position.z);
		return trap;
	}
	
	public DoorKey CreateDoorKey()
	{
		DoorKey key = Instantiate(this.doorKey) as DoorKey;
		
		Vector3 pos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(initPosX, initPosY, initPosZ));
		key.transform.position = new Vector3(pos.x, pos.y, key.transform.position.z);
		return key;
	}

	public DoorKey SetDoorKey(DoorKey key)
	{
		Vector3 pos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(initPosX, initPosY, initPosZ));
		key.transform.position = new Vector3(pos.x, pos.y, key.transform.position.z);
		return key;
	}
	
	public SpecialTile CreateSpecialTile(string type)
	{
		SpecialTile specialTile = null;
		
		// Special tiles are not repositioned; the type string is written onto the new instance.
		if(type == "oneway")
		{
			specialTile = Instantiate(this.specialTiles[0]) as SpecialTile;
		}
		else if(type == "oneway_exit")
		{
			specialTile = Instantiate(this.specialTiles[1]) as SpecialTile;
		}
		else if(type == "twoway")
		{
			specialTile = Instantiate(this.specialTiles[2]) as SpecialTile;
		}
		else if(type == "twoway_two")
		{
			specialTile = Instantiate(this.specialTiles[3]) as SpecialTile;
		}
		else if(type == "bush")
		{
			specialTile = Instantiate(this.specialTiles[4]) as SpecialTile;
		}
		
		specialTile.type = type;
		
		return specialTile;
	}
	
	public SpecialTile SetSpecialTile(SpecialTile tile, string type)
	{
		// Only stamps the type; position is left as it is.
		tile.type = type;
		return tile;
	}
	
	public Weapon CreateWeapon(string assetName)
	{
		Weapon weapon = null;
		
		// Every asset name reaches the default branch and clones weapons[0].
		switch(assetName)
		{
			default:
				weapon = Instantiate(this.weapons[0]) as Weapon;
				break;
		}
		
		Vector3 pos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(initPosX, initPosY, initPosZ));
		weapon.transform.position = new Vector3(pos.x, pos.y, weapon.transform.position.z);
		return weapon;
	}

	public Weapon SetWeapon(Weapon weapon)
	{
		Vector3 pos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(initPosX, initPosY, initPosZ));
		weapon.transform.position = new Vector3(pos.x, pos.y, weapon.transform.position.z);
		return weapon;
	}

	public Zombie CreateHiddenZombie()
	{
		// Hidden zombies go to depth -5 and are flagged hidden, so their release uses the
		// hidden-object tile query and redraws placed highlights.
		Zombie zo = Instantiate(this.hiddenZombie) as Zombie;

		Vector3 pos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(initPosX, initPosY, initPosZ));
		zo.transform.position = new Vector3(pos.x, pos.y, -5.0f);
        zo.isHiddenObject = true;
		return zo;
	}

	public Zombie SetHiddenZombie(Zombie zo)
	{
		Vector3 pos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(initPosX, initPosY, initPosZ));
		zo.transform.position = new Vector3(pos.x, pos.y, -5.0f);
        zo.isHiddenObject = true;
		return zo;
	}

	public Zombie CreateHiddenZombieTrigger()
	{
		// Same placement and hidden flag as CreateHiddenZombie, cloned from the trigger prefab.
		Zombie zo = Instantiate(this.hiddenZombieTrigger) as Zombie;

		Vector3 pos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(initPosX, initPosY, initPosZ));
		zo.transform.position = new Vector3(pos.x, pos.y, -5.0f);
        zo.isHiddenObject = true;
		return zo;
	}

	public Zombie SetHiddenZombieTrigger(Zombie zo)
	{
		Vector3 pos = tk2dCam.camera.ScreenToWorldPoint(new Vector3(initPosX, initPosY, initPosZ));
		zo.transform.position = new Vector3(pos.x, pos.y, -5.0f);
        zo.isHiddenObject = true;
		return zo;
	}

	// BEGIN - ART KEY STYLE
	public T CreateGameObjectFromKey<T>(string episode, string collectionName, string key) where T: Component
	{
		// Resolves the key to a file name from the first row whose art_key equals it, then builds
		// through CreateGameObject.
		string fileName = string.Empty;
		
		#region idToArtKeyValue
		for(int i = 0; i < DataContainer.artDataInfoTableList.Count; i++)
		{
			Hashtable artDataInfoTable = DataContainer.artDataInfoTableList[i];
			
			if(artDataInfoTable["art_key"].ToString() == key)
			{
				fileName = artDataInfoTable["art_filename"].ToString();
				break;
			}
		}
		#endregion
		
		return CreateGameObject<T>(episode, collectionName, fileName);
	}
	// END - ART KEY STYLE
	
	public T CreateGameObject<T>(string episode, string collectionName, string filename) where T: Component
	{
		// Works on a clone of the template. T must derive from MapObject, because the added
		// component is cast to MapObject below.
		tk2dSprite sprite = Instantiate(this.sprite) as tk2dSprite;
		
		tk2dSpriteCollection collection = null;
		
		Debug.Log("CreateGameObject.episode : " + episode);
		
		// From here episode holds only the number, and the art-table match below compares against
		// that number.
		episode = episode.Replace("ep", string.Empty);
		
		int episodeNum = int.Parse(episode);
		
		tk2dSpriteCollection[] collectionList = null;
		
		if(episodeNum == 1)
		{
			collectionList = this.spriteCollections_ep1;
		}
		else if(episodeNum == 2)
		{
			collectionList = this.spriteCollections_ep2;
		}
		else if(episodeNum == 3)
		{
			collectionList = this.spriteCollections_ep3;
		}
		else if(episodeNum == 4)
		{
			collectionList = this.spriteCollections_ep4;
		}
		
		// The first collection list entry whose name contains collectionName is used, as in
		// MakdObjectImage.
		for(int i = 0; i < collectionList.Length; i++)
		{
			if(collectionList[i].name.Contains(collectionName))
			{
				collection = collectionList[i];
				break;
			}
		}
		
		
		string spriteName = string.Empty;
		tk2dSpriteCollectionData spData = collection.spriteCollection;
		
		tk2dSpriteDefinition[] spdef = spData.spriteDefinitions;
		
		//match it with the file name (for sub collection usage)
		for(int i = 0; i < spdef.Length; i++)
		{
			if(spdef[i].name.Contains(filename))
			{
				spriteName = spdef[i].name;
				break;
			}
			
		}
		
		sprite.SetSprite(spData, spriteName);
		sprite.gameObject.name = spriteName;
		
		// The sizes written below take precedence over any that MapObject.Awake derived from the
		// template collider.
		sprite.gameObject.AddComponent(typeof(T));
		
		BoxCollider2D boxCollider = sprite.gameObject.GetComponent<BoxCollider2D>();
		
		int sizeX = 0;
		int sizeY = 0;

		bool isFoundEqual = false;
		
		foreach(Hashtable artDataInfoTable in DataContainer.artDataInfoTableList)
		{
			// A row matches when art_episode contains the episode number, art_key contains
			// collectionName, and either file name contains the other. Because these are substring
			// tests, "1" also matches any art_episode holding that digit, and "tree" matches
			// "tree_01". The first matching row sets size, filename, collection and key.
			if(artDataInfoTable["art_episode"].ToString().Contains(episode) &&
				artDataInfoTable["art_key"].ToString().Contains(collectionName))
			{
				if(artDataInfoTable["art_filename"].ToString().Contains(filename)
					|| filename.Contains(artDataInfoTable["art_filename"].ToString()))
				{
					isFoundEqual = true;
					
				sizeX = int.Parse(artDataInfoTable["art_size_x"].ToString());
				sizeY = int.Parse(artDataInfoTable["art_size_y"].ToString());

					((MapObject)sprite.gameObject.GetComponent(typeof(T))).filename = artDataInfoTable["art_filename"].ToString();
					((MapObject)sprite.gameObject.GetComponent(typeof(T))).collectionName = artDataInfoTable["art_collection"].ToString();
					((MapObject)sprite.gameObject.GetComponent(typeof(T))).artKey = artDataInfoTable["art_key"].ToString();
					
					Debug.Log (artDataInfoTable["art_filename"].ToString() +" X : " + artDataInfoTable["art_size_x"].ToString() + " Y : " + artDataInfoTable["art_size_y"].ToString ());
					break;
				}
				
			}
		}
		
		// When no row matches, only an error is logged, and sizeX and sizeY stay 0.
		if(!isFoundEqual)
		{
			Debug.LogError ("NO EXIST FILENAME : " + filename);
		}
		
		boxCollider.center = new Vector2(0, 0);
		// Cell counts become collider size: 2x3 cells give 0.64 by 0.96.
		boxCollider.size = new Vector2(sizeX * 0.32f, sizeY * 0.32f);
		
		((MapObject)sprite.gameObject.GetComponent(typeof(T))).sizeX = sizeX;
		((MapObject)sprite.gameObject.GetComponent(typeof(T))).sizeY = sizeY;
		
		float initPosZ = 0;
		// Obstacles sit at depth -1 and every other type at -2.
		if(typeof(T) == typeof(Obstacle))
		{
			initPosZ = -1;
		}
		else
		{
			initPosZ = -2;
		}
		
		sprite.transform.position = new Vector3(sprite.transform.position.x, sprite.transform.position.y, initPosZ);
		
		// Returns the component added above, typed as T.
		return sprite.gameObject.GetComponent<T>();
	}
	
	public List<string> GetSpriteNameList(string episode, string collectionName)
	{
		// Needs an episode of exactly "ep1" to "ep4". The chosen collection's name must contain
		// both the episode and collectionName. The method returns every definition name, or null
		// when there are none.
		List<string> spriteNameList = new List<string>();
		
		tk2dSpriteCollection spriteCollection = null;
		
		if(episode == "ep1")
		{
			for(int i = 0; i < spriteCollections_ep1.Length; i++)
			{
				if(spriteCollections_ep1[i].name.Contains(episode)
					&& spriteCollections_ep1[i].name.Contains(collectionName))
				{
					spriteCollection = spriteCollections_ep1[i];
					break;
				}
			}
		}
		else if(episode == "ep2")
		{
			for(int i = 0; i < spriteCollections_ep2.Length; i++)
			{
				if(spriteCollections_ep2[i].name.Contains(episode)
					&& spriteCollections_ep2[i].name.Contains(collectionName))
				{
					spriteCollection = spriteCollections_ep2[i];
					break;
				}
			}
		}
		else if(episode == "ep3")
		{
			for(int i = 0; i < spriteCollections_ep3.Length; i++)
			{
				if(spriteCollections_ep3[i].name.Contains(episode)
					&& spriteCollections_ep3[i].name.Contains(collectionName))
				{
					spriteCollection = spriteCollections_ep3[i];
					break;
				}
			}
		}
		else if(episode == "ep4")
		{
			for(int i = 0; i < spriteCollections_ep4.Length; i++)
			{
				if(spriteCollections_ep4[i].name.Contains(episode)
					&& spriteCollections_ep4[i].name.Contains(collectionName))
				{
					spriteCollection = spriteCollections_ep4[i];
					break;
				}
			}
		}
		
		tk2dSpriteCollectionData spData = spriteCollection.spriteCollection;

		tk2dSpriteDefinition[] spdef = spData.spriteDefinitions;
		
		for(int i = 0; i < spdef.Length; i++)
		{
			 spriteNameList.Add(spdef[i].name);
		}
		
		if(spriteNameList.Count > 0)
		{
			return spriteNameList;
		}
		
		return null;
		
	}
	
	//GET - ART KEY STYLE
	public List<string> GetSpriteKeyList(string episode, string collectionName)
	{
		List<string> spriteKeyList = new List<string>();
		
		foreach(Hashtable artDataInfoTable in DataContainer.artDataInfoTableList)
		{
			// Both filters are substring tests on art_key alone.
			if(artDataInfoTable["art_key"].ToString().Contains(episode)
				&& artDataInfoTable["art_key"].ToString().Contains(collectionName))
			{
				spriteKeyList.Add(artDataInfoTable["art_key"].ToString());
			}
		}
		
		// Removes repeated keys. For [a, b, a, a] the first pass gives [b, a, a], the restart
		// gives [b, a], and the loop ends there.
		for(int i = 0; i < spriteKeyList.Count; )
		{
			bool isAggregated = false;
			string filenameRef = spriteKeyList[i];
			for(int j = (i + 1); j < spriteKeyList.Count; j++)
			{
				if(filenameRef == spriteKeyList[j])
				{
					// Remove deletes the first occurrence of the value, which lies at or before i.
					// The later copy therefore survives and the order can shift.
					spriteKeyList.Remove(spriteKeyList[j]);
					isAggregated = true;
				}
			}
			if(isAggregated)
			{
				// Removals shift indices, so the scan restarts from 0 until a full pass finds no
				// duplicate.
				i = 0;
			}
			else
			{
				i++;
			}
		}
		
		// Returns null rather than an empty list when no key matched.
		if(spriteKeyList.Count > 0)
		{
			return spriteKeyList;
		}
		
		return null;
		
	}
	
	//GET - ART KEY STYLE
	public List<string> GetSpriteKeyList(string episode, string collectionName, string type)
	{
		// Keeps the keys that contain type. Unlike the base overload, it returns an empty list
		// when nothing matched.
		List<string> spriteKeyList = this.GetSpriteKeyList(episode, collectionName);
		
		List<string> tempKeyList = new List<string>();
		
		if(spriteKeyList == null)
		{
			return tempKeyList;
		}
		
		for(int i = 0; i < spriteKeyList.Count; i++)
		{
			if(spriteKeyList[i].Contains(type))
			{
				tempKeyList.Add(spriteKeyList[i]);
			}
		}
		
		return tempKeyList;
	}
	
	// GET - ART KEY STYLE
	public List<string> GetSpriteKeyListFromType(string episode, string collectionName, string dataType)
	{
		
		List<string> spriteKeyList = new List<string>();
		
		foreach(Hashtable artDataInfoTable in DataContainer.artDataInfoTableList)
		{
			// Requires exact equality on the data type, episode and collection columns, unlike the
			// substring tests in GetSpriteKeyList.
			if(artDataInfoTable["art_data_type"].ToString() == dataType
				&& artDataInfoTable["art_episode"].ToString() == episode
				&& artDataInfoTable["art_collection"].ToString() == collectionName)
			{
				spriteKeyList.Add(artDataInfoTable["art_key"].ToString());
				
			}
		}
		
		// Uses the same restart-on-removal pass as GetSpriteKeyList.
		for(int i = 0; i < spriteKeyList.Count; )
		{
			bool isAggregated = false;
			string filenameRef = spriteKeyList[i];
			for(int j = (i + 1); j < spriteKeyList.Count; j++)
			{
				if(filenameRef == spriteKeyList[j])
				{
					spriteKeyList.Remove(spriteKeyList[j]);
					isAggregated = true;
				}
			}
			if(isAggregated)
			{
				i = 0;
			}
			else
			{
				i++;
			}
		}
		
		// Returns null rather than an empty list when no row matched.
		if(spriteKeyList.Count > 0)
		{
			return spriteKeyList;
		}
		
		return null;
	
	}

}
