/*
 * Adds the prefab group to z_0x4e95_seg with two prefab paths and an all array holding both in
 * declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e95
{
    /// <summary>
    /// 自动生成脚本,请勿手动修改
    /// </summary>
	public  static partial class z_0x4e95_seg
    {
		public  static class prefab
		{
			/// <summary>
			/// interaction_0x4e95@_Hotfix/CharacterLearning/Res/target/z_0x4e95.seg/prefab/interaction_0x4e95.prefab
			/// </summary>
			public const string interaction_0x4e95_prefab = "z_0x4e95.seg/prefab/interaction_0x4e95.prefab";

			/// <summary>
			/// 复用显示字@_Hotfix/CharacterLearning/Res/target/z_0x4e95.seg/prefab/复用显示字.prefab
			/// </summary>
			public const string _fu_yong_xian_shi_zi_prefab = "z_0x4e95.seg/prefab/复用显示字.prefab";

			/// <summary>
			/// Two entries; the second has a non-ASCII file name, so a lookup keyed by string must
			/// match it character for character.
			/// </summary>
			public static readonly string[] all = new string[]{ "z_0x4e95.seg/prefab/interaction_0x4e95.prefab", "z_0x4e95.seg/prefab/复用显示字.prefab" };
		}
    }
}
