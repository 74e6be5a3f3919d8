/*
 * Names the prefab assets of the hscharacterzhenghe.seg folder as string constants, adding a
 * prefab class to the same partial static class that holds the audio paths. There are fifteen
 * top-level prefabs, each named zhenghe plus a four-digit code, running from zhenghe0102 to
 * zhenghe0504. The nested item class adds nine prefabs from the prefab/item subfolder. Every
 * prefab gets one const plus a place in an all array that repeats the literal in the same order.
 * The constants carry only paths; loading and instantiating the prefabs happens in code that uses
 * them.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
	public static partial class hscharacterzhenghe_seg
	{
		/// <summary>
		/// 预制体全名
		/// </summary>
		public static class prefab
		{
			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhenghe0102_prefab = "hscharacterzhenghe.seg/prefab/zhenghe0102.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhenghe0103_prefab = "hscharacterzhenghe.seg/prefab/zhenghe0103.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhenghe0104_prefab = "hscharacterzhenghe.seg/prefab/zhenghe0104.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhenghe0202_prefab = "hscharacterzhenghe.seg/prefab/zhenghe0202.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhenghe0203_prefab = "hscharacterzhenghe.seg/prefab/zhenghe0203.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhenghe0205_prefab = "hscharacterzhenghe.seg/prefab/zhenghe0205.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhenghe0302_prefab = "hscharacterzhenghe.seg/prefab/zhenghe0302.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhenghe0303_prefab = "hscharacterzhenghe.seg/prefab/zhenghe0303.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhenghe0304_prefab = "hscharacterzhenghe.seg/prefab/zhenghe0304.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhenghe0402_prefab = "hscharacterzhenghe.seg/prefab/zhenghe0402.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhenghe0403_prefab = "hscharacterzhenghe.seg/prefab/zhenghe0403.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhenghe0404_prefab = "hscharacterzhenghe.seg/prefab/zhenghe0404.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhenghe0502_prefab = "hscharacterzhenghe.seg/prefab/zhenghe0502.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhenghe0503_prefab = "hscharacterzhenghe.seg/prefab/zhenghe0503.prefab";

			/// <summary>
			/// path/序号
			/// </summary>
			public const string zhenghe0504_prefab = "hscharacterzhenghe.seg/prefab/zhenghe0504.prefab";

			/// <summary>
			/// 全部预制体
			/// </summary>
			public static readonly string[] all =
			{
				"hscharacterzhenghe.seg/prefab/zhenghe0102.prefab",
				"hscharacterzhenghe.seg/prefab/zhenghe0103.prefab",
				"hscharacterzhenghe.seg/prefab/zhenghe0104.prefab",
				"hscharacterzhenghe.seg/prefab/zhenghe0202.prefab",
				"hscharacterzhenghe.seg/prefab/zhenghe0203.prefab",
				"hscharacterzhenghe.seg/prefab/zhenghe0205.prefab",
				"hscharacterzhenghe.seg/prefab/zhenghe0302.prefab",
				"hscharacterzhenghe.seg/prefab/zhenghe0303.prefab",
				"hscharacterzhenghe.seg/prefab/zhenghe0304.prefab",
				"hscharacterzhenghe.seg/prefab/zhenghe0402.prefab",
				"hscharacterzhenghe.seg/prefab/zhenghe0403.prefab",
				"hscharacterzhenghe.seg/prefab/zhenghe0404.prefab",
				"hscharacterzhenghe.seg/prefab/zhenghe0502.prefab",
				"hscharacterzhenghe.seg/prefab/zhenghe0503.prefab",
				"hscharacterzhenghe.seg/prefab/zhenghe0504.prefab"
			};

			/// <summary>
			/// Item file names are Chinese, so the identifiers are spelled differently from the
			/// files and start with an underscore. A constant therefore cannot be found by
			/// transforming a file name, only by the literal it holds. The all array lists the nine
			/// entries in ordinal string order. That puts 冰块13 between 冰块1 and 冰块3, because the
			/// character 1 sorts before 3. As a result, index positions do not follow the numbers
			/// in the names, and code that needs a numeric order must sort the entries itself.
			/// </summary>
			public static class item
			{
				/// <summary>
				/// path/序号
				/// </summary>
				public const string _bing_kuai1_prefab = "hscharacterzhenghe.seg/prefab/item/冰块1.prefab";

				/// <summary>
				/// path/序号
				/// </summary>
				public const string _bing_kuai13_prefab = "hscharacterzhenghe.seg/prefab/item/冰块13.prefab";

				/// <summary>
				/// path/序号
				/// </summary>
				public const string _bing_kuai3_prefab = "hscharacterzhenghe.seg/prefab/item/冰块3.prefab";

				/// <summary>
				/// path/序号
				/// </summary>
				public const string _shu_ye_prefab = "hscharacterzhenghe.seg/prefab/item/树叶.prefab";

				/// <summary>
				/// path/序号
				/// </summary>
				public const string _pao_dan_prefab = "hscharacterzhenghe.seg/prefab/item/炮弹.prefab";

				/// <summary>
				/// path/序号
				/// </summary>
				public const string _wu_zi_prefab = "hscharacterzhenghe.seg/prefab/item/物资.prefab";

				/// <summary>
				/// path/序号
				/// </summary>
				public const string _yu_bing_kuai1_prefab = "hscharacterzhenghe.seg/prefab/item/鱼冰块1.prefab";

				/// <summary>
				/// path/序号
				/// </summary>
				public const string _yu_bing_kuai13_prefab = "hscharacterzhenghe.seg/prefab/item/鱼冰块13.prefab";

				/// <summary>
				/// path/序号
				/// </summary>
				public const string _yu_bing_kuai3_prefab = "hscharacterzhenghe.seg/prefab/item/鱼冰块3.prefab";

				/// <summary>
				/// 全部预制体
				/// </summary>
				public static readonly string[] all =
				{
					"hscharacterzhenghe.seg/prefab/item/冰块1.prefab",
					"hscharacterzhenghe.seg/prefab/item/冰块13.prefab",
					"hscharacterzhenghe.seg/prefab/item/冰块3.prefab",
					"hscharacterzhenghe.seg/prefab/item/树叶.prefab",
					"hscharacterzhenghe.seg/prefab/item/炮弹.prefab",
					"hscharacterzhenghe.seg/prefab/item/物资.prefab",
					"hscharacterzhenghe.seg/prefab/item/鱼冰块1.prefab",
					"hscharacterzhenghe.seg/prefab/item/鱼冰块13.prefab",
					"hscharacterzhenghe.seg/prefab/item/鱼冰块3.prefab"
				};
			}
		}
	}
}
