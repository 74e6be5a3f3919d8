/*
 * Adds the prefab group to z_0x4e94_seg: one interaction prefab and four stamp prefabs, each a
 * const path, plus an all array of the five in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e94
{
    /// <summary>
    /// 自动生成脚本,请勿手动修改
    /// </summary>
	public  static partial class z_0x4e94_seg
    {
		public  static class prefab
		{
			/// <summary>
			/// interaction_0x4e94@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/prefab/interaction_0x4e94.prefab
			/// </summary>
			public const string interaction_0x4e94_prefab = "z_0x4e94.seg/prefab/interaction_0x4e94.prefab";

			/// <summary>
			/// StampBlue@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/prefab/stampblue.prefab
			/// </summary>
			public const string stampblue_prefab = "z_0x4e94.seg/prefab/stampblue.prefab";

			/// <summary>
			/// StampGreen@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/prefab/stampgreen.prefab
			/// </summary>
			public const string stampgreen_prefab = "z_0x4e94.seg/prefab/stampgreen.prefab";

			/// <summary>
			/// StampRed@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/prefab/stampred.prefab
			/// </summary>
			public const string stampred_prefab = "z_0x4e94.seg/prefab/stampred.prefab";

			/// <summary>
			/// StampYellow@_Hotfix/CharacterLearning/Res/target/z_0x4e94.seg/prefab/stampyellow.prefab
			/// </summary>
			public const string stampyellow_prefab = "z_0x4e94.seg/prefab/stampyellow.prefab";

			/// <summary>
			/// Five entries, with the interaction prefab first and then the stamps in alphabetical
			/// order. Values are lowercase even where the doc label is capitalized (StampBlue gives
			/// stampblue.prefab), so a case-sensitive lookup must use these exact strings.
			/// </summary>
			public static readonly string[] all = new string[]{ "z_0x4e94.seg/prefab/interaction_0x4e94.prefab", "z_0x4e94.seg/prefab/stampblue.prefab", "z_0x4e94.seg/prefab/stampgreen.prefab", "z_0x4e94.seg/prefab/stampred.prefab", "z_0x4e94.seg/prefab/stampyellow.prefab" };
		}
    }
}
