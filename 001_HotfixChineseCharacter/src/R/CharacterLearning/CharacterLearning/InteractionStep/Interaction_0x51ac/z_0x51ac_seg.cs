/*
 * Collects the asset paths of the z_0x51ac.seg module as constants in nested static classes, one
 * per folder, with audio divided into sound and voice. Every group here has an all array that
 * repeats its constants in declaration order, so each path in the module can be reached either by
 * name or by walking a group. The arrays are shared static instances created once when their class
 * is first used, and nothing in the class changes them.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x51ac
{
	/// <summary>
	/// 资源模块类, 提供该资源模块下的所有资源路径
	/// </summary>
	public static class z_0x51ac_seg
	{
		/// <summary>
		/// 预制体
		/// </summary>
		public static class prefab
		{
			public const string interaction_0x51ac_prefab = "z_0x51ac.seg/prefab/interaction_0x51ac.prefab";
			public const string ui_wnd_ballfly_prefab = "z_0x51ac.seg/prefab/ui_wnd_ballfly.prefab";
			
			/// <summary>
			/// Two prefabs, the interaction prefab at index 0 and the ball window prefab at index
			/// 1.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				interaction_0x51ac_prefab,
				ui_wnd_ballfly_prefab,
			};
		}
		
		/// <summary>
		/// texture文件夹
		/// </summary>
		public static class texture
		{
			public const string bookpage_png = "z_0x51ac.seg/texture/bookpage.png";
			/// <summary>
			/// The filename holds non-ASCII characters, and the path keeps them exactly, so the
			/// file on disk must carry the same name.
			/// </summary>
			public const string _han_zi_dong_png = "z_0x51ac.seg/texture/汉字冬.png";
			/// <summary>
			/// Two textures: bookpage first, then the non-ASCII one.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				bookpage_png,
				_han_zi_dong_png,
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
				public const string sfxcgxzdong12401_ogg = "z_0x51ac.seg/audio/sound/sfxcgxzdong12401.ogg";
				public const string sfxcgxzdong12402_ogg = "z_0x51ac.seg/audio/sound/sfxcgxzdong12402.ogg";
				public const string sfxcgxzdong12403_ogg = "z_0x51ac.seg/audio/sound/sfxcgxzdong12403.ogg";
				public const string sfxcgxzdong12404_ogg = "z_0x51ac.seg/audio/sound/sfxcgxzdong12404.ogg";
				public const string sfxcgxzdong12405_ogg = "z_0x51ac.seg/audio/sound/sfxcgxzdong12405.ogg";
				public const string sfxcgxzdong12406_ogg = "z_0x51ac.seg/audio/sound/sfxcgxzdong12406.ogg";
				public const string sfxcgxzdong12407_ogg = "z_0x51ac.seg/audio/sound/sfxcgxzdong12407.ogg";
			
				/// <summary>
				/// Seven sound paths in filename order, so index 0 ends in 12401 and index 6 ends
				/// in 12407.
				/// </summary>
				public static readonly string[] all = new string[]
				{
					sfxcgxzdong12401_ogg,
					sfxcgxzdong12402_ogg,
					sfxcgxzdong12403_ogg,
					sfxcgxzdong12404_ogg,
					sfxcgxzdong12405_ogg,
					sfxcgxzdong12406_ogg,
					sfxcgxzdong12407_ogg,
				};
			}
			 
			/// <summary>
			/// 语音
			/// </summary>
			public static class voice
			{
				public const string vxzdong001_ogg = "z_0x51ac.seg/audio/voice/vxzdong001.ogg";
				public const string vxzdong002_ogg = "z_0x51ac.seg/audio/voice/vxzdong002.ogg";
				public const string vxzdong003_ogg = "z_0x51ac.seg/audio/voice/vxzdong003.ogg";
			
				/// <summary>
				/// Three voice paths, vxzdong001 through vxzdong003.
				/// </summary>
				public static readonly string[] all = new string[]
				{
					vxzdong001_ogg,
					vxzdong002_ogg,
					vxzdong003_ogg,
				};
			}
		}
	}
}
