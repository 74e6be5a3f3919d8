/*
 * Defines the asset paths of one interaction step under the z_0x6c14.seg root as const strings in
 * nested static classes per asset kind. The texture and audio groups each have an all array that
 * copies their paths in declaration order. The prefab and ui groups hold one path each and have no
 * list.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6c14
{
	public static class z_0x6c14_seg
	{
		public static class texture
		{
			public const string bookpage_png = "z_0x6c14.seg/texture/bookpage.png";
			/// <summary>
			/// Three of the textures are stored as .jpg and two as .png. The extension is part of
			/// the path, so it must match the stored file.
			/// </summary>
			public const string _xin_han_zi__xin_zi_jiao_xue__di2_ke_dao_ju__qi_qiu_2_jpg = "z_0x6c14.seg/texture/新汉字-新字教学-第2课道具-气球-2.jpg";
			public const string _xin_han_zi__xin_zi_jiao_xue__di2_ke_dao_ju__lu_se_qi_qiu_2_jpg = "z_0x6c14.seg/texture/新汉字-新字教学-第2课道具-绿色气球-2.jpg";
			public const string _xin_han_zi__xin_zi_jiao_xue__di2_ke_dao_ju__la_se_qi_qiu_2_jpg = "z_0x6c14.seg/texture/新汉字-新字教学-第2课道具-蓝色气球-2.jpg";
			public const string _mo_hu55_png = "z_0x6c14.seg/texture/模糊55.png";
			/// <summary>
			/// Five texture literals in declaration order, mixing .png and .jpg paths as the
			/// constants do.
			/// </summary>
			public static readonly string[] all = new string[] {
				"z_0x6c14.seg/texture/bookpage.png",
				"z_0x6c14.seg/texture/新汉字-新字教学-第2课道具-气球-2.jpg",
				"z_0x6c14.seg/texture/新汉字-新字教学-第2课道具-绿色气球-2.jpg",
				"z_0x6c14.seg/texture/新汉字-新字教学-第2课道具-蓝色气球-2.jpg",
				"z_0x6c14.seg/texture/模糊55.png",
			};
		}
		public static class audio
		{
			public static class sound
			{
				public const string sfxcgxzqi05001_ogg = "z_0x6c14.seg/audio/sound/sfxcgxzqi05001.ogg";
				public const string sfxcgxzqi05002_ogg = "z_0x6c14.seg/audio/sound/sfxcgxzqi05002.ogg";
				public const string sfxcgxzqi05003_ogg = "z_0x6c14.seg/audio/sound/sfxcgxzqi05003.ogg";
				public const string sfxcgxzqi05004_ogg = "z_0x6c14.seg/audio/sound/sfxcgxzqi05004.ogg";
				/// <summary>
				/// Four sound literals, 05001 to 05004, copied from the constants above.
				/// </summary>
				public static readonly string[] all = new string[] {
					"z_0x6c14.seg/audio/sound/sfxcgxzqi05001.ogg",
					"z_0x6c14.seg/audio/sound/sfxcgxzqi05002.ogg",
					"z_0x6c14.seg/audio/sound/sfxcgxzqi05003.ogg",
					"z_0x6c14.seg/audio/sound/sfxcgxzqi05004.ogg",
				};
			}
			public static class voice
			{
				public const string vxzqi001_ogg = "z_0x6c14.seg/audio/voice/vxzqi001.ogg";
				public const string vxzqi002_ogg = "z_0x6c14.seg/audio/voice/vxzqi002.ogg";
				public const string vxzqi003_ogg = "z_0x6c14.seg/audio/voice/vxzqi003.ogg";
				/// <summary>
				/// Three voice literals, 001 to 003, in the same order as the constants.
				/// </summary>
				public static readonly string[] all = new string[] {
					"z_0x6c14.seg/audio/voice/vxzqi001.ogg",
					"z_0x6c14.seg/audio/voice/vxzqi002.ogg",
					"z_0x6c14.seg/audio/voice/vxzqi003.ogg",
				};
			}
		}
		/// <summary>
		/// One prefab path, with no all array.
		/// </summary>
		public static class prefab
		{
			public const string interaction_0x6c14_prefab = "z_0x6c14.seg/prefab/interaction_0x6c14.prefab";
		}
		/// <summary>
		/// A ui folder directly under the root holds one image, with no all array.
		/// </summary>
		public static class ui
		{
			public const string mark_png = "z_0x6c14.seg/ui/mark.png";
		}
	}
}
