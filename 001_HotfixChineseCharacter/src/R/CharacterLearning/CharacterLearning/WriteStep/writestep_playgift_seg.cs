/*
 * Holds relative paths, as compile-time string constants, for every asset file kept under the
 * writestep_playgift.seg folder. The paths are grouped into one nested static class per subfolder:
 * animation, prefab, texture, ui, and audio, which splits again into sound and voice. Each nested
 * class pairs its named constants with an all array that repeats the same path literals in the
 * same order. Code can therefore pick one asset by name, or walk a whole folder, for example to
 * load or release it in bulk. Paths use forward slashes and start at the segment folder name, with
 * no leading slash. The only state here is those arrays.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep
{
	/// <summary>
	/// 代码生成, 勿修改。
	/// </summary>
	public static class writestep_playgift_seg
	{
		/// <summary>
		/// Clip paths come in pairs: every base name has an _idle sibling listed right after it.
		/// There are 20 pairs and 40 paths, spread over five prefixes: bishuiyu with 4 pairs,
		/// leishou with 4, taiyi with 4, wuma with 3 and xugou with 5.
		/// </summary>
		public static class animation
		{
			/// <summary>
			/// Each identifier is the file name with its dot turned into an underscore, so
			/// bishuiyu_ball_dj.anim becomes bishuiyu_ball_dj_anim. A const value is copied into
			/// each caller at compile time, so a changed path reaches a caller only once that
			/// caller is rebuilt.
			/// </summary>
			public const string bishuiyu_ball_dj_anim = "writestep_playgift.seg/animation/bishuiyu_ball_dj.anim";
			public const string bishuiyu_ball_dj_idle_anim = "writestep_playgift.seg/animation/bishuiyu_ball_dj_idle.anim";
			public const string bishuiyu_balloon_dj_anim = "writestep_playgift.seg/animation/bishuiyu_balloon_dj.anim";
			public const string bishuiyu_balloon_dj_idle_anim = "writestep_playgift.seg/animation/bishuiyu_balloon_dj_idle.anim";
			public const string bishuiyu_duck_dj_anim = "writestep_playgift.seg/animation/bishuiyu_duck_dj.anim";
			public const string bishuiyu_duck_dj_idle_anim = "writestep_playgift.seg/animation/bishuiyu_duck_dj_idle.anim";
			public const string bishuiyu_pighead_dj_anim = "writestep_playgift.seg/animation/bishuiyu_pighead_dj.anim";
			public const string bishuiyu_pighead_dj_idle_anim = "writestep_playgift.seg/animation/bishuiyu_pighead_dj_idle.anim";
			public const string leishou_ball_dj_anim = "writestep_playgift.seg/animation/leishou_ball_dj.anim";
			public const string leishou_ball_dj_idle_anim = "writestep_playgift.seg/animation/leishou_ball_dj_idle.anim";
			public const string leishou_balloon_dj_anim = "writestep_playgift.seg/animation/leishou_balloon_dj.anim";
			public const string leishou_balloon_dj_idle_anim = "writestep_playgift.seg/animation/leishou_balloon_dj_idle.anim";
			public const string leishou_doll_dj_anim = "writestep_playgift.seg/animation/leishou_doll_dj.anim";
			public const string leishou_doll_dj_idle_anim = "writestep_playgift.seg/animation/leishou_doll_dj_idle.anim";
			public const string leishou_whistle_dj_anim = "writestep_playgift.seg/animation/leishou_whistle_dj.anim";
			public const string leishou_whistle_dj_idle_anim = "writestep_playgift.seg/animation/leishou_whistle_dj_idle.anim";
			/// <summary>
			/// The taiyi set shares ball and whistle with leishou, and car with xugou, so the
			/// prefix alone decides which file of a shared item name is meant.
			/// </summary>
			public const string taiyi_ball_dj_anim = "writestep_playgift.seg/animation/taiyi_ball_dj.anim";
			public const string taiyi_ball_dj_idle_anim = "writestep_playgift.seg/animation/taiyi_ball_dj_idle.anim";
			public const string taiyi_car_dj_anim = "writestep_playgift.seg/animation/taiyi_car_dj.anim";
			public const string taiyi_car_dj_idle_anim = "writestep_playgift.seg/animation/taiyi_car_dj_idle.anim";
			public const string taiyi_crab_dj_anim = "writestep_playgift.seg/animation/taiyi_crab_dj.anim";
			public const string taiyi_crab_dj_idle_anim = "writestep_playgift.seg/animation/taiyi_crab_dj_idle.anim";
			public const string taiyi_whistle_dj_anim = "writestep_playgift.seg/animation/taiyi_whistle_dj.anim";
			public const string taiyi_whistle_dj_idle_anim = "writestep_playgift.seg/animation/taiyi_whistle_dj_idle.anim";
			/// <summary>
			/// wuma has only three pairs: ball, crab and duck. No wuma_balloon, wuma_car or
			/// wuma_doll path is declared, so a path built by joining a prefix and an item name can
			/// point at a file this class does not list.
			/// </summary>
			public const string wuma_ball_dj_anim = "writestep_playgift.seg/animation/wuma_ball_dj.anim";
			public const string wuma_ball_dj_idle_anim = "writestep_playgift.seg/animation/wuma_ball_dj_idle.anim";
			public const string wuma_crab_dj_anim = "writestep_playgift.seg/animation/wuma_crab_dj.anim";
			public const string wuma_crab_dj_idle_anim = "writestep_playgift.seg/animation/wuma_crab_dj_idle.anim";
			public const string wuma_duck_dj_anim = "writestep_playgift.seg/animation/wuma_duck_dj.anim";
			public const string wuma_duck_dj_idle_anim = "writestep_playgift.seg/animation/wuma_duck_dj_idle.anim";
			/// <summary>
			/// xugou is the only prefix with five pairs; pighead appears for it and for bishuiyu
			/// and nowhere else.
			/// </summary>
			public const string xugou_ball_dj_anim = "writestep_playgift.seg/animation/xugou_ball_dj.anim";
			public const string xugou_ball_dj_idle_anim = "writestep_playgift.seg/animation/xugou_ball_dj_idle.anim";
			public const string xugou_balloon_dj_anim = "writestep_playgift.seg/animation/xugou_balloon_dj.anim";
			public const string xugou_balloon_dj_idle_anim = "writestep_playgift.seg/animation/xugou_balloon_dj_idle.anim";
			public const string xugou_car_dj_anim = "writestep_playgift.seg/animation/xugou_car_dj.anim";
			public const string xugou_car_dj_idle_anim = "writestep_playgift.seg/animation/xugou_car_dj_idle.anim";
			public const string xugou_doll_dj_anim = "writestep_playgift.seg/animation/xugou_doll_dj.anim";
			public const string xugou_doll_dj_idle_anim = "writestep_playgift.seg/animation/xugou_doll_dj_idle.anim";
			public const string xugou_pighead_dj_anim = "writestep_playgift.seg/animation/xugou_pighead_dj.anim";
			public const string xugou_pighead_dj_idle_anim = "writestep_playgift.seg/animation/xugou_pighead_dj_idle.anim";
			/// <summary>
			/// The same 40 literals as the constants above, in the same order, so all[2k] is a base
			/// clip and all[2k+1] is its idle form. For example, all[4] is bishuiyu_duck_dj.anim
			/// and all[5] is bishuiyu_duck_dj_idle.anim. The entries are separate literals, not
			/// references to the constants, so editing one place leaves the other unchanged.
			/// readonly fixes only the array reference: a write to an element is seen by every
			/// reader. The array is built on the nested class's first use, while reading a const
			/// triggers no initialization.
			/// </summary>
			public static readonly string[] all = {"writestep_playgift.seg/animation/bishuiyu_ball_dj.anim", "writestep_playgift.seg/animation/bishuiyu_ball_dj_idle.anim", "writestep_playgift.seg/animation/bishuiyu_balloon_dj.anim", "writestep_playgift.seg/animation/bishuiyu_balloon_dj_idle.anim", "writestep_playgift.seg/animation/bishuiyu_duck_dj.anim", "writestep_playgift.seg/animation/bishuiyu_duck_dj_idle.anim", "writestep_playgift.seg/animation/bishuiyu_pighead_dj.anim", "writestep_playgift.seg/animation/bishuiyu_pighead_dj_idle.anim", "writestep_playgift.seg/animation/leishou_ball_dj.anim", "writestep_playgift.seg/animation/leishou_ball_dj_idle.anim", "writestep_playgift.seg/animation/leishou_balloon_dj.anim", "writestep_playgift.seg/animation/leishou_balloon_dj_idle.anim", "writestep_playgift.seg/animation/leishou_doll_dj.anim", "writestep_playgift.seg/animation/leishou_doll_dj_idle.anim", "writestep_playgift.seg/animation/leishou_whistle_dj.anim", "writestep_playgift.seg/animation/leishou_whistle_dj_idle.anim", "writestep_playgift.seg/animation/taiyi_ball_dj.anim", "writestep_playgift.seg/animation/taiyi_ball_dj_idle.anim", "writestep_playgift.seg/animation/taiyi_car_dj.anim", "writestep_playgift.seg/animation/taiyi_car_dj_idle.anim", "writestep_playgift.seg/animation/taiyi_crab_dj.anim", "writestep_playgift.seg/animation/taiyi_crab_dj_idle.anim", "writestep_playgift.seg/animation/taiyi_whistle_dj.anim", "writestep_playgift.seg/animation/taiyi_whistle_dj_idle.anim", "writestep_playgift.seg/animation/wuma_ball_dj.anim", "writestep_playgift.seg/animation/wuma_ball_dj_idle.anim", "writestep_playgift.seg/animation/wuma_crab_dj.anim", "writestep_playgift.seg/animation/wuma_crab_dj_idle.anim", "writestep_playgift.seg/animation/wuma_duck_dj.anim", "writestep_playgift.seg/animation/wuma_duck_dj_idle.anim", "writestep_playgift.seg/animation/xugou_ball_dj.anim", "writestep_playgift.seg/animation/xugou_ball_dj_idle.anim", "writestep_playgift.seg/animation/xugou_balloon_dj.anim", "writestep_playgift.seg/animation/xugou_balloon_dj_idle.anim", "writestep_playgift.seg/animation/xugou_car_dj.anim", "writestep_playgift.seg/animation/xugou_car_dj_idle.anim", "writestep_playgift.seg/animation/xugou_doll_dj.anim", "writestep_playgift.seg/animation/xugou_doll_dj_idle.anim", "writestep_playgift.seg/animation/xugou_pighead_dj.anim", "writestep_playgift.seg/animation/xugou_pighead_dj_idle.anim"};
		}
		/// <summary>
		/// Six prefabs: one per animation prefix, each named with an s_ start, plus
		/// w_playgift_prefab, which belongs to no prefix.
		/// </summary>
		public static class prefab
		{
			public const string s_bishuiyu_prefab = "writestep_playgift.seg/prefab/s_bishuiyu.prefab";
			public const string s_leishou_prefab = "writestep_playgift.seg/prefab/s_leishou.prefab";
			/// <summary>
			/// writestep_playgiftmodify_seg.prefab also declares s_taiyi_prefab, pointing into its
			/// own folder. Only the outer class name tells the two apart, so the name must be
			/// qualified whenever both are in scope.
			/// </summary>
			public const string s_taiyi_prefab = "writestep_playgift.seg/prefab/s_taiyi.prefab";
			public const string s_wuma_prefab = "writestep_playgift.seg/prefab/s_wuma.prefab";
			public const string s_xugou_prefab = "writestep_playgift.seg/prefab/s_xugou.prefab";
			/// <summary>
			/// This is the one prefab here without a matching animation prefix, and it is named
			/// after the segment itself.
			/// </summary>
			public const string w_playgift_prefab = "writestep_playgift.seg/prefab/w_playgift.prefab";
			/// <summary>
			/// Indices 0 to 4 hold the s_ prefabs in the same prefix order as the animation clips,
			/// and index 5 holds w_playgift.prefab. A forward loop over all therefore reaches every
			/// per-prefix prefab before w_playgift.
			/// </summary>
			public static readonly string[] all = {"writestep_playgift.seg/prefab/s_bishuiyu.prefab", "writestep_playgift.seg/prefab/s_leishou.prefab", "writestep_playgift.seg/prefab/s_taiyi.prefab", "writestep_playgift.seg/prefab/s_wuma.prefab", "writestep_playgift.seg/prefab/s_xugou.prefab", "writestep_playgift.seg/prefab/w_playgift.prefab"};
		}
		/// <summary>
		/// Extensions are mixed: the brush and firefly images are .jpg and bookpage is .png. The
		/// extension is part of each path and cannot be assumed for the whole folder.
		/// </summary>
		public static class texture
		{
			/// <summary>
			/// The ballbrush and firefly images come in numbered sets of three. Each file has its
			/// own constant, so code that picks one by number must map the number to a constant
			/// itself.
			/// </summary>
			public const string ballbrush1_jpg = "writestep_playgift.seg/texture/ballbrush1.jpg";
			public const string ballbrush2_jpg = "writestep_playgift.seg/texture/ballbrush2.jpg";
			public const string ballbrush3_jpg = "writestep_playgift.seg/texture/ballbrush3.jpg";
			public const string bookpage_png = "writestep_playgift.seg/texture/bookpage.png";
			public const string firefly1_jpg = "writestep_playgift.seg/texture/firefly1.jpg";
			public const string firefly2_jpg = "writestep_playgift.seg/texture/firefly2.jpg";
			public const string firefly3_jpg = "writestep_playgift.seg/texture/firefly3.jpg";
			/// <summary>
			/// Length 7: ballbrush1 to 3 at indices 0 to 2, bookpage at 3, and firefly1 to 3 at 4
			/// to 6. A file's number is not its index; for example, firefly1 sits at index 4.
			/// </summary>
			public static readonly string[] all = {"writestep_playgift.seg/texture/ballbrush1.jpg", "writestep_playgift.seg/texture/ballbrush2.jpg", "writestep_playgift.seg/texture/ballbrush3.jpg", "writestep_playgift.seg/texture/bookpage.png", "writestep_playgift.seg/texture/firefly1.jpg", "writestep_playgift.seg/texture/firefly2.jpg", "writestep_playgift.seg/texture/firefly3.jpg"};
		}
		/// <summary>
		/// Two images only: end.png and start.png.
		/// </summary>
		public static class ui
		{
			public const string end_png = "writestep_playgift.seg/ui/end.png";
			public const string start_png = "writestep_playgift.seg/ui/start.png";
			/// <summary>
			/// end.png comes first at index 0 because entries follow the constants' order, not the
			/// order in which a step might show them.
			/// </summary>
			public static readonly string[] all = {"writestep_playgift.seg/ui/end.png", "writestep_playgift.seg/ui/start.png"};
		}
		/// <summary>
		/// Audio goes one folder deeper, so its paths carry audio/sound or audio/voice, and each
		/// inner class has its own all array. No array at the audio level covers both.
		/// </summary>
		public static class audio
		{
			public static class sound
			{
				/// <summary>
				/// The single sfxcgxie file comes first. The sfxcgxzty files follow, numbered 060
				/// through 089 without gaps and then 193, for 32 paths in all.
				/// </summary>
				public const string sfxcgxie025_ogg = "writestep_playgift.seg/audio/sound/sfxcgxie025.ogg";
				public const string sfxcgxzty060_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty060.ogg";
				public const string sfxcgxzty061_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty061.ogg";
				public const string sfxcgxzty062_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty062.ogg";
				public const string sfxcgxzty063_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty063.ogg";
				public const string sfxcgxzty064_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty064.ogg";
				public const string sfxcgxzty065_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty065.ogg";
				public const string sfxcgxzty066_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty066.ogg";
				public const string sfxcgxzty067_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty067.ogg";
				public const string sfxcgxzty068_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty068.ogg";
				public const string sfxcgxzty069_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty069.ogg";
				public const string sfxcgxzty070_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty070.ogg";
				public const string sfxcgxzty071_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty071.ogg";
				public const string sfxcgxzty072_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty072.ogg";
				public const string sfxcgxzty073_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty073.ogg";
				public const string sfxcgxzty074_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty074.ogg";
				public const string sfxcgxzty075_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty075.ogg";
				public const string sfxcgxzty076_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty076.ogg";
				public const string sfxcgxzty077_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty077.ogg";
				public const string sfxcgxzty078_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty078.ogg";
				public const string sfxcgxzty079_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty079.ogg";
				public const string sfxcgxzty080_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty080.ogg";
				public const string sfxcgxzty081_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty081.ogg";
				public const string sfxcgxzty082_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty082.ogg";
				public const string sfxcgxzty083_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty083.ogg";
				public const string sfxcgxzty084_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty084.ogg";
				public const string sfxcgxzty085_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty085.ogg";
				public const string sfxcgxzty086_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty086.ogg";
				public const string sfxcgxzty087_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty087.ogg";
				public const string sfxcgxzty088_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty088.ogg";
				public const string sfxcgxzty089_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty089.ogg";
				/// <summary>
				/// sfxcgxzty193 breaks the 060 to 089 run, so a loop that builds names from
				/// consecutive numbers would not reach it.
				/// </summary>
				public const string sfxcgxzty193_ogg = "writestep_playgift.seg/audio/sound/sfxcgxzty193.ogg";
				/// <summary>
				/// The same 32 literals as above, in the same order. A file number cannot serve as
				/// an index: sfxcgxzty060 is at index 1 and sfxcgxzty193 at index 31.
				/// </summary>
				public static readonly string[] all = {"writestep_playgift.seg/audio/sound/sfxcgxie025.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty060.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty061.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty062.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty063.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty064.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty065.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty066.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty067.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty068.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty069.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty070.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty071.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty072.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty073.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty074.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty075.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty076.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty077.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty078.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty079.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty080.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty081.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty082.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty083.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty084.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty085.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty086.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty087.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty088.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty089.ogg", "writestep_playgift.seg/audio/sound/sfxcgxzty193.ogg"};
			}
			/// <summary>
			/// Four voice lines, vxzty0301 to vxzty0304, held at all[0] through all[3] in that
			/// order.
			/// </summary>
			public static class voice
			{
				public const string vxzty0301_ogg = "writestep_playgift.seg/audio/voice/vxzty0301.ogg";
				public const string vxzty0302_ogg = "writestep_playgift.seg/audio/voice/vxzty0302.ogg";
				public const string vxzty0303_ogg = "writestep_playgift.seg/audio/voice/vxzty0303.ogg";
				public const string vxzty0304_ogg = "writestep_playgift.seg/audio/voice/vxzty0304.ogg";
				public static readonly string[] all = {"writestep_playgift.seg/audio/voice/vxzty0301.ogg", "writestep_playgift.seg/audio/voice/vxzty0302.ogg", "writestep_playgift.seg/audio/voice/vxzty0303.ogg", "writestep_playgift.seg/audio/voice/vxzty0304.ogg"};
			}
		}
	}
}
