/*
 * Maps each asset of the z_0x4f1e.seg module to a constant path string. Nested static classes
 * group the paths by folder, and each class name matches the path segment that follows the module
 * prefix. The texture, sound and voice groups also expose an all array that repeats their
 * constants in declaration order, so a caller can walk a whole group in one pass. The material and
 * prefab groups hold one path each, have no such array, and are reached only by name. Nothing runs
 * here and no call order applies.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4f1e
{
	/// <summary>
	/// 资源模块类, 提供该资源模块下的所有资源路径
	/// </summary>
	public static class z_0x4f1e_seg
	{
		/// <summary>
		/// texture文件夹
		/// </summary>
		public static class texture
		{
			/// <summary>
			/// Being const, this value is copied into every call site at compile time, so a changed
			/// path takes effect only in code rebuilt against it.
			/// </summary>
			public const string bookpage_png = "z_0x4f1e.seg/texture/bookpage.png";
			public const string mousemark_png = "z_0x4f1e.seg/texture/mousemark.png";
			/// <summary>
			/// Two entries, bookpage then mousemark. The array is one shared instance, so writing
			/// an element changes it for every reader.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				bookpage_png,
				mousemark_png,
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
				public const string sfxcgxzsan01401_ogg = "z_0x4f1e.seg/audio/sound/sfxcgxzsan01401.ogg";
				public const string sfxcgxzsan01402_ogg = "z_0x4f1e.seg/audio/sound/sfxcgxzsan01402.ogg";
				public const string sfxcgxzsan01403_ogg = "z_0x4f1e.seg/audio/sound/sfxcgxzsan01403.ogg";
				public const string sfxcgxzsan01404_ogg = "z_0x4f1e.seg/audio/sound/sfxcgxzsan01404.ogg";
				public const string sfxcgxzsan01405_ogg = "z_0x4f1e.seg/audio/sound/sfxcgxzsan01405.ogg";
				public const string sfxcgxzsan01406_ogg = "z_0x4f1e.seg/audio/sound/sfxcgxzsan01406.ogg";
			
				/// <summary>
				/// Six sound paths in filename order, so index 0 ends in 01401 and index 5 ends in
				/// 01406.
				/// </summary>
				public static readonly string[] all = new string[]
				{
					sfxcgxzsan01401_ogg,
					sfxcgxzsan01402_ogg,
					sfxcgxzsan01403_ogg,
					sfxcgxzsan01404_ogg,
					sfxcgxzsan01405_ogg,
					sfxcgxzsan01406_ogg,
				};
			}
			 
			/// <summary>
			/// 语音
			/// </summary>
			public static class voice
			{
				public const string vxzsan001_ogg = "z_0x4f1e.seg/audio/voice/vxzsan001.ogg";
				public const string vxzsan002_ogg = "z_0x4f1e.seg/audio/voice/vxzsan002.ogg";
				public const string vxzsan003_ogg = "z_0x4f1e.seg/audio/voice/vxzsan003.ogg";
			
				public static readonly string[] all = new string[]
				{
					vxzsan001_ogg,
					vxzsan002_ogg,
					vxzsan003_ogg,
				};
			}
		}
		
		/// <summary>
		/// 材质文件夹
		/// </summary>
		public static class material
		{
			/// <summary>
			/// The only material path in this module; with no all array, group-wide loops never
			/// reach it.
			/// </summary>
			public const string brokenumbrella_mat = "z_0x4f1e.seg/material/brokenumbrella.mat";
		}
		
		/// <summary>
		/// 预制体
		/// </summary>
		public static class prefab
		{
			public const string interaction_0x4f1e_prefab = "z_0x4f1e.seg/prefab/interaction_0x4f1e.prefab";
		}
	}
}
