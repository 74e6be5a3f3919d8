/*
 * Defines row types for data tables. Each class derives from `BaseSheet`, reports its column count
 * through `PropertyCount`, and fills its read-only properties from one row of string cells in
 * `SetValues`. Each cell is converted by its position through a `Finder` helper (`ToString`,
 * `ToInt`, `ToLong`, `ToFloat`, `ToBool` or an array variant). Until `SetValues` runs, strings
 * hold "", arrays are empty rather than null, and numbers and bools keep their defaults. The
 * number from `PropertyCount` equals the cells `SetValues` reads, indices 0 to count-1, so a
 * shorter row throws on indexing.
 */
using System.Collections.Generic;
using Hotfix.Table;

using System;
namespace Hotfix.ChineseCharacter.Table
{
	/// <summary>
	/// Four columns read in order: name, frame count, size as a 64-bit long, and path.
	/// </summary>
	public class HistoryAnimationData : BaseSheet
	{
		public string FILENAME { get; private set; } = "";
		public int FrameCount { get; private set; }
		public long Size { get; private set; }
		public string Path { get; private set; } = "";

		public override int PropertyCount()
		{
			// Must stay equal to the number of cells read below, indices 0–3.
			return 4;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			// Column order is fixed by these indices. A table whose columns are swapped fills the
			// wrong properties or fails to convert.
			FILENAME = Finder.ToString(values[0]);
			FrameCount = Finder.ToInt(values[1]);
			Size = Finder.ToLong(values[2]);
			Path = Finder.ToString(values[3]);
		}

	}

	/// <summary>
	/// Seven columns. Only `Checkpoint` (cell 3) and `RoundCound` (cell 5) are parsed as integers;
	/// the rest stay strings.
	/// </summary>
	public class HistoryPrefabData : BaseSheet
	{
		public string ID { get; private set; } = "";
		public string PrefabName { get; private set; } = "";
		public string ScenePrefabName { get; private set; } = "";
		public int Checkpoint { get; private set; }
		public string GameType { get; private set; } = "";
		public int RoundCound { get; private set; }
		public string BgmName { get; private set; } = "";

		public override int PropertyCount()
		{
			return 7;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			ID = Finder.ToString(values[0]);
			PrefabName = Finder.ToString(values[1]);
			ScenePrefabName = Finder.ToString(values[2]);
			Checkpoint = Finder.ToInt(values[3]);
			GameType = Finder.ToString(values[4]);
			RoundCound = Finder.ToInt(values[5]);
			BgmName = Finder.ToString(values[6]);
		}
	}

	/// <summary>
	/// Eight columns mixing a bool, two float arrays and three plain floats.
	/// </summary>
	public class HistorySceneFogData : BaseSheet
	{
		public string SCENEPREFABNAME { get; private set; } = "";
		public bool IsEnable { get; private set; }
		public float[] Color { get; private set; } = Array.Empty<float>();
		public string Model { get; private set; } = "";
		public float[] ModelValues { get; private set; } = Array.Empty<float>();
		public float HaloStrength { get; private set; }
		public float FlareFadeSpeed { get; private set; }
		public float FlareStrength { get; private set; }

		public override int PropertyCount()
		{
			return 8;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			SCENEPREFABNAME = Finder.ToString(values[0]);
			IsEnable = Finder.ToBool(values[1]);
			// `Color` and `ModelValues` each come from a single cell that is turned into a float
			// array. Readers can take `Length` without a null check.
			Color = Finder.ToFloatArray(values[2], true);
			Model = Finder.ToString(values[3]);
			ModelValues = Finder.ToFloatArray(values[4], true);
			HaloStrength = Finder.ToFloat(values[5]);
			FlareFadeSpeed = Finder.ToFloat(values[6]);
			FlareStrength = Finder.ToFloat(values[7]);
		}
	}

	/// <summary>
	/// Six columns. The last three cells each hold a list and become string arrays.
	/// </summary>
	public class HistoryStoryData : BaseSheet
	{
		public int CHECKPOINT { get; private set; }
		public string Title { get; private set; } = "";
		public string FromText { get; private set; } = "";
		public string[] Process { get; private set; } = Array.Empty<string>();
		public string[] Dialog { get; private set; } = Array.Empty<string>();
		public string[] AnimationName { get; private set; } = Array.Empty<string>();

