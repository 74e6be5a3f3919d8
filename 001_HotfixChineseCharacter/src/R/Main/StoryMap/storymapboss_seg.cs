/*
 * Maps each asset of the storymapboss segment to its path under storymapboss.seg, with one nested
 * class per folder: prefab, audio sound, audio voice and animation. Each value is a complete path
 * from the segment root, so one constant alone identifies a file. The prefab, sound and voice
 * classes also have an all array that lists their constants in declaration order. animation holds
 * one file and has none.
 */
namespace Hotfix.ChineseCharacter.R.Main.StoryMap
{
	public static class storymapboss_seg
	{
		public static class prefab
		{
			/// <summary>
			/// Because these are const, each path is copied into calling code when that code is
			/// compiled, so a changed path takes effect only in callers that are rebuilt.
			/// </summary>
			public const string boss_ben_prefab = "storymapboss.seg/prefab/boss_ben.prefab";
			public const string boss_ben_ui_prefab = "storymapboss.seg/prefab/boss_ben_ui.prefab";
			public const string bossbenstartperformance_prefab = "storymapboss.seg/prefab/bossbenstartperformance.prefab";
			/// <summary>
			/// all holds the four prefab paths in declaration order. readonly only stops the field
			/// from being reassigned, so assigning to an element would change the list for every
			/// reader.
			/// </summary>
			public const string ui_wnd_storymapdisplayboss_prefab = "storymapboss.seg/prefab/ui_wnd_storymapdisplayboss.prefab";			public static readonly string[] all = new string[] {boss_ben_prefab,boss_ben_ui_prefab,bossbenstartperformance_prefab,ui_wnd_storymapdisplayboss_prefab		};
		}
		public static class audio
		{
			public static class sound
			{
				public const string sfxcgdt01001_ogg = "storymapboss.seg/audio/sound/sfxcgdt01001.ogg";
				public const string sfxcgdt01018_ogg = "storymapboss.seg/audio/sound/sfxcgdt01018.ogg";
				public const string sfxcgdt01019_ogg = "storymapboss.seg/audio/sound/sfxcgdt01019.ogg";
				public const string sfxcgdt01020_ogg = "storymapboss.seg/audio/sound/sfxcgdt01020.ogg";
				public const string sfxcgdt01028_ogg = "storymapboss.seg/audio/sound/sfxcgdt01028.ogg";
				public const string sfxcgdt01030_ogg = "storymapboss.seg/audio/sound/sfxcgdt01030.ogg";
				public const string sfxcgdt01031_ogg = "storymapboss.seg/audio/sound/sfxcgdt01031.ogg";
				public const string sfxcgdt01032_ogg = "storymapboss.seg/audio/sound/sfxcgdt01032.ogg";
				public const string sfxcgdt01033_ogg = "storymapboss.seg/audio/sound/sfxcgdt01033.ogg";
				public const string sfxcgdt01034_ogg = "storymapboss.seg/audio/sound/sfxcgdt01034.ogg";
				public const string sfxcgdt01035_ogg = "storymapboss.seg/audio/sound/sfxcgdt01035.ogg";
				public const string sfxcgdt01036_ogg = "storymapboss.seg/audio/sound/sfxcgdt01036.ogg";
				public const string sfxcgdt01037_ogg = "storymapboss.seg/audio/sound/sfxcgdt01037.ogg";
				public const string sfxcgdt01038_ogg = "storymapboss.seg/audio/sound/sfxcgdt01038.ogg";
				public const string sfxcgdt01039_ogg = "storymapboss.seg/audio/sound/sfxcgdt01039.ogg";
				public const string sfxcgdt01040_ogg = "storymapboss.seg/audio/sound/sfxcgdt01040.ogg";
				public const string sfxcgdt01041_ogg = "storymapboss.seg/audio/sound/sfxcgdt01041.ogg";
				/// <summary>
				/// all lists all 18 sound paths in declaration order. A constant added above but
				/// not appended here is left out of anything that iterates all.
				/// </summary>
				public const string sfxcgdt01044_ogg = "storymapboss.seg/audio/sound/sfxcgdt01044.ogg";				public static readonly string[] all = new string[] {sfxcgdt01001_ogg,sfxcgdt01018_ogg,sfxcgdt01019_ogg,sfxcgdt01020_ogg,sfxcgdt01028_ogg,sfxcgdt01030_ogg,sfxcgdt01031_ogg,sfxcgdt01032_ogg,sfxcgdt01033_ogg,sfxcgdt01034_ogg,sfxcgdt01035_ogg,sfxcgdt01036_ogg,sfxcgdt01037_ogg,sfxcgdt01038_ogg,sfxcgdt01039_ogg,sfxcgdt01040_ogg,sfxcgdt01041_ogg,sfxcgdt01044_ogg				};
			}
			public static class voice
			{
				public const string vdt00016_ogg = "storymapboss.seg/audio/voice/vdt00016.ogg";
				public const string vdt00034_ogg = "storymapboss.seg/audio/voice/vdt00034.ogg";
				public const string vdt00035_ogg = "storymapboss.seg/audio/voice/vdt00035.ogg";
				public const string vdt00036_ogg = "storymapboss.seg/audio/voice/vdt00036.ogg";
				public const string vdt00037_ogg = "storymapboss.seg/audio/voice/vdt00037.ogg";
				public const string vdt00038_ogg = "storymapboss.seg/audio/voice/vdt00038.ogg";
				/// <summary>
				/// all keeps the seven voice paths in order, with vdt00016 first and then vdt00034
				/// through vdt00039.
				/// </summary>
				public const string vdt00039_ogg = "storymapboss.seg/audio/voice/vdt00039.ogg";				public static readonly string[] all = new string[] {vdt00016_ogg,vdt00034_ogg,vdt00035_ogg,vdt00036_ogg,vdt00037_ogg,vdt00038_ogg,vdt00039_ogg				};
			}
		}
		public static class animation
		{
			/// <summary>
			/// The animation file name is not ASCII, so the identifier is an ASCII spelling with a
			/// leading underscore while the string keeps the original characters; this group has no
			/// all array.
			/// </summary>
			public const string _ben_ben_da_mo_wang__da_di_tu__kai_chang_anim = "storymapboss.seg/animation/笨笨大魔王_大地图_开场.anim";		}
	}
}
