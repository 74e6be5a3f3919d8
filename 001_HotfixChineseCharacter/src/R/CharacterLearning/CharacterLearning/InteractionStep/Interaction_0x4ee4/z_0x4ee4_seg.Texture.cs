/*
 * Adds the texture group to z_0x4ee4_seg: four png paths and one jpg path as const strings, plus
 * an all array of the five in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4ee4
{
    /// <summary>
    /// 自动生成脚本,请勿手动修改
    /// </summary>
	public static partial class z_0x4ee4_seg
    {
		public  static class texture
		{
			/// <summary>
			/// BookPage@_Hotfix/CharacterLearning/Res/target/z_0x4ee4.seg/texture/bookpage.png
			/// </summary>
			public const string bookpage_png = "z_0x4ee4.seg/texture/bookpage.png";

			/// <summary>
			/// 冠军标识@_Hotfix/CharacterLearning/Res/target/z_0x4ee4.seg/texture/冠军标识.png
			/// </summary>
			public const string _guan_jun_biao_shi_png = "z_0x4ee4.seg/texture/冠军标识.png";

			/// <summary>
			/// 新汉字-新字教学-第37课道具-书本和磁铁蓝@_Hotfix/CharacterLearning/Res/target/z_0x4ee4.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁蓝.jpg
			/// </summary>
			public const string _xin_han_zi__xin_zi_jiao_xue__di37_ke_dao_ju__shu_ben_he_ci_tie_la_jpg = "z_0x4ee4.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁蓝.jpg";

			/// <summary>
			/// 红色-今@_Hotfix/CharacterLearning/Res/target/z_0x4ee4.seg/texture/红色-今.png
			/// </summary>
			public const string _hong_se__jin_png = "z_0x4ee4.seg/texture/红色-今.png";

			/// <summary>
			/// 蓝色-今@_Hotfix/CharacterLearning/Res/target/z_0x4ee4.seg/texture/蓝色-今.png
			/// </summary>
			public const string _la_se__jin_png = "z_0x4ee4.seg/texture/蓝色-今.png";

			/// <summary>
			/// Five entries of mixed png and jpg, four of them with non-ASCII file names. The jpg
			/// shares its file name with a key in z_0x4eca_seg, but this value starts with
			/// z_0x4ee4.seg, so the two constants name different files and are not interchangeable.
			/// </summary>
			public static readonly string[] all = new string[]{ "z_0x4ee4.seg/texture/bookpage.png", "z_0x4ee4.seg/texture/冠军标识.png", "z_0x4ee4.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁蓝.jpg", "z_0x4ee4.seg/texture/红色-今.png", "z_0x4ee4.seg/texture/蓝色-今.png" };
		}
    }
}
