/*
 * Maps every asset of the z_0x51fa.seg module to a constant path, with one nested static class per
 * folder and audio divided into sound and voice. All four groups pair their constants with an all
 * array in declaration order. Because the prefab constants are sorted alphabetically, an index
 * into that array does not follow the number word in a prefab's name. Most texture paths here hold
 * non-ASCII filenames that the strings keep exactly.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x51fa
{
	/// <summary>
	/// 资源模块类, 提供该资源模块下的所有资源路径
	/// </summary>
	public static class z_0x51fa_seg
	{
		/// <summary>
		/// 预制体
		/// </summary>
		public static class prefab
		{
			public const string interaction_0x51fa_prefab = "z_0x51fa.seg/prefab/interaction_0x51fa.prefab";
			public const string optionitem_one_prefab = "z_0x51fa.seg/prefab/optionitem_one.prefab";
			public const string optionitem_three_prefab = "z_0x51fa.seg/prefab/optionitem_three.prefab";
			public const string optionitem_two_prefab = "z_0x51fa.seg/prefab/optionitem_two.prefab";
			
			/// <summary>
			/// Alphabetical order puts three before two: all[1] is optionitem_one, all[2] is
			/// optionitem_three and all[3] is optionitem_two. Code that picks an option by index
			/// must account for this.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				interaction_0x51fa_prefab,
				optionitem_one_prefab,
				optionitem_three_prefab,
				optionitem_two_prefab,
			};
		}
		
		/// <summary>
		/// texture文件夹
		/// </summary>
		public static class texture
		{
			public const string bookpage_png = "z_0x51fa.seg/texture/bookpage.png";
			/// <summary>
			/// The first of seven texture paths that share one filename stem and differ only in the
			/// character after the hyphen.
			/// </summary>
			public const string _bing_ji_ling_qiu__zong_jpg = "z_0x51fa.seg/texture/冰激凌球-棕.jpg";
			public const string _bing_ji_ling_qiu__cheng_jpg = "z_0x51fa.seg/texture/冰激凌球-橙.jpg";
			public const string _bing_ji_ling_qiu__fen_jpg = "z_0x51fa.seg/texture/冰激凌球-粉.jpg";
			public const string _bing_ji_ling_qiu__zi_jpg = "z_0x51fa.seg/texture/冰激凌球-紫.jpg";
			public const string _bing_ji_ling_qiu__lu_jpg = "z_0x51fa.seg/texture/冰激凌球-绿.jpg";
			public const string _bing_ji_ling_qiu__la_jpg = "z_0x51fa.seg/texture/冰激凌球-蓝.jpg";
			public const string _bing_ji_ling_qiu__huang_jpg = "z_0x51fa.seg/texture/冰激凌球-黄.jpg";
			/// <summary>
			/// These last three texture paths use different stems from the seven before them.
			/// </summary>
			public const string _nai_you_jiang_jpg = "z_0x51fa.seg/texture/奶油酱.jpg";
			public const string _qiao_ke_li_jiang_jpg = "z_0x51fa.seg/texture/巧克力酱.jpg";
			public const string _mang_guo_jiang_jpg = "z_0x51fa.seg/texture/芒果酱.jpg";
			/// <summary>
			/// Eleven entries: bookpage at index 0, the seven shared-stem images at indexes 1 to 7,
			/// and the three other images at indexes 8 to 10, in declaration order.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				bookpage_png,
				_bing_ji_ling_qiu__zong_jpg,
				_bing_ji_ling_qiu__cheng_jpg,
				_bing_ji_ling_qiu__fen_jpg,
				_bing_ji_ling_qiu__zi_jpg,
				_bing_ji_ling_qiu__lu_jpg,
				_bing_ji_ling_qiu__la_jpg,
				_bing_ji_ling_qiu__huang_jpg,
				_nai_you_jiang_jpg,
				_qiao_ke_li_jiang_jpg,
				_mang_guo_jiang_jpg,
			};
		}
		
		/// <summary>
		/// 音频
		/// </summary>
		public static class audio
		{
			/// <summary>
			/// 音效
			/// </summary>
			public static class sound
			{
				public const string sfxcgxzchu10401_ogg = "z_0x51fa.seg/audio/sound/sfxcgxzchu10401.ogg";
				public const string sfxcgxzchu10402_ogg = "z_0x51fa.seg/audio/sound/sfxcgxzchu10402.ogg";
				public const string sfxcgxzchu10403_ogg = "z_0x51fa.seg/audio/sound/sfxcgxzchu10403.ogg";
				public const string sfxcgxzchu10404_ogg = "z_0x51fa.seg/audio/sound/sfxcgxzchu10404.ogg";
				public const string sfxcgxzchu10405_ogg = "z_0x51fa.seg/audio/sound/sfxcgxzchu10405.ogg";
				public const string sfxcgxzchu10406_ogg = "z_0x51fa.seg/audio/sound/sfxcgxzchu10406.ogg";
				public const string sfxcgxzchu10407_ogg = "z_0x51fa.seg/audio/sound/sfxcgxzchu10407.ogg";
			
				/// <summary>
				/// Seven sound paths in filename order, so index 0 ends in 10401 and index 6 ends
				/// in 10407.
				/// </summary>
				public static readonly string[] all = new string[]
				{
					sfxcgxzchu10401_ogg,
					sfxcgxzchu10402_ogg,
					sfxcgxzchu10403_ogg,
					sfxcgxzchu10404_ogg,
					sfxcgxzchu10405_ogg,
					sfxcgxzchu10406_ogg,
					sfxcgxzchu10407_ogg,
				};
			}
			 
			/// <summary>
			/// 语音
			/// </summary>
			public static class voice
			{
				public const string vxzchu001_ogg = "z_0x51fa.seg/audio/voice/vxzchu001.ogg";
				public const string vxzchu002_ogg = "z_0x51fa.seg/audio/voice/vxzchu002.ogg";
				public const string vxzchu003_ogg = "z_0x51fa.seg/audio/voice/vxzchu003.ogg";
				public const string vxzchu004_ogg = "z_0x51fa.seg/audio/voice/vxzchu004.ogg";
				public const string vxzchu005_ogg = "z_0x51fa.seg/audio/voice/vxzchu005.ogg";
			
				/// <summary>
				/// Five voice paths, vxzchu001 at index 0 through vxzchu005 at index 4.
				/// </summary>
				public static readonly string[] all = new string[]
				{
					vxzchu001_ogg,
					vxzchu002_ogg,
					vxzchu003_ogg,
					vxzchu004_ogg,
					vxzchu005_ogg,
				};
			}
		}
	}
}
