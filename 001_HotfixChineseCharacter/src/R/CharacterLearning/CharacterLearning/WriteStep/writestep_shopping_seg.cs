/*
 * Lists asset paths under the writestep_shopping.seg folder as const strings. They sit in nested
 * static classes for prefab, ui, audio.sound, audio.voice and texture, plus an itemsprop class
 * nested inside prefab. Each group except texture pairs its constants with an all array that holds
 * the same paths in order. Several file names are Chinese, and those paths keep the characters as
 * written, so anything that loads them must accept non-ASCII paths.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep
{
	/// <summary>
	/// 代码生成, 勿修改。
	/// </summary>
	public static class writestep_shopping_seg
	{
		public static class prefab
		{
			public const string w_shopping_prefab = "writestep_shopping.seg/prefab/w_shopping.prefab";
			/// <summary>
			/// Constants for files with non-ASCII names begin with an underscore, as this one
			/// shows.
			/// </summary>
			public const string _duo_bao_prefab = "writestep_shopping.seg/prefab/多宝.prefab";
			/// <summary>
			/// Holds only the two prefabs that sit directly in the prefab folder. The 21 paths in
			/// the itemsprop subfolder live in itemsprop.all, so covering everything under prefab
			/// takes both arrays.
			/// </summary>
			public static readonly string[] all = {"writestep_shopping.seg/prefab/w_shopping.prefab", "writestep_shopping.seg/prefab/多宝.prefab"};
			/// <summary>
			/// 21 prefabs, one file each, with itemsprop between prefab and the file name in every
			/// path.
			/// </summary>
			public static class itemsprop
			{
				public const string _nai_you_prefab = "writestep_shopping.seg/prefab/itemsprop/奶油.prefab";
				public const string _nai_fen_prefab = "writestep_shopping.seg/prefab/itemsprop/奶粉.prefab";
				public const string _nai_lao_prefab = "writestep_shopping.seg/prefab/itemsprop/奶酪.prefab";
				public const string _qiao_ke_li_prefab = "writestep_shopping.seg/prefab/itemsprop/巧克力.prefab";
				public const string _guo_dong_prefab = "writestep_shopping.seg/prefab/itemsprop/果冻.prefab";
				public const string _mian_hua_tang_prefab = "writestep_shopping.seg/prefab/itemsprop/棉花糖.prefab";
				public const string _bang_bang_tang_prefab = "writestep_shopping.seg/prefab/itemsprop/棒棒糖.prefab";
				public const string _cheng_zi_prefab = "writestep_shopping.seg/prefab/itemsprop/橙子.prefab";
				public const string _qi_shui1_prefab = "writestep_shopping.seg/prefab/itemsprop/汽水1.prefab";
				public const string _qi_shui2_prefab = "writestep_shopping.seg/prefab/itemsprop/汽水2.prefab";
				public const string _wan_ju_xiong_prefab = "writestep_shopping.seg/prefab/itemsprop/玩具熊.prefab";
				public const string _wan_ju_che_prefab = "writestep_shopping.seg/prefab/itemsprop/玩具车.prefab";
				public const string _pi_qiu_prefab = "writestep_shopping.seg/prefab/itemsprop/皮球.prefab";
				public const string _tang_guo_prefab = "writestep_shopping.seg/prefab/itemsprop/糖果.prefab";
				public const string _zhi_jin_prefab = "writestep_shopping.seg/prefab/itemsprop/纸巾.prefab";
				public const string _pin_guo_prefab = "writestep_shopping.seg/prefab/itemsprop/苹果.prefab";
				public const string _xi_gua_prefab = "writestep_shopping.seg/prefab/itemsprop/西瓜.prefab";
				public const string _suan_nai_prefab = "writestep_shopping.seg/prefab/itemsprop/酸奶.prefab";
				public const string _feng_che_prefab = "writestep_shopping.seg/prefab/itemsprop/风车.prefab";
				public const string _bing_gan_prefab = "writestep_shopping.seg/prefab/itemsprop/饼干.prefab";
				public const string _xiang_qiao_prefab = "writestep_shopping.seg/prefab/itemsprop/香蕉.prefab";
				/// <summary>
				/// The same 21 literals as above, in the constants' order, so all[0] is 奶油.prefab
				/// and all[20] is 香蕉.prefab.
				/// </summary>
				public static readonly string[] all = {"writestep_shopping.seg/prefab/itemsprop/奶油.prefab", "writestep_shopping.seg/prefab/itemsprop/奶粉.prefab", "writestep_shopping.seg/prefab/itemsprop/奶酪.prefab", "writestep_shopping.seg/prefab/itemsprop/巧克力.prefab", "writestep_shopping.seg/prefab/itemsprop/果冻.prefab", "writestep_shopping.seg/prefab/itemsprop/棉花糖.prefab", "writestep_shopping.seg/prefab/itemsprop/棒棒糖.prefab", "writestep_shopping.seg/prefab/itemsprop/橙子.prefab", "writestep_shopping.seg/prefab/itemsprop/汽水1.prefab", "writestep_shopping.seg/prefab/itemsprop/汽水2.prefab", "writestep_shopping.seg/prefab/itemsprop/玩具熊.prefab", "writestep_shopping.seg/prefab/itemsprop/玩具车.prefab", "writestep_shopping.seg/prefab/itemsprop/皮球.prefab", "writestep_shopping.seg/prefab/itemsprop/糖果.prefab", "writestep_shopping.seg/prefab/itemsprop/纸巾.prefab", "writestep_shopping.seg/prefab/itemsprop/苹果.prefab", "writestep_shopping.seg/prefab/itemsprop/西瓜.prefab", "writestep_shopping.seg/prefab/itemsprop/酸奶.prefab", "writestep_shopping.seg/prefab/itemsprop/风车.prefab", "writestep_shopping.seg/prefab/itemsprop/饼干.prefab", "writestep_shopping.seg/prefab/itemsprop/香蕉.prefab"};
			}
		}
		public static class ui
		{
			public const string end_png = "writestep_shopping.seg/ui/end.png";
			public const string start_png = "writestep_shopping.seg/ui/start.png";
			/// <summary>
			/// start_free.png also appears in writestep_playgiftmodify_seg.ui but not in
			/// writestep_playgift_seg.ui, which has only end and start.
			/// </summary>
			public const string start_free_png = "writestep_shopping.seg/ui/start_free.png";
			public static readonly string[] all = {"writestep_shopping.seg/ui/end.png", "writestep_shopping.seg/ui/start.png", "writestep_shopping.seg/ui/start_free.png"};
		}
		public static class audio
		{
			public static class sound
			{
				/// <summary>
				/// Three sounds, sfxcgxie015 to sfxcgxie017, held at indices 0 to 2 of all.
				/// </summary>
				public const string sfxcgxie015_ogg = "writestep_shopping.seg/audio/sound/sfxcgxie015.ogg";
				public const string sfxcgxie016_ogg = "writestep_shopping.seg/audio/sound/sfxcgxie016.ogg";
				public const string sfxcgxie017_ogg = "writestep_shopping.seg/audio/sound/sfxcgxie017.ogg";
				public static readonly string[] all = {"writestep_shopping.seg/audio/sound/sfxcgxie015.ogg", "writestep_shopping.seg/audio/sound/sfxcgxie016.ogg", "writestep_shopping.seg/audio/sound/sfxcgxie017.ogg"};
			}
			public static class voice
			{
				/// <summary>
				/// Two voice lines, vxzty2501 and vxzty2502, at indices 0 and 1 of all.
				/// </summary>
				public const string vxzty2501_ogg = "writestep_shopping.seg/audio/voice/vxzty2501.ogg";
				public const string vxzty2502_ogg = "writestep_shopping.seg/audio/voice/vxzty2502.ogg";
				public static readonly string[] all = {"writestep_shopping.seg/audio/voice/vxzty2501.ogg", "writestep_shopping.seg/audio/voice/vxzty2502.ogg"};
			}
		}
		/// <summary>
		/// bookpage.png appears in each play segment under its own folder. This class has no all
		/// array, so bulk loops over the other groups skip it.
		/// </summary>
		public static class texture
		{
			public const string bookpage_png = "writestep_shopping.seg/texture/bookpage.png";
		}
	}
}
