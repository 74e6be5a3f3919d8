/*
 * Lists the asset paths of the z_0x51e1.seg module as constants grouped by folder, with audio
 * divided into sound and voice. The texture, sound and voice groups each add an all array in
 * declaration order, and the prefab group holds one path without an array. The textures continue a
 * filename series begun in z_0x51e0.seg: this module has the even numbers 02 to 08. One sound
 * filename is also declared there, so both modules can load it without sharing a constant.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x51e1
{
	/// <summary>
	/// 资源模块类, 提供该资源模块下的所有资源路径
	/// </summary>
	public static class z_0x51e1_seg
	{
		/// <summary>
		/// texture文件夹
		/// </summary>
		public static class texture
		{
			public const string bookpage_png = "z_0x51e1.seg/texture/bookpage.png";
			/// <summary>
			/// The first of four images numbered dan01 to dan04, declared in that order.
			/// </summary>
			public const string _xin_han_zi__xin_zi_jiao_xue__di37_ke_chang_jing__han_zi_fan__dan01_jpg = "z_0x51e1.seg/texture/新汉字-新字教学-第37课场景-汉字凡-蛋01.jpg";
			public const string _xin_han_zi__xin_zi_jiao_xue__di37_ke_chang_jing__han_zi_fan__dan02_jpg = "z_0x51e1.seg/texture/新汉字-新字教学-第37课场景-汉字凡-蛋02.jpg";
			public const string _xin_han_zi__xin_zi_jiao_xue__di37_ke_chang_jing__han_zi_fan__dan03_jpg = "z_0x51e1.seg/texture/新汉字-新字教学-第37课场景-汉字凡-蛋03.jpg";
			public const string _xin_han_zi__xin_zi_jiao_xue__di37_ke_chang_jing__han_zi_fan__dan04_jpg = "z_0x51e1.seg/texture/新汉字-新字教学-第37课场景-汉字凡-蛋04.jpg";
			/// <summary>
			/// Numbers 02, 04, 06 and 08 of the series whose 01, 03 and 05 are in z_0x51e0.seg.
			/// </summary>
			public const string _xin_han_zi__xin_zi_jiao_xue__di37_ke_jiao_se__mao_xian_tuan_mao_mao_chong02_jpg = "z_0x51e1.seg/texture/新汉字-新字教学-第37课角色-毛线团毛毛虫02.jpg";
			public const string _xin_han_zi__xin_zi_jiao_xue__di37_ke_jiao_se__mao_xian_tuan_mao_mao_chong04_jpg = "z_0x51e1.seg/texture/新汉字-新字教学-第37课角色-毛线团毛毛虫04.jpg";
			public const string _xin_han_zi__xin_zi_jiao_xue__di37_ke_jiao_se__mao_xian_tuan_mao_mao_chong06_jpg = "z_0x51e1.seg/texture/新汉字-新字教学-第37课角色-毛线团毛毛虫06.jpg";
			public const string _xin_han_zi__xin_zi_jiao_xue__di37_ke_jiao_se__mao_xian_tuan_mao_mao_chong08_jpg = "z_0x51e1.seg/texture/新汉字-新字教学-第37课角色-毛线团毛毛虫08.jpg";
			/// <summary>
			/// Nine entries: bookpage at index 0, the four dan images at indexes 1 to 4, and the
			/// four even-numbered series images at indexes 5 to 8.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				bookpage_png,
				_xin_han_zi__xin_zi_jiao_xue__di37_ke_chang_jing__han_zi_fan__dan01_jpg,
				_xin_han_zi__xin_zi_jiao_xue__di37_ke_chang_jing__han_zi_fan__dan02_jpg,
				_xin_han_zi__xin_zi_jiao_xue__di37_ke_chang_jing__han_zi_fan__dan03_jpg,
				_xin_han_zi__xin_zi_jiao_xue__di37_ke_chang_jing__han_zi_fan__dan04_jpg,
				_xin_han_zi__xin_zi_jiao_xue__di37_ke_jiao_se__mao_xian_tuan_mao_mao_chong02_jpg,
				_xin_han_zi__xin_zi_jiao_xue__di37_ke_jiao_se__mao_xian_tuan_mao_mao_chong04_jpg,
				_xin_han_zi__xin_zi_jiao_xue__di37_ke_jiao_se__mao_xian_tuan_mao_mao_chong06_jpg,
				_xin_han_zi__xin_zi_jiao_xue__di37_ke_jiao_se__mao_xian_tuan_mao_mao_chong08_jpg,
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
				public const string sfxcgxzfan13901_ogg = "z_0x51e1.seg/audio/sound/sfxcgxzfan13901.ogg";
				public const string sfxcgxzfan13902_ogg = "z_0x51e1.seg/audio/sound/sfxcgxzfan13902.ogg";
				/// <summary>
				/// Same filename as a sound in z_0x51e0.seg, but under this module's prefix, so it
				/// is a separate path.
				/// </summary>
				public const string sfxcgxzji13802_ogg = "z_0x51e1.seg/audio/sound/sfxcgxzji13802.ogg";
			
				/// <summary>
				/// Three sounds, the two fan paths first and the ji path last, matching their
				/// declaration order.
				/// </summary>
				public static readonly string[] all = new string[]
				{
					sfxcgxzfan13901_ogg,
					sfxcgxzfan13902_ogg,
					sfxcgxzji13802_ogg,
				};
			}
			 
			/// <summary>
			/// 语音
			/// </summary>
			public static class voice
			{
				public const string vxzfan001_ogg = "z_0x51e1.seg/audio/voice/vxzfan001.ogg";
				public const string vxzfan002_ogg = "z_0x51e1.seg/audio/voice/vxzfan002.ogg";
				public const string vxzfan003_ogg = "z_0x51e1.seg/audio/voice/vxzfan003.ogg";
				public const string vxzfan004_ogg = "z_0x51e1.seg/audio/voice/vxzfan004.ogg";
			
				/// <summary>
				/// Four voice paths, vxzfan001 through vxzfan004.
				/// </summary>
				public static readonly string[] all = new string[]
				{
					vxzfan001_ogg,
					vxzfan002_ogg,
					vxzfan003_ogg,
					vxzfan004_ogg,
				};
			}
		}
		
		/// <summary>
		/// 预制体
		/// </summary>
		public static class prefab
		{
			/// <summary>
			/// The only prefab path in this module. It has no all array, so only code that names it
			/// directly reaches it.
			/// </summary>
			public const string interaction_0x51e1_prefab = "z_0x51e1.seg/prefab/interaction_0x51e1.prefab";
		}
	}
}
