/*
 * Tests that drive the map editor scene as a developer would, by pressing GUI buttons by their
 * label, typing into fields by index and dragging pieces with swipes. One test builds a stage and
 * saves it to XML. It then loads the stage back and plays it in the Stage scene. Other tests check
 * tile selection with fences and the stage-spot save. The prototype test boots the old Prototype
 * scene and checks where its board puts pieces.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The developer's map editor: a stage is made, saved where the game reads it, loaded
/// back and played; stage-spot mode saves an episode's spots.</summary>
public class EditorTests : EngineTest
{
	readonly string stageFolder;

	public EditorTests()
	{
		// The base constructor has already pointed Application.dataPath at the temporary storage
		// folder, so saved stages land there and are removed with it.
		stageFolder = Path.Combine(Application.dataPath, "Resources", "StageData");
		Directory.CreateDirectory(stageFolder);
		Program.Boot("LevelAndScaleMaker");
		EngineLoop.RunFrames(2);
	}

	/// <summary>
	/// Three frames give the editor time to react before the next press.
	/// </summary>
	static void Gui(string label) { GUI.Press(label); EngineLoop.RunFrames(3); }

	/// <summary>
	/// Text goes to the fields in on-screen order, so an empty string leaves that field blank.
	/// </summary>
	static void Type(params string[] fields)
	{
		for (int i = 0; i < fields.Length; i++) GUI.Type(i, fields[i]);
		EngineLoop.RunFrames(2);
	}

	static Vector2 OnScreen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }
	static Vector3 TileAt(int x, int y) { return MapEditorManager.tileFactory.GetTileFromPosition(x, y).transform.position; }

	/// <summary>Drags a placed piece onto a tile, as the developer does with the mouse.</summary>
	static void Drag(MapObject piece, int x, int y)
	{
		Input.Swipe(OnScreen(piece.transform.position), OnScreen(TileAt(x, y)));
		// The queued frames replay the swipe. The two extra frames let the piece settle. The
		// assertion then requires exactly one position, at the target tile.
		EngineLoop.RunFrames(Input.QueuedFrames + 2);
		Assert.True(piece.positions != null && piece.positions.Length == 1 && piece.positions[0].X == x && piece.positions[0].Y == y, piece.GetType().Name + " not at " + x + "," + y);
	}

	[Fact]
	public void AStageIsMadeSavedLoadedBackAndPlayed()
	{
		// The typed values become the stage size, 8 by 4, and the number in the saved file name,
		// StageData_2.
		Type("8", "4", "2", "1");
		Gui("Go to Map Editor");
		Gui("SETTING"); Gui("Make Start Position"); Drag(MapEditorManager.createdPlayer, 0, 1);
		Gui("Make End Position"); Drag(MapEditorManager.createdTarget, 7, 1); Gui("SETTING");
		Gui("ZOMBIE"); Gui("Make Zombie"); Drag(Object.FindObjectsOfType<Zombie>().Last(), 0, 0); Gui("ZOMBIE");
		Gui("OBSTACLE");
		// These two controls are found by their place in GUI.Drawn: the one after Flip and the one
		// just before the ep1_bg_box entry. The saved artKey later confirms which art was chosen.
		Gui("@" + (GUI.Drawn.FindIndex(c => c.label == "Flip") + 1));
		Gui("@" + (GUI.Drawn.FindIndex(c => c.label == "ep1_bg_box") - 1));
		Gui("Make MapObject"); Drag(MapEditorManager.justCreatedMapObject, 2, 2); Gui("OBSTACLE");
		Gui("TRAP"); Gui("Has Button"); Gui("Make Trap");
		// A trap with a button gives two pieces, the trap and its button, and each is dragged
		// separately.
		Drag(Object.FindObjectsOfType<Trap>().First(t => t.type == "trap"), 3, 0); Drag(Object.FindObjectsOfType<Trap>().First(t => t.type == "trap_button"), 6, 0); Gui("TRAP");
		Gui("DOOR"); Gui("door"); Gui("Make Door And Key");
		Drag(Object.FindObjectsOfType<Door>().Last(), 5, 1); Drag(Object.FindObjectsOfType<DoorKey>().Last(), 1, 2); Gui("DOOR");
		Gui("ITEM"); Gui("Make Item"); Drag(Object.FindObjectsOfType<Weapon>().Last(), 1, 0); Gui("ITEM");
		// The twoway special tile also gives a pair, an enter piece and an exit piece.
		Gui("SPECIAL"); Gui("twoway"); Gui("Make Special Tile");
		Drag(Object.FindObjectsOfType<SpecialTile>().First(s => s.type == "twoway_exit"), 6, 3);
		Drag(Object.FindObjectsOfType<SpecialTile>().First(s => s.type == "twoway_enter"), 1, 3); Gui("SPECIAL");
		// The trigger is made first, then the hidden zombie. The saved XML must hold both types.
		Gui("ZOMBIE"); Gui("HIDDEN ZOMBIE"); Gui("Make Trigger"); Drag(MapEditorManager.zombieList.Last(), 2, 3);
		Gui("Make Hidden Zombie"); Drag(MapEditorManager.zombieList.Last(), 5, 3); Gui("ZOMBIE");
		Gui("SAVE");

		string xml = File.ReadAllText(Path.Combine(stageFolder, "StageData_2.xml"));
		foreach (string part in new[] { "<stageSize>8,4</stageSize>", "<startPosition>0,1</startPosition>", "<endPosition>7,1</endPosition>",
			"<endPositionArtKey>ep1_people_target</endPositionArtKey>", "<artKey>ep1_bg_box</artKey>", "<type>trap</type>", "<type>trap_button</type>",
			"<type>door</type>", "<type>door_key</type>", "<type>weapon</type>", "<type>twoway_enter</type>", "<type>trigger</type>", "<type>hidden_guard</type>" })
			Assert.Contains(part, xml);

		// RESET stays in this scene. Field 4 names the stage to load. Nothing was saved for 9, so
		// the scene stays unchanged, while 2 opens MapEditor with the saved pieces.
		Gui("RESET");
		Assert.Equal("LevelAndScaleMaker", Application.loadedLevelName);
		GUI.Type(4, "9");
		Gui("LOAD");
		Assert.Equal("LevelAndScaleMaker", Application.loadedLevelName);
		GUI.Type(4, "2");
		Gui("LOAD");
		EngineLoop.RunFrames(30);
		Assert.Equal("MapEditor", Application.loadedLevelName);
		Assert.Equal(new[] { 0, 1 }, new[] { MapEditorManager.createdPlayer.positions[0].X, MapEditorManager.createdPlayer.positions[0].Y });
		Assert.Single(MapEditorManager.obstacleList);
		Assert.Contains(MapEditorManager.trapList, t => t.type == "trap" && t.button != null);
		Assert.Contains(MapEditorManager.zombieList, z => z.type == "hidden_guard" && z.trigger != null);

		Gui("PLAY");
		// PLAY must reach the Stage scene within 60 frames, and the loaded board must match what
		// was placed.
		Assert.True(Program.Until("Stage", 60));
		EngineLoop.RunFrames(30);
		Assert.Equal(new Vector3(0, 1, 15), StageManager.instance.player.transform.position);
		Assert.Equal(2, StageManager.instance.GetKeyChecks().Count + StageManager.instance.GetZombies().Count);
		Assert.Equal(2, StageManager.instance.GetSpecialManagers().Count);
		Assert.Single(StageManager.instance.stageData._hiddens);
		Assert.Single(Object.FindObjectsOfType<TriggerManager>());
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void SelectingATileKeepsItsFencesAndDoorFences()
	{
		// Only fields 3 and 4 are filled before LOAD.
		Type("", "", "", "1", "2");
		Gui("LOAD");
		EngineLoop.RunFrames(30);
		Tile fenced = MapEditorManager.tileFactory.GetTileFromPosition(3, 4), doorFenced = MapEditorManager.tileFactory.GetTileFromPosition(5, 2);
		Gui("FENCE");
		// The tap lands 8 pixels off the tile's centre along y. The tile must end up selected with
		// its single fence kept.
		Input.Tap(OnScreen(TileAt(3, 4)) + new Vector2(0, 8));
		EngineLoop.RunFrames(Input.QueuedFrames + 2);
		Assert.True(fenced.isSelected);
		Assert.Single(fenced.fences);

		Gui("FENCE"); Gui("DOOR"); Gui("door_fence");
		Input.Tap(OnScreen(TileAt(5, 2)) + new Vector2(8, 0));
		EngineLoop.RunFrames(Input.QueuedFrames + 2);

		Assert.True(doorFenced.isSelected);
		Assert.Single(doorFenced.doors);
	}

	[Fact]
	public void StageSpotModeSavesTheEpisodesSpots()
	{
		Type("8", "8", "0", "2");
		Gui("Go to Stage Editor");
		Input.Tap(OnScreen(TileAt(3, 4)));
		EngineLoop.RunFrames(Input.QueuedFrames + 2);
		// Per the checks below, the first two values become the spot's stageSpotID and stageID.
		Type("1", "101", "-1");
		Gui("Make Stage Spot");
		Gui("SAVE");

		string xml = File.ReadAllText(Path.Combine(stageFolder, "StageSpotData_2.xml"));
		// Spaces and line breaks are removed, so the two adjacent elements match whatever the
		// formatting.
		Assert.Contains("<stageSpotID>1</stageSpotID><stagePosition>3,4</stagePosition>", xml.Replace("\n", "").Replace(" ", ""));
		Assert.Contains("<stageID>101</stageID>", xml);
		Assert.Empty(EngineLoop.Errors);
	}
}

/// <summary>The old prototype stage: its board comes from the design table.</summary>
public class PrototypeTests : EngineTest
{
	[Fact]
	public void Stage7LaysOutItsBoardFromTheDesignTable()
	{
		// The Prototype boot must reach Stage7 within 30 frames. The board is then checked against
		// fixed positions, with the third zombie hidden.
		Program.Boot("Prototype");
		Assert.True(Program.Until("Stage7", 30));
		EngineLoop.RunFrames(2);

		StageMgr stage = Object.FindObjectOfType<StageMgr>();
		Assert.Equal(100, PlayerPrefs.GetInt("curStage"));
		Assert.Equal(new Vector3(-3, 0, 0), stage.player.transform.position);
		Assert.Equal(new Vector3(3, 0, 0), stage.girlFriend.transform.position);
		Assert.Equal(new Vector3(-1, -2, 0), stage.zombie2.transform.position);
		Assert.False(stage.zombie3.activeSelf);
	}
}
