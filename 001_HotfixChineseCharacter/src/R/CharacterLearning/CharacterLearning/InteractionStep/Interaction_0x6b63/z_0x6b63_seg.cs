/*
 * Maps the assets of one interaction step under the z_0x6b63.seg root to path strings, grouped by
 * kind. Every group here, including prefab and texture, pairs its const fields with an all array
 * that copies the same paths in declaration order. The file names and the all arrays have to be
 * edited together, because the arrays do not refer to the constants.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6b63
{
	public static class z_0x6b63_seg
	{
		public static class prefab
		{
			public const string interaction_0x6b63_prefab = "z_0x6b63.seg/prefab/interaction_0x6b63.prefab";
			public const string ui_wnd_0x6b63_prefab = "z_0x6b63.seg/prefab/ui_wnd_0x6b63.prefab";
			/// <summary>
			/// Two prefab literals: the interaction prefab, then its ui_wnd prefab.
			/// </summary>
			public static readonly string[] all = new string[] {
				"z_0x6b63.seg/prefab/interaction_0x6b63.prefab",
				"z_0x6b63.seg/prefab/ui_wnd_0x6b63.prefab",
			};
		}
		public static class texture
		{
			public const string bookpage_png = "z_0x6b63.seg/texture/bookpage.png";
			/// <summary>
			/// The file name of this texture is written in Chinese characters, so the identifier is
			/// a transliteration, not the file name itself. The string literal is the value that
			/// matters.
			/// </summary>
			public const string _han_zi_zheng_png = "z_0x6b63.seg/texture/汉字正.png";
			/// <summary>
			/// Two texture paths, bookpage first and then the character texture, the same order as
			/// the constants.
			/// </summary>
			public static readonly string[] all = new string[] {
				"z_0x6b63.seg/texture/bookpage.png",
				"z_0x6b63.seg/texture/汉字正.png",
			};
		}
		public static class audio
		{
			public static class sound
			{
				public const string sfxcgxzzheng14601_ogg = "z_0x6b63.seg/audio/sound/sfxcgxzzheng14601.ogg";
				public const string sfxcgxzzheng14602_ogg = "z_0x6b63.seg/audio/sound/sfxcgxzzheng14602.ogg";
				public const string sfxcgxzzheng14603_ogg = "z_0x6b63.seg/audio/sound/sfxcgxzzheng14603.ogg";
				public const string sfxcgxzzheng14604_ogg = "z_0x6b63.seg/audio/sound/sfxcgxzzheng14604.ogg";
				public const string sfxcgxzzheng14605_ogg = "z_0x6b63.seg/audio/sound/sfxcgxzzheng14605.ogg";
				public const string sfxcgxzzheng14606_ogg = "z_0x6b63.seg/audio/sound/sfxcgxzzheng14606.ogg";
				public const string sfxcgxzzheng14607_ogg = "z_0x6b63.seg/audio/sound/sfxcgxzzheng14607.ogg";
				/// <summary>
				/// Seven sound literals, 14601 through 14607. A new clip needs both a constant and
				/// an entry here.
				/// </summary>
				public static readonly string[] all = new string[] {
					"z_0x6b63.seg/audio/sound/sfxcgxzzheng14601.ogg",
					"z_0x6b63.seg/audio/sound/sfxcgxzzheng14602.ogg",
					"z_0x6b63.seg/audio/sound/sfxcgxzzheng14603.ogg",
					"z_0x6b63.seg/audio/sound/sfxcgxzzheng14604.ogg",
					"z_0x6b63.seg/audio/sound/sfxcgxzzheng14605.ogg",
					"z_0x6b63.seg/audio/sound/sfxcgxzzheng14606.ogg",
					"z_0x6b63.seg/audio/sound/sfxcgxzzheng14607.ogg",
				};
			}
			public static class voice
			{
				public const string vxzzheng001_ogg = "z_0x6b63.seg/audio/voice/vxzzheng001.ogg";
				public const string vxzzheng002_ogg = "z_0x6b63.seg/audio/voice/vxzzheng002.ogg";
				public const string vxzzheng003_ogg = "z_0x6b63.seg/audio/voice/vxzzheng003.ogg";
				public const string vxzzheng004_ogg = "z_0x6b63.seg/audio/voice/vxzzheng004.ogg";
				/// <summary>
				/// Four voice literals in the same order as the constants, 001 to 004.
				/// </summary>
				public static readonly string[] all = new string[] {
					"z_0x6b63.seg/audio/voice/vxzzheng001.ogg",
					"z_0x6b63.seg/audio/voice/vxzzheng002.ogg",
					"z_0x6b63.seg/audio/voice/vxzzheng003.ogg",
					"z_0x6b63.seg/audio/voice/vxzzheng004.ogg",
				};
			}
		}
	}
}
