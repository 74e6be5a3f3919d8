/*
 * Adds the texture group to z_0x4eca_seg: one png and four jpg paths, each a const string, and an
 * all array of all five in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4eca
{
    /// <summary>
    /// 自动生成脚本,请勿手动修改
    /// </summary>
	public  static partial class z_0x4eca_seg
    {
		public  static class texture
		{
			/// <summary>
			/// BookPage@_Hotfix/CharacterLearning/Res/target/z_0x4eca.seg/texture/bookpage.png
			/// </summary>
			public const string bookpage_png = "z_0x4eca.seg/texture/bookpage.png";

			/// <summary>
			/// 新汉字-新字教学-第37课道具-书本和磁铁@_Hotfix/CharacterLearning/Res/target/z_0x4eca.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁.jpg
			/// </summary>
			public const string _xin_han_zi__xin_zi_jiao_xue__di37_ke_dao_ju__shu_ben_he_ci_tie_jpg = "z_0x4eca.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁.jpg";

			/// <summary>
			/// 新汉字-新字教学-第37课道具-书本和磁铁紫@_Hotfix/CharacterLearning/Res/target/z_0x4eca.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁紫.jpg
			/// </summary>
			public const string _xin_han_zi__xin_zi_jiao_xue__di37_ke_dao_ju__shu_ben_he_ci_tie_zi_jpg = "z_0x4eca.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁紫.jpg";

			/// <summary>
			/// 新汉字-新字教学-第37课道具-书本和磁铁绿@_Hotfix/CharacterLearning/Res/target/z_0x4eca.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁绿.jpg
			/// </summary>
			public const string _xin_han_zi__xin_zi_jiao_xue__di37_ke_dao_ju__shu_ben_he_ci_tie_lu_jpg = "z_0x4eca.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁绿.jpg";

			/// <summary>
			/// 新汉字-新字教学-第37课道具-书本和磁铁蓝@_Hotfix/CharacterLearning/Res/target/z_0x4eca.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁蓝.jpg
			/// </summary>
			public const string _xin_han_zi__xin_zi_jiao_xue__di37_ke_dao_ju__shu_ben_he_ci_tie_la_jpg = "z_0x4eca.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁蓝.jpg";

			/// <summary>
			/// Five entries of mixed formats, one png and then four jpg, so the extension cannot be
			/// assumed from the group; the four jpg values have non-ASCII file names. The last
			/// value shares its file name with a key in z_0x4ee4_seg, but its segment prefix
			/// differs, so the two keys name different files.
			/// </summary>
			public static readonly string[] all = new string[]{ "z_0x4eca.seg/texture/bookpage.png", "z_0x4eca.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁.jpg", "z_0x4eca.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁紫.jpg", "z_0x4eca.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁绿.jpg", "z_0x4eca.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁蓝.jpg" };
		}
    }
}
