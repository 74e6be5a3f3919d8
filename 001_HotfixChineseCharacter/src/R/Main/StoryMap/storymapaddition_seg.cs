/*
 * Stores the storymapaddition segment's asset paths as string constants, with one nested class per
 * folder under storymapaddition.seg: prefab, audio/bgm and audio/sound. Each identifier is the
 * lowercased file name with its dot turned into an underscore. The prefab and bgm classes also
 * have an all array that repeats their constants in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.Main.StoryMap
{
	public static class storymapaddition_seg
	{
		public static class prefab
		{
			public const string boss_ben_type_big_ui_prefab = "storymapaddition.seg/prefab/boss_ben_type_big_ui.prefab";
			public const string boss_ben_type_sky_ui_prefab = "storymapaddition.seg/prefab/boss_ben_type_sky_ui.prefab";
			public const string boss_dai_ui_prefab = "storymapaddition.seg/prefab/boss_dai_ui.prefab";
			public const string bossdai_prefab = "storymapaddition.seg/prefab/bossdai.prefab";			public static readonly string[] all = new string[] {boss_ben_type_big_ui_prefab,boss_ben_type_sky_ui_prefab,boss_dai_ui_prefab,bossdai_prefab		};
		}
		public static class audio
		{
			public static class bgm
			{
				public const string bgmcgdt01010_ogg = "storymapaddition.seg/audio/bgm/bgmcgdt01010.ogg";
				public const string bgmcgdt01011_ogg = "storymapaddition.seg/audio/bgm/bgmcgdt01011.ogg";
				public const string bgmcgdt01012_ogg = "storymapaddition.seg/audio/bgm/bgmcgdt01012.ogg";
				public const string bgmcgdt01013_ogg = "storymapaddition.seg/audio/bgm/bgmcgdt01013.ogg";
				public const string bgmcgdt01014_ogg = "storymapaddition.seg/audio/bgm/bgmcgdt01014.ogg";
				/// <summary>
				/// all lists the six bgm paths, 01010 through 01014 and then 01042, in the same
				/// order as the constants above it.
				/// </summary>
				public const string bgmcgdt01042_ogg = "storymapaddition.seg/audio/bgm/bgmcgdt01042.ogg";				public static readonly string[] all = new string[] {bgmcgdt01010_ogg,bgmcgdt01011_ogg,bgmcgdt01012_ogg,bgmcgdt01013_ogg,bgmcgdt01014_ogg,bgmcgdt01042_ogg				};
			}
			public static class sound
			{
				/// <summary>
				/// sound holds a single file and has no all array, so code that gathers paths
				/// through all must name this constant directly.
				/// </summary>
				public const string sfxcgdt01004_ogg = "storymapaddition.seg/audio/sound/sfxcgdt01004.ogg";			}
		}
	}
}
