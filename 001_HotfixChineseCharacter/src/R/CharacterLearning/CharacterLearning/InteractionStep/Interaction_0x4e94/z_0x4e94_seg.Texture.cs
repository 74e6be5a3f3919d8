/*
 * Adds the texture group to z_0x4e94_seg: five png paths in its texture folder and an all array
 * that repeats them in the same order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e94
{
    /// <summary>
    /// 自动生成脚本,请勿手动修改
    /// </summary>
	public  static partial class z_0x4e94_seg
    {
		public  static class texture
		{
			/// <summary>
			/// BlueHand@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/texture/bluehand.png
			/// </summary>
			public const string bluehand_png = "z_0x4e94.seg/texture/bluehand.png";

			/// <summary>
			/// BookPage@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/texture/bookpage.png
			/// </summary>
			public const string bookpage_png = "z_0x4e94.seg/texture/bookpage.png";

			/// <summary>
			/// GreenHand@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/texture/greenhand.png
			/// </summary>
			public const string greenhand_png = "z_0x4e94.seg/texture/greenhand.png";

			/// <summary>
			/// OrangeHand@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/texture/orangehand.png
			/// </summary>
			public const string orangehand_png = "z_0x4e94.seg/texture/orangehand.png";

			/// <summary>
			/// RedHand@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/texture/redhand.png
			/// </summary>
			public const string redhand_png = "z_0x4e94.seg/texture/redhand.png";

			/// <summary>
			/// Five entries in alphabetical order, like the constants. bookpage_png here resolves
			/// inside z_0x4e94.seg, so it names a different file from the bookpage_png constants of
			/// the other segments despite the shared name. Labels such as BlueHand map to lowercase
			/// values.
			/// </summary>
			public static readonly string[] all = new string[]{ "z_0x4e94.seg/texture/bluehand.png", "z_0x4e94.seg/texture/bookpage.png", "z_0x4e94.seg/texture/greenhand.png", "z_0x4e94.seg/texture/orangehand.png", "z_0x4e94.seg/texture/redhand.png" };
		}
    }
}
