/*
 * Adds a prefab group to z_0x4e91_seg with one const path; unlike the audio and texture groups, it
 * declares no all array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e91
{
    /// <summary>
    /// 自动生成脚本,请勿手动修改
    /// </summary>
	public static partial class z_0x4e91_seg
    {
		public  static class prefab
		{
			/// <summary>
			/// interaction_0x4e91@_Hotfix/CharacterLearning/Res/target/z_0x4e91.seg/prefab/interaction_0x4e91.prefab
			/// </summary>
			public const string interaction_0x4e91_prefab = "z_0x4e91.seg/prefab/interaction_0x4e91.prefab";
		}
    }
}
