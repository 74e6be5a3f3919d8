/*
 * Lists the asset paths of the z_0x4f60.seg module as constants, nested by folder so that each
 * class name matches the path segment between the module prefix and the filename. The prefab,
 * sound and voice groups each pair their constants with an all array built from those same
 * constants. The names and the arrays stay in step only if each new constant is also added to its
 * group's array. The texture group holds a single path and has no array.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4f60
{
	/// <summary>
	/// 资源模块类, 提供该资源模块下的所有资源路径
	/// </summary>
	public static class z_0x4f60_seg
	{
		/// <summary>
		/// 预制体
		/// </summary>
		public static class prefab
		{
			public const string interaction_0x4f60_prefab = "z_0x4f60.seg/prefab/interaction_0x4f60.prefab";
			public const string nigamemanager_prefab = "z_0x4f60.seg/prefab/nigamemanager.prefab";
			public const string ui_wnd_interaction0x4f60_prefab = "z_0x4f60.seg/prefab/ui_wnd_interaction0x4f60.prefab";
			
			/// <summary>
			/// Three prefabs in the same alphabetical order as the constants, so index 0 is
			/// interaction_0x4f60_prefab and index 2 is ui_wnd_interaction0x4f60_prefab.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				interaction_0x4f60_prefab,
				nigamemanager_prefab,
				ui_wnd_interaction0x4f60_prefab,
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
				public const string sfxcgxzni08601_ogg = "z_0x4f60.seg/audio/sound/sfxcgxzni08601.ogg";
				public const string sfxcgxzni08602_ogg = "z_0x4f60.seg/audio/sound/sfxcgxzni08602.ogg";
				public const string sfxcgxzni08603_ogg = "z_0x4f60.seg/audio/sound/sfxcgxzni08603.ogg";
				public const string sfxcgxzni08604_ogg = "z_0x4f60.seg/audio/sound/sfxcgxzni08604.ogg";
				public const string sfxcgxzni08605_ogg = "z_0x4f60.seg/audio/sound/sfxcgxzni08605.ogg";
				public const string sfxcgxzni08606_ogg = "z_0x4f60.seg/audio/sound/sfxcgxzni08606.ogg";
				public const string sfxcgxzni08607_ogg = "z_0x4f60.seg/audio/sound/sfxcgxzni08607.ogg";
			
				/// <summary>
				/// Seven sound paths numbered 01 through 07 in the filenames, so all[i] ends in
				/// 0860 followed by i+1. For example, index 3 gives sfxcgxzni08604.ogg.
				/// </summary>
				public static readonly string[] all = new string[]
				{
					sfxcgxzni08601_ogg,
					sfxcgxzni08602_ogg,
					sfxcgxzni08603_ogg,
					sfxcgxzni08604_ogg,
					sfxcgxzni08605_ogg,
					sfxcgxzni08606_ogg,
					sfxcgxzni08607_ogg,
				};
			}
			 
			/// <summary>
			/// 语音
			/// </summary>
			public static class voice
			{
				public const string vxzni001_ogg = "z_0x4f60.seg/audio/voice/vxzni001.ogg";
				public const string vxzni002_ogg = "z_0x4f60.seg/audio/voice/vxzni002.ogg";
				public const string vxzni003_ogg = "z_0x4f60.seg/audio/voice/vxzni003.ogg";
				public const string vxzni004_ogg = "z_0x4f60.seg/audio/voice/vxzni004.ogg";
				public const string vxzni005_ogg = "z_0x4f60.seg/audio/voice/vxzni005.ogg";
			
				/// <summary>
				/// Five voice paths in the same order as the constants, from vxzni001 at index 0 to
				/// vxzni005 at index 4.
				/// </summary>
				public static readonly string[] all = new string[]
				{
					vxzni001_ogg,
					vxzni002_ogg,
					vxzni003_ogg,
					vxzni004_ogg,
					vxzni005_ogg,
				};
			}
		}
		
		/// <summary>
		/// texture文件夹
		/// </summary>
		public static class texture
		{
			/// <summary>
			/// bookpage.png shares its filename with the other modules' texture, but the
			/// z_0x4f60.seg prefix makes this a distinct path.
			/// </summary>
			public const string bookpage_png = "z_0x4f60.seg/texture/bookpage.png";
		}
	}
}
