/*
 * Collects the asset paths of one interaction step under the z_0x6765.seg root, split into nested
 * static classes for prefabs, sound, voice and textures. Each group with more than one path also
 * has an all array that repeats the paths as literals in declaration order. The texture group
 * holds only bookpage.png and has no such list.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6765
{
	public static class z_0x6765_seg
	{
		public static class prefab
		{
			public const string interaction_0x6765_prefab = "z_0x6765.seg/prefab/interaction_0x6765.prefab";
			public const string ui_wnd_frame0x6765_prefab = "z_0x6765.seg/prefab/ui_wnd_frame0x6765.prefab";
			/// <summary>
			/// Two entries: the interaction prefab, then the ui_wnd_frame prefab, in declaration
			/// order.
			/// </summary>
			public static readonly string[] all = new string[] {
				"z_0x6765.seg/prefab/interaction_0x6765.prefab",
				"z_0x6765.seg/prefab/ui_wnd_frame0x6765.prefab",
			};
		}
		public static class audio
		{
			public static class sound
			{
				/// <summary>
				/// Seven sound clips with suffixes 12901 through 12907. As const strings, their
				/// values are inlined into each caller at compile time.
				/// </summary>
				public const string sfxcgxzlai12901_ogg = "z_0x6765.seg/audio/sound/sfxcgxzlai12901.ogg";
				public const string sfxcgxzlai12902_ogg = "z_0x6765.seg/audio/sound/sfxcgxzlai12902.ogg";
				public const string sfxcgxzlai12903_ogg = "z_0x6765.seg/audio/sound/sfxcgxzlai12903.ogg";
				public const string sfxcgxzlai12904_ogg = "z_0x6765.seg/audio/sound/sfxcgxzlai12904.ogg";
				public const string sfxcgxzlai12905_ogg = "z_0x6765.seg/audio/sound/sfxcgxzlai12905.ogg";
				public const string sfxcgxzlai12906_ogg = "z_0x6765.seg/audio/sound/sfxcgxzlai12906.ogg";
				public const string sfxcgxzlai12907_ogg = "z_0x6765.seg/audio/sound/sfxcgxzlai12907.ogg";
				/// <summary>
				/// Seven literals mirroring the sound constants in order. The array is built once,
				/// when the class is first initialised.
				/// </summary>
				public static readonly string[] all = new string[] {
					"z_0x6765.seg/audio/sound/sfxcgxzlai12901.ogg",
					"z_0x6765.seg/audio/sound/sfxcgxzlai12902.ogg",
					"z_0x6765.seg/audio/sound/sfxcgxzlai12903.ogg",
					"z_0x6765.seg/audio/sound/sfxcgxzlai12904.ogg",
					"z_0x6765.seg/audio/sound/sfxcgxzlai12905.ogg",
					"z_0x6765.seg/audio/sound/sfxcgxzlai12906.ogg",
					"z_0x6765.seg/audio/sound/sfxcgxzlai12907.ogg",
				};
			}
			public static class voice
			{
				/// <summary>
				/// Four voice clips, 001 to 004.
				/// </summary>
				public const string vxzlai001_ogg = "z_0x6765.seg/audio/voice/vxzlai001.ogg";
				public const string vxzlai002_ogg = "z_0x6765.seg/audio/voice/vxzlai002.ogg";
				public const string vxzlai003_ogg = "z_0x6765.seg/audio/voice/vxzlai003.ogg";
				public const string vxzlai004_ogg = "z_0x6765.seg/audio/voice/vxzlai004.ogg";
				/// <summary>
				/// Four voice literals in the same order as the constants above.
				/// </summary>
				public static readonly string[] all = new string[] {
					"z_0x6765.seg/audio/voice/vxzlai001.ogg",
					"z_0x6765.seg/audio/voice/vxzlai002.ogg",
					"z_0x6765.seg/audio/voice/vxzlai003.ogg",
					"z_0x6765.seg/audio/voice/vxzlai004.ogg",
				};
			}
		}
		/// <summary>
		/// One texture and no all array, so the arrays in this class do not list bookpage.png.
		/// </summary>
		public static class texture
		{
			public const string bookpage_png = "z_0x6765.seg/texture/bookpage.png";
		}
	}
}
