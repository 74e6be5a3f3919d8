/*
 * Lists asset paths under the writestep_playgiftmodify.seg folder as const strings. They sit in
 * the nested static classes prefab, ui, audio.sound, audio.voice and texture, and each path starts
 * at that folder. Every group except texture also has an all array that repeats its paths in the
 * same order for bulk use.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep
{
	/// <summary>
	/// 代码生成, 勿修改。
	/// </summary>
	public static class writestep_playgiftmodify_seg
	{
		public static class prefab
		{
			/// <summary>
			/// The same constant name as writestep_playgift_seg.prefab.s_taiyi_prefab, but the path
			/// is under this segment's folder. With using static for both prefab classes, the short
			/// name is ambiguous.
			/// </summary>
			public const string s_taiyi_prefab = "writestep_playgiftmodify.seg/prefab/s_taiyi.prefab";
			public const string w_playgiftmodify_prefab = "writestep_playgiftmodify.seg/prefab/w_playgiftmodify.prefab";
			public static readonly string[] all = {"writestep_playgiftmodify.seg/prefab/s_taiyi.prefab", "writestep_playgiftmodify.seg/prefab/w_playgiftmodify.prefab"};
		}
		public static class ui
		{
			public const string end_png = "writestep_playgiftmodify.seg/ui/end.png";
			public const string start_png = "writestep_playgiftmodify.seg/ui/start.png";
			/// <summary>
			/// start_free.png is declared last, so it sits at index 2 of all, after end and start.
			/// </summary>
			public const string start_free_png = "writestep_playgiftmodify.seg/ui/start_free.png";
			public static readonly string[] all = {"writestep_playgiftmodify.seg/ui/end.png", "writestep_playgiftmodify.seg/ui/start.png", "writestep_playgiftmodify.seg/ui/start_free.png"};
		}
		public static class audio
		{
			public static class sound
			{
				public const string sfxcgxzty060_ogg = "writestep_playgiftmodify.seg/audio/sound/sfxcgxzty060.ogg";
				public const string sfxcgxzty061_ogg = "writestep_playgiftmodify.seg/audio/sound/sfxcgxzty061.ogg";
				public const string sfxcgxzty062_ogg = "writestep_playgiftmodify.seg/audio/sound/sfxcgxzty062.ogg";
				public const string sfxcgxzty063_ogg = "writestep_playgiftmodify.seg/audio/sound/sfxcgxzty063.ogg";
				public const string sfxcgxzty064_ogg = "writestep_playgiftmodify.seg/audio/sound/sfxcgxzty064.ogg";
				public const string sfxcgxzty065_ogg = "writestep_playgiftmodify.seg/audio/sound/sfxcgxzty065.ogg";
				public const string sfxcgxzty193_ogg = "writestep_playgiftmodify.seg/audio/sound/sfxcgxzty193.ogg";
				/// <summary>
				/// Listed after sfxcgxzty193, so all holds 8 paths: 060 to 065 at indices 0 to 5,
				/// then 193 at 6 and this file at 7.
				/// </summary>
				public const string sfxcgxzyi00413_ogg = "writestep_playgiftmodify.seg/audio/sound/sfxcgxzyi00413.ogg";
				public static readonly string[] all = {"writestep_playgiftmodify.seg/audio/sound/sfxcgxzty060.ogg", "writestep_playgiftmodify.seg/audio/sound/sfxcgxzty061.ogg", "writestep_playgiftmodify.seg/audio/sound/sfxcgxzty062.ogg", "writestep_playgiftmodify.seg/audio/sound/sfxcgxzty063.ogg", "writestep_playgiftmodify.seg/audio/sound/sfxcgxzty064.ogg", "writestep_playgiftmodify.seg/audio/sound/sfxcgxzty065.ogg", "writestep_playgiftmodify.seg/audio/sound/sfxcgxzty193.ogg", "writestep_playgiftmodify.seg/audio/sound/sfxcgxzyi00413.ogg"};
			}
			public static class voice
			{
				/// <summary>
				/// vxzty0304 also exists in writestep_playgift_seg.audio.voice, but as a separate
				/// path under that segment's folder.
				/// </summary>
				public const string vxzty0304_ogg = "writestep_playgiftmodify.seg/audio/voice/vxzty0304.ogg";
				public const string vxzty0309_ogg = "writestep_playgiftmodify.seg/audio/voice/vxzty0309.ogg";
				public const string vxzty0310_ogg = "writestep_playgiftmodify.seg/audio/voice/vxzty0310.ogg";
				public static readonly string[] all = {"writestep_playgiftmodify.seg/audio/voice/vxzty0304.ogg", "writestep_playgiftmodify.seg/audio/voice/vxzty0309.ogg", "writestep_playgiftmodify.seg/audio/voice/vxzty0310.ogg"};
			}
		}
		/// <summary>
		/// texture has only bookpage_png and no all array. A loop over every group's all array
		/// skips this file, so it has to be named directly.
		/// </summary>
		public static class texture
		{
			public const string bookpage_png = "writestep_playgiftmodify.seg/texture/bookpage.png";
		}
	}
}
