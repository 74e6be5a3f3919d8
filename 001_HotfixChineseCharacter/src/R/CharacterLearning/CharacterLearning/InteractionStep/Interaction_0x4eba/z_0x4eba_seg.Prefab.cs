/*
 * Adds a prefab group to z_0x4eba_seg with a single const path to the interaction prefab and no
 * all array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4eba
{
    /// <summary>
    /// 自动生成脚本,请勿手动修改
    /// </summary>
	public static partial class z_0x4eba_seg
    {
		public  static class prefab
		{
			/// <summary>
			/// interaction_0x4eba@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/prefab/interaction_0x4eba.prefab
			/// </summary>
			public const string interaction_0x4eba_prefab = "z_0x4eba.seg/prefab/interaction_0x4eba.prefab";
		}
    }
}
