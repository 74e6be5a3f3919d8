/*
 * Maps asset files to compile-time path strings, so other code can name an asset by identifier
 * instead of by literal. There are two static classes, one per top-level folder, and each nested
 * static class mirrors a subfolder and holds one const per file. Most nested classes also expose a
 * static readonly `all` array listing their consts in declaration order. Nothing here loads a file
 * or checks that a file exists at any path; the fields are the whole content. The two folders are
 * tied only by shared base names, such as _heng, which appear in both the stroke lists and the
 * write folder's ui.strokes list.
 */
using UnityEngine;
namespace Hotfix.ChineseCharacter.R.Main.ConnectingCourses
{
	/// <summary>
	/// Holds paths under the stroke folder. Its three nested classes draw on one set of 26 base
	/// names: prefab and textasset cover all 26 in the same order, while audio covers only 13 of
	/// them.
	/// </summary>
	public static class connectingcoursesstroke_seg
	{
		/// <summary>
		/// Holds thirteen .ogg paths. Their base names are exactly the stroke prefab bases that
		/// have no entry in connectingcourseswrite_seg.ui.strokes. The other 13 bases have no audio
		/// path listed here.
		/// </summary>
		public static class audio
		{
			/// <summary>
			/// Each value is built as the folder name, then the subfolder matching the nested class
			/// name, then the file name with its extension, joined by forward slashes. Because
			/// these fields are const, any caller compiled against them embeds the literal text.
			/// Changing a value therefore means rebuilding every assembly that uses it.
			/// </summary>
			public const string _qi_ogg = "connectingcoursesstroke.seg/audio/七.ogg";
			public const string _san_ogg = "connectingcoursesstroke.seg/audio/三.ogg";
			public const string _shang_ogg = "connectingcoursesstroke.seg/audio/上.ogg";
			public const string _jiu_ogg = "connectingcoursesstroke.seg/audio/九.ogg";
			public const string _ren_ogg = "connectingcoursesstroke.seg/audio/人.ogg";
			public const string _kou_ogg = "connectingcoursesstroke.seg/audio/口.ogg";
			public const string _si_ogg = "connectingcoursesstroke.seg/audio/四.ogg";
			public const string _tian_ogg = "connectingcoursesstroke.seg/audio/天.ogg";
			public const string _shan_ogg = "connectingcoursesstroke.seg/audio/山.ogg";
			public const string _shou_ogg = "connectingcoursesstroke.seg/audio/手.ogg";
			public const string _yue_ogg = "connectingcoursesstroke.seg/audio/月.ogg";
			public const string _shui_ogg = "connectingcoursesstroke.seg/audio/水.ogg";
			public const string _huo_ogg = "connectingcoursesstroke.seg/audio/火.ogg";
			/// <summary>
			/// Lists the 13 constants above in declaration order. Positions here do not match
			/// prefab.all: index 9 here is _shou_ogg, while prefab.all[9] is
			/// _wan_gou__mo_xing_prefab. Audio and prefab entries therefore pair up by name, not by
			/// position. The field is readonly, but its elements are not, so writing to an element
			/// changes what every later reader of the array sees.
			/// </summary>
			public static readonly string[] all = new string[] { _qi_ogg, _san_ogg, _shang_ogg, _jiu_ogg, _ren_ogg, _kou_ogg, _si_ogg, _tian_ogg, _shan_ogg, _shou_ogg, _yue_ogg, _shui_ogg, _huo_ogg };
		}
		/// <summary>
		/// Holds one .prefab path per base name, 26 in all. Every file name carries the same suffix
		/// after its base name.
		/// </summary>
		public static class prefab
		{
			public const string _qi__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/七_模型.prefab";
			public const string _san__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/三_模型.prefab";
			public const string _shang__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/上_模型.prefab";
			public const string _jiu__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/九_模型.prefab";
			public const string _ren__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/人_模型.prefab";
			public const string _kou__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/口_模型.prefab";
			public const string _si__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/四_模型.prefab";
			public const string _tian__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/天_模型.prefab";
			public const string _shan__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/山_模型.prefab";
			public const string _wan_gou__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/弯钩_模型.prefab";
			public const string _shou__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/手_模型.prefab";
			public const string _na__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/捺_模型.prefab";
			public const string _pie__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/撇_模型.prefab";
			public const string _yue__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/月_模型.prefab";
			public const string _heng__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/横_模型.prefab";
			public const string _heng_zhe__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/横折_模型.prefab";
			public const string _heng_zhe_wan_gou__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/横折弯钩_模型.prefab";
			public const string _heng_zhe_gou__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/横折钩_模型.prefab";
			public const string _heng_pie__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/横撇_模型.prefab";
			public const string _shui__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/水_模型.prefab";
			public const string _huo__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/火_模型.prefab";
			public const string _dian__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/点_模型.prefab";
			public const string _shu__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/竖_模型.prefab";
			public const string _shu_wan__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/竖弯_模型.prefab";
			public const string _shu_wan_gou__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/竖弯钩_模型.prefab";
			public const string _shu_zhe__mo_xing_prefab = "connectingcoursesstroke.seg/prefab/竖折_模型.prefab";
			/// <summary>
			/// Lists the 26 prefab paths in declaration order. Position k here shares a base name
			/// with positions 2k and 2k+1 in textasset.all. For example, index 9
			/// (_wan_gou__mo_xing_prefab) lines up with textasset.all[18] and [19]. A new prefab
			/// must be added both as a const and in this array, in the same base order as the text
			/// list, to keep that alignment.
			/// </summary>
			public static readonly string[] all = new string[] { _qi__mo_xing_prefab, _san__mo_xing_prefab, _shang__mo_xing_prefab, _jiu__mo_xing_prefab, _ren__mo_xing_prefab, _kou__mo_xing_prefab, _si__mo_xing_prefab, _tian__mo_xing_prefab, _shan__mo_xing_prefab, _wan_gou__mo_xing_prefab, _shou__mo_xing_prefab, _na__mo_xing_prefab, _pie__mo_xing_prefab, _yue__mo_xing_prefab, _heng__mo_xing_prefab, _heng_zhe__mo_xing_prefab, _heng_zhe_wan_gou__mo_xing_prefab, _heng_zhe_gou__mo_xing_prefab, _heng_pie__mo_xing_prefab, _shui__mo_xing_prefab, _huo__mo_xing_prefab, _dian__mo_xing_prefab, _shu__mo_xing_prefab, _shu_wan__mo_xing_prefab, _shu_wan_gou__mo_xing_prefab, _shu_zhe__mo_xing_prefab };
		}
		/// <summary>
		/// Holds two .txt paths per base name, 52 in all, declared in the same base order as
		/// prefab. Each pair lists the file whose name ends in _bi_hua first, then the one ending
		/// in _bi_hua_shu_ju.
		/// </summary>
		public static class textasset
		{
			public const string _qi__bi_hua_txt = "connectingcoursesstroke.seg/textasset/七_笔画.txt";
			public const string _qi__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/七_笔画数据.txt";
			public const string _san__bi_hua_txt = "connectingcoursesstroke.seg/textasset/三_笔画.txt";
			public const string _san__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/三_笔画数据.txt";
			public const string _shang__bi_hua_txt = "connectingcoursesstroke.seg/textasset/上_笔画.txt";
			public const string _shang__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/上_笔画数据.txt";
			public const string _jiu__bi_hua_txt = "connectingcoursesstroke.seg/textasset/九_笔画.txt";
			public const string _jiu__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/九_笔画数据.txt";
			public const string _ren__bi_hua_txt = "connectingcoursesstroke.seg/textasset/人_笔画.txt";
			public const string _ren__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/人_笔画数据.txt";
			public const string _kou__bi_hua_txt = "connectingcoursesstroke.seg/textasset/口_笔画.txt";
			public const string _kou__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/口_笔画数据.txt";
			public const string _si__bi_hua_txt = "connectingcoursesstroke.seg/textasset/四_笔画.txt";
			public const string _si__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/四_笔画数据.txt";
			public const string _tian__bi_hua_txt = "connectingcoursesstroke.seg/textasset/天_笔画.txt";
			public const string _tian__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/天_笔画数据.txt";
			public const string _shan__bi_hua_txt = "connectingcoursesstroke.seg/textasset/山_笔画.txt";
			public const string _shan__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/山_笔画数据.txt";
			public const string _wan_gou__bi_hua_txt = "connectingcoursesstroke.seg/textasset/弯钩_笔画.txt";
			public const string _wan_gou__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/弯钩_笔画数据.txt";
			public const string _shou__bi_hua_txt = "connectingcoursesstroke.seg/textasset/手_笔画.txt";
			public const string _shou__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/手_笔画数据.txt";
			public const string _na__bi_hua_txt = "connectingcoursesstroke.seg/textasset/捺_笔画.txt";
			public const string _na__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/捺_笔画数据.txt";
			public const string _pie__bi_hua_txt = "connectingcoursesstroke.seg/textasset/撇_笔画.txt";
			public const string _pie__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/撇_笔画数据.txt";
			public const string _yue__bi_hua_txt = "connectingcoursesstroke.seg/textasset/月_笔画.txt";
			public const string _yue__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/月_笔画数据.txt";
			public const string _heng__bi_hua_txt = "connectingcoursesstroke.seg/textasset/横_笔画.txt";
			public const string _heng__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/横_笔画数据.txt";
			public const string _heng_zhe__bi_hua_txt = "connectingcoursesstroke.seg/textasset/横折_笔画.txt";
			public const string _heng_zhe__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/横折_笔画数据.txt";
			public const string _heng_zhe_wan_gou__bi_hua_txt = "connectingcoursesstroke.seg/textasset/横折弯钩_笔画.txt";
			public const string _heng_zhe_wan_gou__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/横折弯钩_笔画数据.txt";
			public const string _heng_zhe_gou__bi_hua_txt = "connectingcoursesstroke.seg/textasset/横折钩_笔画.txt";
			public const string _heng_zhe_gou__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/横折钩_笔画数据.txt";
			public const string _heng_pie__bi_hua_txt = "connectingcoursesstroke.seg/textasset/横撇_笔画.txt";
			public const string _heng_pie__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/横撇_笔画数据.txt";
			public const string _shui__bi_hua_txt = "connectingcoursesstroke.seg/textasset/水_笔画.txt";
			public const string _shui__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/水_笔画数据.txt";
			public const string _huo__bi_hua_txt = "connectingcoursesstroke.seg/textasset/火_笔画.txt";
			public const string _huo__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/火_笔画数据.txt";
			public const string _dian__bi_hua_txt = "connectingcoursesstroke.seg/textasset/点_笔画.txt";
			public const string _dian__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/点_笔画数据.txt";
			public const string _shu__bi_hua_txt = "connectingcoursesstroke.seg/textasset/竖_笔画.txt";
			public const string _shu__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/竖_笔画数据.txt";
			public const string _shu_wan__bi_hua_txt = "connectingcoursesstroke.seg/textasset/竖弯_笔画.txt";
			public const string _shu_wan__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/竖弯_笔画数据.txt";
			public const string _shu_wan_gou__bi_hua_txt = "connectingcoursesstroke.seg/textasset/竖弯钩_笔画.txt";
			public const string _shu_wan_gou__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/竖弯钩_笔画数据.txt";
			public const string _shu_zhe__bi_hua_txt = "connectingcoursesstroke.seg/textasset/竖折_笔画.txt";
			public const string _shu_zhe__bi_hua_shu_ju_txt = "connectingcoursesstroke.seg/textasset/竖折_笔画数据.txt";
			/// <summary>
			/// Lists all 52 text paths in declaration order, with the two files of each base name
			/// side by side. Even index 2k holds the _bi_hua_txt path of base k, and 2k+1 holds its
			/// _bi_hua_shu_ju_txt path. For example, indices 0 and 1 belong to _qi, and 50 and 51
			/// to _shu_zhe. As declared, the length is exactly twice prefab.all's length. Dropping
			/// one file of a pair would shift every later entry by one.
			/// </summary>
			public static readonly string[] all = new string[] { _qi__bi_hua_txt, _qi__bi_hua_shu_ju_txt, _san__bi_hua_txt, _san__bi_hua_shu_ju_txt, _shang__bi_hua_txt, _shang__bi_hua_shu_ju_txt, _jiu__bi_hua_txt, _jiu__bi_hua_shu_ju_txt, _ren__bi_hua_txt, _ren__bi_hua_shu_ju_txt, _kou__bi_hua_txt, _kou__bi_hua_shu_ju_txt, _si__bi_hua_txt, _si__bi_hua_shu_ju_txt, _tian__bi_hua_txt, _tian__bi_hua_shu_ju_txt, _shan__bi_hua_txt, _shan__bi_hua_shu_ju_txt, _wan_gou__bi_hua_txt, _wan_gou__bi_hua_shu_ju_txt, _shou__bi_hua_txt, _shou__bi_hua_shu_ju_txt, _na__bi_hua_txt, _na__bi_hua_shu_ju_txt, _pie__bi_hua_txt, _pie__bi_hua_shu_ju_txt, _yue__bi_hua_txt, _yue__bi_hua_shu_ju_txt, _heng__bi_hua_txt, _heng__bi_hua_shu_ju_txt, _heng_zhe__bi_hua_txt, _heng_zhe__bi_hua_shu_ju_txt, _heng_zhe_wan_gou__bi_hua_txt, _heng_zhe_wan_gou__bi_hua_shu_ju_txt, _heng_zhe_gou__bi_hua_txt, _heng_zhe_gou__bi_hua_shu_ju_txt, _heng_pie__bi_hua_txt, _heng_pie__bi_hua_shu_ju_txt, _shui__bi_hua_txt, _shui__bi_hua_shu_ju_txt, _huo__bi_hua_txt, _huo__bi_hua_shu_ju_txt, _dian__bi_hua_txt, _dian__bi_hua_shu_ju_txt, _shu__bi_hua_txt, _shu__bi_hua_shu_ju_txt, _shu_wan__bi_hua_txt, _shu_wan__bi_hua_shu_ju_txt, _shu_wan_gou__bi_hua_txt, _shu_wan_gou__bi_hua_shu_ju_txt, _shu_zhe__bi_hua_txt, _shu_zhe__bi_hua_shu_ju_txt };
		}
	}
	/// <summary>
	/// Holds paths under the write folder: a scene file at the top level, then nested classes for
	/// animations, prefabs, textures, voice audio, UI images and an animator controller. Two of
	/// these nested classes, audio and ui, only group further subfolders and hold no files
	/// directly.
	/// </summary>
	public static class connectingcourseswrite_seg
	{
		/// <summary>
		/// This path sits directly under the folder, with no subfolder. It belongs to no `all`
		/// array, so code that walks the arrays never reaches it; it can only be used through this
		/// name.
		/// </summary>
		public const string connectingcourseswrite_unity = "connectingcourseswrite.seg/connectingcourseswrite.unity";
		/// <summary>
		/// Holds four .anim clips and one .controller, all in the same subfolder.
		/// </summary>
		public static class animation
		{
			public const string loading_piao_fu_anim = "connectingcourseswrite.seg/animation/loading漂浮.anim";
			public const string _miao_bi_hua_anim = "connectingcourseswrite.seg/animation/描笔画.anim";
			/// <summary>
			/// This is the only .controller in this class. It is listed in `all` beside the .anim
			/// clips, so a caller that treats every entry of `all` as a clip would need to filter
			/// by extension.
			/// </summary>
			public const string _miao_bi_hua_controller = "connectingcourseswrite.seg/animation/描笔画.controller";
			public const string _miao_bi_hua1_anim = "connectingcourseswrite.seg/animation/描笔画1.anim";
			public const string _miao_bi_hua2_anim = "connectingcourseswrite.seg/animation/描笔画2.anim";
			/// <summary>
			/// Lists the five entries in declaration order: loading clip, first stroke clip,
			/// controller, then the two numbered clips.
			/// </summary>
			public static readonly string[] all = new string[] { loading_piao_fu_anim, _miao_bi_hua_anim, _miao_bi_hua_controller, _miao_bi_hua1_anim, _miao_bi_hua2_anim };
		}
		public static class prefab
		{
			public const string __ccoursewriteloading_prefab = "connectingcourseswrite.seg/prefab/__ccoursewriteloading.prefab";
			public const string ui_frm_writelearn_prefab = "connectingcourseswrite.seg/prefab/ui_frm_writelearn.prefab";
			public const string ui_frm_writestepbar_prefab = "connectingcourseswrite.seg/prefab/ui_frm_writestepbar.prefab";
			/// <summary>
			/// Lists the three prefab paths in declaration order. Unlike the stroke folder, nothing
			/// here shares base names with other lists.
			/// </summary>
			public static readonly string[] all = new string[] { __ccoursewriteloading_prefab, ui_frm_writelearn_prefab, ui_frm_writestepbar_prefab };
		}
		/// <summary>
		/// Despite the class name, this class holds one .png and one .mat.
		/// </summary>
		public static class texture
		{
			public const string _xin_zi_chang_jing_bei_jing_png = "connectingcourseswrite.seg/texture/新字场景背景.png";
			public const string _bei_jing_mat = "connectingcourseswrite.seg/texture/背景.mat";
			/// <summary>
			/// Lists the two entries in declaration order. Callers must not assume every entry is
			/// an image file, since index 1 is the .mat.
			/// </summary>
			public static readonly string[] all = new string[] { _xin_zi_chang_jing_bei_jing_png, _bei_jing_mat };
		}
		/// <summary>
		/// Holds no files of its own and so has no `all` array. Its only content is the voice
		/// subfolder.
		/// </summary>
		public static class audio
		{
			public static class voice
			{
				/// <summary>
				/// Voice paths have two folder levels after the folder name, matching the
				/// audio.voice nesting: folder/audio/voice/file.
				/// </summary>
				public const string vxzty002_ogg = "connectingcourseswrite.seg/audio/voice/vxzty002.ogg";
				public const string vxzty004_ogg = "connectingcourseswrite.seg/audio/voice/vxzty004.ogg";
				public const string vyxxj01005_ogg = "connectingcourseswrite.seg/audio/voice/vyxxj01005.ogg";
				public const string vyxxj02001_ogg = "connectingcourseswrite.seg/audio/voice/vyxxj02001.ogg";
				public const string vyxxj02002_ogg = "connectingcourseswrite.seg/audio/voice/vyxxj02002.ogg";
				public const string vyxxj02003_ogg = "connectingcourseswrite.seg/audio/voice/vyxxj02003.ogg";
				public const string vyxxj02004_ogg = "connectingcourseswrite.seg/audio/voice/vyxxj02004.ogg";
				public const string vyxxj02005_ogg = "connectingcourseswrite.seg/audio/voice/vyxxj02005.ogg";
				public const string vyxxj02006_ogg = "connectingcourseswrite.seg/audio/voice/vyxxj02006.ogg";
				public const string vyxxj02007_ogg = "connectingcourseswrite.seg/audio/voice/vyxxj02007.ogg";
				public const string vyxxj02008_ogg = "connectingcourseswrite.seg/audio/voice/vyxxj02008.ogg";
				public const string vyxxj02009_ogg = "connectingcourseswrite.seg/audio/voice/vyxxj02009.ogg";
				public const string vyxxj02010_ogg = "connectingcourseswrite.seg/audio/voice/vyxxj02010.ogg";
				public const string vyxxj02011_ogg = "connectingcourseswrite.seg/audio/voice/vyxxj02011.ogg";
				public const string vyxxj02012_ogg = "connectingcourseswrite.seg/audio/voice/vyxxj02012.ogg";
				public const string vyxxj02013_ogg = "connectingcourseswrite.seg/audio/voice/vyxxj02013.ogg";
				/// <summary>
				/// Lists all 16 voice paths in declaration order, which is also ascending order of
				/// the file names. The numeric suffixes are not contiguous, so an index here cannot
				/// be derived from a suffix.
				/// </summary>
				public static readonly string[] all = new string[] { vxzty002_ogg, vxzty004_ogg, vyxxj01005_ogg, vyxxj02001_ogg, vyxxj02002_ogg, vyxxj02003_ogg, vyxxj02004_ogg, vyxxj02005_ogg, vyxxj02006_ogg, vyxxj02007_ogg, vyxxj02008_ogg, vyxxj02009_ogg, vyxxj02010_ogg, vyxxj02011_ogg, vyxxj02012_ogg, vyxxj02013_ogg };
			}
		}
		/// <summary>
		/// Like audio, this class groups two subfolders and has no `all` array. A caller wanting
		/// every UI image would need to combine stepprogressbar.all and strokes.all, which give 9 +
		/// 26 = 35 paths.
		/// </summary>
		public static class ui
		{
			/// <summary>
			/// Holds nine .png paths. Some base names come in variants: _xie and _xue each have a
			/// plain file and a _hui file, and _jian_tou has a _hui file and a _huang file. The
			/// remaining names stand alone.
			/// </summary>
			public static class stepprogressbar
			{
				public const string _xie__hui_png = "connectingcourseswrite.seg/ui/stepprogressbar/写-灰.png";
				public const string _xie_png = "connectingcourseswrite.seg/ui/stepprogressbar/写.png";
				public const string _yuan_di__xie_png = "connectingcourseswrite.seg/ui/stepprogressbar/圆底-写.png";
				public const string _yuan_di__xue_png = "connectingcourseswrite.seg/ui/stepprogressbar/圆底-学.png";
				public const string _xue__hui_png = "connectingcourseswrite.seg/ui/stepprogressbar/学-灰.png";
				public const string _xue_png = "connectingcourseswrite.seg/ui/stepprogressbar/学.png";
				public const string _jian_tou__hui_png = "connectingcourseswrite.seg/ui/stepprogressbar/箭头-灰.png";
				public const string _jian_tou__huang_png = "connectingcourseswrite.seg/ui/stepprogressbar/箭头-黄.png";
				public const string _ren_du_xie_di_kuang_png = "connectingcourseswrite.seg/ui/stepprogressbar/认读写底框.png";
				/// <summary>
				/// Lists the nine paths in declaration order. Variant files are adjacent but not at
				/// fixed offsets, since _yuan_di entries sit between the _xie and _xue groups.
				/// </summary>
				public static readonly string[] all = new string[] { _xie__hui_png, _xie_png, _yuan_di__xie_png, _yuan_di__xue_png, _xue__hui_png, _xue_png, _jian_tou__hui_png, _jian_tou__huang_png, _ren_du_xie_di_kuang_png };
			}
			/// <summary>
			/// Holds two .png paths per stroke base name, 13 bases in all: the plain name, and the
			/// same name followed by _tu. These 13 bases are exactly the stroke folder's prefab
			/// bases that have no audio entry.
			/// </summary>
			public static class strokes
			{
				public const string _wan_gou_png = "connectingcourseswrite.seg/ui/strokes/弯钩.png";
				public const string _wan_gou_tu_png = "connectingcourseswrite.seg/ui/strokes/弯钩图.png";
				public const string _na_png = "connectingcourseswrite.seg/ui/strokes/捺.png";
				public const string _na_tu_png = "connectingcourseswrite.seg/ui/strokes/捺图.png";
				public const string _pie_png = "connectingcourseswrite.seg/ui/strokes/撇.png";
				public const string _pie_tu_png = "connectingcourseswrite.seg/ui/strokes/撇图.png";
				public const string _heng_png = "connectingcourseswrite.seg/ui/strokes/横.png";
				public const string _heng_tu_png = "connectingcourseswrite.seg/ui/strokes/横图.png";
				public const string _heng_zhe_png = "connectingcourseswrite.seg/ui/strokes/横折.png";
				public const string _heng_zhe_tu_png = "connectingcourseswrite.seg/ui/strokes/横折图.png";
				public const string _heng_zhe_wan_gou_png = "connectingcourseswrite.seg/ui/strokes/横折弯钩.png";
				public const string _heng_zhe_wan_gou_tu_png = "connectingcourseswrite.seg/ui/strokes/横折弯钩图.png";
				public const string _heng_zhe_gou_png = "connectingcourseswrite.seg/ui/strokes/横折钩.png";
				public const string _heng_zhe_gou_tu_png = "connectingcourseswrite.seg/ui/strokes/横折钩图.png";
				public const string _heng_pie_png = "connectingcourseswrite.seg/ui/strokes/横撇.png";
				public const string _heng_pie_tu_png = "connectingcourseswrite.seg/ui/strokes/横撇图.png";
				public const string _dian_png = "connectingcourseswrite.seg/ui/strokes/点.png";
				public const string _dian_tu_png = "connectingcourseswrite.seg/ui/strokes/点图.png";
				public const string _shu_png = "connectingcourseswrite.seg/ui/strokes/竖.png";
				public const string _shu_tu_png = "connectingcourseswrite.seg/ui/strokes/竖图.png";
				public const string _shu_wan_png = "connectingcourseswrite.seg/ui/strokes/竖弯.png";
				public const string _shu_wan_tu_png = "connectingcourseswrite.seg/ui/strokes/竖弯图.png";
				public const string _shu_wan_gou_png = "connectingcourseswrite.seg/ui/strokes/竖弯钩.png";
				public const string _shu_wan_gou_tu_png = "connectingcourseswrite.seg/ui/strokes/竖弯钩图.png";
				public const string _shu_zhe_png = "connectingcourseswrite.seg/ui/strokes/竖折.png";
				public const string _shu_zhe_tu_png = "connectingcourseswrite.seg/ui/strokes/竖折图.png";
				/// <summary>
				/// Lists all 26 paths, paired per base, so index 2k is the plain image and 2k+1 the
				/// _tu image. For example, indices 6 and 7 are _heng_png and _heng_tu_png. The
				/// bases run in the same relative order as in the stroke folder's prefab list, but
				/// the indices differ, because that list mixes in the 13 audio bases.
				/// </summary>
				public static readonly string[] all = new string[] { _wan_gou_png, _wan_gou_tu_png, _na_png, _na_tu_png, _pie_png, _pie_tu_png, _heng_png, _heng_tu_png, _heng_zhe_png, _heng_zhe_tu_png, _heng_zhe_wan_gou_png, _heng_zhe_wan_gou_tu_png, _heng_zhe_gou_png, _heng_zhe_gou_tu_png, _heng_pie_png, _heng_pie_tu_png, _dian_png, _dian_tu_png, _shu_png, _shu_tu_png, _shu_wan_png, _shu_wan_tu_png, _shu_wan_gou_png, _shu_wan_gou_tu_png, _shu_zhe_png, _shu_zhe_tu_png };
			}
		}
		/// <summary>
		/// Holds a single controller path and no `all` array, so, like the scene path, it is
		/// reachable only by name.
		/// </summary>
		public static class animator
		{
			/// <summary>
			/// Lives in its own subfolder, separate from the .controller listed in the animation
			/// class. The two must not be confused when wiring an animator.
			/// </summary>
			public const string canvas_controller = "connectingcourseswrite.seg/animator/canvas.controller";
		}
	}
}