		public override int PropertyCount()
		{
			return 6;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			CHECKPOINT = Finder.ToInt(values[0]);
			Title = Finder.ToString(values[1]);
			FromText = Finder.ToString(values[2]);
			// `Process`, `Dialog` and `AnimationName` are parsed from separate cells, and nothing
			// here ties their lengths together.
			Process = Finder.ToStringArray(values[3], true);
			Dialog = Finder.ToStringArray(values[4], true);
			AnimationName = Finder.ToStringArray(values[5], true);
		}
	}

	/// <summary>
	/// Five columns. `Words` and `Pinyins` come from cells 3 and 4 as two independent arrays.
	/// </summary>
	public class HistoryTalkingData : BaseSheet
	{
		public string ID { get; private set; } = "";
		public string TalkingName { get; private set; } = "";
		public string CharacterName { get; private set; } = "";
		public string[] Words { get; private set; } = Array.Empty<string>();
		public string[] Pinyins { get; private set; } = Array.Empty<string>();

		public override int PropertyCount()
		{
			return 5;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			ID = Finder.ToString(values[0]);
			TalkingName = Finder.ToString(values[1]);
			CharacterName = Finder.ToString(values[2]);
			Words = Finder.ToStringArray(values[3], true);
			Pinyins = Finder.ToStringArray(values[4], true);
		}
	}

	/// <summary>
	/// Five integer columns: `GRADEINDEX`, then the min/max pair with suffix 9, then the min/max
	/// pair with suffix 8.
	/// </summary>
	public class StageLineInfo : BaseSheet
	{
		public int GRADEINDEX { get; private set; }
		public int MinLine9 { get; private set; }
		public int MaxLine9 { get; private set; }
		public int MinLine8 { get; private set; }
		public int MaxLine8 { get; private set; }

		public override int PropertyCount()
		{
			return 5;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			GRADEINDEX = Finder.ToInt(values[0]);
			MinLine9 = Finder.ToInt(values[1]);
			MaxLine9 = Finder.ToInt(values[2]);
			MinLine8 = Finder.ToInt(values[3]);
			MaxLine8 = Finder.ToInt(values[4]);
		}
	}

	/// <summary>
	/// Five columns: `CHAPTER`, then `PosY9` and `Count9` at cells 1–2, then `PosY8` and `Count8`
	/// at cells 3–4.
	/// </summary>
	public class WordTableChapter : BaseSheet
	{
		public int CHAPTER { get; private set; }
		public float PosY9 { get; private set; }
		public int Count9 { get; private set; }
		public float PosY8 { get; private set; }
		public int Count8 { get; private set; }

		public override int PropertyCount()
		{
			return 5;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			CHAPTER = Finder.ToInt(values[0]);
			PosY9 = Finder.ToFloat(values[1]);
			Count9 = Finder.ToInt(values[2]);
			PosY8 = Finder.ToFloat(values[3]);
			Count8 = Finder.ToInt(values[4]);
		}
	}

	/// <summary>
	/// Column order comes from `SetValues`, not from declaration order. `LINE` is cell 0 although
	/// `Words9` and `Words8` are declared first, and each `PosY` comes before its `Words` cell.
	/// </summary>
	public class WordTableLine : BaseSheet
	{
		public string Words9 { get; private set; } = "";
		public string Words8 { get; private set; } = "";
		public int LINE { get; private set; }
		public float PosY9 { get; private set; }
		public float PosY8 { get; private set; }

		public override int PropertyCount()
		{
			return 5;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			LINE = Finder.ToInt(values[0]);
			PosY9 = Finder.ToFloat(values[1]);
			Words9 = Finder.ToString(values[2]);
			PosY8 = Finder.ToFloat(values[3]);
			Words8 = Finder.ToString(values[4]);
		}

		/// <summary>
		/// Returns the `Words9` stored for this row. The `line` argument is not read, so every call
		/// returns the same string.
		/// </summary>
		public string GetWords9(int line)
		{
			return Words9;
		}

		/// <summary>
		/// Returns the `Words8` stored for this row. The `line` argument is not read.
		/// </summary>
		public string GetWords8(int line)
		{
			return Words8;
		}
	}

	/// <summary>
	/// Four columns: `CHAPTER`, `PosY`, `Words`, `Count`.
	/// </summary>
	public class SkipTableChapter : BaseSheet
	{
		public int CHAPTER { get; private set; }
		public float PosY { get; private set; }
		public string Words { get; private set; } = "";
		public int Count { get; private set; }

