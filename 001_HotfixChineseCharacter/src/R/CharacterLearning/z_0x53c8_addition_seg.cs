/*
 * Holds, as compile-time string constants, the relative asset paths of a set of learning segments,
 * so that other code can name a picture, sound clip or prefab by an identifier the compiler checks
 * instead of by a typed path. Each outer static class stands for one folder whose name is the
 * class name with its last "_seg" written as ".seg". Its nested classes repeat that folder's
 * subfolders, so a member's full name spells out its path, e.g.
 * z_0x53e3_addition_seg.write.prefab.painting_model_prefab is
 * "z_0x53e3_addition.seg/write/prefab/painting_model.prefab". Folders holding several files also
 * expose an `all` array with the same paths, for callers that want every file of that folder.
 * Nothing here runs logic or keeps changing state, and no call order is needed.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning 
{
	/// <summary>
	/// Root for the z_0x53c8_addition.seg folder. A C# identifier cannot contain a dot, so ".seg"
	/// in the folder name appears as "_seg" in the class name. Only a normal/ui branch exists here,
	/// so code that asks for a write, read or puzzle branch of this root fails to compile instead
	/// of failing at run time.
	/// </summary>
	public static class z_0x53c8_addition_seg
	{
		public static class normal
		{
			/// <summary>
			/// Gives two ways to reach the same files: one named constant per file, and the `all`
			/// array listing them together.
			/// </summary>
			public static class ui
			{
				/// <summary>
				/// A const string is copied into each assembly that reads it at compile time. After
				/// a path is edited here, the calling code must be rebuilt too, or it keeps the old
				/// text.
				/// </summary>
				public const string _you_yi_ci_png = "z_0x53c8_addition.seg/normal/ui/又一次.png";
				public const string _you_shi_png = "z_0x53c8_addition.seg/normal/ui/又是.png";
				/// <summary>
				/// `all` is written out as separate literals and is not built from the constants
				/// above. Adding, removing or renaming a file therefore means changing both places.
				/// Its entries follow the order of the constants. It is static readonly because C#
				/// allows no const arrays, and the array is created once, when the class is
				/// initialized.
				/// </summary>
				public static readonly string[] all = {
					"z_0x53c8_addition.seg/normal/ui/又一次.png",
					"z_0x53c8_addition.seg/normal/ui/又是.png",
				};
			}
		}
	}
	/// <summary>
	/// Same shape as the root above. Only these literals tie the folder name in each path to the
	/// z_0x53c9 part of the class name, so renaming either side means editing the other by hand.
	/// </summary>
	public static class z_0x53c9_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _dao_cha_png = "z_0x53c9_addition.seg/normal/ui/刀叉.png";
				public const string _cha_zi_png = "z_0x53c9_addition.seg/normal/ui/叉子.png";
				public static readonly string[] all = {
					"z_0x53c9_addition.seg/normal/ui/刀叉.png",
					"z_0x53c9_addition.seg/normal/ui/叉子.png",
				};
			}
		}
	}
	/// <summary>
	/// Two-picture normal/ui root with nothing beyond that branch, like the two roots before it.
	/// </summary>
	public static class z_0x53cc_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _yi_shuang_png = "z_0x53cc_addition.seg/normal/ui/一双.png";
				public const string _shuang_shou_png = "z_0x53cc_addition.seg/normal/ui/双手.png";
				public static readonly string[] all = {
					"z_0x53cc_addition.seg/normal/ui/一双.png",
					"z_0x53cc_addition.seg/normal/ui/双手.png",
				};
			}
		}
	}
	/// <summary>
	/// Another root with only a normal/ui branch. Its two paths both start with this root's own
	/// folder, so its file names cannot clash with files of the same name under other roots.
	/// </summary>
	public static class z_0x53cd_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _fan_mian_png = "z_0x53cd_addition.seg/normal/ui/反面.png";
				public const string _xiang_fan_png = "z_0x53cd_addition.seg/normal/ui/相反.png";
				public static readonly string[] all = {
					"z_0x53cd_addition.seg/normal/ui/反面.png",
					"z_0x53cd_addition.seg/normal/ui/相反.png",
				};
			}
		}
	}
	/// <summary>
	/// First root here with write and read branches as well as normal. write has an audio folder
	/// with two clips and a prefab folder with one file. read has one clip and one prefab, so
	/// neither of its classes carries an `all` array.
	/// </summary>
	public static class z_0x53e3_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _kou_shui_png = "z_0x53e3_addition.seg/normal/ui/口水.png";
				public const string _da_kou_png = "z_0x53e3_addition.seg/normal/ui/大口.png";
				public static readonly string[] all = {
					"z_0x53e3_addition.seg/normal/ui/口水.png",
					"z_0x53e3_addition.seg/normal/ui/大口.png",
				};
			}
		}
		public static class write
		{
			/// <summary>
			/// Two clips under write/audio. In each write/audio class in this namespace, one clip's
			/// file name appears in full inside the other's, as 井口 does inside 井口有冰凉的清水 here.
			/// </summary>
			public static class audio
			{
				public const string _jing_kou_ogg = "z_0x53e3_addition.seg/write/audio/井口.ogg";
				/// <summary>
				/// The constant name follows the file name piece by piece and ends in "_ogg" for
				/// the ".ogg" extension. This is why these names get long when the file name is a
				/// long phrase.
				/// </summary>
				public const string _jing_kou_you_bing_liang_de_qing_shui_ogg = "z_0x53e3_addition.seg/write/audio/井口有冰凉的清水.ogg";
				public static readonly string[] all = {
					"z_0x53e3_addition.seg/write/audio/井口.ogg",
					"z_0x53e3_addition.seg/write/audio/井口有冰凉的清水.ogg",
				};
			}
			/// <summary>
			/// This class holds only one file, so it has no `all` array. Callers use the constant
			/// directly.
			/// </summary>
			public static class prefab
			{
				public const string painting_model_prefab = "z_0x53e3_addition.seg/write/prefab/painting_model.prefab";
			}
		}
		/// <summary>
		/// The read branch always holds exactly one audio path and one prefab path in this
		/// namespace, and no `all` arrays.
		/// </summary>
		public static class read
		{
			public static class audio
			{
				public const string _da_kou_ogg = "z_0x53e3_addition.seg/read/audio/大口.ogg";
			}
			public static class prefab
			{
				/// <summary>
				/// magicmirror_model.prefab also appears under the read/prefab folder of other
				/// roots. The paths differ in their first folder, so each constant points at a
				/// separate file even though the member names are the same.
				/// </summary>
				public const string magicmirror_model_prefab = "z_0x53e3_addition.seg/read/prefab/magicmirror_model.prefab";
			}
		}
	}
	/// <summary>
	/// Normal-only root with two pictures. Its member names _yi_zhi_png and _san_zhi_png are unique
	/// only inside this nested class, so callers must qualify them through the root.
	/// </summary>
	public static class z_0x53ea_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _yi_zhi_png = "z_0x53ea_addition.seg/normal/ui/一只.png";
				public const string _san_zhi_png = "z_0x53ea_addition.seg/normal/ui/三只.png";
				public static readonly string[] all = {
					"z_0x53ea_addition.seg/normal/ui/一只.png",
					"z_0x53ea_addition.seg/normal/ui/三只.png",
				};
			}
		}
	}
	/// <summary>
	/// Full root with normal, write and read branches. It has the same layout as
	/// z_0x53e3_addition_seg, but its file choices differ.
	/// </summary>
	public static class z_0x53f3_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _you_shou_png = "z_0x53f3_addition.seg/normal/ui/右手.png";
				public const string _you_bian_png = "z_0x53f3_addition.seg/normal/ui/右边.png";
				public static readonly string[] all = {
					"z_0x53f3_addition.seg/normal/ui/右手.png",
					"z_0x53f3_addition.seg/normal/ui/右边.png",
				};
			}
		}
		public static class write
		{
			public static class audio
			{
				/// <summary>
				/// Here the longer clip is declared first, which is the reverse of z_0x53e3's
				/// write/audio. As a result, the position of a clip in `all` does not tell whether
				/// it is the short clip or the long one.
				/// </summary>
				public const string _xia_ge_lu_kou_xu_yao_you_zhuan_ogg = "z_0x53f3_addition.seg/write/audio/下个路口需要右转.ogg";
				public const string _you_zhuan_ogg = "z_0x53f3_addition.seg/write/audio/右转.ogg";
				public static readonly string[] all = {
					"z_0x53f3_addition.seg/write/audio/下个路口需要右转.ogg",
					"z_0x53f3_addition.seg/write/audio/右转.ogg",
				};
			}
			public static class prefab
			{
				/// <summary>
				/// digsand_model.prefab also appears under the write/prefab folder of several other
				/// roots. Each constant still names a separate path under its own root folder.
				/// </summary>
				public const string digsand_model_prefab = "z_0x53f3_addition.seg/write/prefab/digsand_model.prefab";
			}
		}
		public static class read
		{
			public static class audio
			{
				/// <summary>
				/// The single read clip has no `all` companion, because the `all` array appears
				/// only where a folder holds two or more files.
				/// </summary>
				public const string _you_e_ogg = "z_0x53f3_addition.seg/read/audio/右耳.ogg";
			}
			public static class prefab
			{
				public const string fishing_model_prefab = "z_0x53f3_addition.seg/read/prefab/fishing_model.prefab";
			}
		}
	}
	/// <summary>
	/// Full root. Its normal/ui pictures 后边.png and 后面.png share their first character, and its
	/// read clip 后面.ogg has the same file stem as one of those pictures.
	/// </summary>
	public static class z_0x540e_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _hou_bian_png = "z_0x540e_addition.seg/normal/ui/后边.png";
				public const string _hou_mian_png = "z_0x540e_addition.seg/normal/ui/后面.png";
				public static readonly string[] all = {
					"z_0x540e_addition.seg/normal/ui/后边.png",
					"z_0x540e_addition.seg/normal/ui/后面.png",
				};
			}
		}
		public static class write
		{
			public static class audio
			{
				/// <summary>
				/// Short clip first and long clip second here. The order of `all` below matches
				/// this order exactly.
				/// </summary>
				public const string _hou_bei_ogg = "z_0x540e_addition.seg/write/audio/后背.ogg";
				public const string _ye_ye_de_hou_bei_shi_wan_de_ogg = "z_0x540e_addition.seg/write/audio/爷爷的后背是弯的.ogg";
				public static readonly string[] all = {
					"z_0x540e_addition.seg/write/audio/后背.ogg",
					"z_0x540e_addition.seg/write/audio/爷爷的后背是弯的.ogg",
				};
			}
			public static class prefab
			{
				/// <summary>
				/// playgift_modify_model.prefab is also used as the write prefab in other roots,
				/// each under its own folder path.
				/// </summary>
				public const string playgift_modify_model_prefab = "z_0x540e_addition.seg/write/prefab/playgift_modify_model.prefab";
			}
		}
		public static class read
		{
			public static class audio
			{
				/// <summary>
				/// Same stem as normal.ui._hou_mian_png but a different folder and extension. The
				/// two are separate constants, and the extension in the member name tells them
				/// apart.
				/// </summary>
				public const string _hou_mian_ogg = "z_0x540e_addition.seg/read/audio/后面.ogg";
			}
			public static class prefab
			{
				public const string magicmirror_model_prefab = "z_0x540e_addition.seg/read/prefab/magicmirror_model.prefab";
			}
		}
	}
	/// <summary>
	/// Normal-only root with two pictures and no audio or prefab paths.
	/// </summary>
	public static class z_0x542c_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _ting_jian_png = "z_0x542c_addition.seg/normal/ui/听见.png";
				public const string _shou_ting_png = "z_0x542c_addition.seg/normal/ui/收听.png";
				public static readonly string[] all = {
					"z_0x542c_addition.seg/normal/ui/听见.png",
					"z_0x542c_addition.seg/normal/ui/收听.png",
				};
			}
		}
	}
	/// <summary>
	/// Largest root here. Besides normal, write and read, it has a puzzle branch with pictures, two
	/// kinds of audio and a prefab.
	/// </summary>
	public static class z_0x56db_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _si_zhi_png = "z_0x56db_addition.seg/normal/ui/四只.png";
				public const string _si_duo_png = "z_0x56db_addition.seg/normal/ui/四朵.png";
				public static readonly string[] all = {
					"z_0x56db_addition.seg/normal/ui/四只.png",
					"z_0x56db_addition.seg/normal/ui/四朵.png",
				};
			}
		}
		public static class puzzle
		{
			/// <summary>
			/// All of these pictures except 背景.png come with a companion file whose name adds 剪影 to
			/// the same stem. Each pair is declared picture first and companion second.
			/// </summary>
			public static class ui
			{
				public const string _yun_png = "z_0x56db_addition.seg/puzzle/ui/云.png";
				public const string _yun_jian_ying_png = "z_0x56db_addition.seg/puzzle/ui/云剪影.png";
				/// <summary>
				/// Digits in the file names, as in 小鸟1, carry over unchanged into the constant
				/// names, which gives four pairs numbered 1 to 4.
				/// </summary>
				public const string _xiao_niao1_png = "z_0x56db_addition.seg/puzzle/ui/小鸟1.png";
				public const string _xiao_niao1_jian_ying_png = "z_0x56db_addition.seg/puzzle/ui/小鸟1剪影.png";
				public const string _xiao_niao2_png = "z_0x56db_addition.seg/puzzle/ui/小鸟2.png";
				public const string _xiao_niao2_jian_ying_png = "z_0x56db_addition.seg/puzzle/ui/小鸟2剪影.png";
				public const string _xiao_niao3_png = "z_0x56db_addition.seg/puzzle/ui/小鸟3.png";
				public const string _xiao_niao3_jian_ying_png = "z_0x56db_addition.seg/puzzle/ui/小鸟3剪影.png";
				public const string _xiao_niao4_png = "z_0x56db_addition.seg/puzzle/ui/小鸟4.png";
				public const string _xiao_niao4_jian_ying_png = "z_0x56db_addition.seg/puzzle/ui/小鸟4剪影.png";
				public const string _bei_jing_png = "z_0x56db_addition.seg/puzzle/ui/背景.png";
				/// <summary>
				/// Eleven entries: the five pairs sit at positions 0-1, 2-3, 4-5, 6-7 and 8-9, and
				/// 背景.png is last at 10. Code that walks this list must handle the one unpaired
				/// entry at the end.
				/// </summary>
				public static readonly string[] all = {
					"z_0x56db_addition.seg/puzzle/ui/云.png",
					"z_0x56db_addition.seg/puzzle/ui/云剪影.png",
					"z_0x56db_addition.seg/puzzle/ui/小鸟1.png",
					"z_0x56db_addition.seg/puzzle/ui/小鸟1剪影.png",
					"z_0x56db_addition.seg/puzzle/ui/小鸟2.png",
					"z_0x56db_addition.seg/puzzle/ui/小鸟2剪影.png",
					"z_0x56db_addition.seg/puzzle/ui/小鸟3.png",
					"z_0x56db_addition.seg/puzzle/ui/小鸟3剪影.png",
					"z_0x56db_addition.seg/puzzle/ui/小鸟4.png",
					"z_0x56db_addition.seg/puzzle/ui/小鸟4剪影.png",
					"z_0x56db_addition.seg/puzzle/ui/背景.png",
				};
			}
			/// <summary>
			/// Audio for the puzzle is split into two subfolders. fragment holds four clips and so
			/// has an `all` array, while sound holds one clip and has none.
			/// </summary>
			public static class audio
			{
				public static class fragment
				{
					public const string _yi_zhi_ogg = "z_0x56db_addition.seg/puzzle/audio/fragment/一只.ogg";
					public const string _san_zhi_ogg = "z_0x56db_addition.seg/puzzle/audio/fragment/三只.ogg";
					public const string _liang_zhi_ogg = "z_0x56db_addition.seg/puzzle/audio/fragment/两只.ogg";
					public const string _tian_shang_fei_ogg = "z_0x56db_addition.seg/puzzle/audio/fragment/天上飞.ogg";
					/// <summary>
					/// Four entries, in the order the constants are declared above.
					/// </summary>
					public static readonly string[] all = {
						"z_0x56db_addition.seg/puzzle/audio/fragment/一只.ogg",
						"z_0x56db_addition.seg/puzzle/audio/fragment/三只.ogg",
						"z_0x56db_addition.seg/puzzle/audio/fragment/两只.ogg",
						"z_0x56db_addition.seg/puzzle/audio/fragment/天上飞.ogg",
					};
				}
				public static class sound
				{
					/// <summary>
					/// Lone clip in the sound subfolder. Its path has one more folder level than
					/// the fragment clips' paths, and both sit under puzzle/audio.
					/// </summary>
					public const string _pin_tu_yin_xiao_ogg = "z_0x56db_addition.seg/puzzle/audio/sound/拼图音效.ogg";
				}
			}
			public static class prefab
			{
				/// <summary>
				/// The prefab's file name is a single character, unlike the *_model.prefab files in
				/// the write and read branches of these roots.
				/// </summary>
				public const string _si_prefab = "z_0x56db_addition.seg/puzzle/prefab/四.prefab";
			}
		}
		/// <summary>
		/// The write branch matches the other full roots: two clips plus one prefab.
		/// </summary>
		public static class write
		{
			public static class audio
			{
				public const string _si_ge_pin_guo_ogg = "z_0x56db_addition.seg/write/audio/四个苹果.ogg";
				public const string _zhe_si_ge_pin_guo_kan_qi_lai_you_hong_you_tian_ogg = "z_0x56db_addition.seg/write/audio/这四个苹果看起来又红又甜.ogg";
				public static readonly string[] all = {
					"z_0x56db_addition.seg/write/audio/四个苹果.ogg",
					"z_0x56db_addition.seg/write/audio/这四个苹果看起来又红又甜.ogg",
				};
			}
			public static class prefab
			{
				public const string digsand_model_prefab = "z_0x56db_addition.seg/write/prefab/digsand_model.prefab";
			}
		}
		/// <summary>
		/// Single read clip and single read prefab, as in the other full roots.
		/// </summary>
		public static class read
		{
			public static class audio
			{
				public const string _si_ge_ai_xin_ogg = "z_0x56db_addition.seg/read/audio/四个爱心.ogg";
			}
			public static class prefab
			{
				/// <summary>
				/// balloon_model.prefab is also used by other roots' read branches, each under its
				/// own root folder.
				/// </summary>
				public const string balloon_model_prefab = "z_0x56db_addition.seg/read/prefab/balloon_model.prefab";
			}
		}
	}
	/// <summary>
	/// Full root whose normal/ui folder holds three pictures, while every other normal/ui folder
	/// here holds two.
	/// </summary>
	public static class z_0x571f_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _tu_di_png = "z_0x571f_addition.seg/normal/ui/土地.png";
				public const string _tu_dui_png = "z_0x571f_addition.seg/normal/ui/土堆.png";
				public const string _tu_dou_png = "z_0x571f_addition.seg/normal/ui/土豆.png";
				/// <summary>
				/// Three entries here. Code that goes through these arrays should use each array's
				/// length and not assume two files per folder.
				/// </summary>
				public static readonly string[] all = {
					"z_0x571f_addition.seg/normal/ui/土地.png",
					"z_0x571f_addition.seg/normal/ui/土堆.png",
					"z_0x571f_addition.seg/normal/ui/土豆.png",
				};
			}
		}
		public static class write
		{
			public static class audio
			{
				public const string _tu_dui_ogg = "z_0x571f_addition.seg/write/audio/土堆.ogg";
				/// <summary>
				/// The longer clip's file name starts with the shorter clip's file name, 土堆.
				/// </summary>
				public const string _tu_dui_li_you_yi_ke_xiao_miao_ogg = "z_0x571f_addition.seg/write/audio/土堆里有一棵小苗.ogg";
				public static readonly string[] all = {
					"z_0x571f_addition.seg/write/audio/土堆.ogg",
					"z_0x571f_addition.seg/write/audio/土堆里有一棵小苗.ogg",
				};
			}
			public static class prefab
			{
				/// <summary>
				/// assemblytoy_modify_model.prefab appears as the write prefab in more than one
				/// root, each under its own folder.
				/// </summary>
				public const string assemblytoy_modify_model_prefab = "z_0x571f_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
			}
		}
		public static class read
		{
			public static class audio
			{
				/// <summary>
				/// Has the same stem as normal.ui._tu_dou_png but points to an .ogg file in
				/// read/audio. The two constants live in different nested classes.
				/// </summary>
				public const string _tu_dou_ogg = "z_0x571f_addition.seg/read/audio/土豆.ogg";
			}
			public static class prefab
			{
				public const string magicmirror_model_prefab = "z_0x571f_addition.seg/read/prefab/magicmirror_model.prefab";
			}
		}
	}
	/// <summary>
	/// Full root with two pictures, two write clips, one read clip and one prefab in each of write
	/// and read.
	/// </summary>
	public static class z_0x5750_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _zuo_xia_png = "z_0x5750_addition.seg/normal/ui/坐下.png";
				public const string _zuo_che_png = "z_0x5750_addition.seg/normal/ui/坐车.png";
				public static readonly string[] all = {
					"z_0x5750_addition.seg/normal/ui/坐下.png",
					"z_0x5750_addition.seg/normal/ui/坐车.png",
				};
			}
		}
		public static class write
		{
			public static class audio
			{
				public const string _zuo_fei_ji_ogg = "z_0x5750_addition.seg/write/audio/坐飞机.ogg";
				/// <summary>
				/// The longer clip's file name holds the shorter one, 坐飞机, in the middle and not at
				/// the start.
				/// </summary>
				public const string _wo_men_zuo_fei_ji_qu_lu_you_ogg = "z_0x5750_addition.seg/write/audio/我们坐飞机去旅游.ogg";
				public static readonly string[] all = {
					"z_0x5750_addition.seg/write/audio/坐飞机.ogg",
					"z_0x5750_addition.seg/write/audio/我们坐飞机去旅游.ogg",
				};
			}
			public static class prefab
			{
				public const string painting_model_prefab = "z_0x5750_addition.seg/write/prefab/painting_model.prefab";
			}
		}
		public static class read
		{
			public static class audio
			{
				/// <summary>
				/// The read clip's stem differs from both normal/ui pictures. This branch is
				/// independent of normal and is not derived from it.
				/// </summary>
				public const string _zuo_chuan_ogg = "z_0x5750_addition.seg/read/audio/坐船.ogg";
			}
			public static class prefab
			{
				public const string balloon_model_prefab = "z_0x5750_addition.seg/read/prefab/balloon_model.prefab";
			}
		}
	}
	/// <summary>
	/// Full root. Its read clip 夏天.ogg has the same stem as the normal/ui picture 夏天.png.
	/// </summary>
	public static class z_0x590f_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _xia_tian_png = "z_0x590f_addition.seg/normal/ui/夏天.png";
				public const string _xia_ri_png = "z_0x590f_addition.seg/normal/ui/夏日.png";
				public static readonly string[] all = {
					"z_0x590f_addition.seg/normal/ui/夏天.png",
					"z_0x590f_addition.seg/normal/ui/夏日.png",
				};
			}
		}
		public static class write
		{
			public static class audio
			{
				public const string _xia_ji_ogg = "z_0x590f_addition.seg/write/audio/夏季.ogg";
				public const string _yan_re_de_xia_ji_lai_le_ogg = "z_0x590f_addition.seg/write/audio/炎热的夏季来了.ogg";
				public static readonly string[] all = {
					"z_0x590f_addition.seg/write/audio/夏季.ogg",
					"z_0x590f_addition.seg/write/audio/炎热的夏季来了.ogg",
				};
			}
			public static class prefab
			{
				/// <summary>
				/// The same prefab file name is used in z_0x540e's write branch. Only the root
				/// folder in the path separates the two.
				/// </summary>
				public const string playgift_modify_model_prefab = "z_0x590f_addition.seg/write/prefab/playgift_modify_model.prefab";
			}
		}
		public static class read
		{
			public static class audio
			{
				public const string _xia_tian_ogg = "z_0x590f_addition.seg/read/audio/夏天.ogg";
			}
			public static class prefab
			{
				/// <summary>
				/// camera_model.prefab is used by more than one root's read branch.
				/// </summary>
				public const string camera_model_prefab = "z_0x590f_addition.seg/read/prefab/camera_model.prefab";
			}
		}
	}
	/// <summary>
	/// Full root in which write.audio._xi_yang_ogg and read.audio._xi_yang_ogg share both a member
	/// name and a file name. C# allows this because they sit in different classes. Only the full
	/// qualified name, which matches the different folder, tells them apart.
	/// </summary>
	public static class z_0x5915_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _xi_ri_png = "z_0x5915_addition.seg/normal/ui/夕日.png";
				public const string _xi_yang_png = "z_0x5915_addition.seg/normal/ui/夕阳.png";
				public static readonly string[] all = {
					"z_0x5915_addition.seg/normal/ui/夕日.png",
					"z_0x5915_addition.seg/normal/ui/夕阳.png",
				};
			}
		}
		public static class write
		{
			public static class audio
			{
				public const string _xi_yang_ogg = "z_0x5915_addition.seg/write/audio/夕阳.ogg";
				/// <summary>
				/// Long clip whose file name starts with the write branch's short clip name 夕阳.
				/// </summary>
				public const string _xi_yang_hong_tong_tong_de_xiang_ge_da_huo_qiu_ogg = "z_0x5915_addition.seg/write/audio/夕阳红彤彤的像个大火球.ogg";
				public static readonly string[] all = {
					"z_0x5915_addition.seg/write/audio/夕阳.ogg",
					"z_0x5915_addition.seg/write/audio/夕阳红彤彤的像个大火球.ogg",
				};
			}
			public static class prefab
			{
				public const string digsand_model_prefab = "z_0x5915_addition.seg/write/prefab/digsand_model.prefab";
			}
		}
		public static class read
		{
			public static class audio
			{
				/// <summary>
				/// Same member name as write.audio._xi_yang_ogg, but a different path through
				/// read/audio. Swapping one for the other compiles but loads the other folder's
				/// file.
				/// </summary>
				public const string _xi_yang_ogg = "z_0x5915_addition.seg/read/audio/夕阳.ogg";
			}
			public static class prefab
			{
				/// <summary>
				/// cottoncandymachine_model.prefab also appears as the read prefab of other roots.
				/// </summary>
				public const string cottoncandymachine_model_prefab = "z_0x5915_addition.seg/read/prefab/cottoncandymachine_model.prefab";
			}
		}
	}
	/// <summary>
	/// Full root with the same layout as the previous ones. Its normal/ui picture 外面.png has the
	/// same stem as its write clip 外面.ogg.
	/// </summary>
	public static class z_0x5916_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _wai_tao_png = "z_0x5916_addition.seg/normal/ui/外套.png";
				public const string _wai_mian_png = "z_0x5916_addition.seg/normal/ui/外面.png";
				public static readonly string[] all = {
					"z_0x5916_addition.seg/normal/ui/外套.png",
					"z_0x5916_addition.seg/normal/ui/外面.png",
				};
			}
		}
		/// <summary>
		/// The short write clip 外面.ogg is also the stem of a normal/ui picture. The two sit in
		/// different branches, so they have different paths.
		/// </summary>
		public static class write
		{
			public static class audio
			{
				public const string _wai_mian_ogg = "z_0x5916_addition.seg/write/audio/外面.ogg";
				public const string _xiao_peng_you_zai_wai_mian_pao_lai_pao_qu_ogg = "z_0x5916_addition.seg/write/audio/小朋友在外面跑来跑去.ogg";
				public static readonly string[] all = {
					"z_0x5916_addition.seg/write/audio/外面.ogg",
					"z_0x5916_addition.seg/write/audio/小朋友在外面跑来跑去.ogg",
				};
			}
			public static class prefab
			{
				public const string digsand_model_prefab = "z_0x5916_addition.seg/write/prefab/digsand_model.prefab";
			}
		}
		public static class read
		{
			public static class audio
			{
				public const string _wai_gong_ogg = "z_0x5916_addition.seg/read/audio/外公.ogg";
			}
			public static class prefab
			{
				public const string fishing_model_prefab = "z_0x5916_addition.seg/read/prefab/fishing_model.prefab";
			}
		}
	}
	/// <summary>
	/// Full root. One of its write clip file names contains a full-width comma.
	/// </summary>
	public static class z_0x591a_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _duo_shao_png = "z_0x591a_addition.seg/normal/ui/多少.png";
				public const string _hen_duo_png = "z_0x591a_addition.seg/normal/ui/很多.png";
				public static readonly string[] all = {
					"z_0x591a_addition.seg/normal/ui/多少.png",
					"z_0x591a_addition.seg/normal/ui/很多.png",
				};
			}
		}
		public static class write
		{
			public static class audio
			{
				/// <summary>
				/// The file name's full-width comma "，" has no counterpart in the identifier and
				/// shows up there as a doubled underscore. The string keeps the comma, so any
				/// lookup by path must use the text exactly as written.
				/// </summary>
				public const string _jin_tian_duo_yu__ji_de_dai_san_o_ogg = "z_0x591a_addition.seg/write/audio/今天多雨，记得带伞哦.ogg";
				public const string _duo_yu_ogg = "z_0x591a_addition.seg/write/audio/多雨.ogg";
				/// <summary>
				/// The entry with the comma is listed first here. This is the reverse of the
				/// short-then-long order of some other write/audio arrays.
				/// </summary>
				public static readonly string[] all = {
					"z_0x591a_addition.seg/write/audio/今天多雨，记得带伞哦.ogg",
					"z_0x591a_addition.seg/write/audio/多雨.ogg",
				};
			}
			public static class prefab
			{
				public const string digsand_model_prefab = "z_0x591a_addition.seg/write/prefab/digsand_model.prefab";
			}
		}
		public static class read
		{
			public static class audio
			{
				public const string _duo_yun_ogg = "z_0x591a_addition.seg/read/audio/多云.ogg";
			}
			public static class prefab
			{
				public const string balloon_model_prefab = "z_0x591a_addition.seg/read/prefab/balloon_model.prefab";
			}
		}
	}
	/// <summary>
	/// Full root that also has a puzzle branch. normal.ui._da_ren_png and puzzle.ui._da_ren_png
	/// share their member name and file name but point into different folders.
	/// </summary>
	public static class z_0x5927_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _da_ren_png = "z_0x5927_addition.seg/normal/ui/大人.png";
				public const string _da_shan_png = "z_0x5927_addition.seg/normal/ui/大山.png";
				public static readonly string[] all = {
					"z_0x5927_addition.seg/normal/ui/大人.png",
					"z_0x5927_addition.seg/normal/ui/大山.png",
				};
			}
		}
		/// <summary>
		/// Unlike z_0x56db's puzzle branch, this one has no audio folder. It holds only pictures
		/// and a prefab.
		/// </summary>
		public static class puzzle
		{
			public static class ui
			{
				public const string _da_ren_png = "z_0x5927_addition.seg/puzzle/ui/大人.png";
				public const string _da_ren_jian_ying_png = "z_0x5927_addition.seg/puzzle/ui/大人剪影.png";
				public const string _da_men_png = "z_0x5927_addition.seg/puzzle/ui/大门.png";
				public const string _da_men_jian_ying_png = "z_0x5927_addition.seg/puzzle/ui/大门剪影.png";
				public const string _bei_jing_png = "z_0x5927_addition.seg/puzzle/ui/背景.png";
				/// <summary>
				/// Five entries: two picture-and-剪影 pairs at positions 0-1 and 2-3, and 背景.png at
				/// 4.
				/// </summary>
				public static readonly string[] all = {
					"z_0x5927_addition.seg/puzzle/ui/大人.png",
					"z_0x5927_addition.seg/puzzle/ui/大人剪影.png",
					"z_0x5927_addition.seg/puzzle/ui/大门.png",
					"z_0x5927_addition.seg/puzzle/ui/大门剪影.png",
					"z_0x5927_addition.seg/puzzle/ui/背景.png",
				};
			}
			public static class prefab
			{
				/// <summary>
				/// The prefab name is again a single character, as in z_0x56db's puzzle prefab.
				/// </summary>
				public const string _da_prefab = "z_0x5927_addition.seg/puzzle/prefab/大.prefab";
			}
		}
		public static class write
		{
			public static class audio
			{
				public const string _da_ren_ogg = "z_0x5927_addition.seg/write/audio/大人.ogg";
				public const string _wo_xiang_chang_de_he_da_ren_yi_yang_gao_ogg = "z_0x5927_addition.seg/write/audio/我想长得和大人一样高.ogg";
				public static readonly string[] all = {
					"z_0x5927_addition.seg/write/audio/大人.ogg",
					"z_0x5927_addition.seg/write/audio/我想长得和大人一样高.ogg",
				};
			}
			public static class prefab
			{
				/// <summary>
				/// embroider_model.prefab appears as the write prefab of more than one root.
				/// </summary>
				public const string embroider_model_prefab = "z_0x5927_addition.seg/write/prefab/embroider_model.prefab";
			}
		}
		public static class read
		{
			public static class audio
			{
				public const string _da_xiang_ogg = "z_0x5927_addition.seg/read/audio/大象.ogg";
			}
			public static class prefab
			{
				public const string cottoncandymachine_model_prefab = "z_0x5927_addition.seg/read/prefab/cottoncandymachine_model.prefab";
			}
		}
	}
	/// <summary>
	/// Full root with two pictures, two write clips and single read entries.
	/// </summary>
	public static class z_0x5929_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _tian_shang_png = "z_0x5929_addition.seg/normal/ui/天上.png";
				public const string _tian_kong_png = "z_0x5929_addition.seg/normal/ui/天空.png";
				public static readonly string[] all = {
					"z_0x5929_addition.seg/normal/ui/天上.png",
					"z_0x5929_addition.seg/normal/ui/天空.png",
				};
			}
		}
		public static class write
		{
			public static class audio
			{
				public const string _tian_qi_ogg = "z_0x5929_addition.seg/write/audio/天气.ogg";
				public const string _tian_qi_bian_leng_le_ogg = "z_0x5929_addition.seg/write/audio/天气变冷了.ogg";
				public static readonly string[] all = {
					"z_0x5929_addition.seg/write/audio/天气.ogg",
					"z_0x5929_addition.seg/write/audio/天气变冷了.ogg",
				};
			}
			public static class prefab
			{
				public const string painting_model_prefab = "z_0x5929_addition.seg/write/prefab/painting_model.prefab";
			}
		}
		public static class read
		{
			public static class audio
			{
				/// <summary>
				/// The read clip's stem does not appear in this root's normal or write names. Each
				/// branch lists its own files.
				/// </summary>
				public const string _chun_tian_ogg = "z_0x5929_addition.seg/read/audio/春天.ogg";
			}
			public static class prefab
			{
				public const string fishing_model_prefab = "z_0x5929_addition.seg/read/prefab/fishing_model.prefab";
			}
		}
	}
	/// <summary>
	/// Full root. Its read clip 太阳.ogg has the same stem as the normal/ui picture 太阳.png.
	/// </summary>
	public static class z_0x592a_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _tai_da_png = "z_0x592a_addition.seg/normal/ui/太大.png";
				public const string _tai_yang_png = "z_0x592a_addition.seg/normal/ui/太阳.png";
				public static readonly string[] all = {
					"z_0x592a_addition.seg/normal/ui/太大.png",
					"z_0x592a_addition.seg/normal/ui/太阳.png",
				};
			}
		}
		public static class write
		{
			public static class audio
			{
				public const string _tai_kong_ogg = "z_0x592a_addition.seg/write/audio/太空.ogg";
				public const string _wo_xiang_qu_tai_kong_ogg = "z_0x592a_addition.seg/write/audio/我想去太空.ogg";
				public static readonly string[] all = {
					"z_0x592a_addition.seg/write/audio/太空.ogg",
					"z_0x592a_addition.seg/write/audio/我想去太空.ogg",
				};
			}
			public static class prefab
			{
				public const string playgift_modify_model_prefab = "z_0x592a_addition.seg/write/prefab/playgift_modify_model.prefab";
			}
		}
		public static class read
		{
			public static class audio
			{
				public const string _tai_yang_ogg = "z_0x592a_addition.seg/read/audio/太阳.ogg";
			}
			public static class prefab
			{
				public const string cottoncandymachine_model_prefab = "z_0x592a_addition.seg/read/prefab/cottoncandymachine_model.prefab";
			}
		}
	}
	/// <summary>
	/// Full root in which the stem 农夫 appears both as a normal/ui picture and as a write clip, and
	/// the stem 丈夫 appears both as a picture and as the read clip.
	/// </summary>
	public static class z_0x592b_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _zhang_fu_png = "z_0x592b_addition.seg/normal/ui/丈夫.png";
				public const string _nong_fu_png = "z_0x592b_addition.seg/normal/ui/农夫.png";
				public static readonly string[] all = {
					"z_0x592b_addition.seg/normal/ui/丈夫.png",
					"z_0x592b_addition.seg/normal/ui/农夫.png",
				};
			}
		}
		public static class write
		{
			public static class audio
			{
				public const string _nong_fu_ogg = "z_0x592b_addition.seg/write/audio/农夫.ogg";
				public const string _nong_fu_zai_tian_li_gong_zuo_ogg = "z_0x592b_addition.seg/write/audio/农夫在田里工作.ogg";
				public static readonly string[] all = {
					"z_0x592b_addition.seg/write/audio/农夫.ogg",
					"z_0x592b_addition.seg/write/audio/农夫在田里工作.ogg",
				};
			}
			public static class prefab
			{
				public const string painting_model_prefab = "z_0x592b_addition.seg/write/prefab/painting_model.prefab";
			}
		}
		public static class read
		{
			public static class audio
			{
				/// <summary>
				/// Same stem as normal.ui._zhang_fu_png, with a different folder and extension.
				/// </summary>
				public const string _zhang_fu_ogg = "z_0x592b_addition.seg/read/audio/丈夫.ogg";
			}
			public static class prefab
			{
				public const string fishing_model_prefab = "z_0x592b_addition.seg/read/prefab/fishing_model.prefab";
			}
		}
	}
	/// <summary>
	/// Full root. Its write and read clips use stems that differ from its normal/ui pictures.
	/// </summary>
	public static class z_0x5934_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _tou_fa_png = "z_0x5934_addition.seg/normal/ui/头发.png";
				public const string _tou_nao_png = "z_0x5934_addition.seg/normal/ui/头脑.png";
				public static readonly string[] all = {
					"z_0x5934_addition.seg/normal/ui/头发.png",
					"z_0x5934_addition.seg/normal/ui/头脑.png",
				};
			}
		}
		public static class write
		{
			public static class audio
			{
				public const string _shi_tou_ogg = "z_0x5934_addition.seg/write/audio/石头.ogg";
				/// <summary>
				/// The longer clip's file name contains the shorter one, 石头, after an opening word.
				/// </summary>
				public const string _zhe_ge_shi_tou_you_da_you_ying_ogg = "z_0x5934_addition.seg/write/audio/这个石头又大又硬.ogg";
				public static readonly string[] all = {
					"z_0x5934_addition.seg/write/audio/石头.ogg",
					"z_0x5934_addition.seg/write/audio/这个石头又大又硬.ogg",
				};
			}
			public static class prefab
			{
				public const string assemblytoy_modify_model_prefab = "z_0x5934_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
			}
		}
		public static class read
		{
			public static class audio
			{
				public const string _gu_tou_ogg = "z_0x5934_addition.seg/read/audio/骨头.ogg";
			}
			public static class prefab
			{
				public const string fishing_model_prefab = "z_0x5934_addition.seg/read/prefab/fishing_model.prefab";
			}
		}
	}
	/// <summary>
	/// The only root here without a normal branch. It begins with puzzle, so any code that expects
	/// a normal.ui class for every root will not find one for this root.
	/// </summary>
	public static class z_0x5973_addition_seg
	{
		public static class puzzle
		{
			public static class ui
			{
				public const string _nu_e_png = "z_0x5973_addition.seg/puzzle/ui/女儿.png";
				public const string _nu_e_jian_ying_png = "z_0x5973_addition.seg/puzzle/ui/女儿剪影.png";
				public const string _nu_sheng_png = "z_0x5973_addition.seg/puzzle/ui/女生.png";
				public const string _nu_sheng_jian_ying_png = "z_0x5973_addition.seg/puzzle/ui/女生剪影.png";
				public const string _bei_jing_png = "z_0x5973_addition.seg/puzzle/ui/背景.png";
				/// <summary>
				/// Five entries: the 女儿 pair at 0-1, the 女生 pair at 2-3, and 背景.png at 4.
				/// </summary>
				public static readonly string[] all = {
					"z_0x5973_addition.seg/puzzle/ui/女儿.png",
					"z_0x5973_addition.seg/puzzle/ui/女儿剪影.png",
					"z_0x5973_addition.seg/puzzle/ui/女生.png",
					"z_0x5973_addition.seg/puzzle/ui/女生剪影.png",
					"z_0x5973_addition.seg/puzzle/ui/背景.png",
				};
			}
			public static class prefab
			{
				public const string _nu_prefab = "z_0x5973_addition.seg/puzzle/prefab/女.prefab";
			}
		}
		public static class write
		{
			public static class audio
			{
				/// <summary>
				/// Same stem as the puzzle picture 女生.png but in write/audio, so the path and the
				/// extension differ.
				/// </summary>
				public const string _nu_sheng_ogg = "z_0x5973_addition.seg/write/audio/女生.ogg";
				public const string _zhe_shi_yi_ge_kuai_le_de_nu_sheng_ogg = "z_0x5973_addition.seg/write/audio/这是一个快乐的女生.ogg";
				public static readonly string[] all = {
					"z_0x5973_addition.seg/write/audio/女生.ogg",
					"z_0x5973_addition.seg/write/audio/这是一个快乐的女生.ogg",
				};
			}
			public static class prefab
			{
				public const string embroider_model_prefab = "z_0x5973_addition.seg/write/prefab/embroider_model.prefab";
			}
		}
		public static class read
		{
			public static class audio
			{
				public const string _nu_hai_ogg = "z_0x5973_addition.seg/read/audio/女孩.ogg";
			}
			public static class prefab
			{
				/// <summary>
				/// camera_model.prefab again, this time under this root's own read/prefab folder.
				/// </summary>
				public const string camera_model_prefab = "z_0x5973_addition.seg/read/prefab/camera_model.prefab";
			}
		}
	}
	/// <summary>
	/// Last root, with only a normal/ui branch of two pictures like z_0x53c8_addition_seg. It has
	/// no write, read or puzzle classes to reference.
	/// </summary>
	public static class z_0x5976_addition_seg
	{
		public static class normal
		{
			public static class ui
			{
				public const string _nai_nai_png = "z_0x5976_addition.seg/normal/ui/奶奶.png";
				public const string _nai_fen_png = "z_0x5976_addition.seg/normal/ui/奶粉.png";
				/// <summary>
				/// Two entries matching the constants above in order, and the last `all` array in
				/// the namespace.
				/// </summary>
				public static readonly string[] all = {
					"z_0x5976_addition.seg/normal/ui/奶奶.png",
					"z_0x5976_addition.seg/normal/ui/奶粉.png",
				};
			}
		}
	}
}
