/*
 * Defines the asset paths of the z_0x51e0.seg module as constants, nested by folder, with audio
 * divided into sound and voice. Each group also exposes an all array of its paths in declaration
 * order for code that handles a folder as a whole. The texture files here carry the odd numbers
 * 01, 03 and 05 of a series whose even numbers sit in z_0x51e1.seg, so that series spans two
 * modules. One sound filename also appears in that module under its own prefix.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x51e0
{
	/// <summary>
	/// 资源模块类, 提供该资源模块下的所有资源路径
	/// </summary>
	public static class z_0x51e0_seg
	{
		/// <summary>
		/// 预制体
		/// </summary>
		public static class prefab
		{
			public const string interaction_0x51e0_prefab = "z_0x51e0.seg/prefab/interaction_0x51e0.prefab";
			/// <summary>
			/// The three biaoqing prefabs differ only in their trailing digit, 1, 2 or 3, which
			/// also fixes their order in the all array below.
			/// </summary>
			public const string optionitem_biaoqing1_prefab = "z_0x51e0.seg/prefab/optionitem_biaoqing1.prefab";
			public const string optionitem_biaoqing2_prefab = "z_0x51e0.seg/prefab/optionitem_biaoqing2.prefab";
			public const string optionitem_biaoqing3_prefab = "z_0x51e0.seg/prefab/optionitem_biaoqing3.prefab";
			public const string optionitem_maoxian_prefab = "z_0x51e0.seg/prefab/optionitem_maoxian.prefab";
			public const string ui_wnd_0x51e0line_prefab = "z_0x51e0.seg/prefab/ui_wnd_0x51e0line.prefab";
			
			/// <summary>
			/// Six prefabs in alphabetical order: the interaction prefab at index 0, biaoqing1 to
			/// biaoqing3 at indexes 1 to 3, maoxian at 4 and the line window at 5.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				interaction_0x51e0_prefab,
				optionitem_biaoqing1_prefab,
				optionitem_biaoqing2_prefab,
				optionitem_biaoqing3_prefab,
				optionitem_maoxian_prefab,
				ui_wnd_0x51e0line_prefab,
			};
		}
		
		/// <summary>
		/// texture文件夹
		/// </summary>
		public static class texture
		{
			public const string bookpage_png = "z_0x51e0.seg/texture/bookpage.png";
			/// <summary>
			/// The first of three images numbered 01, 03 and 05. Numbers 02, 04, 06 and 08 of the
			/// same filename series are listed in z_0x51e1.seg.
			/// </summary>
			public const string _xin_han_zi__xin_zi_jiao_xue__di37_ke_jiao_se__mao_xian_tuan_mao_mao_chong01_jpg = "z_0x51e0.seg/texture/新汉字-新字教学-第37课角色-毛线团毛毛虫01.jpg";
			public const string _xin_han_zi__xin_zi_jiao_xue__di37_ke_jiao_se__mao_xian_tuan_mao_mao_chong03_jpg = "z_0x51e0.seg/texture/新汉字-新字教学-第37课角色-毛线团毛毛虫03.jpg";
			public const string _xin_han_zi__xin_zi_jiao_xue__di37_ke_jiao_se__mao_xian_tuan_mao_mao_chong05_jpg = "z_0x51e0.seg/texture/新汉字-新字教学-第37课角色-毛线团毛毛虫05.jpg";
			/// <summary>
			/// Four entries: bookpage, then the series images 01, 03 and 05 in that order.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				bookpage_png,
				_xin_han_zi__xin_zi_jiao_xue__di37_ke_jiao_se__mao_xian_tuan_mao_mao_chong01_jpg,
				_xin_han_zi__xin_zi_jiao_xue__di37_ke_jiao_se__mao_xian_tuan_mao_mao_chong03_jpg,
				_xin_han_zi__xin_zi_jiao_xue__di37_ke_jiao_se__mao_xian_tuan_mao_mao_chong05_jpg,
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
				public const string sfxcgxzji13801_ogg = "z_0x51e0.seg/audio/sound/sfxcgxzji13801.ogg";
				/// <summary>
				/// The same filename is declared in z_0x51e1.seg, but the prefixes differ, so the
				/// two constants name separate files and one can change without the other.
				/// </summary>
				public const string sfxcgxzji13802_ogg = "z_0x51e0.seg/audio/sound/sfxcgxzji13802.ogg";
			
				public static readonly string[] all = new string[]
				{
					sfxcgxzji13801_ogg,
					sfxcgxzji13802_ogg,
				};
			}
			 
			/// <summary>
			/// 语音
			/// </summary>
			public static class voice
			{
				public const string vxzji001_ogg = "z_0x51e0.seg/audio/voice/vxzji001.ogg";
				public const string vxzji002_ogg = "z_0x51e0.seg/audio/voice/vxzji002.ogg";
				public const string vxzji003_ogg = "z_0x51e0.seg/audio/voice/vxzji003.ogg";
				public const string vxzji004_ogg = "z_0x51e0.seg/audio/voice/vxzji004.ogg";
				public const string vxzji005_ogg = "z_0x51e0.seg/audio/voice/vxzji005.ogg";
			
				/// <summary>
				/// Five voice paths, vxzji001 at index 0 through vxzji005 at index 4.
				/// </summary>
				public static readonly string[] all = new string[]
				{
					vxzji001_ogg,
					vxzji002_ogg,
					vxzji003_ogg,
					vxzji004_ogg,
					vxzji005_ogg,
				};
			}
		}
	}
}
