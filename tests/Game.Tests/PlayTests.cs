/*
 * Drives whole stages through the host's Stage scene. Enter optionally writes a board's XML to
 * storage, sets the stage numbers and checkpoint flags, loads the scene and waits for the player's
 * first turn. Move then swipes and polls until the board settles, while Board and Zombie build the
 * XML that the facts hand to Enter. Each fact checks board positions, the result modal and the
 * saved clear rows, which ClearRow reads back after reloading the stored tables.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Playing a stage: moves and zombie turns, traps, keys and doors, checkpoints, the
/// pause menu, winning and losing, through the Stage scene as the host builds it.</summary>
public class PlayTests : EngineTest
{
	/// <summary>Enters a stage with the state Ready.StartGame leaves, and waits for the first turn.</summary>
	public static void Enter(int stage, string xml = null)
	{
		// With null, nothing is written and the stage loads whatever data storage or the bundle
		// already holds for it.
		if (xml != null) DataIOManager.SaveXmlToStorage("StageData_" + stage, xml);
		EngineLoop.SceneBuilder = Scenes.Build;
		// Both the save's current stage and the selected stage get the same number, so the scene
		// and the save agree on it.
		UserData.currentStage = GameManager.selectedStageNumber = stage;
		CheckPointManager.resetCheckPoint = true;
		CheckPointManager.existCheckPoint = false;
		EngineLoop.LoadScene("Stage");
		WaitForFirstTurn();
	}

	/// <summary>Waits out the stage's opening (closing the tutorial) until the player may move.</summary>
	public static void WaitForFirstTurn()
	{
		// The first two frames let the scene's objects start before the poll begins; the poll then
		// allows up to 600 frames.
		EngineLoop.RunFrames(2);
		Assert.True(RunUntil(PlayerMayMove, 600));
	}

	static bool PlayerMayMove()
	{
		// Each poll turns one tutorial page while the tutorial shows, so a tutorial with several
		// pages closes over several polls.
		if (StageManager.instance != null && StageManager.instance.tutorial.activeSelf)
			Program.Click(null, "TutorialButtonUI.OnNextPage", null);
		// The player may move only when the game has started, the player exists, it is the
		// player's turn and no popup is showing.
		return TouchManager.isStartGame && PlayerManager.instance != null && PlayerManager.instance.IsPlayerTurn && !StageManager.instance.isShowPopup;
	}

	/// <summary>Swipes as a player does, a while after the last one, then waits until the player
	/// stands still on its turn, or the stage ends.</summary>
	public static void Move(params string[] dirs)
	{
		foreach (string dir in dirs)
		{
			// Twenty frames pass before every swipe, including the first, so each swipe arrives
			// well after the one before it.
			EngineLoop.RunFrames(20);
			Program.Execute("swipe " + dir);
			// The starting point lies far off any board, so the first poll can never count the
			// player as standing still.
			Vector3 last = Vector3.one * -99;
			RunUntil(() =>
			{
				Vector3 now = PlayerManager.instance.transform.position;
				bool still = now == last;
				last = now;
				// "Still" means the same position on two polls in a row. && binds tighter than ||,
				// so an open clear modal ends the wait even while the player moves. The RunUntil
				// result is ignored, so a stuck swipe only costs 300 frames before the next one
				// goes.
				return still && PlayerManager.instance.IsPlayerTurn || StageManager.instance.clearModal.gameObject.activeSelf;
			}, 300);
		}
	}

	/// <summary>A board for a stage of episode 1: its size, start and exit, and its objects' XML;
	/// a watcher in the corner looking off the board keeps the zombies' turn going.</summary>
	public static string Board(string size, string start, string end, string body, string checkpoints = "", int stage = 2)
	{
		// The watcher is added only when body has no zombieData tag at all; a body that lists its
		// own zombies gets none.
		if (!body.Contains("<zombieData>")) body += "<zombieData>" + Zombie("0,0", "watcher", "left") + "</zombieData>";
		// With no checkpoints, both the position and the art key are empty. With "1,1|3,1", both
		// spots are written and get the ep1_object_checkpoint art.
		return "<stageData><stageID>" + stage + "</stageID><episodeID>1</episodeID><stageSize>" + size + "</stageSize><checkpoint><position>" + checkpoints +
			"</position><artKey>" + (checkpoints == "" ? "" : "ep1_object_checkpoint") + "</artKey></checkpoint><startPosition>" + start +
			"</startPosition><playerArtKey>ep1_people_player</playerArtKey><endPosition>" + end + "</endPosition>" + body + "</stageData>";
	}

	public static string Zombie(string at, string type, string look)
	{
		// Rotation 0, set -1 and an art key built from the type: type "guard" gives
		// ep1_zombie_guard.
		return "<zombie><position>" + at + "</position><type>" + type + "</type><direction>" + look + "</direction><rotate>0</rotate><set>-1</set>" +
			"<bossSpot></bossSpot><artKey>ep1_zombie_" + type + "</artKey></zombie>";
	}

	/// <summary>
	/// Drops z, so positions compare as board column and row only.
	/// </summary>
	static Vector2 At(GameObject go) { return new Vector2(go.transform.position.x, go.transform.position.y); }
	static GameObject Player { get { return StageManager.instance.player; } }
	static ClearModal Result { get { return StageManager.instance.clearModal; } }

	static Hashtable ClearRow(string stage)
	{
		// Reloads the stored tables first so the row shows what the game last saved; First throws
		// when no row has that stage ID.
		DataIOManager.LoadBaseAll();
		return DataContainer.stageClearDataInfoTableList.First(r => (string)r["stage_id"] == stage);
	}

	[Fact]
	public void SwipeMovesThePlayerOneTileAndTheGuardTakesItsTurn()
	{
		Enter(1);
		GameObject guard = StageManager.instance.GetZombies()[0];
		// Stage 1's bundled board starts the player at 1,2; one swipe right reaches 2,2 and counts
		// one turn, after which the guard stands at 4,4.
		Assert.Equal(new Vector2(1, 2), At(Player));

		Move("right");

		Assert.Equal(new Vector2(2, 2), At(Player));
		Assert.Equal(new Vector2(4, 4), At(guard));
		Assert.Equal(1, PlayerManager.instance.turnCount);
	}

	[Fact]
	public void WinningStageOneSavesItsStarsAndOpensStageTwo()
	{
		Enter(1);
		// Four steps right from 1,2 reach stage 1's exit with all three missions met.
		Move("right", "right", "right", "right");

		Assert.True(Result.gameObject.activeSelf);
		Assert.True(Result.clearImage.activeSelf);
		Hashtable row = ClearRow("1");
		Assert.Equal(new[] { "true", "true", "true" }, new[] { row["mission1_clear"], row["mission2_clear"], row["mission3_clear"] });
		Assert.Equal("true", ClearRow("2")["stage_enable"]);
	}

	[Fact]
	public void ARecordedLossIsReportedAsAFailAndAThreeStarClearAsPerfect()
	{
		List<string> log = new List<string>();
		UserData.enableRecode = true;
		UserData.SaveUserTable();
		// A 6 by 3 board from 0,1 to 5,1 with a watcher at 3,2 looking down: the third step right
		// lands on 3,1, in its sight.
		Enter(2, Board("6,3", "0,1", "5,1", "<zombieData>" + Zombie("3,2", "watcher", "down") + "</zombieData>"));
		// The sink is set only after Enter, so the log holds just the lines of this play and the
		// next.
		Debug.Sink = log.Add;
		Move("right", "right", "right");
		Assert.True(RunUntil(() => log.Contains("Everyplay.SetMetadata clear Fail"), 600));
		Assert.False(Result.perfectStar.activeSelf);
		Assert.DoesNotContain("Everyplay.SetMetadata clear Clear", log);

		Enter(1);
		Move("right", "right", "right", "right");
		Assert.True(RunUntil(() => log.Contains("Everyplay.SetMetadata clear Clear"), 600));
		Assert.True(Result.perfectStar.activeSelf);
		// The star count is logged on the line right after the last clear line.
		Assert.Equal("Everyplay.SetMetadata star 3", log[log.LastIndexOf("Everyplay.SetMetadata clear Clear") + 1]);
	}

	[Fact]
	public void WalkingIntoAZombiesSightIsCaughtAndFails()
	{
		Enter(2, Board("6,3", "0,1", "5,1", "<zombieData>" + Zombie("3,2", "watcher", "down") + "</zombieData>"));
		// Two steps reach 2,1, still outside the watcher's sight at 3,2; the third step, to 3,1,
		// is caught.
		Move("right", "right");
		Assert.False(Result.gameObject.activeSelf);

		Move("right");
		RunUntil(() => Result.gameObject.activeSelf, 300);

		Assert.True(Result.failImage.activeSelf);
		Assert.Equal("false", ClearRow("2")["mission1_clear"]);
	}

	[Fact]
	public void AFenceBlocksOnlyTheStepAcrossItsOwnEdge()
	{
		// The fence stands on the upper edge of 1,1. Going up from 1,1 is blocked, but going down
		// to 1,0 and back up crosses 1,0's edge instead, so the player ends on 1,1 again.
		Enter(2, Board("5,3", "0,1", "4,1", "<fenceData><fence><artKey>ep1_bg_fence</artKey><position>1,1</position><direction>up</direction></fence></fenceData>"));
		Move("right");
		Assert.Equal(new Vector2(1, 1), At(Player));

		Move("up");
		Assert.Equal(new Vector2(1, 1), At(Player));

		Move("down", "up");
		Assert.Equal(new Vector2(1, 1), At(Player));
	}

	[Fact]
	public void StandingOnAFloorTrapWhenItSwitchesOnKills()
	{
		Enter(2, Board("6,3", "0,1", "5,1", "<trapData><trap><type>trap</type><position>2,1</position><direction>none</direction><turn>1,2</turn>" +
			"<set>-1</set><artKey>ep1_object_trap</artKey></trap></trapData>"));
		// The second step stops the player on the trap at 2,1, and the fail image shows with the
		// player still there.
		Move("right", "right");
		RunUntil(() => Result.gameObject.activeSelf, 300);

		Assert.True(Result.failImage.activeSelf);
		Assert.Equal(new Vector2(2, 1), At(Player));
	}

	[Fact]
	public void ADoorBlocksUntilItsKeyIsPickedUp()
	{
		Enter(2, Board("6,3", "0,1", "5,1", "<doorData>" +
			"<door><artKey>ep1_bg_door1</artKey><type>door</type><position>3,1</position><direction>none</direction><turn>none</turn><set>1</set></door>" +
			"<door><artKey>ep1_bg_key1</artKey><type>door_key</type><position>1,2</position><direction>none</direction><turn>none</turn><set>1</set></door></doorData>"));
		// The door at 3,1 stops the third step, leaving the player on 2,1.
		Move("right", "right", "right");
		Assert.Equal(new Vector2(2, 1), At(Player));

		// Left to 1,1 and up to 1,2 picks up the key of set 1. Then down, and four steps right
		// cross the opened door to the exit at 5,1.
		Move("left", "up");
		Assert.True(KeyManager.instance.isGetKey1);
		Move("down", "right", "right", "right", "right");

		Assert.Equal(new Vector2(5, 1), At(Player));
		Assert.True(Result.clearImage.activeSelf);
	}

	[Fact]
	public void RetryFromTheCheckpointRestoresTheBoardAsItWasThere()
	{
		// An 8 by 5 board with checkpoints at 1,1 and 3,1. The guard is listed first, so it is
		// zombie 0. Three steps reach the checkpoint at 3,1, and two more reach 5,1 under the
		// watcher at 5,2 looking down.
		Enter(2, Board("8,5", "0,1", "7,1", "<zombieData>" + Zombie("7,4", "guard", "left") + Zombie("5,2", "watcher", "down") + "</zombieData>", "1,1|3,1"));
		GameObject guard = StageManager.instance.GetZombies()[0];
		Move("right", "right", "right");
		Vector2 guardAtCheckPoint = At(guard);
		Move("right", "right");
		Assert.True(RunUntil(() => Result.gameObject.activeSelf && Result.failImage.activeSelf, 300));

		Program.Click(null, "ClearModal.CheckPoint", null);
		// Retrying from the checkpoint passes through the Loading scene before the Stage scene
		// comes back.
		Assert.True(Program.Until("Loading", 300) && Program.Until("Stage", 300));
		EngineLoop.RunFrames(60);

		Assert.Equal(new Vector2(3, 1), At(Player));
		Assert.Equal(guardAtCheckPoint, At(StageManager.instance.GetZombies()[0]));
	}

	[Fact]
	public void PauseStopsTimeResumeGoesOnMainMenuLeaves()
	{
		Enter(1);
		// The modal is looked up before pausing, through the pause button that holds it.
		PauseModal pause = Object.FindObjectOfType<ZombieUIButtonPause>().modalPrefab;
		Program.Click(null, "ZombieUIButtonPause.Pause", null);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(pause.gameObject.activeSelf);

		Program.Click(null, "PauseModal.Resume", null);
		Assert.True(RunUntil(() => !pause.gameObject.activeSelf, 120));
		Assert.Equal(1f, Time.timeScale);

		Program.Click(null, "ZombieUIButtonPause.Pause", null);
		Program.Click(null, "PauseModal.MainMenu", null);
		Assert.True(Program.Until("StageSelect", 300));
	}
}