		public override int PropertyCount()
		{
			return 4;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			CHAPTER = Finder.ToInt(values[0]);
			PosY = Finder.ToFloat(values[1]);
			Words = Finder.ToString(values[2]);
			Count = Finder.ToInt(values[3]);
		}

		/// <summary>
		/// Returns `Words` as stored, with no conversion applied here.
		/// </summary>
		public string ConvertWords()
		{
			return Words;
		}
	}

	/// <summary>
	/// Three columns: `LINE`, `PosY`, `Words`.
	/// </summary>
	public class SkipTableLine : BaseSheet
	{
		public int LINE { get; private set; }
		public float PosY { get; private set; }
		public string Words { get; private set; } = "";

		public override int PropertyCount()
		{
			return 3;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			LINE = Finder.ToInt(values[0]);
			PosY = Finder.ToFloat(values[1]);
			Words = Finder.ToString(values[2]);
		}

		/// <summary>
		/// Returns `Words` for this row. The `line` argument is not read.
		/// </summary>
		public string GetWords(int line)
		{
			return Words;
		}
	}

	/// <summary>
	/// Two columns pairing an integer id with a string.
	/// </summary>
	public class ArcardWord : BaseSheet
	{
		public int WORDID { get; private set; }
		public string Word { get; private set; } = "";

		public override int PropertyCount()
		{
			return 2;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			WORDID = Finder.ToInt(values[0]);
			Word = Finder.ToString(values[1]);
		}
	}

	/// <summary>
	/// Nine columns. `IsSwitchAlbum` and `IsVip` are kept as raw strings rather than parsed to
	/// bool, so callers compare the text themselves.
	/// </summary>
	public class ArChineseHistory : BaseSheet
	{
		public int CHECKPOINT { get; private set; }
		public string Name { get; private set; } = "";
		public string BigTitle { get; private set; } = "";
		public int MainContentCover { get; private set; }
		public string BarTitle { get; private set; } = "";
		public string IsSwitchAlbum { get; private set; } = "";
		public string IsVip { get; private set; } = "";
		public int CoverSetType { get; private set; }
		public int ChildCount { get; private set; }

		public override int PropertyCount()
		{
			return 9;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			CHECKPOINT = Finder.ToInt(values[0]);
			Name = Finder.ToString(values[1]);
			BigTitle = Finder.ToString(values[2]);
			MainContentCover = Finder.ToInt(values[3]);
			BarTitle = Finder.ToString(values[4]);
			IsSwitchAlbum = Finder.ToString(values[5]);
			IsVip = Finder.ToString(values[6]);
			CoverSetType = Finder.ToInt(values[7]);
			ChildCount = Finder.ToInt(values[8]);
		}
	}

	/// <summary>
	/// Ten columns. Only `CHECKPOINT` and `PremiumLessonID` are parsed as integers.
	/// </summary>
	public class CheckpointGame : BaseSheet
	{
		public int CHECKPOINT { get; private set; }
		public string SpriteOrGiftID { get; private set; } = "";
		public string GameType { get; private set; } = "";
		public string TrainStr { get; private set; } = "";
		public string UnitTestStr { get; private set; } = "";
		public string LearnType { get; private set; } = "";
		public string WInteractionType { get; private set; } = "";
		public string RInteractionType { get; private set; } = "";
		public int PremiumLessonID { get; private set; }
		public string MapId { get; private set; } = "";

		public override int PropertyCount()
		{
			return 10;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			CHECKPOINT = Finder.ToInt(values[0]);
			SpriteOrGiftID = Finder.ToString(values[1]);
			GameType = Finder.ToString(values[2]);
			TrainStr = Finder.ToString(values[3]);
			UnitTestStr = Finder.ToString(values[4]);
			LearnType = Finder.ToString(values[5]);
			WInteractionType = Finder.ToString(values[6]);
			RInteractionType = Finder.ToString(values[7]);
			PremiumLessonID = Finder.ToInt(values[8]);
			MapId = Finder.ToString(values[9]);
		}
	}

