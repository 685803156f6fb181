/*
 * Runs the stage select's side screens end to end. Saved writes a StageClearData and a UserData
 * save to storage, and Play walks from the stage select into a stage and swipes through it with
 * PlayTests' helpers. Open tells whether a stage's spot exists and its button can be pressed. The
 * constructor marks the internet as unreachable for every fact here. Several facts call Relaunch
 * and then reload the stored tables, to prove that a change was saved rather than only held in
 * memory.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The stage select's other jobs: episode locks and cut scenes, hidden stages, the
/// collection, costumes, options, achievements, the review prompt and recording.</summary>
public class SelectScreenTests : EngineTest
{
	const string ClearHeader = "episode_id,stage_id,stage_enable,mission1_clear,mission2_clear,mission3_clear\n";
	const string UserHeader = "userID,currentEpisode,currentStage,lastEpisode,lastStage,lastStageWithoutHidden,isFirst,enableBGM,enableSFX,enableRecode,enableReviewPopup,playedCutSceneNum,moveSpeed,costumeNum\n";

	public SelectScreenTests() { Application.internetReachability = NetworkReachability.NotReachable; }

	/// <summary>A save that has cleared stages 1 to `last` of episode 1 with `stars` stars each,
	/// which opened the stage after it.</summary>
	static void Saved(int last, int stars, bool nextEpisodeOpen = false)
	{
		// Example, Saved(2, 1): stages 1 and 2 read "true,true,false,false", and stage 3 reads
		// "true,false,false,false", since it is enabled (3 ≤ 2 + 1) but not cleared. With Saved(3,
		// 3), all three stages are enabled and every mission is true.
		string rows = string.Join("", new[] { 1, 2, 3 }.Select(s => "1," + s + "," + (s <= last + 1).ToString().ToLower() + "," +
			string.Join(",", Enumerable.Range(0, 3).Select(m => (s <= last && m < stars).ToString().ToLower())) + "\n"));
		// Fixed rows follow: hidden stage 10000 closed, stage 101 open only when nextEpisodeOpen
		// is set, and stages 201 and 301 closed.
		DataIOManager.SaveCSVToStorage("StageClearData", ClearHeader + rows + "1,10000,false,false,false,false\n2,101," +
			nextEpisodeOpen.ToString().ToLower() + ",false,false,false\n3,201,false,false,false,false\n4,301,false,false,false,false\n");
		// The user row has an empty userID, episode 1 and `last` as the current, last and last
		// unhidden stage. BGM, SFX and the review prompt are on, recording is off, move speed is
		// 25 and costume is 0.
		DataIOManager.SaveCSVToStorage("UserData", UserHeader + ",1," + last + ",1," + last + "," + last + ",False,True,True,False,True,0,25,0\n");
	}

	/// <summary>Plays a stage from the stage select, as a player starts it.</summary>
	public static void Play(string stage, params string[] moves)
	{
		StartTests.ToStageSelect();
		// A stage's spot is a GameObject named by its stage ID; the wait lasts until it exists and
		// its button is interactable.
		Assert.True(RunUntil(() => Open(stage), 600));
		Program.Click(stage, "StageSpotData.OnReady", null);
		Program.Click(null, "Ready.StartGame", null);
		Assert.True(Program.Until("Stage", 600));
		PlayTests.WaitForFirstTurn();
		PlayTests.Move(moves);
	}

	/// <summary>
	/// False when no spot has that name; otherwise the first Button under the spot decides.
	/// </summary>
	static bool Open(string stage) { GameObject spot = GameObject.Find(stage); return spot != null && spot.GetComponentInChildren<Button>().interactable; }

	[Fact]
	public void EnoughStarsOpenTheNextEpisodeAndPlayItsCutScene()
	{
		// Nine stars over stages 1 to 3, with stage 101 saved as closed; the stage select itself
		// must open it and play the episode's cut scene.
		Saved(3, 3);
		StartTests.ToStageSelect();

		Assert.Equal("true", DataContainer.stageClearDataInfoTableList.First(r => (string)r["stage_id"] == "101")["stage_enable"]);
		CutScene scene = Object.FindObjectOfType<CutScene>();
		Assert.NotNull(scene);
		Assert.Equal("The streets are behind you. The hospital is ahead.", scene.mainText.text);
		Assert.True(RunUntil(() => scene.bextButton.activeSelf, 300));
		Program.Click(null, "CutScene.OnNextScene", null);
		Assert.True(RunUntil(() => !scene.gameObject.activeSelf, 300));
		Assert.True(RunUntil(() => Open("101"), 600));
	}

	[Fact]
	public void TooFewStarsKeepTheNextEpisodeLocked()
	{
		// Three stars only, so stage 101 must still be closed after 300 frames.
		Saved(3, 1);
		StartTests.ToStageSelect();
		EngineLoop.RunFrames(300);

		Assert.Equal("false", DataContainer.stageClearDataInfoTableList.First(r => (string)r["stage_id"] == "101")["stage_enable"]);
		Assert.False(Open("101"));
	}

	[Fact]
	public void ClearingItsPrerequisiteRevealsTheHiddenStageAsTheProfileWalksOn()
	{
		// Stages 1 and 2 cleared with one star each opens stage 3 and the hidden stage 10000. The
		// profile then rests 130 to the left of stage 3's spot and 70 above it.
		Saved(2, 1);
		StartTests.ToStageSelect();

		Assert.True(RunUntil(() => Open("3"), 600));
		Assert.True(Open("10000"));
		Vector3 spot = GameObject.Find("3").transform.localPosition;
		Assert.Equal(new Vector3(spot.x - 130, spot.y + 70, spot.z), Object.FindObjectOfType<Profile>().transform.localPosition);
	}

	[Fact]
	public void CollectionShowsWhatWasCollectedAndClearsItsNewMark()
	{
		DataIOManager.SaveCSVToStorage("UserCollectionData", "episodeID,stageID,isCollection,userHaveCollection,isNewCollection,collectionArtKey\n" +
			"1,3,true,true,true,ep1_object_collection1\n1,10000,true,false,false,ep1_object_collection2\n");
		StartTests.ToStageSelect();
		Assert.True(GameObject.Find("NewCollection").activeSelf);

		// Tab "1" of the stage select opens the collection.
		Program.Click(null, "StageSelectButtonUI.OnButtonClick", "1");
		EngineLoop.RunFrames(30);

		CollectionGroup episode1 = Object.FindObjectsOfType<CollectionGroup>().First(g => g.title.text.StartsWith("EP 1"));
		Assert.True(episode1.collectionImages[0].gameObject.activeSelf);
		Assert.False(episode1.collectionImages[1].gameObject.activeSelf);
		// A collected item's detail shows only when the item is tapped, and its close button hides it.
		Assert.False(episode1.popupUI.gameObject.activeSelf);
		episode1.CollectionPopup(0);
		Assert.Equal("Collection 1-1", episode1.popupUI.text[0].text);
		Assert.Equal("Collected item 1 of episode 1.", episode1.popupUI.text[1].text);
		Assert.Equal("pressed closeButton", Program.Press("closeButton", 0));
		Assert.False(episode1.popupUI.gameObject.activeSelf);
		Relaunch();
		DataIOManager.LoadBaseAll();
		Assert.Equal("false", DataContainer.userCollectionDataInfoTableList[0]["isNewCollection"]);
	}

	[Fact]
	public void ACompleteSetOpensItsCostumeWhichIsEquippedSavedAndWorn()
	{
		// Episode 1's set: the items picked up on stages 1, 2, 3 and 10000, and the one that three
		// stars on 10000 give (its knife lies on the way; the boss, drawn up the edge after the
		// player, is hit from below).
		Play("1", "down", "down", "right", "right", "up", "up", "right", "right");
		// Each Play starts again from the stage select, and its moves include the detours that
		// pick up that stage's item.
		Play("2", "down", "down", "up", "up", "up", "right", "up", "down", "right", "right", "down", "right", "left", "right", "right", "right", "right", "right");
		Play("3", Enumerable.Repeat("right", 10).ToArray());
		Play("10000", "right", "right", "right", "right", "right", "right", "up", "up", "up", "up", "up", "down", "up", "up");
		// Clearing stage 10000 this way shows the collection popup, which completes episode 1's
		// set.
		Assert.True(RunUntil(() => StageManager.instance.clearModal.collectionPopup.activeSelf, 600));
		StartTests.ToStageSelect();
		Program.Click(null, "StageSelectButtonUI.OnButtonClick", "1");
		EngineLoop.RunFrames(30);
		// The newly complete set unlocks once the screen has faded in.
		CollectionGroup episode1 = Object.FindObjectsOfType<CollectionGroup>().First(g => g.title.text.StartsWith("EP 1"));
		Assert.True(RunUntil(() => episode1.unRockButton.gameObject.activeInHierarchy, 300));
		Assert.Equal("pressed unRockButton", Program.Press("unRockButton", 0));
		EngineLoop.RunFrames(30);

		// The costume to the right is still locked, so its lock button shows the lock popup; going
		// back left and selecting equips costume 1.
		Program.Click(null, "CostumeUIManager.OnRight", null);
		EngineLoop.RunFrames(30);
		Assert.Equal("pressed lockButton", Program.Press("lockButton", 0));
		Assert.True(Object.FindObjectOfType<CostumeUIManager>().popupCostumeRock.activeSelf);
		Program.Click(null, "CostumeUIManager.OnLeft", null);
		EngineLoop.RunFrames(30);
		Assert.Equal("pressed selectButton", Program.Press("selectButton", 0));
		Assert.Equal(1, UserData.costumeNum);

		Relaunch();
		PlayTests.Enter(1);
		// After a relaunch the player's material wears the texture of the equipped costume.
		Assert.Same(CostumeManager.instance.playerTexture[1], CostumeManager.instance.playerMaterial.mainTexture);
	}

	[Fact]
	public void OptionsAreSavedAndTakeEffectAfterARestart()
	{
		StartTests.ToStageSelect();
		// Tab "3" opens the options.
		Program.Click(null, "StageSelectButtonUI.OnButtonClick", "3");
		EngineLoop.RunFrames(30);
		Program.Click(null, "OptionUI.OnBGM", null);
		Program.Click(null, "OptionUI.OnSFX", null);
		// BGM and SFX are switched off, and move speed is set with the argument "False".
		Program.Click(null, "OptionUI.OnMoveSpeed", "False");
		Assert.False(BGMManager.instance.themeSource.isPlaying);
		EngineLoop.RunFrames(15);
		Assert.Equal(new Color(0, 0, 0, 1), Object.FindObjectOfType<OptionUI>().BGMImage.color);

		// The engine is reset and the game relaunched and booted again, so the later checks read
		// only what was saved.
		EngineLoop.Reset();
		Relaunch();
		Program.Boot();
		Assert.True(Program.Until("MainMenu", 600));
		Assert.False(UserData.enableBGM || UserData.enableSFX);
		Assert.False(BGMManager.instance.themeSource.isPlaying);
		PlayTests.Enter(1);
		// The move speed choice shows up in a stage as a time scale value of 4.
		Assert.Equal(4f, TimeScaleManager.instance.scaleValue);
	}

	[Fact]
	public void SocialLinksGoToTheirServicesAndPages()
	{
		StartTests.ToStageSelect();
		Program.Click(null, "StageSelectButtonUI.OnButtonClick", "3");
		EngineLoop.RunFrames(30);
		// Five links are pressed in order, but only three URLs open: the first handler's link,
		// then the EULA and contact pages. The two other handlers send requests instead.
		foreach (string handler in new[] { "OnTwitter", "OnFacebook", "OnMoreGames", "OnEula", "OnContactUs" })
			Program.Click(null, "OptionUI." + handler, null);

		Assert.StartsWith("https://twitter.com/intent/tweet?text=I+am+escaping", Application.OpenedURLs[0]);
		Assert.Equal(new[] { "https://deadeyes.example/eula", "https://support.example/contact" }, Application.OpenedURLs.Skip(1));
		Assert.Contains("Login publish_actions,public_profile", FB.Requests);
		Assert.Contains("content more_games_only", Playhaven.Requests);
	}

	[Fact]
	public void BoardsOpenOnlyAfterSignInAndClearsReportProgress()
	{
		StartTests.ToStageSelect();
		StageSelectButtonUI buttons = Object.FindObjectOfType<StageSelectButtonUI>();
		// Until sign-in is allowed, the button only asks to sign in and plays no menu animation.
		Program.Click(null, "StageSelectButtonUI.OnAchievement", null);
		Assert.Equal(1, Social.SignInRequests);
		Assert.Null(buttons.extendMenu.lastPlayed);

		Social.AllowSignIn = true;
		Program.Click(null, "StageSelectButtonUI.OnAchievement", null);
		Assert.Equal("GoogleExtendMenuOn", buttons.extendMenu.lastPlayed);
		Program.Click(null, "StageSelectButtonUI.OnGooglePlay", null);
		Program.Click(null, "StageSelectButtonUI.OnLeaderBoad", null);
		Assert.Equal(new[] { "achievements", "leaderboard" }, Social.Shown);

		PlayTests.Enter(1);
		PlayTests.Move("right", "right", "right", "right");
		// Clearing stage 1 reports 100 for its achievement and marks the first achievement row as
		// cleared.
		Assert.Contains(new System.Collections.Generic.KeyValuePair<string, double>("Dead_1stage", 100), Social.ReportedProgress);
		DataIOManager.LoadBaseAll();
		Assert.Equal("TRUE", DataContainer.achieveDataInfoTableList[0]["Clear"]);

		// One bag item, placed by filling in its column: two copies lie at 1,1 and 2,1, and two
		// steps right pick up both.
		string article = "<item><type>article</type><realItemArtKey>ep1_object_article_bag</realItemArtKey><assetName></assetName><position>{0},1</position><artKey>ep1_object_article_bag</artKey></item>";
		PlayTests.Enter(2, PlayTests.Board("5,2", "0,1", "4,1", "<itemData>" + string.Format(article, 1) + string.Format(article, 2) + "</itemData>"));
		PlayTests.Move("right", "right");
		DataIOManager.LoadBaseAll();
		// Row 17 of the achievement table counts the bags picked up: 2.
		Assert.Equal("2", DataContainer.achieveDataInfoTableList[17]["Count"]);
	}

	[Fact]
	public void AfterTenPlaysTheReviewPromptAsksOnceForARating()
	{
		StartTests.ToStageSelect();
		// The play count is set to 10 and the stage select is loaded again, so its start shows the
		// review prompt.
		GameManager.gamePlayNumber = 10;
		EngineLoop.LoadScene("StageSelect");
		EngineLoop.RunFrames(2);
		ReviewUI review = Object.FindObjectOfType<ReviewUI>();
		Assert.NotNull(review);

		Program.Click(null, "ReviewUI.OnYes", null);

		Assert.EndsWith("details?id=com.fenvora.deadeyes", Application.OpenedURLs.Last());
		Relaunch();
		DataIOManager.LoadBaseAll();
		// Answering yes opens the store page and saves the prompt as off, which still holds after
		// a relaunch.
		Assert.False(UserData.enableReviewPopup);
	}

	[Fact]
	public void TheTitleSetsTheDailyReminderAndAStageIsRecordedWhenAsked()
	{
		Program.Boot();
		Assert.True(Program.Until("MainMenu", 600));
		EngineLoop.RunFrames(2);
		// The reminder: the title's own text, five days on.
		Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith("(0, The zombies are waiting. Come back!, 432000)"));

		// Recording is switched on and saved before the stage loads; the stage then starts
		// recording and shows its record mark.
		UserData.enableRecode = true;
		UserData.SaveUserTable();
		PlayTests.Enter(1);
		Assert.True(Everyplay.IsRecording());
		Assert.True(Object.FindObjectOfType<RecodeUI>().rec.color.a > 0);
	}
}
