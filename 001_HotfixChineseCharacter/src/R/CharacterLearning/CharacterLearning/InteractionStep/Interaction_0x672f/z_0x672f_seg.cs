/*
 * Lists the asset paths of another interaction step under the z_0x672f.seg root, grouped by asset
 * kind into nested static classes. The texture file names are the same as those of the
 * z_0x672c.seg step, but the root differs, so constants with identical names in the two classes
 * point to different files. Each all array copies its group's paths as literals in declaration
 * order. The prefab group has no such list, and there is no ui group.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x672f
{
	public static class z_0x672f_seg
	{
		public static class texture
		{
			public const string bookpage_png = "z_0x672f.seg/texture/bookpage.png";
			public const string _xin_han_zi__xin_zi_jiao_xue__di12_ke_jiao_se__mu_jing_ling__yan_jing_fen_png = "z_0x672f.seg/texture/新汉字-新字教学-第12课角色-木精灵-眼睛粉.png";
			public const string _xin_han_zi__xin_zi_jiao_xue__di12_ke_jiao_se__mu_jing_ling__yan_jing_zi_png = "z_0x672f.seg/texture/新汉字-新字教学-第12课角色-木精灵-眼睛紫.png";
			public const string _xin_han_zi__xin_zi_jiao_xue__di12_ke_jiao_se__mu_jing_ling__yan_jing_lu_png = "z_0x672f.seg/texture/新汉字-新字教学-第12课角色-木精灵-眼睛绿.png";
			public const string _xin_han_zi__xin_zi_jiao_xue__di12_ke_jiao_se__mu_jing_ling__yan_jing_la_png = "z_0x672f.seg/texture/新汉字-新字教学-第12课角色-木精灵-眼睛蓝.png";
			/// <summary>
			/// Five literals that mirror the texture constants one for one. Editing a constant does
			/// not change this array, so both must be edited together.
			/// </summary>
			public static readonly string[] all = new string[] {
				"z_0x672f.seg/texture/bookpage.png",
				"z_0x672f.seg/texture/新汉字-新字教学-第12课角色-木精灵-眼睛粉.png",
				"z_0x672f.seg/texture/新汉字-新字教学-第12课角色-木精灵-眼睛紫.png",
				"z_0x672f.seg/texture/新汉字-新字教学-第12课角色-木精灵-眼睛绿.png",
				"z_0x672f.seg/texture/新汉字-新字教学-第12课角色-木精灵-眼睛蓝.png",
			};
		}
		public static class audio
		{
			public static class sound
			{
				/// <summary>
				/// Sound file names carry a running suffix from 01 to 07. These are const fields,
				/// so their values are compiled into the calling code. A caller built in another
				/// assembly keeps the old string until it is rebuilt.
				/// </summary>
				public const string sfxcgxzshu05401_ogg = "z_0x672f.seg/audio/sound/sfxcgxzshu05401.ogg";
				public const string sfxcgxzshu05402_ogg = "z_0x672f.seg/audio/sound/sfxcgxzshu05402.ogg";
				public const string sfxcgxzshu05403_ogg = "z_0x672f.seg/audio/sound/sfxcgxzshu05403.ogg";
				public const string sfxcgxzshu05404_ogg = "z_0x672f.seg/audio/sound/sfxcgxzshu05404.ogg";
				public const string sfxcgxzshu05405_ogg = "z_0x672f.seg/audio/sound/sfxcgxzshu05405.ogg";
				public const string sfxcgxzshu05406_ogg = "z_0x672f.seg/audio/sound/sfxcgxzshu05406.ogg";
				public const string sfxcgxzshu05407_ogg = "z_0x672f.seg/audio/sound/sfxcgxzshu05407.ogg";
				/// <summary>
				/// Seven entries in the same order as the constants, 05401 through 05407, so an
				/// index into this array lines up with the suffix order.
				/// </summary>
				public static readonly string[] all = new string[] {
					"z_0x672f.seg/audio/sound/sfxcgxzshu05401.ogg",
					"z_0x672f.seg/audio/sound/sfxcgxzshu05402.ogg",
					"z_0x672f.seg/audio/sound/sfxcgxzshu05403.ogg",
					"z_0x672f.seg/audio/sound/sfxcgxzshu05404.ogg",
					"z_0x672f.seg/audio/sound/sfxcgxzshu05405.ogg",
					"z_0x672f.seg/audio/sound/sfxcgxzshu05406.ogg",
					"z_0x672f.seg/audio/sound/sfxcgxzshu05407.ogg",
				};
			}
			public static class voice
			{
				/// <summary>
				/// Voice paths follow the same three-file pattern as the sibling step, with a
				/// different name stem.
				/// </summary>
				public const string vxzshu001_ogg = "z_0x672f.seg/audio/voice/vxzshu001.ogg";
				public const string vxzshu002_ogg = "z_0x672f.seg/audio/voice/vxzshu002.ogg";
				public const string vxzshu003_ogg = "z_0x672f.seg/audio/voice/vxzshu003.ogg";
				/// <summary>
				/// Three literals copied from the voice constants above, in the same order.
				/// </summary>
				public static readonly string[] all = new string[] {
					"z_0x672f.seg/audio/voice/vxzshu001.ogg",
					"z_0x672f.seg/audio/voice/vxzshu002.ogg",
					"z_0x672f.seg/audio/voice/vxzshu003.ogg",
				};
			}
		}
		/// <summary>
		/// A single prefab path with no all array, so the all arrays in this class do not include
		/// it.
		/// </summary>
		public static class prefab
		{
			public const string interaction_0x672f_prefab = "z_0x672f.seg/prefab/interaction_0x672f.prefab";
		}
	}
}