	/// <summary>
	/// Seventeen columns, the widest row here. The list cells at indices 2, 10 and 14 become the
	/// `Word`, `Lesson` and `SettlementText` arrays.
	/// </summary>
	public class ConnectingCoursesData : BaseSheet
	{
		public int COURSEID { get; private set; }
		public string Coursetype { get; private set; } = "";
		public string[] Word { get; private set; } = Array.Empty<string>();
		public string GameType { get; private set; } = "";
		public string Strokes { get; private set; } = "";
		public string Examplecharacter { get; private set; } = "";
		public string Poetryname { get; private set; } = "";
		public string AlbumID { get; private set; } = "";
		public string MediaID { get; private set; } = "";
		public string UnitTestType { get; private set; } = "";
		public int[] Lesson { get; private set; } = Array.Empty<int>();
		public string Title { get; private set; } = "";
		public int Vip { get; private set; }
		public string EwriteInteraction { get; private set; } = "";
		public string[] SettlementText { get; private set; } = Array.Empty<string>();
		public string Key { get; private set; } = "";
		public int ColorIndex { get; private set; }

		public override int PropertyCount()
		{
			// Equals the highest index read, 16, plus one.
			return 17;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			COURSEID = Finder.ToInt(values[0]);
			Coursetype = Finder.ToString(values[1]);
			Word = Finder.ToStringArray(values[2], true);
			GameType = Finder.ToString(values[3]);
			Strokes = Finder.ToString(values[4]);
			Examplecharacter = Finder.ToString(values[5]);
			Poetryname = Finder.ToString(values[6]);
			AlbumID = Finder.ToString(values[7]);
			MediaID = Finder.ToString(values[8]);
			UnitTestType = Finder.ToString(values[9]);
			// `Lesson` is the only int array in this row.
			Lesson = Finder.ToIntArray(values[10], true);
			Title = Finder.ToString(values[11]);
			Vip = Finder.ToInt(values[12]);
			EwriteInteraction = Finder.ToString(values[13]);
			SettlementText = Finder.ToStringArray(values[14], true);
			Key = Finder.ToString(values[15]);
			ColorIndex = Finder.ToInt(values[16]);
		}
	}

	/// <summary>
	/// Three columns. `StrokesCount` is its own cell and is not derived from the length of
	/// `Strokes`, so the two can differ if the table data differ.
	/// </summary>
	public class ConnectingCoursesStroke : BaseSheet
	{
		public string WORD { get; private set; } = "";
		public int StrokesCount { get; private set; }
		public string[] Strokes { get; private set; } = Array.Empty<string>();

		public override int PropertyCount()
		{
			return 3;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			WORD = Finder.ToString(values[0]);
			StrokesCount = Finder.ToInt(values[1]);
			Strokes = Finder.ToStringArray(values[2], true);
		}
	}

	/// <summary>
	/// Eight columns, all kept as strings except `INDEX`.
	/// </summary>
	public class CustomQuestion : BaseSheet
	{
		public int INDEX { get; private set; }
		public string TypeStr { get; private set; } = "";
		public string Question { get; private set; } = "";
		public string Answer { get; private set; } = "";
		public string Link { get; private set; } = "";
		public string LinkInfo { get; private set; } = "";
		public string Pic { get; private set; } = "";
		public string Code { get; private set; } = "";

		public override int PropertyCount()
		{
			return 8;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			INDEX = Finder.ToInt(values[0]);
			TypeStr = Finder.ToString(values[1]);
			Question = Finder.ToString(values[2]);
			Answer = Finder.ToString(values[3]);
			Link = Finder.ToString(values[4]);
			LinkInfo = Finder.ToString(values[5]);
			Pic = Finder.ToString(values[6]);
			Code = Finder.ToString(values[7]);
		}
	}

	/// <summary>
	/// Three string columns. `TriggerTime` is kept as text, not parsed to a number.
	/// </summary>
	public class DialogData : BaseSheet
	{
		public string TALKINGNAME { get; private set; } = "";
		public string TriggerTime { get; private set; } = "";
		public string Character { get; private set; } = "";

		public override int PropertyCount()
		{
			return 3;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			TALKINGNAME = Finder.ToString(values[0]);
			TriggerTime = Finder.ToString(values[1]);
			Character = Finder.ToString(values[2]);
		}
	}

