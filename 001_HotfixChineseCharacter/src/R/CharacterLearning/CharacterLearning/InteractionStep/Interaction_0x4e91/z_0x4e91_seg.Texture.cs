/*
 * Adds the texture group to z_0x4e91_seg: four image paths in the segment's texture folder and an
 * all array that repeats them in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e91
{
    /// <summary>
    /// 自动生成脚本,请勿手动修改
    /// </summary>
	public static partial class z_0x4e91_seg
    {
		public  static class texture
		{
			/// <summary>
			/// bookpage@_Hotfix/CharacterLearning/Res/target/z_0x4e91.seg/texture/bookpage.png
			/// </summary>
			public const string bookpage_png = "z_0x4e91.seg/texture/bookpage.png";

			/// <summary>
			/// 新汉字-新字教学-第2课角色-大太阳@_Hotfix/CharacterLearning/Res/target/z_0x4e91.seg/texture/新汉字-新字教学-第2课角色-大太阳.png
			/// </summary>
			public const string _xin_han_zi__xin_zi_jiao_xue__di2_ke_jiao_se__da_tai_yang_png = "z_0x4e91.seg/texture/新汉字-新字教学-第2课角色-大太阳.png";

			/// <summary>
			/// 新汉字-新字教学-第2课角色-大太阳，大夕阳，白云@_Hotfix/CharacterLearning/Res/target/z_0x4e91.seg/texture/新汉字-新字教学-第2课角色-大太阳，大夕阳，白云.png
			/// </summary>
			public const string _xin_han_zi__xin_zi_jiao_xue__di2_ke_jiao_se__da_tai_yang__da_xi_yang__bai_yun_png = "z_0x4e91.seg/texture/新汉字-新字教学-第2课角色-大太阳，大夕阳，白云.png";

			/// <summary>
			/// 进度条-云朵图标@_Hotfix/CharacterLearning/Res/target/z_0x4e91.seg/texture/进度条-云朵图标.png
			/// </summary>
			public const string _jin_du_tiao__yun_duo_tu_biao_png = "z_0x4e91.seg/texture/进度条-云朵图标.png";

			/// <summary>
			/// Four entries in declaration order. Three values contain non-ASCII file names, and
			/// one has a full-width comma, so a lookup by string matches only these exact code
			/// points.
			/// </summary>
			public static readonly string[] all = new string[]{ "z_0x4e91.seg/texture/bookpage.png", "z_0x4e91.seg/texture/新汉字-新字教学-第2课角色-大太阳.png", "z_0x4e91.seg/texture/新汉字-新字教学-第2课角色-大太阳，大夕阳，白云.png", "z_0x4e91.seg/texture/进度条-云朵图标.png" };
		}
    }
}
