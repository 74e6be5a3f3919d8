/*
 * Lists the asset paths of one interaction step under the z_0x6c34.seg root, including a materials
 * group of .mat files that the other steps lack. Each group with several paths pairs its constants
 * with an all array of copied literals. The texture group holds only bookpage.png and has no list.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6c34
{
	public static class z_0x6c34_seg
	{
		public static class materials
		{
			/// <summary>
			/// Both material file names are written in Chinese characters, so the long identifiers
			/// are transliterations and only the string values locate the files.
			/// </summary>
			public const string _xin_han_zi__xin_zi_jiao_xue__di17_ke_chang_jing__han_zi_shui__shui_guan_mat = "z_0x6c34.seg/materials/新汉字-新字教学-第17课场景-汉字水-水管.mat";
			public const string _xin_han_zi__xin_zi_jiao_xue__di17_ke_chang_jing__han_zi_shui__shui_guan_shan_shuo_mat = "z_0x6c34.seg/materials/新汉字-新字教学-第17课场景-汉字水-水管闪烁.mat";
			/// <summary>
			/// Two material literals, in the same order as the constants above.
			/// </summary>
			public static readonly string[] all = new string[] {
				"z_0x6c34.seg/materials/新汉字-新字教学-第17课场景-汉字水-水管.mat",
				"z_0x6c34.seg/materials/新汉字-新字教学-第17课场景-汉字水-水管闪烁.mat",
			};
		}
		public static class prefab
		{
			/// <summary>
			/// Two option-item prefabs, numbered 2 and 3, plus the main interaction prefab.
			/// </summary>
			public const string interaction0x6c34optionitem2_prefab = "z_0x6c34.seg/prefab/interaction0x6c34optionitem2.prefab";
			public const string interaction0x6c34optionitem3_prefab = "z_0x6c34.seg/prefab/interaction0x6c34optionitem3.prefab";
			public const string interaction_0x6c34_prefab = "z_0x6c34.seg/prefab/interaction_0x6c34.prefab";
			/// <summary>
			/// The option items come before the interaction prefab in ordinal order. After the
			/// shared prefix "interaction", the character '0' (0x30) sorts before '_' (0x5F). The
			/// array copies the constants in that same order.
			/// </summary>
			public static readonly string[] all = new string[] {
				"z_0x6c34.seg/prefab/interaction0x6c34optionitem2.prefab",
				"z_0x6c34.seg/prefab/interaction0x6c34optionitem3.prefab",
				"z_0x6c34.seg/prefab/interaction_0x6c34.prefab",
			};
		}
		public static class audio
		{
			public static class sound
			{
				public const string sfxcgxzshui04501_ogg = "z_0x6c34.seg/audio/sound/sfxcgxzshui04501.ogg";
				public const string sfxcgxzshui04502_ogg = "z_0x6c34.seg/audio/sound/sfxcgxzshui04502.ogg";
				public const string sfxcgxzshui04503_ogg = "z_0x6c34.seg/audio/sound/sfxcgxzshui04503.ogg";
				public const string sfxcgxzshui04504_ogg = "z_0x6c34.seg/audio/sound/sfxcgxzshui04504.ogg";
				public const string sfxcgxzshui04505_ogg = "z_0x6c34.seg/audio/sound/sfxcgxzshui04505.ogg";
				/// <summary>
				/// Five sound literals, 04501 to 04505, mirroring the constants.
				/// </summary>
				public static readonly string[] all = new string[] {
					"z_0x6c34.seg/audio/sound/sfxcgxzshui04501.ogg",
					"z_0x6c34.seg/audio/sound/sfxcgxzshui04502.ogg",
					"z_0x6c34.seg/audio/sound/sfxcgxzshui04503.ogg",
					"z_0x6c34.seg/audio/sound/sfxcgxzshui04504.ogg",
					"z_0x6c34.seg/audio/sound/sfxcgxzshui04505.ogg",
				};
			}
			public static class voice
			{
				public const string vxzshui001_ogg = "z_0x6c34.seg/audio/voice/vxzshui001.ogg";
				public const string vxzshui002_ogg = "z_0x6c34.seg/audio/voice/vxzshui002.ogg";
				public const string vxzshui003_ogg = "z_0x6c34.seg/audio/voice/vxzshui003.ogg";
				/// <summary>
				/// Three voice literals, 001 to 003, in declaration order.
				/// </summary>
				public static readonly string[] all = new string[] {
					"z_0x6c34.seg/audio/voice/vxzshui001.ogg",
					"z_0x6c34.seg/audio/voice/vxzshui002.ogg",
					"z_0x6c34.seg/audio/voice/vxzshui003.ogg",
				};
			}
		}
		/// <summary>
		/// One texture and no all array.
		/// </summary>
		public static class texture
		{
			public const string bookpage_png = "z_0x6c34.seg/texture/bookpage.png";
		}
	}
}
