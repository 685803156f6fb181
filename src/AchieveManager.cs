/*
 * Unlocks and saves achievements. Each achievement is a row in a list of string-keyed tables that
 * holds an "ID", a "Clear" flag stored as the string "TRUE" or "FALSE", and, for the citizen and
 * article rows, a running "Count". Game code calls GoalAchieve with an event type. The matching
 * branch checks that row's Clear flag, reports progress through LCGooglePlayGames, flips the flag
 * and rewrites the whole table to storage as CSV. The table lists are taken from DataContainer in
 * Start, so GoalAchieve must not run before Start has run on the instance.
 */
using WELROFEN;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchieveManager : MonoBehaviour
{
	/// <summary>
	/// The enum only selects a branch in GoalAchieve. The row indices are written out in each
	/// branch, so StageClear covers rows 0 to 7 and the remaining types continue from row 8.
	/// </summary>
	public enum AchieveType
	{
		StageClear		= 0,
		Star			= 1,
		Collection		= 2,
		Citizen			= 3,
		Article			= 4,
		DieByElec		= 5,
		DieByArrow		= 6,
		DieByGuard		= 7,
		DieByWatcher	= 8,
		DieByRunner		= 9,
		DieByTanker		= 10
	}

	/// <summary>
	/// Assigned in Start and set to null in OnDestroy, so it is null before the first Start and
	/// after the object is destroyed.
	/// </summary>
	public static AchieveManager instance;

	private List<Hashtable> achieveHashTableList;

	// 스타, 시민 등등을 이름을 통해 접근하기 때문에 인덱스 순서는 중요하지 않다.
	private List<Hashtable> clearInfoHashTableList;
	/// <summary>
	/// Each row is read only for its "userHaveCollection" value, which counts as owned when it
	/// equals the lowercase string "true".
	/// </summary>
	private List<Hashtable> collectionHashTableList;
	private string csvText;
	/// <summary>
	/// Scratch values. Stars and collections are recounted from the tables on every call, and
	/// citizens and articles are reloaded from their row's Count, so nothing carries over between
	/// calls in these fields.
	/// </summary>
	private int starCount, collectionCount, citizenCount, articleCount;
	void Start()
	{
		instance = this;
		achieveHashTableList = DataContainer.achieveDataInfoTableList;
		clearInfoHashTableList = DataContainer.stageClearDataInfoTableList;
		collectionHashTableList = DataContainer.userCollectionDataInfoTableList;
	}

	/// <summary>
	/// Every branch calls SuccessAchieve before setting Clear to "TRUE" and saving. A row already
	/// marked "TRUE" is never reported as complete again.
	/// </summary>
	public void GoalAchieve(AchieveType aType)
	{
		switch (aType)
		{
			case AchieveType.StageClear:
			// Stage IDs map to rows 1→0, 13→1, 28→2, 77→3, 20→4, 40→5, 60→6 and 80→7. Clearing any
			// other stage does nothing.
			switch (StageManager.instance.stageData._stageID)
			{
				case 1:
				// The Hashtable returns an object, and Equals compares its string content
				// case-sensitively, so only the exact text "FALSE" counts as not yet cleared. A
				// missing key yields null and throws here.
				if (achieveHashTableList[0]["Clear"].Equals("FALSE"))
				{
					SuccessAchieve(0);
					achieveHashTableList[0]["Clear"] = "TRUE";
					SaveAchieveData();
				}
				break;

				case 13:
				if (achieveHashTableList[1]["Clear"].Equals("FALSE"))
				{
					SuccessAchieve(1);
					achieveHashTableList[1]["Clear"] = "TRUE";
					SaveAchieveData();
				}
				break;

				case 28:
				if (achieveHashTableList[2]["Clear"].Equals("FALSE"))
				{
					SuccessAchieve(2);
					achieveHashTableList[2]["Clear"] = "TRUE";
					SaveAchieveData();
				}
				break;

				case 77:
				if (achieveHashTableList[3]["Clear"].Equals("FALSE"))
				{
					SuccessAchieve(3);
					achieveHashTableList[3]["Clear"] = "TRUE";
					SaveAchieveData();
				}
				break;

				case 20:
				if (achieveHashTableList[4]["Clear"].Equals("FALSE"))
				{
					SuccessAchieve(4);
					achieveHashTableList[4]["Clear"] = "TRUE";
					SaveAchieveData();
				}
				break;

				case 40:
				if (achieveHashTableList[5]["Clear"].Equals("FALSE"))
				{
					SuccessAchieve(5);
					achieveHashTableList[5]["Clear"] = "TRUE";
					SaveAchieveData();
				}
				break;

				case 60:
				if (achieveHashTableList[6]["Clear"].Equals("FALSE"))
				{
					SuccessAchieve(6);
					achieveHashTableList[6]["Clear"] = "TRUE";
					SaveAchieveData();
				}
				break;

				case 80:
				if (achieveHashTableList[7]["Clear"].Equals("FALSE"))
				{
					SuccessAchieve(7);
					achieveHashTableList[7]["Clear"] = "TRUE";
					SaveAchieveData();
				}
				break;
			}
			break;

			case AchieveType.Star:
			// Stars are recounted from every stage row on each call, so each stage adds zero to
			// three stars, one per mission flag equal to lowercase "true".
			starCount = 0;

			for (int i = 0; i < clearInfoHashTableList.Count; i++)
			{
				if (clearInfoHashTableList[i]["mission1_clear"].Equals("true")) starCount++;
				if (clearInfoHashTableList[i]["mission2_clear"].Equals("true")) starCount++;
				if (clearInfoHashTableList[i]["mission3_clear"].Equals("true")) starCount++;
            }

			// Only the first uncleared tier is tested on a call. With 150 stars and Bronze still
			// open, Bronze clears now, and Silver (100) is reached only on a later call.
			if (achieveHashTableList[8]["Clear"].Equals("FALSE")) // Bronze
			{
				if (starCount >= 10)
				{
					SuccessAchieve(8);
					achieveHashTableList[8]["Clear"] = "TRUE";
					SaveAchieveData();
				}
				else IngAchieve(8, starCount);
			}
			else if (achieveHashTableList[9]["Clear"].Equals("FALSE")) // Sil
			{
				if (starCount >= 100)
				{
					SuccessAchieve(9);
					achieveHashTableList[9]["Clear"] = "TRUE";
					SaveAchieveData();
				}
				else IngAchieve(9, starCount);
			}
			else if (achieveHashTableList[10]["Clear"].Equals("FALSE")) // GOLD
			{
				if (starCount >= 200)
				{
					SuccessAchieve(10);
					achieveHashTableList[10]["Clear"] = "TRUE";
					SaveAchieveData();
				}
				else IngAchieve(10, starCount);
			}
			else if (achieveHashTableList[11]["Clear"].Equals("FALSE")) // DIA
			{
				if (starCount >= 300)
				{
					SuccessAchieve(11);
					achieveHashTableList[11]["Clear"] = "TRUE";
					SaveAchieveData();
				}
				else IngAchieve(11, starCount);
			}
			break;

			case AchieveType.Collection: // 0.05  1.0
			// The owned count is recomputed from the collection table, not stored in the
			// achievement row.
			collectionCount = 0;

			for (int i = 0; i < collectionHashTableList.Count; i++)
			{
				if (collectionHashTableList[i]["userHaveCollection"].Equals("true")) collectionCount++;
            }

			if (achieveHashTableList[12]["Clear"].Equals("FALSE"))
			{
				// Exact equality is used, so the first tier clears only on a call where exactly
				// one collection is owned. This branch reports no partial progress.
				if (collectionCount == 1)
				{
					SuccessAchieve(12);
					achieveHashTableList[12]["Clear"] = "TRUE";
					SaveAchieveData();
				}
			}
			else if (achieveHashTableList[13]["Clear"].Equals("FALSE"))
			{
				if (collectionCount == 20)
				{
					SuccessAchieve(13);
					achieveHashTableList[13]["Clear"] = "TRUE";
                    SaveAchieveData();
				}
				else IngAchieve(13, collectionCount);
			}
			break;

			case AchieveType.Citizen: // 0.067, 0.0333
			// Row 14's Count is the one running citizen total shared by all three citizen tiers.
			// int.Parse throws if the stored text is not an integer.
			citizenCount = int.Parse((string)achieveHashTableList[14]["Count"]);
			citizenCount++;
			// The new count is saved right away, so progress between tiers survives a restart.
			achieveHashTableList[14]["Count"] = string.Empty + citizenCount;
			SaveAchieveData();

			if (achieveHashTableList[14]["Clear"].Equals("FALSE")) // Bronze
			{
				// As with the other tiers, equality is checked on the new total. After Bronze
				// clears at 1, calls with totals 2 to 14 report progress to the 15 and 30 targets
				// through IngAchieve(15, …).
				if (citizenCount == 1)
				{
					SuccessAchieve(14);
					achieveHashTableList[14]["Clear"] = "TRUE";
					SaveAchieveData();
				}
			}
			else if (achieveHashTableList[15]["Clear"].Equals("FALSE")) // Gold
			{
				if (citizenCount == 15)
				{
					SuccessAchieve(15);
					achieveHashTableList[15]["Clear"] = "TRUE";
					SaveAchieveData();
				}
				else IngAchieve(15, citizenCount);
			}
			else if (achieveHashTableList[16]["Clear"].Equals("FALSE")) // Dia
			{
				if (citizenCount == 30)
				{
					SuccessAchieve(16);
					achieveHashTableList[16]["Clear"] = "TRUE";
					SaveAchieveData();
				}
				else IngAchieve(16, citizenCount);
			}
			break;

			case AchieveType.Article: // 0.0286, 0.0143
			// Articles follow the citizen pattern: a running count in row 17, incremented per call
			// and saved on every call.
			articleCount = int.Parse((string)achieveHashTableList[17]["Count"]);
			articleCount++;
			achieveHashTableList[17]["Count"] = string.Empty + articleCount;
			SaveAchieveData();

			if (achieveHashTableList[17]["Clear"].Equals("FALSE")) // Bronze
			{
				if (articleCount == 1)
				{
					SuccessAchieve(17);
					achieveHashTableList[17]["Clear"] = "TRUE";
					SaveAchieveData();
				}
			}
			else if (achieveHashTableList[18]["Clear"].Equals("FALSE")) // Gold
			{
				// The article tiers need 35 and 70 against row 17's running total. For example, a
				// total of 10 reports 10/35 and 10/70.
				if (articleCount == 35)
				{
					SuccessAchieve(18);
					achieveHashTableList[18]["Clear"] = "TRUE";
					SaveAchieveData();
				}
				else IngAchieve(18, articleCount);
			}
			else if (achieveHashTableList[19]["Clear"].Equals("FALSE")) // Dia
			{
				if (articleCount == 70)
				{
					SuccessAchieve(19);
					achieveHashTableList[19]["Clear"] = "TRUE";
					SaveAchieveData();
				}
				else IngAchieve(19, articleCount);
			}
			break;

			case AchieveType.DieByElec:
			// Each death type is a one-time row (20 to 25) with no count or partial progress.
			if (achieveHashTableList[20]["Clear"].Equals("FALSE"))
			{
				SuccessAchieve(20);
                achieveHashTableList[20]["Clear"] = "TRUE";
                SaveAchieveData();
			}
			break;

			case AchieveType.DieByArrow:
			if (achieveHashTableList[21]["Clear"].Equals("FALSE"))
			{
				SuccessAchieve(21);
				achieveHashTableList[21]["Clear"] = "TRUE";
				SaveAchieveData();
			}
			break;

			case AchieveType.DieByGuard:
			if (achieveHashTableList[22]["Clear"].Equals("FALSE"))
			{
				SuccessAchieve(22);
				achieveHashTableList[22]["Clear"] = "TRUE";
				SaveAchieveData();
			}
			break;

			case AchieveType.DieByWatcher:
			if (achieveHashTableList[23]["Clear"].Equals("FALSE"))
			{
				SuccessAchieve(23);
				achieveHashTableList[23]["Clear"] = "TRUE";
				SaveAchieveData();
			}
			break;

			case AchieveType.DieByRunner:
			if (achieveHashTableList[24]["Clear"].Equals("FALSE"))
			{
				SuccessAchieve(24);
				achieveHashTableList[24]["Clear"] = "TRUE";
				SaveAchieveData();
			}
			break;

			case AchieveType.DieByTanker:
			if (achieveHashTableList[25]["Clear"].Equals("FALSE"))
			{
				SuccessAchieve(25);
				achieveHashTableList[25]["Clear"] = "TRUE";
				SaveAchieveData();
			}
			break;
		}
	}

	/// <summary>
	/// Reports the given row as complete (100) by its ID. After a first-tier row (12, 14 or 17) it
	/// also seeds the higher tiers with a count of 1 divided by their targets: 1/20 = 0.05, 1/15
	/// and 1/30, and 1/35 and 1/70.
	/// </summary>
	private void SuccessAchieve(int achieveIndex)
	{
		LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[achieveIndex]["ID"], 100.0f);

		switch (achieveIndex)
		{
			case 12: // 시민수집상 공개
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[13]["ID"], 0.05f);
			break;

			case 14: // 150원의 가치
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[15]["ID"], 0.066666670f);
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[16]["ID"], 0.033333335f);
			break;

			case 17: // 그 뉴스 나 나왔어!
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[18]["ID"], 0.028571429f);
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[19]["ID"], 0.014285714f);
			break;
		}
	}

	/// <summary>
	/// Reports count divided by the target of the given tier and of every higher tier in the same
	/// chain. With 7 stars, IngAchieve(8, 7) sends 0.7, 0.07, 0.035 and about 0.023. Indices with
	/// no case send nothing.
	/// </summary>
	private void IngAchieve(int achieveIndex, int count)
	{
		switch (achieveIndex)
		{
			case 8:
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[8]["ID"], count / 10.0f);
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[9]["ID"], count / 100.0f);
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[10]["ID"], count / 200.0f);
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[11]["ID"], count / 300.0f);
			break;
			case 9:
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[9]["ID"], count / 100.0f);
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[10]["ID"], count / 200.0f);
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[11]["ID"], count / 300.0f);
			break;
			case 10:
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[10]["ID"], count / 200.0f);
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[11]["ID"], count / 300.0f);
			break;
			case 11:
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[11]["ID"], count / 300.0f);
			break;

			case 13:
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[13]["ID"], count / 20.0f);
			break;

			case 15:
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[15]["ID"], count / 15.0f);
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[16]["ID"], count / 30.0f);
			break;
			case 16:
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[16]["ID"], count / 30.0f);
			break;

			case 18:
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[18]["ID"], count / 35.0f);
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[19]["ID"], count / 70.0f);
			break;
			case 19:
			LCGooglePlayGames.ReportProgressAchievement((string)achieveHashTableList[19]["ID"], count / 70.0f);
			break;
		}
	}

	/// <summary>
	/// Serializes every row with the column order in AchieveDataIOManager.keyList and overwrites
	/// the stored "AchieveData" CSV, so each save writes the full table, not one row.
	/// </summary>
	private void SaveAchieveData()
	{
		csvText = string.Empty;

		LCStringParser.ParseTableListToCSV(achieveHashTableList, out csvText, AchieveDataIOManager.keyList);
		DataIOManager.SaveCSVToStorage("AchieveData", csvText);
	}

	/// <summary>
	/// Clears the static reference so callers of AchieveManager.instance see null instead of a
	/// destroyed object.
	/// </summary>
	void OnDestroy()
	{
		instance = null;
	}
}
