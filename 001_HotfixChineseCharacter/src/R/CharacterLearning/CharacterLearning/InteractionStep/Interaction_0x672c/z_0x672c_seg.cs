/*
 * Holds the asset paths for one interaction step as string constants under the z_0x672c.seg root,
 * grouped into nested static classes named after the folder that follows the root. A caller picks
 * a single asset by its constant, or every asset of one kind through that group's all array where
 * the group has one. Nothing here loads or checks files, so each string has to match the stored
 * layout exactly.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x672c
{
	public static class z_0x672c_seg
	{
		public static class texture
		{
			public const string bookpage_png = "z_0x672c.seg/texture/bookpage.png";
			public const string _xin_han_zi__xin_zi_jiao_xue__di12_ke_jiao_se__mu_jing_ling__yan_jing_fen_png = "z_0x672c.seg/texture/新汉字-新字教学-第12课角色-木精灵-眼睛粉.png";
			public const string _xin_han_zi__xin_zi_jiao_xue__di12_ke_jiao_se__mu_jing_ling__yan_jing_zi_png = "z_0x672c.seg/texture/新汉字-新字教学-第12课角色-木精灵-眼睛紫.png";
			public const string _xin_han_zi__xin_zi_jiao_xue__di12_ke_jiao_se__mu_jing_ling__yan_jing_lu_png = "z_0x672c.seg/texture/新汉字-新字教学-第12课角色-木精灵-眼睛绿.png";
			public const string _xin_han_zi__xin_zi_jiao_xue__di12_ke_jiao_se__mu_jing_ling__yan_jing_la_png = "z_0x672c.seg/texture/新汉字-新字教学-第12课角色-木精灵-眼睛蓝.png";
			/// <summary>
			/// The array repeats each texture path as its own literal, in the same order as the
			/// constants above, instead of referring to them. A path that is added, renamed or
			/// removed must be changed in both places, or the constants and the list will disagree.
			/// </summary>
			public static readonly string[] all = new string[] {
				"z_0x672c.seg/texture/bookpage.png",
				"z_0x672c.seg/texture/新汉字-新字教学-第12课角色-木精灵-眼睛粉.png",
				"z_0x672c.seg/texture/新汉字-新字教学-第12课角色-木精灵-眼睛紫.png",
				"z_0x672c.seg/texture/新汉字-新字教学-第12课角色-木精灵-眼睛绿.png",
				"z_0x672c.seg/texture/新汉字-新字教学-第12课角色-木精灵-眼睛蓝.png",
			};
		}
		public static class audio
		{
			public static class sound
			{
				public const string sfxcgxzben05201_ogg = "z_0x672c.seg/audio/sound/sfxcgxzben05201.ogg";
				public const string sfxcgxzben05202_ogg = "z_0x672c.seg/audio/sound/sfxcgxzben05202.ogg";
				public const string sfxcgxzben05203_ogg = "z_0x672c.seg/audio/sound/sfxcgxzben05203.ogg";
				public const string sfxcgxzben05204_ogg = "z_0x672c.seg/audio/sound/sfxcgxzben05204.ogg";
				public const string sfxcgxzben05205_ogg = "z_0x672c.seg/audio/sound/sfxcgxzben05205.ogg";
				public const string sfxcgxzben05206_ogg = "z_0x672c.seg/audio/sound/sfxcgxzben05206.ogg";
				/// <summary>
				/// Six entries, one per sound constant and in declaration order. Like the texture
				/// list, it holds copies of the literals, not the constants.
				/// </summary>
				public static readonly string[] all = new string[] {
					"z_0x672c.seg/audio/sound/sfxcgxzben05201.ogg",
					"z_0x672c.seg/audio/sound/sfxcgxzben05202.ogg",
					"z_0x672c.seg/audio/sound/sfxcgxzben05203.ogg",
					"z_0x672c.seg/audio/sound/sfxcgxzben05204.ogg",
					"z_0x672c.seg/audio/sound/sfxcgxzben05205.ogg",
					"z_0x672c.seg/audio/sound/sfxcgxzben05206.ogg",
				};
			}
			public static class voice
			{
				public const string vxzben001_ogg = "z_0x672c.seg/audio/voice/vxzben001.ogg";
				public const string vxzben002_ogg = "z_0x672c.seg/audio/voice/vxzben002.ogg";
				public const string vxzben003_ogg = "z_0x672c.seg/audio/voice/vxzben003.ogg";
				/// <summary>
				/// Three voice paths, numbered 001 to 003 in the same order as the constants.
				/// </summary>
				public static readonly string[] all = new string[] {
					"z_0x672c.seg/audio/voice/vxzben001.ogg",
					"z_0x672c.seg/audio/voice/vxzben002.ogg",
					"z_0x672c.seg/audio/voice/vxzben003.ogg",
				};
			}
		}
		/// <summary>
		/// This group has a single path and no all array, so none of the all arrays in this class
		/// includes the prefab.
		/// </summary>
		public static class prefab
		{
			public const string interaction_0x672c_prefab = "z_0x672c.seg/prefab/interaction_0x672c.prefab";
		}
		public static class ui
		{
			/// <summary>
			/// The ui folder sits directly under the root, beside texture and audio, and also has
			/// one path and no all array.
			/// </summary>
			public const string mark_png = "z_0x672c.seg/ui/mark.png";
		}
	}
}
