/*
 * Adds a texture group to z_0x4ed6_seg with a single bookpage png path; unlike the sibling groups,
 * it declares no all array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4ed6
{
    /// <summary>
    /// 自动生成脚本,请勿手动修改
    /// </summary>
	public static partial class z_0x4ed6_seg
    {
		public  static class texture
		{
			/// <summary>
			/// BookPage@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/texture/bookpage.png
			/// </summary>
			public const string bookpage_png = "z_0x4ed6.seg/texture/bookpage.png";
		}
    }
}
