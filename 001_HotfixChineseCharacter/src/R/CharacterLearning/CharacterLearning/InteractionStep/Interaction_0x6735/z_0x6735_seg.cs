/*
 * Gives the paths of one interaction step's prefabs, textures, sounds and voice clips under the
 * z_0x6735.seg root as const strings in nested static classes, one per folder. Here the prefab
 * group comes first and, unlike some sibling steps, has an all array because it holds two prefabs.
 * Every group in this class has its own all array. Each array repeats the same paths as literals
 * in declaration order, so a change to a path must be made twice.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6735
{
	public static class z_0x6735_seg
	{
		public static class prefab
		{
			public const string interaction_0x6735_prefab = "z_0x6735.seg/prefab/interaction_0x6735.prefab";
			public const string ui_wnd_0x6735_prefab = "z_0x6735.seg/prefab/ui_wnd_0x6735.prefab";
			/// <summary>
			/// Two literals in declaration order: the interaction prefab first, then the ui_wnd
			/// prefab.
			/// </summary>
			public static readonly string[] all = new string[] {
				"z_0x6735.seg/prefab/interaction_0x6735.prefab",
				"z_0x6735.seg/prefab/ui_wnd_0x6735.prefab",
			};
		}
		public static class texture
		{
			public const string bookpage_png = "z_0x6735.seg/texture/bookpage.png";
			/// <summary>
			/// The three character textures are stored as .jpg, while bookpage is .png. The
			/// extension is part of the path string, so it has to match the stored file exactly.
			/// </summary>
			public const string _hua_duo_jing_ling1_he2__xiao_jpg = "z_0x6735.seg/texture/花朵精灵1和2-笑.jpg";
			public const string _hua_duo_jing_ling3_he4_jpg = "z_0x6735.seg/texture/花朵精灵3和4.jpg";
			public const string _hua_duo_jing_ling5_he6_jpg = "z_0x6735.seg/texture/花朵精灵5和6.jpg";
			/// <summary>
			/// Four texture paths, bookpage first and then the three .jpg files, matching the order
			/// of the constants.
			/// </summary>
			public static readonly string[] all = new string[] {
				"z_0x6735.seg/texture/bookpage.png",
				"z_0x6735.seg/texture/花朵精灵1和2-笑.jpg",
				"z_0x6735.seg/texture/花朵精灵3和4.jpg",
				"z_0x6735.seg/texture/花朵精灵5和6.jpg",
			};
		}
		public static class audio
		{
			public static class sound
			{
				public const string sfxcgxzduo11501_ogg = "z_0x6735.seg/audio/sound/sfxcgxzduo11501.ogg";
				public const string sfxcgxzduo11502_ogg = "z_0x6735.seg/audio/sound/sfxcgxzduo11502.ogg";
				public const string sfxcgxzduo11503_ogg = "z_0x6735.seg/audio/sound/sfxcgxzduo11503.ogg";
				/// <summary>
				/// Three sound paths, 11501 to 11503, copied as literals from the constants above.
				/// </summary>
				public static readonly string[] all = new string[] {
					"z_0x6735.seg/audio/sound/sfxcgxzduo11501.ogg",
					"z_0x6735.seg/audio/sound/sfxcgxzduo11502.ogg",
					"z_0x6735.seg/audio/sound/sfxcgxzduo11503.ogg",
				};
			}
			public static class voice
			{
				/// <summary>
				/// Nine voice clips numbered 001 to 009. This is the largest voice group among
				/// these steps.
				/// </summary>
				public const string vxzduo001_ogg = "z_0x6735.seg/audio/voice/vxzduo001.ogg";
				public const string vxzduo002_ogg = "z_0x6735.seg/audio/voice/vxzduo002.ogg";
				public const string vxzduo003_ogg = "z_0x6735.seg/audio/voice/vxzduo003.ogg";
				public const string vxzduo004_ogg = "z_0x6735.seg/audio/voice/vxzduo004.ogg";
				public const string vxzduo005_ogg = "z_0x6735.seg/audio/voice/vxzduo005.ogg";
				public const string vxzduo006_ogg = "z_0x6735.seg/audio/voice/vxzduo006.ogg";
				public const string vxzduo007_ogg = "z_0x6735.seg/audio/voice/vxzduo007.ogg";
				public const string vxzduo008_ogg = "z_0x6735.seg/audio/voice/vxzduo008.ogg";
				public const string vxzduo009_ogg = "z_0x6735.seg/audio/voice/vxzduo009.ogg";
				/// <summary>
				/// Nine literals, one per voice constant, in ascending numeric order. A clip added
				/// above has to be appended here as well.
				/// </summary>
				public static readonly string[] all = new string[] {
					"z_0x6735.seg/audio/voice/vxzduo001.ogg",
					"z_0x6735.seg/audio/voice/vxzduo002.ogg",
					"z_0x6735.seg/audio/voice/vxzduo003.ogg",
					"z_0x6735.seg/audio/voice/vxzduo004.ogg",
					"z_0x6735.seg/audio/voice/vxzduo005.ogg",
					"z_0x6735.seg/audio/voice/vxzduo006.ogg",
					"z_0x6735.seg/audio/voice/vxzduo007.ogg",
					"z_0x6735.seg/audio/voice/vxzduo008.ogg",
					"z_0x6735.seg/audio/voice/vxzduo009.ogg",
				};
			}
		}
	}
}
