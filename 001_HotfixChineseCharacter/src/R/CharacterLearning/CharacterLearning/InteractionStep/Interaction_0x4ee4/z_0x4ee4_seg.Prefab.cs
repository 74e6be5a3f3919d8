/*
 * Adds a prefab group to z_0x4ee4_seg holding one const path to the interaction prefab; no all
 * array is declared.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4ee4
{
    /// <summary>
    /// 自动生成脚本,请勿手动修改
    /// </summary>
	public  static partial class z_0x4ee4_seg
    {
		public  static class prefab
		{
			/// <summary>
			/// interaction_0x4ee4@_Hotfix/CharacterLearning/Res/target/z_0x4ee4.seg/prefab/interaction_0x4ee4.prefab
			/// </summary>
			public const string interaction_0x4ee4_prefab = "z_0x4ee4.seg/prefab/interaction_0x4ee4.prefab";
		}
    }
}
