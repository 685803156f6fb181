/*
 * Checks the title's content update from a content server started on a folder that Serve lays out
 * in storage. Each test boots to the main menu, finds LoadCMS and runs frames until it completes
 * or shows its unstable-network popup, then reads what the update left in storage. The first test
 * takes the whole download. The second serves a stage list with CRLF lines and leaves one file
 * missing, and the third stops the server before booting.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The title's content update from the content server.</summary>
public class ContentUpdateTests : EngineTest
{
	/// <summary>
	/// Serves a version file holding 2, a .pzd file per table sheet, and .pzx lists naming which
	/// numbered stage files follow.
	/// </summary>
	string Serve()
	{
		string folder = Path.Combine(storage, "cdn");
		Directory.CreateDirectory(Path.Combine(folder, "pzd"));
		Directory.CreateDirectory(Path.Combine(folder, "pzx"));
		File.WriteAllText(Path.Combine(folder, "PZVersion.pzd"), "2");
		string bundle = Path.Combine(System.AppContext.BaseDirectory, "Resources", "DataStorage");
		foreach (string sheet in new[] { "ArtData", "EpisodeData", "MissionData", "BubbleData", "CutSceneData", "IngameTipData",
			"LocalText_Eng", "LocalText_Kor", "LocalText_Jap", "LocalText_Chi", "LocalText_Fre", "LocalText_Ger" })
			File.Copy(Path.Combine(bundle, sheet.StartsWith("LocalText") ? "LocalText_Eng.csv" : sheet + ".csv"), Path.Combine(folder, "pzd", "PZ" + sheet + ".pzd"));
		File.WriteAllText(Path.Combine(folder, "pzx", "PZStageData.pzx"), "7");
		// Stage 7 is stage 1's bundled XML with only its stageID changed, which the first two
		// tests then look for in storage.
		File.WriteAllText(Path.Combine(folder, "pzx", "PZStageData_7.pzx"), File.ReadAllText(Path.Combine(bundle, "StageData_1.xml")).Replace("<stageID>1<", "<stageID>7<"));
		File.WriteAllText(Path.Combine(folder, "pzx", "PZStageSpotData.pzx"), "1");
		File.Copy(Path.Combine(bundle, "StageSpotData_1.xml"), Path.Combine(folder, "pzx", "PZStageSpotData_1.pzx"));
		return folder;
	}

	[Fact]
	public void NewVersionDownloadsTablesAndStagesIntoStorage()
	{
		using (ContentServer.StartFor(Serve()))
		{
			Program.Boot();
			Assert.True(Program.Until("MainMenu", 600));
			LoadCMS cms = Object.FindObjectOfType<LoadCMS>();
			Assert.True(RunUntil(() => cms.bLoadComplete, 3000));
		}

		Assert.Equal("2", DataIOManager.LoadCSVFromStorage("Version"));
		Assert.Contains("<stageID>7</stageID>", DataIOManager.LoadXMLFromStorage("StageData_7"));
		Assert.NotNull(DataIOManager.LoadCSVFromStorage("LocalText_Ger"));
	}

	[Fact]
	public void AListWithCrLfLinesLoadsItsStagesAndAFailedDownloadKeepsThePlayersSave()
	{
		string folder = Serve();
		// The list now ends in CRLF, so reading the stage ID must drop the line break to reach
		// PZStageData_7.
		File.WriteAllText(Path.Combine(folder, "pzx", "PZStageData.pzx"), "7\r\n");
		// Without the German text its download fails; the test expects the popup, stage 7 stored
		// all the same, and the save still present.
		File.Delete(Path.Combine(folder, "pzd", "PZLocalText_Ger.pzd"));
		using (ContentServer.StartFor(folder))
		{
			Program.Boot();
			Assert.True(Program.Until("MainMenu", 600));
			LoadCMS cms = Object.FindObjectOfType<LoadCMS>();
			Assert.True(RunUntil(() => cms.popupUnstableNetwork.activeSelf, 3000));
		}

		Assert.Contains("<stageID>7</stageID>", DataIOManager.LoadXMLFromStorage("StageData_7"));
		Assert.True(UserData.IsUserDataExist());
	}

	[Fact]
	public void WithoutTheServerTheTitleGoesOnWithTheDataItHas()
	{
		// The server is started and disposed at once, so the boot finds none; LoadCMS must still
		// complete within 300 frames, storing no Version and showing no popup.
		using (ContentServer.StartFor(Serve())) { }
		Program.Boot();
		Assert.True(Program.Until("MainMenu", 600));
		LoadCMS cms = Object.FindObjectOfType<LoadCMS>();

		Assert.True(RunUntil(() => cms.bLoadComplete, 300));
		Assert.Null(DataIOManager.LoadCSVFromStorage("Version"));
		Assert.False(cms.popupUnstableNetwork.activeSelf);
	}
}