	/// <summary>
	/// Nine columns are read. The string constants below are fixed at compile time, and `SetValues`
	/// and `PropertyCount` ignore them.
	/// </summary>
	public class Finalfightdata : BaseSheet
	{
		public int SCENENUM { get; private set; }
		public const string k1 = "1";
		public const string k2 = "2";
		public const string k3 = "3";
		public const string k4 = "4";
		public const string k5 = "5";
		public const string k6 = "6";
		public const string k7 = "7";
		public const string k8 = "8";
		public const string k9 = "9";
		public const string k10 = "10";
		public const string k11 = "11";
		public const string k12 = "12";
		public const string k13 = "13";
		public const string k14 = "14";
		public const string k15 = "15";
		public const string k16 = "16";
		public const string k17 = "17";
		public const string k18 = "18";
		public const string k19 = "19";
		public const string k20 = "20";
		public const string k21 = "21";
		public const string k22 = "22";
		public const string k23 = "23";
		public const string k24 = "24";
		public const string k25 = "25";
		public const string k26 = "26";
		public const string k27 = "27";
		public const string k28 = "28";
		public const string k29 = "29";
		public const string k30 = "30";
		public const string k31 = "31";
		public const string k32 = "32";
		public const string k33 = "33";
		public const string k34 = "34";
		public const string k35 = "35";
		public const string k36 = "36";
		public const string k37 = "37";
		public const string k38 = "38";
		public const string k39 = "39";
		public int SoldierHeartNum { get; private set; }
		public string BossType { get; private set; } = "";
		public int BossHeartNum { get; private set; }
		public int SceneBackGroundNum { get; private set; }
		public int[] HeartLevel { get; private set; } = Array.Empty<int>();
		public int Speed { get; private set; }
		public float AttackInterval { get; private set; }
		public int LevelNum { get; private set; }

		public override int PropertyCount()
		{
			return 9;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			SCENENUM = Finder.ToInt(values[0]);
			SoldierHeartNum = Finder.ToInt(values[1]);
			BossType = Finder.ToString(values[2]);
			BossHeartNum = Finder.ToInt(values[3]);
			SceneBackGroundNum = Finder.ToInt(values[4]);
			// Cell 5 is `Speed` and cell 6 is `HeartLevel`, the reverse of their declaration
			// order.
			Speed = Finder.ToInt(values[5]);
			HeartLevel = Finder.ToIntArray(values[6], true);
			AttackInterval = Finder.ToFloat(values[7]);
			LevelNum = Finder.ToInt(values[8]);
		}
	}

	/// <summary>
	/// Seven columns, two of them bools (`SingleHand`, `IsActive`) parsed through `ToBool`.
	/// </summary>
	public class FinalFightNormalBearData : BaseSheet
	{
		/// <summary>
		/// These constants hold text identical to their names without the leading k. They are not
		/// row data.
		/// </summary>
		public const string k普通熊_0 = "普通熊_0";
		public const string k普通熊_1 = "普通熊_1";
		public const string k普通熊_2 = "普通熊_2";
		public string BOSSTYPE { get; private set; } = "";
		public bool SingleHand { get; private set; }
		public float AttackInterval { get; private set; }
		public int DefenseNum { get; private set; }
		public bool IsActive { get; private set; }
		public int FireNum { get; private set; }
		public float FireInterval { get; private set; }

        public override int PropertyCount()
		{
			return 7;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			BOSSTYPE = Finder.ToString(values[0]);
			SingleHand = Finder.ToBool(values[1]);
			AttackInterval = Finder.ToFloat(values[2]);
			DefenseNum = Finder.ToInt(values[3]);
			IsActive = Finder.ToBool(values[4]);
			FireNum = Finder.ToInt(values[5]);
			FireInterval = Finder.ToFloat(values[6]);
		}
	}

	/// <summary>
	/// Six columns. The first five match the layout of `FinalFightNormalBearData`, and the last is
	/// `ThrowInterval` instead of the fire columns.
	/// </summary>
	public class FinalFightNormalTurtleData : BaseSheet
	{
		/// <summary>
		/// These constants hold text identical to their names without the leading k, and
		/// `SetValues` does not set them.
		/// </summary>
		public const string k普通龟_0 = "普通龟_0";
		public const string k普通龟_1 = "普通龟_1";
		public const string k普通龟_2 = "普通龟_2";
		public string BOSSTYPE { get; private set; } = "";
		public bool SingleHand { get; private set; }
		public float AttackInterval { get; private set; }
		public int DefenseNum { get; private set; }
		public bool IsActive { get; private set; }
		public float ThrowInterval { get; private set; }

        public override int PropertyCount()
		{
			return 6;
		}

		public override void SetValues(IReadOnlyList<string> values)
		{
			BOSSTYPE = Finder.ToString(values[0]);
			SingleHand = Finder.ToBool(values[1]);
			AttackInterval = Finder.ToFloat(values[2]);
			DefenseNum = Finder.ToInt(values[3]);
			IsActive = Finder.ToBool(values[4]);
			ThrowInterval = Finder.ToFloat(values[5]);
		}
	}
}
