/*
 * Adds the prefab group to z_0x4ed6_seg with two const prefab paths and an all array holding both
 * in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4ed6
{
    /// <summary>
    /// 自动生成脚本,请勿手动修改
    /// </summary>
	public  static partial class z_0x4ed6_seg
    {
		public  static class prefab
		{
			/// <summary>
			/// interaction_0x4ed6@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/prefab/interaction_0x4ed6.prefab
			/// </summary>
			public const string interaction_0x4ed6_prefab = "z_0x4ed6.seg/prefab/interaction_0x4ed6.prefab";

			/// <summary>
			/// UI_Wnd_0x4ed6progress@_Hotfix/CharacterLearning/Res/target/z_0x4ed6.seg/prefab/ui_wnd_0x4ed6progress.prefab
			/// </summary>
			public const string ui_wnd_0x4ed6progress_prefab = "z_0x4ed6.seg/prefab/ui_wnd_0x4ed6progress.prefab";

			/// <summary>
			/// Two entries. The doc label UI_Wnd_0x4ed6progress maps to the lowercase value
			/// ui_wnd_0x4ed6progress.prefab, so a case-sensitive lookup must use the value as
			/// written.
			/// </summary>
			public static readonly string[] all = new string[]{ "z_0x4ed6.seg/prefab/interaction_0x4ed6.prefab", "z_0x4ed6.seg/prefab/ui_wnd_0x4ed6progress.prefab" };
		}
    }
}
