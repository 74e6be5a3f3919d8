/*
 * Lists the prefab assets of the hscharacterzhugeliang.seg folder as string constants inside a
 * prefab class of the same partial static class as its audio paths. There are fifteen top-level
 * prefabs named zhugeliang plus a four-digit code, from zhugeliang0102 to zhugeliang0504. The
 * nested item class adds five prefabs from the prefab/item subfolder. Each group pairs its
 * constants with an all array that repeats the literals in the same ascending order, so iterating
 * all visits the same assets that the constants name one by one. The paths are only data;
 * instantiating the prefabs is left to callers.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
	public static partial class hscharacterzhugeliang_seg
	{
		/// <summary>
		/// 预制体全名
		/// </summary>
		public static class prefab
		{
			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhugeliang0102_prefab = "hscharacterzhugeliang.seg/prefab/zhugeliang0102.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhugeliang0103_prefab = "hscharacterzhugeliang.seg/prefab/zhugeliang0103.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhugeliang0104_prefab = "hscharacterzhugeliang.seg/prefab/zhugeliang0104.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhugeliang0202_prefab = "hscharacterzhugeliang.seg/prefab/zhugeliang0202.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhugeliang0203_prefab = "hscharacterzhugeliang.seg/prefab/zhugeliang0203.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhugeliang0204_prefab = "hscharacterzhugeliang.seg/prefab/zhugeliang0204.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhugeliang0302_prefab = "hscharacterzhugeliang.seg/prefab/zhugeliang0302.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhugeliang0304_prefab = "hscharacterzhugeliang.seg/prefab/zhugeliang0304.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhugeliang0305_prefab = "hscharacterzhugeliang.seg/prefab/zhugeliang0305.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhugeliang0402_prefab = "hscharacterzhugeliang.seg/prefab/zhugeliang0402.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhugeliang0403_prefab = "hscharacterzhugeliang.seg/prefab/zhugeliang0403.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhugeliang0404_prefab = "hscharacterzhugeliang.seg/prefab/zhugeliang0404.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhugeliang0502_prefab = "hscharacterzhugeliang.seg/prefab/zhugeliang0502.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhugeliang0503_prefab = "hscharacterzhugeliang.seg/prefab/zhugeliang0503.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhugeliang0504_prefab = "hscharacterzhugeliang.seg/prefab/zhugeliang0504.prefab";

			/// <summary>
			/// 全部预制体
			/// </summary>
			public static readonly string[] all =
			{
				"hscharacterzhugeliang.seg/prefab/zhugeliang0102.prefab",
				"hscharacterzhugeliang.seg/prefab/zhugeliang0103.prefab",
				"hscharacterzhugeliang.seg/prefab/zhugeliang0104.prefab",
				"hscharacterzhugeliang.seg/prefab/zhugeliang0202.prefab",
				"hscharacterzhugeliang.seg/prefab/zhugeliang0203.prefab",
				"hscharacterzhugeliang.seg/prefab/zhugeliang0204.prefab",
				"hscharacterzhugeliang.seg/prefab/zhugeliang0302.prefab",
				"hscharacterzhugeliang.seg/prefab/zhugeliang0304.prefab",
				"hscharacterzhugeliang.seg/prefab/zhugeliang0305.prefab",
				"hscharacterzhugeliang.seg/prefab/zhugeliang0402.prefab",
				"hscharacterzhugeliang.seg/prefab/zhugeliang0403.prefab",
				"hscharacterzhugeliang.seg/prefab/zhugeliang0404.prefab",
				"hscharacterzhugeliang.seg/prefab/zhugeliang0502.prefab",
				"hscharacterzhugeliang.seg/prefab/zhugeliang0503.prefab",
				"hscharacterzhugeliang.seg/prefab/zhugeliang0504.prefab"
			};

			/// <summary>
			/// The five item files have Chinese names, so their identifiers start with an
			/// underscore and are spelled differently from the files. Code must therefore use the
			/// constant, not rebuild the identifier from a file name. The all array keeps ordinal
			/// string order: 台子1 and 台子2 come first, then 扫把, 水壶 and 锄头, following the code points
			/// of their first characters. As with the other arrays, its literals are separate
			/// copies of the const values, so a renamed item must be updated in both places.
			/// </summary>
			public static class item
			{
				/// <summary>
				/// path/序号
				/// </summary>
				public const string _tai_zi1_prefab = "hscharacterzhugeliang.seg/prefab/item/台子1.prefab";

				/// <summary>
				/// path/序号
				/// </summary>
				public const string _tai_zi2_prefab = "hscharacterzhugeliang.seg/prefab/item/台子2.prefab";

				/// <summary>
				/// path/序号
				/// </summary>
				public const string _sao_ba_prefab = "hscharacterzhugeliang.seg/prefab/item/扫把.prefab";

				/// <summary>
				/// path/序号
				/// </summary>
				public const string _shui_hu_prefab = "hscharacterzhugeliang.seg/prefab/item/水壶.prefab";

				/// <summary>
				/// path/序号
				/// </summary>
				public const string _chu_tou_prefab = "hscharacterzhugeliang.seg/prefab/item/锄头.prefab";

				/// <summary>
				/// 全部预制体
				/// </summary>
				public static readonly string[] all =
				{
					"hscharacterzhugeliang.seg/prefab/item/台子1.prefab",
					"hscharacterzhugeliang.seg/prefab/item/台子2.prefab",
					"hscharacterzhugeliang.seg/prefab/item/扫把.prefab",
					"hscharacterzhugeliang.seg/prefab/item/水壶.prefab",
					"hscharacterzhugeliang.seg/prefab/item/锄头.prefab"
				};
			}
		}
	}
}
