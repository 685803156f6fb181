/*
 * Tests of the data and save layer. Each test starts from a fresh launch with an empty temporary
 * storage folder, so anything read from storage was written by the test itself. Most tests load
 * the tables through LoadAll. They then check one of these: bundled and stored tables, settings
 * saved across a relaunch, the CSV codec, tampered saves, joined callbacks, masked floats, bundled
 * boards or XML map records.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using WELROFEN;
using Xunit;

/// <summary>The data and save layer: tables from storage or the bundle, saves encrypted and read back.</summary>
public class DataTests : EngineTest
{
	static bool LoadAll()
	{
		// Null means the callback has not run by the time LoadBaseAll returns, so a load that
		// finishes later counts as a failure, the same as one that reports false.
		bool? result = null;
		DataIOManager.LoadBaseAll(ok => result = ok);
		return result == true;
	}

	[Fact]
	public void BundledTablesLoadAndAreCachedEncrypted()
	{
		Assert.True(LoadAll());

		Assert.Equal("Tap to start", DataContainer.localTextDataInfoTableList[0]["system"]);
		Assert.Equal(26, DataContainer.achieveDataInfoTableList.Count);
		Assert.Contains(DataContainer.stageClearDataInfoTableList, r => (string)r["stage_id"] == "1" && (string)r["stage_enable"] == "true");
		// Loading wrote a cached copy of this table into storage. It must be recognised as
		// encrypted, and no column name may show through as plain text.
		byte[] cached = File.ReadAllBytes(Path.Combine(storage, "PZMissionData.pzd"));
		Assert.True(LCSecurity.IsEncryptedByLCAES(cached));
		Assert.DoesNotContain("mission1Type", Encoding.UTF8.GetString(cached));
	}

	[Fact]
	public void UserSettingIsSavedAndReadBackAfterRestart()
	{
		Assert.True(LoadAll());
		// Settings are changed in memory and saved before the relaunch.
		UserData.moveSpeed = 40;
		UserData.enableBGM = false;
		UserData.SaveUserTable();

		// Relaunch puts every static back to its launch value but keeps the storage folder. The 25
		// shows that the change lived only in memory until the table is loaded again.
		Relaunch();
		Assert.Equal(25, UserData.moveSpeed);
		Assert.True(LoadAll());

		Assert.Equal(40, UserData.moveSpeed);
		Assert.False(UserData.enableBGM);
	}

	[Fact]
	public void StorageCopyWinsOverTheBundleAndABrokenOneFailsTheLoad()
	{
		// A table saved to storage under the bundled name replaces the bundled copy. The 42 proves
		// that the stored copy was the one read.
		DataIOManager.SaveCSVToStorage("EpisodeData", "episode_id,necessity_star\n1,42\n");
		Assert.True(LoadAll());
		Assert.Equal("42", DataContainer.episodeDataInfoTableList[0]["necessity_star"]);

		// A stored copy whose header lacks the expected columns makes the whole load report false.
		// The loader does not fall back to the bundle.
		DataIOManager.SaveCSVToStorage("EpisodeData", "no_such_header\n1\n");
		Assert.False(LoadAll());
	}

	[Fact]
	public void BadOrMissingCellsLeaveTheSettingAsItWas()
	{
		// The value "fast" is not a number, so moveSpeed keeps its launch value of 25. The
		// upper-case "FALSE" still reads as false, and enableBGM, which has no cell, stays true.
		List<Hashtable> rows = new List<Hashtable> { new Hashtable { { "moveSpeed", "fast" }, { "enableSFX", "FALSE" } } };

		UserData.SyncUserData(rows);

		Assert.Equal(25, UserData.moveSpeed);
		Assert.False(UserData.enableSFX);
		Assert.True(UserData.enableBGM);
	}

	[Fact]
	public void CsvWithQuotesCommasAndLineBreaksRoundTrips()
	{
		// Cells hold a comma, quotes and a line break, plus an int, a bool and an empty string.
		// All of them must survive quoting.
		List<Hashtable> rows = new List<Hashtable>
		{
			new Hashtable { { "ID", 0 }, { "text", "a, \"b\"\nc" }, { "flag", true } },
			new Hashtable { { "ID", 1 }, { "text", "" }, { "flag", false } },
		};
		string csv;
		Assert.True(LCStringParser.ParseTableListToCSV(rows, out csv, new List<string> { "ID", "text", "flag" }));

		List<Hashtable> back;
		// A title line is put in front of the generated CSV, which the reader must skip before
		// taking the header.
		Assert.True(LCStringParser.ParseCSVToTableList("title row\n" + csv, out back, "ID"));

		Assert.Equal(2, back.Count);
		Assert.Equal("a, \"b\"\nc", back[0]["text"]);
		// Values come back as strings, so the bool true reads back as "True".
		Assert.Equal("True", back[0]["flag"]);
		Assert.Equal("", back[1]["text"]);
	}

	[Fact]
	public void SaveFilesThatDoNotDecryptReadAsMissing()
	{
		byte[] sealedBytes = LCSecurity.EncryptBytesByLCAES(Encoding.UTF8.GetBytes("userID\nx\n"));
		Assert.Equal("userID\nx\n", Encoding.UTF8.GetString(LCSecurity.DecryptBytesByLCAES(sealedBytes)));
		// Changing the last byte of the sealed data makes decryption fail. The load then returns
		// null or empty rather than throwing.
		sealedBytes[sealedBytes.Length - 1] ^= 0x5A;
		LCStorage.SaveFromBytes(sealedBytes, "PZUserData.pzd");

		Assert.True(string.IsNullOrEmpty(DataIOManager.LoadCSVFromStorage("UserData")));
	}

	[Fact]
	public void JoinedRequestsFailWhenOneFailsAndFinishOnce()
	{
		List<bool> results = new List<bool>();
		LCCallbackOnFinish pending = null;

		// The first request finishes at once with true. The second keeps its finish callback so
		// the test can finish it later.
		LCCallback.JoinRequest(results.Add, done => done(true), done => pending = done);
		Assert.Empty(results);
		// One failure decides the joined result, and the later true is ignored, so the final
		// callback runs exactly once.
		pending(false);
		pending(true);

		Assert.Equal(new[] { false }, results);
	}

	[Fact]
	public void MaskedFloatKeepsItsValueThroughArithmetic()
	{
		// The value goes 1.5, then 3.5, then 10.5 through the implicit conversions. A default
		// value reads as 0.
		LCFloat value = 1.5f;
		value = value + 2f;
		value = value * 3f;

		Assert.Equal(10.5f, (float)value);
		Assert.Equal(0f, (float)default(LCFloat));
	}

	[Fact]
	public void EveryBundledStageBuildsItsBoard()
	{
		// Each stage is entered in turn within one test, and after each one the engine error list
		// must still be empty.
		foreach (int stage in new[] { 1, 2, 3, 10000, 101, 201, 301 })
		{
			PlayTests.Enter(stage);
			Assert.Equal(stage, StageManager.instance.stageData._stageID);
			Assert.NotEmpty(StageManager.instance.GetZombies());
			Assert.Empty(EngineLoop.Errors);
		}
	}

	[Fact]
	public void MapRecordsKeepTheirValuesThroughXml()
	{
		WallInfo wall = new WallInfo { positionX = 2, positionY = 3, directions = new[] { "up" } }.SerializeXml().DeserializeXml<WallInfo>();
		PlayerInfo player = new PlayerInfo { positionX = 1, positionY = 4, direction = "left" }.SerializeXml().DeserializeXml<PlayerInfo>();
		ItemInfo item = new ItemInfo { positionX = 5, positionY = 6, type = "weapon" }.SerializeXml().DeserializeXml<ItemInfo>();
		// The attributes fill the map fields, and the single zombies element becomes the first
		// entry of the list.
		MapDataInfo map = "<MapInfo stageLevel=\"2\" mapScaleX=\"8\" mapScaleY=\"4\"><zombies positionX=\"3\" /></MapInfo>".DeserializeXml<MapDataInfo>();

		Assert.Equal(new object[] { 2, 3, "up", 1, 4, "left", 5, 6, "weapon" }, new object[] { wall.positionX, wall.positionY, wall.directions[0],
			player.positionX, player.positionY, player.direction, item.positionX, item.positionY, item.type });
		Assert.Equal(new[] { 2, 8, 4, 3 }, new[] { map.stageLevel, map.mapScaleX, map.mapScaleY, map.zombies[0].positionX });
	}
}
