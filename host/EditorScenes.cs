using System;
using System.Linq;
using UnityEngine;
using static Placeholders;

/// <summary>
/// The developer's editor ("LevelAndScaleMaker", then "MapEditor") and the old prototype stage
/// ("Stage7"). The editor's sprite collections are blank placeholders named as the code looks
/// them up, by episode and kind.
/// </summary>
public static partial class Scenes
{
	static readonly string[] spriteKinds = { "people", "zombie", "bg", "object", "deco" };

	static tk2dSpriteCollection[] Collections(int episode, params string[] kinds)
	{
		return kinds.Select(kind => EngineLoop.Asset(() =>
		{
			GameObject go = new GameObject("ep" + episode + "_" + kind);
			tk2dSpriteCollection collection = go.AddComponent<tk2dSpriteCollection>();
			collection.spriteCollection = go.AddComponent<tk2dSpriteCollectionData>();
			// The start and end positions' sprites, by the names the editor looks them up by.
			if (kind == "people")
				collection.spriteCollection.spriteDefinitions = new[] { "player_jack_idle", "player_jack_attack" }.Select(n => new tk2dSpriteDefinition { name = n }).ToArray();
			return collection;
		})).ToArray();
	}

	static void LevelAndScaleMaker()
	{
		Root("LevelAndScaleMaker", typeof(LevelAndScaleMaker));
	}

	static void MapEditor()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<tk2dCamera>();
		camera.transform.position = new Vector3(0, 0, -10);
		Root("MapEditorManager", typeof(MapEditorManager));
		Root("TileFactory", typeof(TileFactory));
		Root("MapObjectContainer", typeof(MapObjectContainer));

		TileFactory tiles = Get<TileFactory>();
		tiles.tilePrefab = EngineLoop.Asset(() =>
		{
			GameObject t = new GameObject("tile");
			t.AddComponent<tk2dSprite>();
			Box(t, 0.32f, 0.32f);
			Tile tile = t.AddComponent<Tile>();
			tile.border = Part("border", t.transform);
			return tile;
		});
		tiles.tileCollectionList = Enumerable.Range(1, 4).SelectMany(e => Collections(e, "bg", "deco")).ToArray();

		MapObjectContainer container = Get<MapObjectContainer>();
		container.sprite = EngineLoop.Asset(() =>
		{
			GameObject s = new GameObject("sprite");
			Box(s, 0.32f, 0.32f);
			s.AddComponent<Rigidbody2D>().isKinematic = true;
			return s.AddComponent<tk2dSprite>();
		});
		container.spriteCollections_ep1 = Collections(1, spriteKinds);
		container.spriteCollections_ep2 = Collections(2, spriteKinds);
		container.spriteCollections_ep3 = Collections(3, spriteKinds);
		container.spriteCollections_ep4 = Collections(4, spriteKinds);
		Func<string, Zombie> hidden = name => EngineLoop.Asset(() =>
		{
			// One tile, under a body as the editor's other pieces are; the engine gives a prefab's
			// unset strings as "".
			GameObject z = new GameObject(name);
			z.AddComponent<tk2dSprite>();
			Box(z, 0.3f, 0.3f);
			z.AddComponent<Rigidbody2D>().isKinematic = true;
			z.AddComponent<tk2dTextMesh>();
			Zombie zombie = z.AddComponent<Zombie>();
			zombie.assetName = zombie.filename = zombie.artKey = zombie.collectionName = zombie.type = zombie.direction = "";
			return zombie;
		});
		container.hiddenZombie = hidden("hiddenZombie");
		container.hiddenZombieTrigger = hidden("hiddenZombieTrigger");
		Empty.UnionWith(new[] { "MapObjectContainer.mapObjects", "MapObjectContainer.player", "MapObjectContainer.target", "MapObjectContainer.zombie",
			"MapObjectContainer.traps", "MapObjectContainer.doorKey", "MapObjectContainer.specialTiles", "MapObjectContainer.weapons", "MapObjectContainer.objectImage" });
	}

	/// <summary>The prototype's first scene: its music player, which goes on to "Stage7".</summary>
	static void Prototype()
	{
		Root("SoundMgr", typeof(SoundMgr)).AddComponent<AudioSource>();
	}

	/// <summary>A prototype stage: the board StageMgr lays out from its design table.</summary>
	static void PrototypeStage()
	{
		// The player wakes first: the stage manager sorts it as it lays out the board.
		GameObject player = Root("Player", typeof(PlayerMgr));
		player.AddComponent<AudioSource>();
		Root("StageMgr", typeof(StageMgr)).AddComponent<AudioSource>();
		StageMgr stage = Get<StageMgr>();
		stage.player = player;
		Part("body", stage.player.transform).AddComponent<SpriteRenderer>().gameObject.AddComponent<Animator>();
		stage.player.GetComponent<PlayerMgr>().conflictMgr = Root("ConflictMgr", typeof(ConflictMgr));
		stage.girlFriend = Part("GirlFriend", null);
		Part("body", stage.girlFriend.transform).AddComponent<SpriteRenderer>().gameObject.AddComponent<Animator>();
		GameObject[] zombies = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			zombies[i] = Part("zombie" + (i + 1), null, 0, 0, "Zombie");
			zombies[i].AddComponent<ZombieManager>();
			Part("body", zombies[i].transform).AddComponent<Animator>();
			Box(Part("Sight(Clone)", zombies[i].transform, 0, -1), 0.8f, 0.8f);
		}
		stage.zombie1 = zombies[0];
		stage.zombie2 = zombies[1];
		stage.zombie3 = zombies[2];
	}
}
