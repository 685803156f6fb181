/*
 * Builds the "Stage" scene and the prefab tables StageManager places on the board. Stage sets
 * array lengths and the layer rule first, then creates the camera and every manager root. It
 * builds the player, then fills StageManager's prefab fields from the builders below. Each builder
 * runs inside EngineLoop.Asset, so its objects stay outside the scene. Fields are set by hand
 * before a script's Fill, because Fill only replaces null references and empty arrays; FillScene
 * then fills what is left, and the links and hides that need filled objects come after it. Part,
 * Box and Script are also used by the editor and prototype scenes.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Placeholders;

/// <summary>
/// The "Stage" scene: the managers at its root, the player, the camera, the HUD and modals, and
/// the prefabs StageManager builds the board from. A prefab carries the components and children
/// the game's code looks up on it, at the grid offsets the code compares, with the tags and
/// trigger boxes its collision handlers test.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// The only rule between these two layers is the ignored collision set in StageLengths, plus
	/// the layers given to the arrow body and the "range" shooter.
	/// </summary>
	const int ArrowLayer = 11, ShooterLayer = 12;

	/// <summary>
	/// Must run before any stage script is filled, because Fill reads Lengths when it makes an
	/// empty array: StageUI.ingameImage gets 7 placeholders instead of DefaultLength's 5.
	/// </summary>
	static void StageLengths()
	{
		Lengths["GlobalSightManager.globalSights"] = 40;
		Lengths["BubbleManager.profileSprites"] = 40;
		Lengths["PlayerManager.audioClips"] = 9;
		Lengths["PlayerManager.citizenClips"] = 4;
		Lengths["InGameMission.missionImageList"] = 6;
		Lengths["InGameMission.missionImage"] = Lengths["InGameMission.missionValue"] = 3;
		Lengths["InGameMission.missionStar"] = Lengths["InGameMission.missionText"] = 3;
		Lengths["InGameKey.keyObject"] = Lengths["InGameKey.keyIconObject"] = 3;
		Lengths["StageUI.ingameImage"] = 7;
		Lengths["StageUI.ingameText"] = 3;
		Lengths["PauseModal.buttons"] = 3;
		Lengths["ClearModal.starAnimation"] = Lengths["ClearModal.effectStar"] = Lengths["ClearModal.fStarAlpha"] = 3;
		Lengths["ClearModal.buttonAnimation"] = 4;
		Lengths["CollectionGetPopup.text"] = 3;
		Lengths["StageManager.gradations"] = Lengths["StageManager.bgMaterials"] = 4;
		// Left out of every fill, so this field stays null.
		Empty.Add("PauseModal.effectCameraRender");
		// The project's layer collision matrix: an arrow passes out of its own shooter.
		Physics2D.IgnoreLayerCollision(ArrowLayer, ShooterLayer);
	}

	/// <summary>
	/// A plain object without a RectTransform, unlike Placeholders.Child; x and y are in cells,
	/// local to the parent, or world positions when there is no parent.
	/// </summary>
	static GameObject Part(string name, Transform parent, float x = 0, float y = 0, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		// SetParent with false keeps local values, and the position set next is then taken
		// relative to the parent.
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// Boxes are triggers unless false is passed; the solid ones are obstacle cells, walls, the
	/// shooter's block and the save disc.
	/// </summary>
	static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = true)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Fills the script as soon as it is added, so references the caller sets afterwards replace
	/// placeholders rather than being kept by Fill.
	/// </summary>
	static T Script<T>(GameObject go) where T : MonoBehaviour
	{
		T script = go.AddComponent<T>();
		// Inside an Asset build the object is outside the scene, so Fill runs in prefab mode and
		// leaves references to scene scripts null instead of linking prefabs to scene roots.
		Fill(script, go.isAssetObject());
		return script;
	}

	/// <summary>
	/// Any object missing from EngineLoop.SceneObjects counts as an asset.
	/// </summary>
	static bool isAssetObject(this GameObject go) { return !EngineLoop.SceneObjects.Contains(go); }

	/// <summary>A sprite child with its animator, as every board piece has.</summary>
	static GameObject Sprite(Transform parent, string name = "sprite", string tag = "Untagged")
	{
		// Board pieces get the tk2d sprite, its animator and a MeshRenderer on one child; the tag
		// lets collision code tell sides apart, e.g. "FenceL".
		GameObject go = Part(name, parent, 0, 0, tag);
		go.AddComponent<tk2dSprite>();
		go.AddComponent<tk2dSpriteAnimator>();
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static GameObject Asset(Func<GameObject> build) { return EngineLoop.Asset(build); }

	static void Stage()
	{
		StageLengths();
		// An orthographic size of 8.5 shows 17 units from top to bottom.
		GameObject camera = Part("Main Camera", null, 0, 0, "MainCamera");
		camera.AddComponent<Camera>().orthographicSize = 8.5f;
		camera.transform.position = new Vector3(0, 0, -500);
		// The kinematic body gives the limit sensors parented to the camera a rigidbody to report
		// trigger contacts through.
		camera.AddComponent<Rigidbody2D>().isKinematic = true;

		Root("OrderManager", typeof(OrderManager));
		// Both end-position scripts share one object, which becomes stage.exit.
		GameObject exit = Root("EndPosition", typeof(EndPositionManager), typeof(EndPosition));
		Root("StageManager", typeof(StageManager));
		// Each manager gets its own root object, named after its type.
		foreach (Type t in new[] { typeof(TkAnimationManager), typeof(MissionManager), typeof(KeyManager), typeof(CostumeManager),
			typeof(CameraManager), typeof(TouchManager), typeof(CameraMoveLimitManager), typeof(LoadingManager), typeof(TrackingManager),
			typeof(GlobalSightManager), typeof(ConflictManager), typeof(SoundManager), typeof(AchieveManager), typeof(BubbleManager),
			typeof(CheckPointManager), typeof(ParticleManager), typeof(StuckManager), typeof(TimeScaleManager), typeof(UIDebug),
			typeof(MistManager), typeof(InGameKey), typeof(StageUI), typeof(RecodeUI), typeof(ZombieUIButtonPause), typeof(PauseModal),
			typeof(ClearModal) })
			Root(t.Name, t);
		Get<ConflictManager>().gameObject.AddComponent<AudioSource>();
		Get<SoundManager>().gameObject.AddComponent<AudioSource>();
		// Must come after the roots above: Player links its manager to Get<StageManager>().
		GameObject player = Player(camera.transform);
		for (int i = 0; i < 4; i++)
		{
			GameObject sensor = Part("limit" + i, camera.transform);
			Box(sensor, 0.5f, 0.5f);
			// i is cast to the enum, so sensor 0 takes LimitArea's first value, and so on.
			Script<CameraMoveLimitCheck>(sensor).limitArea = (CameraMoveLimitCheck.LimitArea)i;
		}

		StageManager stage = Get<StageManager>();
		stage.player = player;
		stage.exit = exit;
		stage.background = Part("background", stage.transform);
		stage.background.AddComponent<MeshRenderer>();
		stage.MoveLimitTargets = new GameObject[4];
		string[] limitTags = { "LimitRight", "LimitLeft", "LimitDown", "LimitUp" };
		for (int i = 0; i < 4; i++)
		{
			stage.MoveLimitTargets[i] = Part(limitTags[i], null, 0, 0, limitTags[i]);
			// Right and Left (i below 2) become 1-wide, 1000-tall bars; Down and Up become
			// 1000-wide, 1-tall bars; all start at the origin.
			Box(stage.MoveLimitTargets[i], i < 2 ? 1 : 1000, i < 2 ? 1000 : 1);
		}
		stage.tutorial = Part("tutorial", stage.transform);
		TutorialButtonUI tutorial = stage.tutorial.AddComponent<TutorialButtonUI>();
		// The tutorial script points at its own object, and it is filled now so the pause modal
		// can reuse stage.tutorial below.
		tutorial.tutorial = stage.tutorial;
		Fill(tutorial, false);
		// Table order is guard, watcher, runner, boss; index 0, the guard, is the one the hidden
		// trigger uses.
		stage.zombies = new[] { "guard", "watcher", "runner", "boss" }.Select(ZombiePrefab).ToArray();
		// Width steps slowest: i=0 gives 1x1, i=1 gives 1x2, i=3 gives 2x1, and i=8 gives 3x3.
		stage.obstacles = Enumerable.Range(0, 9).Select(i => Obstacle(i / 3 + 1, i % 3 + 1)).ToArray();
		stage.tile = Asset(() => { GameObject t = Part("tile", null); Sprite(t.transform); return t; });
		stage.fences = Fences();
		stage.traps = Traps();
		stage.doors = Doors();
		stage.specials = Specials();
		stage.items = Items();
		stage.checkpoint = CheckPoint();
		stage.tipBoard = TipBoard();
		// Built after the zombie and obstacle tables because it links their first entries.
		stage.hiddenTrigger = Asset(() =>
		{
			GameObject t = Part("hiddenTrigger", null);
			Box(t, 0.8f, 0.8f);
			TriggerManager trigger = Script<TriggerManager>(t);
			trigger.zombie = stage.zombies[0];
			trigger.brokenObject = stage.obstacles[0];
			return t;
		});
		stage.crow = Asset(() => { GameObject c = Part("crow", null); Box(c, 0.8f, 0.8f); Script<CrowManager>(c); return c; });
		// Each name must be a public field of StageManager; the foreach variable is new on each
		// pass, so each lambda names its own asset.
		foreach (string fx in new[] { "fxBloodArrowFront", "fxBloodArrowBack", "fxDieByWatcher", "fxDieByRunner", "fxDieByTanker" })
			typeof(StageManager).GetField(fx).SetValue(stage, Asset(() => Part(fx, null)));
		// Runs after every hand-set field, so only the fields still empty, such as tipPopup,
		// saveDiscPopup, pauseButton and missionInGame, get placeholders; the lines below read
		// those.
		Fill(stage, false);

		ZombieUIButtonPause pause = Get<ZombieUIButtonPause>();
		pause.tutorial = stage.tutorial;
		pause.tip = stage.tipPopup.gameObject;
		pause.saveDisc = stage.saveDiscPopup.gameObject;
		Get<PauseModal>().tutorial = stage.tutorial;
		ClearModal clear = Get<ClearModal>();
		clear.pauseButton = stage.pauseButton;
		clear.inGameMissionUI = stage.missionInGame.gameObject;
		clear.collectionPopup = Part("collectionPopup", clear.transform);
		// The popup's close button needs a collection group for its closing handler, so a bare
		// CollectionGroup asset is made for it here.
		CollectionDetail(Script<CollectionGetPopup>(clear.collectionPopup).popup,
			EngineLoop.Asset(() => Part("CollectionGroup", null).AddComponent<CollectionGroup>()));
		// Its OK button closes it; the result's Menu and Retry wait for that.
		Part("okButton", clear.collectionPopup.transform).AddComponent<Button>().onClick.AddListener(() => clear.collectionPopup.SetActive(false));
		// Each of these four managers has a public field named playerTr, set by reflection to the
		// player's transform.
		foreach (MonoBehaviour mb in new MonoBehaviour[] { Get<CameraManager>(), Get<GlobalSightManager>(), Get<StuckManager>(), Get<TouchManager>() })
			mb.GetType().GetField("playerTr").SetValue(mb, player.transform);
		// Fetched before FillScene, which clears the root list that Get searches.
		PauseModal pauseModal = Get<PauseModal>();
		FillScene();
		// The tracking sights are placeholders that exist only once FillScene has run, so they get
		// the player here.
		foreach (TrackingSight sight in UnityEngine.Object.FindObjectsOfType<TrackingSight>()) sight.playerTr = player.transform;

		// The tip and save-disc popups are the type that keeps the text their callers write.
		stage.tipPopup.type = stage.saveDiscPopup.type = -1;
		Hide(clear, pauseModal);
		// The result's buttons grow in one after another, each by its own clip.
		foreach (Animation button in clear.buttonAnimation) button.clip = new AnimationClip { name = "ButtonScaleUpSlow", length = 0.5f };
		Hide(clear.buttonAnimation);
		Hide(clear.everyplay);
		// The perfect star starts hidden; the shake a three-star result plays shows it.
		clear.perfectStar.transform.SetParent(clear.shakeClear.transform, false);
		clear.shakeClear.clip = new AnimationClip { name = "ShakeClear2", length = 1f };
		// A key of 1 at time 0 sets the star active, so playing the shake shows the star, which
		// starts hidden on the next line.
		clear.shakeClear.clip.SetCurve("perfectStar", typeof(GameObject), "m_IsActive", new AnimationCurve(new Keyframe(0, 1)));
		Hide(clear.perfectStar);
		Hide(stage.tipPopup, stage.saveDiscPopup);
		Hide(stage.tutorial, stage.fadeObject, clear.collectionPopup, clear.hiddenStagePopup);
	}

	/// <summary>The player: its own cell's box, four probes on the neighbouring cells that tell
	/// what blocks a move, and four markers on them that show where the player may step. A probe
	/// reaches from the shared edge to the cell's middle: it meets what stands on the cell and a
	/// wall on that edge, not a wall on the cell's other edges.</summary>
	static GameObject Player(Transform camera)
	{
		GameObject player = Root("Player", typeof(PlayerManager));
		player.tag = "Player";
		Box(player, 0.8f, 0.8f);
		player.AddComponent<Rigidbody2D>().isKinematic = true;
		player.AddComponent<AudioSource>();
		PlayerManager manager = player.GetComponent<PlayerManager>();
		string[] areas = { "LeftArea", "RightArea", "UpArea", "DownArea" };
		Vector2[] offsets = { new Vector2(-1, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(0, -1) };
		GameObject movable = Part("MovableObject", player.transform);
		manager.MovableObject = movable;
		manager.movableManagers = new MovableManager[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject probe = Part(areas[i], player.transform, offsets[i].x, offsets[i].y, "PlayerArea");
			// Side probes are 0.5 wide and 0.2 tall, while up and down probes are 0.2 wide and 0.5
			// tall.
			BoxCollider2D box = Box(probe, offsets[i].x != 0 ? 0.5f : 0.2f, offsets[i].x != 0 ? 0.2f : 0.5f);
			// Pulls each probe a quarter cell back toward the player: the right probe sits at x=1
			// with offset -0.25, so it spans x 0.5 to 1.0, from the shared edge to the cell's
			// middle.
			box.offset = -offsets[i] * 0.25f;
			// i is cast to PlayerCtrl.Direction, so areas and offsets must stay in the enum's
			// order.
			probe.AddComponent<PlayerCtrl>().direction = (PlayerCtrl.Direction)i;
			// Each marker sits on the same neighbouring cell as its probe, under MovableObject.
			GameObject marker = Part("movable" + i, movable.transform, offsets[i].x, offsets[i].y);
			manager.movableManagers[i] = Script<MovableManager>(marker);
		}
		manager.stageManager = Get<StageManager>().gameObject;
		manager.cameraTr = camera;
		// Filled after the links above, which Fill keeps.
		Fill(manager, false);
		return player;
	}

	/// <summary>A zombie: its box on its cell, and a line of sight cells authored facing down.</summary>
	static GameObject ZombiePrefab(string type)
	{
		return Asset(() =>
		{
			GameObject z = Part("zombie_" + type, null, 0, 0, "Zombie");
			Box(z, 0.8f, 0.8f);
			z.AddComponent<Rigidbody2D>().isKinematic = true;
			z.AddComponent<AudioSource>();
			ZombieManager zombie = z.AddComponent<ZombieManager>();
			zombie.sightManager = Part("sightManager", z.transform);
			zombie.sightManager.AddComponent<SightMgr>();
			zombie.zombieUI = Part("zombieUI", z.transform);
			Part("eye", zombie.zombieUI.transform).AddComponent<tk2dSpriteAnimator>();
			GameObject weapon = Part("weapon", zombie.zombieUI.transform);
			weapon.AddComponent<tk2dSpriteAnimator>();
			weapon.AddComponent<MeshRenderer>();
			zombie.moveTargetObject = Part("moveTarget", z.transform);
			zombie.moveTargetObject.AddComponent<SpriteRenderer>();
			zombie.moveTargetObject.AddComponent<Animation>();
			zombie.hitParticle = Asset(() => { GameObject hit = Part("hitParticle", null); hit.AddComponent<MeshRenderer>(); return hit; });
			zombie.sightManagers = new SightManager[4];
			for (int i = 0; i < 4; i++)
			{
				// The sight cells run straight down: i=0 is at (0,-1) and i=3 is at (0,-4).
				GameObject cell = Part("sight" + i, z.transform, 0, -(i + 1));
				SightManager sight = cell.AddComponent<SightManager>();
				sight.box = Box(cell, 0.8f, 0.8f);
				sight.mesh = cell.AddComponent<MeshRenderer>();
				zombie.sightManagers[i] = sight;
			}
			// Prefab mode: references to scene scripts stay null on the zombie.
			Fill(zombie, true);
			return z;
		});
	}

	/// <summary>An obstacle of w by h cells: one sprite, one blocking box per cell.</summary>
	static GameObject Obstacle(int w, int h)
	{
		return Asset(() =>
		{
			GameObject o = Part("obstacle" + w + "x" + h, null);
			Sprite(o.transform);
			for (int x = 0; x < w; x++)
				for (int y = 0; y < h; y++)
					Box(Part("cell", o.transform, x, y, "Object"), 0.9f, 0.9f, false);
			return o;
		});
	}

	/// <summary>Fences in StageManager's table order: L R U D, LR LU LD RU RD UD, LRU LRD LUD RUD, LRUD.</summary>
	static GameObject[] Fences()
	{
		// 15 sets: the four single sides, the six pairs, the four triples, then all four.
		string[] sets = { "L", "R", "U", "D", "LR", "LU", "LD", "RU", "RD", "UD", "LRU", "LRD", "LUD", "RUD", "LRUD" };
		return sets.Select(set => Asset(() =>
		{
			GameObject f = Part("fence" + set, null);
			foreach (char side in set)
			{
				// Half a cell out from the middle, toward the named side.
				Vector2 edge = side == 'L' ? new Vector2(-0.5f, 0) : side == 'R' ? new Vector2(0.5f, 0) : side == 'U' ? new Vector2(0, 0.5f) : new Vector2(0, -0.5f);
				Sprite(f.transform, "sprite" + side, "Fence" + side);
				GameObject wall = Part("wall" + side, f.transform, edge.x, edge.y, "Fence");
				// A solid bar 0.2 thick and a full cell long, lying along that edge.
				Box(wall, side == 'L' || side == 'R' ? 0.2f : 1f, side == 'L' || side == 'R' ? 1f : 0.2f, false);
			}
			return f;
		})).ToArray();
	}

	static GameObject[] Traps()
	{
		GameObject arrow = Asset(() =>
		{
			GameObject a = Part("arrow", null);
			GameObject body = Part("body", a.transform);
			body.layer = ArrowLayer;
			body.AddComponent<tk2dSprite>();
			body.AddComponent<BulletState>();
			// A dynamic body with no gravity, on the arrow layer, which does not collide with the
			// shooter layer.
			body.AddComponent<Rigidbody2D>().gravityScale = 0;
			Box(body, 0.3f, 0.3f);
			return a;
		});
		Func<string, bool, GameObject> trap = (name, button) => Asset(() =>
		{
			GameObject t = Part(name, null);
			t.AddComponent<AudioSource>();
			// Only the button kinds get a trigger box on their root.
			if (button) Box(t, 0.8f, 0.8f);
			Sprite(t.transform).AddComponent<SpriteRenderer>();
			// Every trap kind shares the one arrow prefab as its bullet.
			Script<TrapManager>(t).bullet = arrow;
			return t;
		});
		GameObject range = trap("range", false);
		range.layer = ShooterLayer;
		EngineLoop.Asset(() => Box(Part("block", range.transform, 0, 0, "Object"), 0.9f, 0.9f, false));
		// Runs after the block is added, so the sprite and the block sit on the shooter layer as
		// well, and the range's own arrows pass through them.
		foreach (Transform child in range.transform) child.gameObject.layer = ShooterLayer;
		// Table order is trap, trap_button, swamp, range, range_button; only range is on the
		// shooter layer.
		return new[] { trap("trap", false), trap("trap_button", true), trap("swamp", false), range, trap("range_button", true) };
	}

	static GameObject[] Doors()
	{
		Func<string, Vector2, GameObject> gate = (name, edge) => Asset(() =>
		{
			GameObject d = Part(name, null);
			d.AddComponent<AudioSource>();
			// A wall on the left or right edge stands upright, 0.2 by 1; a wall on the top or
			// bottom edge lies flat, 1 by 0.2.
			bool side = edge.x != 0;
			Box(Part("wall", d.transform, edge.x, edge.y, "Fence"), side ? 0.2f : 1f, side ? 1f : 0.2f, false);
			Sprite(d.transform);
			Script<DoorManager>(d);
			return d;
		});
		Func<int, GameObject> locked = set => Asset(() =>
		{
			GameObject d = Part("door" + set, null);
			GameObject door = Part("lock", d.transform);
			KeyCheck check = door.AddComponent<KeyCheck>();
			check.box = Box(door, 0.8f, 0.8f);
			// Only door set 1 gets a sprite, and its animator goes to the key check; sets 2 and 3
			// have none.
			if (set == 1) check.doorAnimator = Sprite(d.transform).GetComponent<tk2dSpriteAnimator>();
			Fill(check, true);
			return d;
		});
		GameObject key = Item("key", ItemManager.ItemType.Key);
		// The key pick-up sits at index 1 and index 2 stays null; the gates come next, then the
		// three locked sets.
		return new[] { gate("gate_down", new Vector2(0, -0.5f)), key, null, gate("gate_up", new Vector2(0, 0.5f)),
			gate("gate_left", new Vector2(-0.5f, 0)), gate("gate_right", new Vector2(0.5f, 0)), locked(1), locked(2), locked(3) };
	}

	static GameObject[] Specials()
	{
		GameObject bush = Asset(() =>
		{
			GameObject b = Part("bush", null);
			Box(b, 0.9f, 0.9f);
			Script<BushCheck>(b);
			return b;
		});
		Func<string, GameObject> manhole = name => Asset(() =>
		{
			GameObject m = Part(name, null);
			Box(m, 0.8f, 0.8f);
			Sprite(m.transform);
			Script<SpecialManager>(m);
			return m;
		});
		return new[] { bush, manhole("manhole_enter"), manhole("manhole_exit") };
	}

	/// <summary>A pick-up: the item's box and manager on the root, its sprite, its idle sparkle.</summary>
	static GameObject Item(string name, ItemManager.ItemType type)
	{
		return Asset(() =>
		{
			GameObject i = Part(name, null);
			Box(i, 0.8f, 0.8f);
			Sprite(i.transform);
			ItemManager item = i.AddComponent<ItemManager>();
			item.itemType = type;
			// A citizen carries one skin renderer child, given before Fill so the array is kept.
			if (type == ItemManager.ItemType.Citizen) item.citizenSkins = new[] { Part("skin", i.transform).AddComponent<SkinnedMeshRenderer>() };
			Fill(item, true);
			return i;
		});
	}

	static GameObject[] Items()
	{
		GameObject collection = Asset(() =>
		{
			GameObject c = Part("collection", null);
			GameObject piece = Part("piece", c.transform);
			Box(piece, 0.8f, 0.8f);
			Sprite(piece.transform);
			Script<CollectionManager>(piece);
			return c;
		});
		// Index 1 stays null; the three citizens take indexes 4 to 6.
		return new[] { Item("weapon", ItemManager.ItemType.Weapon), null, Item("article", ItemManager.ItemType.Article), collection,
			Item("citizen1", ItemManager.ItemType.Citizen), Item("citizen2", ItemManager.ItemType.Citizen), Item("citizen3", ItemManager.ItemType.Citizen) };
	}

	/// <summary>A checkpoint: the area the player crosses and the save disc tapped after it.</summary>
	static GameObject CheckPoint()
	{
		return Asset(() =>
		{
			GameObject c = Part("checkpoint", null);
			GameObject area = Part("area", c.transform);
			Box(area, 0.8f, 0.8f);
			CheckPointArea checkArea = area.AddComponent<CheckPointArea>();
			checkArea.tkAnimator = area.AddComponent<tk2dSpriteAnimator>();
			GameObject disc = Part("disc", c.transform);
			// The disc goes on layer 10, apart from the tip board's layer 9.
			disc.layer = 10;
			SaveDiscInput input = disc.AddComponent<SaveDiscInput>();
			input.box = Box(disc, 0.9f, 0.9f, false);
			// The disc's solid box starts disabled.
			input.box.enabled = false;
			Fill(input, true);
			// Links the area to its own disc, the one in the same prefab.
			checkArea.saveDiscInput = input;
			return c;
		});
	}

	/// <summary>A tip board: tapped on layer 9, and raised when the player stands by it.</summary>
	static GameObject TipBoard()
	{
		return Asset(() =>
		{
			GameObject t = Part("tipBoard", null);
			// The tip board's tap layer; its box is a trigger, and both scripts are filled in
			// prefab mode.
			t.layer = 9;
			Box(t, 0.9f, 0.9f);
			Script<TipInput>(t);
			Script<TipManager>(t);
			return t;
		});
	}
}
