/*
 * Gathers the asset paths of the z_0x516b.seg module into constants, with one nested static class
 * per folder and audio split further into sound and voice. The prefab, texture, sound and voice
 * groups also carry an all array of their paths in declaration order, for callers that walk a
 * whole group. The animator and ui groups hold a single path each and have no array. Every path
 * starts with the module prefix followed by the folder name, so the class a constant sits in shows
 * where the file lives.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x516b
{
	/// <summary>
	/// 资源模块类, 提供该资源模块下的所有资源路径
	/// </summary>
	public static class z_0x516b_seg
	{
		/// <summary>
		/// 预制体
		/// </summary>
		public static class prefab
		{
			public const string foambrush_0x516b_prefab = "z_0x516b.seg/prefab/foambrush_0x516b.prefab";
			public const string interaction_0x516b_prefab = "z_0x516b.seg/prefab/interaction_0x516b.prefab";
			public const string optionitem_spray_prefab = "z_0x516b.seg/prefab/optionitem_spray.prefab";
			public const string shaver_0x516b_prefab = "z_0x516b.seg/prefab/shaver_0x516b.prefab";
			public const string spray_0x516b_prefab = "z_0x516b.seg/prefab/spray_0x516b.prefab";
			
			/// <summary>
			/// Five prefabs in alphabetical order: index 0 is foambrush_0x516b_prefab and index 4
			/// is spray_0x516b_prefab.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				foambrush_0x516b_prefab,
				interaction_0x516b_prefab,
				optionitem_spray_prefab,
				shaver_0x516b_prefab,
				spray_0x516b_prefab,
			};
		}
		
		/// <summary>
		/// texture文件夹
		/// </summary>
		public static class texture
		{
			public const string bookpage_png = "z_0x516b.seg/texture/bookpage.png";
			public const string breadblack_png = "z_0x516b.seg/texture/breadblack.png";
			public const string breadbrown_png = "z_0x516b.seg/texture/breadbrown.png";
			public const string breadcolorful_png = "z_0x516b.seg/texture/breadcolorful.png";
			public const string breadorange_png = "z_0x516b.seg/texture/breadorange.png";
			/// <summary>
			/// The extension is part of the path, so this one ends in .jpg while spraycolorful ends
			/// in .png. A path with the wrong extension names a different file.
			/// </summary>
			public const string sprayblack_jpg = "z_0x516b.seg/texture/sprayblack.jpg";
			public const string spraybrown_jpg = "z_0x516b.seg/texture/spraybrown.jpg";
			public const string spraycolorful_png = "z_0x516b.seg/texture/spraycolorful.png";
			public const string sprayorange_jpg = "z_0x516b.seg/texture/sprayorange.jpg";
			/// <summary>
			/// Nine entries: bookpage, then four bread images and four spray images. The array
			/// mixes .png and .jpg paths, so code that walks it cannot assume a single image
			/// format.
			/// </summary>
			public static readonly string[] all = new string[]
			{
				bookpage_png,
				breadblack_png,
				breadbrown_png,
				breadcolorful_png,
				breadorange_png,
				sprayblack_jpg,
				spraybrown_jpg,
				spraycolorful_png,
				sprayorange_jpg,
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
				public const string sfxcgxzba03901_ogg = "z_0x516b.seg/audio/sound/sfxcgxzba03901.ogg";
				public const string sfxcgxzba03902_ogg = "z_0x516b.seg/audio/sound/sfxcgxzba03902.ogg";
				public const string sfxcgxzba03903_ogg = "z_0x516b.seg/audio/sound/sfxcgxzba03903.ogg";
				public const string sfxcgxzba03904_ogg = "z_0x516b.seg/audio/sound/sfxcgxzba03904.ogg";
			
				/// <summary>
				/// Four sound paths in filename order, 03901 through 03904.
				/// </summary>
				public static readonly string[] all = new string[]
				{
					sfxcgxzba03901_ogg,
					sfxcgxzba03902_ogg,
					sfxcgxzba03903_ogg,
					sfxcgxzba03904_ogg,
				};
			}
			 
			/// <summary>
			/// 语音
			/// </summary>
			public static class voice
			{
				public const string vxzba001_ogg = "z_0x516b.seg/audio/voice/vxzba001.ogg";
				public const string vxzba002_ogg = "z_0x516b.seg/audio/voice/vxzba002.ogg";
				public const string vxzba003_ogg = "z_0x516b.seg/audio/voice/vxzba003.ogg";
				public const string vxzba004_ogg = "z_0x516b.seg/audio/voice/vxzba004.ogg";
				public const string vxzba005_ogg = "z_0x516b.seg/audio/voice/vxzba005.ogg";
			
				/// <summary>
				/// Five voice paths, vxzba001 at index 0 through vxzba005 at index 4.
				/// </summary>
				public static readonly string[] all = new string[]
				{
					vxzba001_ogg,
					vxzba002_ogg,
					vxzba003_ogg,
					vxzba004_ogg,
					vxzba005_ogg,
				};
			}
		}
		 
		/// <summary>
		/// 动态控制器
		/// </summary>
		public static class animator
		{
			/// <summary>
			/// A single controller path with no all array, so loops over this module's arrays do
			/// not include it.
			/// </summary>
			public const string oldman_controller = "z_0x516b.seg/animator/oldman.controller";
		}
		
		/// <summary>
		/// ui文件夹
		/// </summary>
		public static class ui
		{
			/// <summary>
			/// Like the animator path, this ui path sits outside every all array and is reached
			/// only by name.
			/// </summary>
			public const string brush_png = "z_0x516b.seg/ui/brush.png";
		}
	}
}
