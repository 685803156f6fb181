/*
 * Each test drives the game from launch as a player would: Program.Boot starts it, Program.Until
 * waits a bounded number of frames for a scene by name, and Program.Click presses a button or
 * calls a handler. Every test makes the network unreachable before booting, and ToStageSelect is
 * the shared path from launch to an open stage select.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The start: the first scene boots, the title leads through Loading to the stage select.</summary>
public class StartTests : EngineTest
{
	/// <summary>From launch to the stage select, as a player gets there: wait for the title, tap.</summary>
	public static void ToStageSelect()
	{
		Program.Boot();
		Assert.True(Program.Until("MainMenu", 600));
		// The click is sent only once the title's tap prompt exists.
		Assert.True(RunUntil(() => GameObject.Find("tap") != null));
		Program.Click(null, "MainMenu.SceneChange", null);
		Assert.True(Program.Until("StageSelect", 600));
		// Button 1 must exist and also be interactable before the helper returns.
		Assert.True(RunUntil(() => GameObject.Find("1") != null && GameObject.Find("1").GetComponentInChildren<Button>().interactable));
	}

	[Fact]
	public void BootLoadsTablesThenTitleLeadsToStageSelectWithFirstStageOpen()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		ToStageSelect();

		Assert.True(File.Exists(Path.Combine(storage, "PZLocalText_Eng.pzd")));
		// On a first launch stage 2 is locked, so the click is refused.
		Assert.StartsWith("not interactable", Program.Click("2", "StageSpotData.OnReady", null));
		Assert.Equal("clicked StageSpotData.OnReady", Program.Click("1", "StageSpotData.OnReady", null));

		Ready ready = Object.FindObjectOfType<Ready>();
		Assert.Equal("First Steps", ready.title.text);
		Assert.Equal("Clear within 12 turns", ready.missionInReady.mission2Text.text);
		Program.Click(null, "Ready.StartGame", null);
		Assert.True(Program.Until("Loading", 300));
		// StartGame sets stage 1 and the Stage scene, then goes through Loading.
		Assert.Equal(1, GameManager.selectedStageNumber);
		Assert.Equal("Stage", GameManager.nextScene);
	}

	[Fact]
	public void ADeviceInKoreanBootsToATitleInKorean()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		// The language is set before Boot, so the title is built from the Korean text.
		Application.systemLanguage = SystemLanguage.Korean;
		Program.Boot();
		Assert.True(Program.Until("MainMenu", 600));
		EngineLoop.RunFrames(2);

		Assert.Equal("화면을 터치하세요", Object.FindObjectOfType<MainMenu>().tap.text);
	}

	[Fact]
	public void EscapeOnTheTitleAsksTheDeviceForTheExitPopup()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		Program.Boot();
		Assert.True(Program.Until("MainMenu", 600));

		Input.PressKey(KeyCode.Escape);
		EngineLoop.RunFrames(2);

		// The recorded device call ends with the popup's title and its question.
		Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith("(Exit, Do you want to quit the game?)"));
	}
}
