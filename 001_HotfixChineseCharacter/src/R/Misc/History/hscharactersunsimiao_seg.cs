/*
 * Maps the assets of the hscharactersunsimiao.seg folder to string constants. The nested static
 * classes follow the folders prefab, prefab/item, audio/sound and audio/talkingvoice. Each of
 * those four classes holds one const per file plus an all array that repeats the same paths in the
 * same order, so callers can either name one asset or walk a whole folder. Only the all arrays
 * exist as runtime objects, and they hold no other state. Each value is its summary path without
 * the leading History/ or Audio/History/ segment.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
	/// <summary>
	/// Outer holder for hscharactersunsimiao.seg, with the dot written as an underscore. Unlike the
	/// sunbin holder it has no material class, so hscharactersunsimiao_seg.material does not
	/// compile. Its prefab and audio classes share names with the sunbin holder, so references keep
	/// the outer class name to stay unambiguous.
	/// </summary>
	public static class hscharactersunsimiao_seg
	{
		/// <summary>
		/// Constants for files directly in the prefab folder: fifteen numbered sunsimiao prefabs.
		/// Gaps in the numbering are real; for example, 0504 is absent while 0505 is present. Names
		/// therefore cannot be derived by counting up from 0502. Each const is copied into callers
		/// at compile time, so a changed path needs those callers rebuilt.
		/// </summary>
		public static class prefab
		{
			/// <summary>History/hscharactersunsimiao.seg/prefab/sunsimiao0102.prefab</summary>
			public const string sunsimiao0102_prefab = "hscharactersunsimiao.seg/prefab/sunsimiao0102.prefab";
			/// <summary>History/hscharactersunsimiao.seg/prefab/sunsimiao0103.prefab</summary>
			public const string sunsimiao0103_prefab = "hscharactersunsimiao.seg/prefab/sunsimiao0103.prefab";
			/// <summary>History/hscharactersunsimiao.seg/prefab/sunsimiao0104.prefab</summary>
			public const string sunsimiao0104_prefab = "hscharactersunsimiao.seg/prefab/sunsimiao0104.prefab";
			/// <summary>History/hscharactersunsimiao.seg/prefab/sunsimiao0202.prefab</summary>
			public const string sunsimiao0202_prefab = "hscharactersunsimiao.seg/prefab/sunsimiao0202.prefab";
			/// <summary>History/hscharactersunsimiao.seg/prefab/sunsimiao0203.prefab</summary>
			public const string sunsimiao0203_prefab = "hscharactersunsimiao.seg/prefab/sunsimiao0203.prefab";
			/// <summary>History/hscharactersunsimiao.seg/prefab/sunsimiao0204.prefab</summary>
			public const string sunsimiao0204_prefab = "hscharactersunsimiao.seg/prefab/sunsimiao0204.prefab";
			/// <summary>History/hscharactersunsimiao.seg/prefab/sunsimiao0302.prefab</summary>
			public const string sunsimiao0302_prefab = "hscharactersunsimiao.seg/prefab/sunsimiao0302.prefab";
			/// <summary>History/hscharactersunsimiao.seg/prefab/sunsimiao0303.prefab</summary>
			public const string sunsimiao0303_prefab = "hscharactersunsimiao.seg/prefab/sunsimiao0303.prefab";
			/// <summary>History/hscharactersunsimiao.seg/prefab/sunsimiao0304.prefab</summary>
			public const string sunsimiao0304_prefab = "hscharactersunsimiao.seg/prefab/sunsimiao0304.prefab";
			/// <summary>History/hscharactersunsimiao.seg/prefab/sunsimiao0402.prefab</summary>
			public const string sunsimiao0402_prefab = "hscharactersunsimiao.seg/prefab/sunsimiao0402.prefab";
			/// <summary>History/hscharactersunsimiao.seg/prefab/sunsimiao0403.prefab</summary>
			public const string sunsimiao0403_prefab = "hscharactersunsimiao.seg/prefab/sunsimiao0403.prefab";
			/// <summary>History/hscharactersunsimiao.seg/prefab/sunsimiao0404.prefab</summary>
			public const string sunsimiao0404_prefab = "hscharactersunsimiao.seg/prefab/sunsimiao0404.prefab";
			/// <summary>History/hscharactersunsimiao.seg/prefab/sunsimiao0502.prefab</summary>
			public const string sunsimiao0502_prefab = "hscharactersunsimiao.seg/prefab/sunsimiao0502.prefab";
			/// <summary>History/hscharactersunsimiao.seg/prefab/sunsimiao0503.prefab</summary>
			public const string sunsimiao0503_prefab = "hscharactersunsimiao.seg/prefab/sunsimiao0503.prefab";
			/// <summary>History/hscharactersunsimiao.seg/prefab/sunsimiao0505.prefab</summary>
			public const string sunsimiao0505_prefab = "hscharactersunsimiao.seg/prefab/sunsimiao0505.prefab";
			
			/// <summary>
			/// The fifteen prefab paths in constant order. The four item paths are not included. A
			/// caller that needs every prefab must also append prefab.item.all, giving 19 entries
			/// in total.
			/// </summary>
			public static readonly string[] all = { "hscharactersunsimiao.seg/prefab/sunsimiao0102.prefab","hscharactersunsimiao.seg/prefab/sunsimiao0103.prefab","hscharactersunsimiao.seg/prefab/sunsimiao0104.prefab","hscharactersunsimiao.seg/prefab/sunsimiao0202.prefab","hscharactersunsimiao.seg/prefab/sunsimiao0203.prefab","hscharactersunsimiao.seg/prefab/sunsimiao0204.prefab","hscharactersunsimiao.seg/prefab/sunsimiao0302.prefab","hscharactersunsimiao.seg/prefab/sunsimiao0303.prefab","hscharactersunsimiao.seg/prefab/sunsimiao0304.prefab","hscharactersunsimiao.seg/prefab/sunsimiao0402.prefab","hscharactersunsimiao.seg/prefab/sunsimiao0403.prefab","hscharactersunsimiao.seg/prefab/sunsimiao0404.prefab","hscharactersunsimiao.seg/prefab/sunsimiao0502.prefab","hscharactersunsimiao.seg/prefab/sunsimiao0503.prefab","hscharactersunsimiao.seg/prefab/sunsimiao0505.prefab", };

			/// <summary>
			/// Subfolder prefab/item, reached as prefab.item. Identifiers for file names in Chinese
			/// characters begin with an underscore, as in _shao_zi_prefab, while the value keeps
			/// the original characters. Any lookup by real file name must therefore use the value.
			/// </summary>
			public static class item
			{
				/// <summary>History/hscharactersunsimiao.seg/prefab/item/勺子.prefab</summary>
				public const string _shao_zi_prefab = "hscharactersunsimiao.seg/prefab/item/勺子.prefab";
				/// <summary>History/hscharactersunsimiao.seg/prefab/item/舀水勺子.prefab</summary>
				public const string _yao_shui_shao_zi_prefab = "hscharactersunsimiao.seg/prefab/item/舀水勺子.prefab";
				/// <summary>History/hscharactersunsimiao.seg/prefab/item/避雷针.prefab</summary>
				public const string _bi_lei_zhen_prefab = "hscharactersunsimiao.seg/prefab/item/避雷针.prefab";
				/// <summary>History/hscharactersunsimiao.seg/prefab/item/锤子.prefab</summary>
				public const string _chui_zi_prefab = "hscharactersunsimiao.seg/prefab/item/锤子.prefab";
				
				/// <summary>
				/// All four item paths in constant order. Static readonly fields are initialised
				/// once, before the field is first used, and reading a const such as
				/// _chui_zi_prefab does not require that step. The array reference cannot be
				/// reassigned, but its elements can, and any such change would be seen by every
				/// reader.
				/// </summary>
				public static readonly string[] all = { "hscharactersunsimiao.seg/prefab/item/勺子.prefab","hscharactersunsimiao.seg/prefab/item/舀水勺子.prefab","hscharactersunsimiao.seg/prefab/item/避雷针.prefab","hscharactersunsimiao.seg/prefab/item/锤子.prefab", };
			}
		}

		/// <summary>
		/// Parent of the sound and talkingvoice classes, with no members of its own. The full audio
		/// set is sound.all plus talkingvoice.all: 6 plus 24, or 30 paths.
		/// </summary>
		public static class audio
		{
			/// <summary>
			/// Constants for audio/sound. All six are ssm-prefixed, with the seven-digit numbers
			/// kept exactly as written in the file names. Some numbers share a leading part, as
			/// with ssm0503001 and ssm0503002.
			/// </summary>
			public static class sound
			{
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/sound/ssm0202001.ogg</summary>
				public const string ssm0202001_ogg = "hscharactersunsimiao.seg/audio/sound/ssm0202001.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/sound/ssm0204001.ogg</summary>
				public const string ssm0204001_ogg = "hscharactersunsimiao.seg/audio/sound/ssm0204001.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/sound/ssm0403001.ogg</summary>
				public const string ssm0403001_ogg = "hscharactersunsimiao.seg/audio/sound/ssm0403001.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/sound/ssm0502001.ogg</summary>
				public const string ssm0502001_ogg = "hscharactersunsimiao.seg/audio/sound/ssm0502001.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/sound/ssm0503001.ogg</summary>
				public const string ssm0503001_ogg = "hscharactersunsimiao.seg/audio/sound/ssm0503001.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/sound/ssm0503002.ogg</summary>
				public const string ssm0503002_ogg = "hscharactersunsimiao.seg/audio/sound/ssm0503002.ogg";
				
				/// <summary>
				/// The six sound paths in constant order, written out again as literals. A renamed
				/// file therefore needs editing both here and in its constant, or the two will
				/// disagree.
				/// </summary>
				public static readonly string[] all = { "hscharactersunsimiao.seg/audio/sound/ssm0202001.ogg","hscharactersunsimiao.seg/audio/sound/ssm0204001.ogg","hscharactersunsimiao.seg/audio/sound/ssm0403001.ogg","hscharactersunsimiao.seg/audio/sound/ssm0502001.ogg","hscharactersunsimiao.seg/audio/sound/ssm0503001.ogg","hscharactersunsimiao.seg/audio/sound/ssm0503002.ogg", };
			}

			/// <summary>
			/// Constants for audio/talkingvoice: nine db and fifteen xdd clips. Hyphens become
			/// underscores in the identifiers, so xdd200-5-03.ogg is xdd200_5_03_ogg, while the
			/// value keeps the hyphens.
			/// </summary>
			public static class talkingvoice
			{
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/db196-4-02.ogg</summary>
				public const string db196_4_02_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/db196-4-02.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/db197-2-02.ogg</summary>
				public const string db197_2_02_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/db197-2-02.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/db197-3-02.ogg</summary>
				public const string db197_3_02_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/db197-3-02.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/db198-2-01.ogg</summary>
				public const string db198_2_01_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/db198-2-01.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/db198-5-02.ogg</summary>
				public const string db198_5_02_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/db198-5-02.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/db199-2-02.ogg</summary>
				public const string db199_2_02_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/db199-2-02.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/db200-2-02.ogg</summary>
				public const string db200_2_02_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/db200-2-02.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/db200-3-02.ogg</summary>
				public const string db200_3_02_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/db200-3-02.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/db200-5-02.ogg</summary>
				public const string db200_5_02_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/db200-5-02.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/xdd196-1-01.ogg</summary>
				public const string xdd196_1_01_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/xdd196-1-01.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/xdd196-4-01.ogg</summary>
				public const string xdd196_4_01_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/xdd196-4-01.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/xdd197-1-01.ogg</summary>
				public const string xdd197_1_01_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/xdd197-1-01.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/xdd197-2-01.ogg</summary>
				public const string xdd197_2_01_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/xdd197-2-01.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/xdd197-3-01.ogg</summary>
				public const string xdd197_3_01_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/xdd197-3-01.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/xdd198-1-01.ogg</summary>
				public const string xdd198_1_01_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/xdd198-1-01.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/xdd198-2-02.ogg</summary>
				public const string xdd198_2_02_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/xdd198-2-02.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/xdd198-5-01.ogg</summary>
				public const string xdd198_5_01_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/xdd198-5-01.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/xdd199-1-01.ogg</summary>
				public const string xdd199_1_01_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/xdd199-1-01.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/xdd199-2-01.ogg</summary>
				public const string xdd199_2_01_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/xdd199-2-01.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/xdd200-1-01.ogg</summary>
				public const string xdd200_1_01_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/xdd200-1-01.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/xdd200-2-01.ogg</summary>
				public const string xdd200_2_01_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/xdd200-2-01.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/xdd200-3-01.ogg</summary>
				public const string xdd200_3_01_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/xdd200-3-01.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/xdd200-5-01.ogg</summary>
				public const string xdd200_5_01_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/xdd200-5-01.ogg";
				/// <summary>Audio/History/hscharactersunsimiao.seg/audio/talkingvoice/xdd200-5-03.ogg</summary>
				public const string xdd200_5_03_ogg = "hscharactersunsimiao.seg/audio/talkingvoice/xdd200-5-03.ogg";
				
				/// <summary>
				/// Twenty-four paths, the db group then the xdd group, one for each constant above
				/// and in the same order, so all.Length is 24. If a constant is added without a
				/// matching entry here, code that walks this array will skip the new clip without
				/// any error.
				/// </summary>
				public static readonly string[] all = { "hscharactersunsimiao.seg/audio/talkingvoice/db196-4-02.ogg","hscharactersunsimiao.seg/audio/talkingvoice/db197-2-02.ogg","hscharactersunsimiao.seg/audio/talkingvoice/db197-3-02.ogg","hscharactersunsimiao.seg/audio/talkingvoice/db198-2-01.ogg","hscharactersunsimiao.seg/audio/talkingvoice/db198-5-02.ogg","hscharactersunsimiao.seg/audio/talkingvoice/db199-2-02.ogg","hscharactersunsimiao.seg/audio/talkingvoice/db200-2-02.ogg","hscharactersunsimiao.seg/audio/talkingvoice/db200-3-02.ogg","hscharactersunsimiao.seg/audio/talkingvoice/db200-5-02.ogg","hscharactersunsimiao.seg/audio/talkingvoice/xdd196-1-01.ogg","hscharactersunsimiao.seg/audio/talkingvoice/xdd196-4-01.ogg","hscharactersunsimiao.seg/audio/talkingvoice/xdd197-1-01.ogg","hscharactersunsimiao.seg/audio/talkingvoice/xdd197-2-01.ogg","hscharactersunsimiao.seg/audio/talkingvoice/xdd197-3-01.ogg","hscharactersunsimiao.seg/audio/talkingvoice/xdd198-1-01.ogg","hscharactersunsimiao.seg/audio/talkingvoice/xdd198-2-02.ogg","hscharactersunsimiao.seg/audio/talkingvoice/xdd198-5-01.ogg","hscharactersunsimiao.seg/audio/talkingvoice/xdd199-1-01.ogg","hscharactersunsimiao.seg/audio/talkingvoice/xdd199-2-01.ogg","hscharactersunsimiao.seg/audio/talkingvoice/xdd200-1-01.ogg","hscharactersunsimiao.seg/audio/talkingvoice/xdd200-2-01.ogg","hscharactersunsimiao.seg/audio/talkingvoice/xdd200-3-01.ogg","hscharactersunsimiao.seg/audio/talkingvoice/xdd200-5-01.ogg","hscharactersunsimiao.seg/audio/talkingvoice/xdd200-5-03.ogg", };
			}
		}
	}
}
