/*
 * Holds the asset paths of the z_0x5199.seg module as compile-time constants grouped by folder:
 * material, prefab, texture, and audio split into sound and voice. Each group pairs its constants
 * with an all array that repeats them in the same order, so a caller can enumerate a folder
 * without naming each file. The code only stores strings; loading takes place wherever these
 * values are passed.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5199
{
	/// <summary>
	/// 资源模块类, 提供该资源模块下的所有资源路径
	/// </summary>
	public static class z_0x5199_seg
	{
		/// <summary>
		/// 材质文件夹
		/// </summary>
		public static class material
		{
			public const string stroke_mat = "z_0x5199.seg/material/stroke.mat";
			/// <summary>
			/// The path holds the non-ASCII filename verbatim, so renaming the file on disk means
			/// changing this string to match.
			/// </summary>
			public const string _xie_zi_bi_shua_mat = "z_0x5199.seg/material/写字笔刷.mat";
			/// <summary>
			/// Two materials: index 0 is stroke.mat and index 1 is the non-ASCII one above.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				stroke_mat,
				_xie_zi_bi_shua_mat,
			};
		}
		
		/// <summary>
		/// 预制体
		/// </summary>
		public static class prefab
		{
			public const string interaction_0x5199_prefab = "z_0x5199.seg/prefab/interaction_0x5199.prefab";
			public const string ui_wnd_0x5199_prefab = "z_0x5199.seg/prefab/ui_wnd_0x5199.prefab";
			
			/// <summary>
			/// Two prefabs, the interaction prefab first and the window prefab second.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				interaction_0x5199_prefab,
				ui_wnd_0x5199_prefab,
			};
		}
		
		/// <summary>
		/// texture文件夹
		/// </summary>
		public static class texture
		{
			public const string bookpage_png = "z_0x5199.seg/texture/bookpage.png";
			public const string finalbrush_png = "z_0x5199.seg/texture/finalbrush.png";
			/// <summary>
			/// bookpage at index 0 and finalbrush at index 1.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				bookpage_png,
				finalbrush_png,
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
				public const string sfxcgxzxie14401_ogg = "z_0x5199.seg/audio/sound/sfxcgxzxie14401.ogg";
				public const string sfxcgxzxie14402_ogg = "z_0x5199.seg/audio/sound/sfxcgxzxie14402.ogg";
				public const string sfxcgxzxie14403_ogg = "z_0x5199.seg/audio/sound/sfxcgxzxie14403.ogg";
			
				/// <summary>
				/// Three sound paths, 14401 through 14403, in filename order.
				/// </summary>
				public static readonly string[] all = new string[]
				{
					sfxcgxzxie14401_ogg,
					sfxcgxzxie14402_ogg,
					sfxcgxzxie14403_ogg,
				};
			}
			 
			/// <summary>
			/// 语音
			/// </summary>
			public static class voice
			{
				public const string vxzxie001_ogg = "z_0x5199.seg/audio/voice/vxzxie001.ogg";
				public const string vxzxie002_ogg = "z_0x5199.seg/audio/voice/vxzxie002.ogg";
				public const string vxzxie003_ogg = "z_0x5199.seg/audio/voice/vxzxie003.ogg";
				public const string vxzxie004_ogg = "z_0x5199.seg/audio/voice/vxzxie004.ogg";
			
				/// <summary>
				/// Four voice paths, vxzxie001 at index 0 through vxzxie004 at index 3.
				/// </summary>
				public static readonly string[] all = new string[]
				{
					vxzxie001_ogg,
					vxzxie002_ogg,
					vxzxie003_ogg,
					vxzxie004_ogg,
				};
			}
		}
	}
}
