/*
 * Holds the asset paths of one interaction step under the z_0x706b.seg root, as const strings in
 * nested static classes named after each folder. The prefab and audio groups each keep an all
 * array with the same paths copied as literals in declaration order. The texture group holds a
 * single page image and no list.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x706b
{
	public static class z_0x706b_seg
	{
		public static class prefab
		{
			public const string interaction_0x706b_prefab = "z_0x706b.seg/prefab/interaction_0x706b.prefab";
			/// <summary>
			/// The second prefab is the step's ui_wnd prefab, with "progress" in its file name.
			/// </summary>
			public const string ui_wnd_0x706bprogress_prefab = "z_0x706b.seg/prefab/ui_wnd_0x706bprogress.prefab";
			/// <summary>
			/// Two prefab literals, the interaction prefab followed by the progress window.
			/// </summary>
			public static readonly string[] all = new string[] {
				"z_0x706b.seg/prefab/interaction_0x706b.prefab",
				"z_0x706b.seg/prefab/ui_wnd_0x706bprogress.prefab",
			};
		}
		public static class audio
		{
			public static class sound
			{
				public const string sfxcgxzhuo04601_ogg = "z_0x706b.seg/audio/sound/sfxcgxzhuo04601.ogg";
				public const string sfxcgxzhuo04602_ogg = "z_0x706b.seg/audio/sound/sfxcgxzhuo04602.ogg";
				public const string sfxcgxzhuo04603_ogg = "z_0x706b.seg/audio/sound/sfxcgxzhuo04603.ogg";
				public const string sfxcgxzhuo04604_ogg = "z_0x706b.seg/audio/sound/sfxcgxzhuo04604.ogg";
				public const string sfxcgxzhuo04605_ogg = "z_0x706b.seg/audio/sound/sfxcgxzhuo04605.ogg";
				public const string sfxcgxzhuo04606_ogg = "z_0x706b.seg/audio/sound/sfxcgxzhuo04606.ogg";
				public const string sfxcgxzhuo04607_ogg = "z_0x706b.seg/audio/sound/sfxcgxzhuo04607.ogg";
				public const string sfxcgxzhuo04608_ogg = "z_0x706b.seg/audio/sound/sfxcgxzhuo04608.ogg";
				/// <summary>
				/// Eight sound literals, 04601 through 04608. This is the largest sound group among
				/// these steps, and each entry must match a constant above.
				/// </summary>
				public static readonly string[] all = new string[] {
					"z_0x706b.seg/audio/sound/sfxcgxzhuo04601.ogg",
					"z_0x706b.seg/audio/sound/sfxcgxzhuo04602.ogg",
					"z_0x706b.seg/audio/sound/sfxcgxzhuo04603.ogg",
					"z_0x706b.seg/audio/sound/sfxcgxzhuo04604.ogg",
					"z_0x706b.seg/audio/sound/sfxcgxzhuo04605.ogg",
					"z_0x706b.seg/audio/sound/sfxcgxzhuo04606.ogg",
					"z_0x706b.seg/audio/sound/sfxcgxzhuo04607.ogg",
					"z_0x706b.seg/audio/sound/sfxcgxzhuo04608.ogg",
				};
			}
			public static class voice
			{
				public const string vxzhuo001_ogg = "z_0x706b.seg/audio/voice/vxzhuo001.ogg";
				public const string vxzhuo002_ogg = "z_0x706b.seg/audio/voice/vxzhuo002.ogg";
				public const string vxzhuo003_ogg = "z_0x706b.seg/audio/voice/vxzhuo003.ogg";
				public const string vxzhuo004_ogg = "z_0x706b.seg/audio/voice/vxzhuo004.ogg";
				/// <summary>
				/// Four voice literals, 001 to 004, in declaration order.
				/// </summary>
				public static readonly string[] all = new string[] {
					"z_0x706b.seg/audio/voice/vxzhuo001.ogg",
					"z_0x706b.seg/audio/voice/vxzhuo002.ogg",
					"z_0x706b.seg/audio/voice/vxzhuo003.ogg",
					"z_0x706b.seg/audio/voice/vxzhuo004.ogg",
				};
			}
		}
		/// <summary>
		/// One texture and no all array, so bookpage.png appears only as this constant.
		/// </summary>
		public static class texture
		{
			public const string bookpage_png = "z_0x706b.seg/texture/bookpage.png";
		}
	}
}
