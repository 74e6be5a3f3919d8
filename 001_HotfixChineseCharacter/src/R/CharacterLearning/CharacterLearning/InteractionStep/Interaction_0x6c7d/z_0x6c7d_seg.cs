/*
 * Names the asset paths of one interaction step under the z_0x6c7d.seg root: the main interaction
 * prefab, three option-item prefabs, two sound clips, two voice clips and a page texture. Each
 * group with several paths pairs its const fields with an all array of copied literals. The
 * single-entry texture group has none.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6c7d
{
	public static class z_0x6c7d_seg
	{
		public static class prefab
		{
			public const string interaction_0x6c7d_prefab = "z_0x6c7d.seg/prefab/interaction_0x6c7d.prefab";
			public const string optionitem_earcover6c7d_prefab = "z_0x6c7d.seg/prefab/optionitem_earcover6c7d.prefab";
			public const string optionitem_hat6c7d_prefab = "z_0x6c7d.seg/prefab/optionitem_hat6c7d.prefab";
			public const string optionitem_present6c7d_prefab = "z_0x6c7d.seg/prefab/optionitem_present6c7d.prefab";
			/// <summary>
			/// Four prefab literals in declaration order. The interaction prefab comes first,
			/// because "interaction_" sorts before "optionitem_".
			/// </summary>
			public static readonly string[] all = new string[] {
				"z_0x6c7d.seg/prefab/interaction_0x6c7d.prefab",
				"z_0x6c7d.seg/prefab/optionitem_earcover6c7d.prefab",
				"z_0x6c7d.seg/prefab/optionitem_hat6c7d.prefab",
				"z_0x6c7d.seg/prefab/optionitem_present6c7d.prefab",
			};
		}
		public static class audio
		{
			public static class sound
			{
				public const string sfxcgxzche01901_ogg = "z_0x6c7d.seg/audio/sound/sfxcgxzche01901.ogg";
				public const string sfxcgxzche01902_ogg = "z_0x6c7d.seg/audio/sound/sfxcgxzche01902.ogg";
				/// <summary>
				/// Two sound literals, 01901 and 01902.
				/// </summary>
				public static readonly string[] all = new string[] {
					"z_0x6c7d.seg/audio/sound/sfxcgxzche01901.ogg",
					"z_0x6c7d.seg/audio/sound/sfxcgxzche01902.ogg",
				};
			}
			public static class voice
			{
				public const string vxzche001_ogg = "z_0x6c7d.seg/audio/voice/vxzche001.ogg";
				public const string vxzche002_ogg = "z_0x6c7d.seg/audio/voice/vxzche002.ogg";
				/// <summary>
				/// Two voice literals, 001 and 002, mirroring the constants.
				/// </summary>
				public static readonly string[] all = new string[] {
					"z_0x6c7d.seg/audio/voice/vxzche001.ogg",
					"z_0x6c7d.seg/audio/voice/vxzche002.ogg",
				};
			}
		}
		/// <summary>
		/// One texture path, with no all array.
		/// </summary>
		public static class texture
		{
			public const string bookpage_png = "z_0x6c7d.seg/texture/bookpage.png";
		}
	}
}
