/*
 * Adds the texture group to z_0x4eba_seg: three png paths and an all array that repeats them in
 * declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4eba
{
    /// <summary>
    /// 自动生成脚本,请勿手动修改
    /// </summary>
	public static partial class z_0x4eba_seg
    {
		public  static class texture
		{
			/// <summary>
			/// BarIcon@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/texture/baricon.png
			/// </summary>
			public const string baricon_png = "z_0x4eba.seg/texture/baricon.png";

			/// <summary>
			/// BookPage@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/texture/bookpage.png
			/// </summary>
			public const string bookpage_png = "z_0x4eba.seg/texture/bookpage.png";

			/// <summary>
			/// 新字教学-新字学习-汉字人-雕像碎裂@_Hotfix/CharacterLearning/Res/target/z_0x4eba.seg/texture/新字教学-新字学习-汉字人-雕像碎裂.png
			/// </summary>
			public const string _xin_zi_jiao_xue__xin_zi_xue_xi__han_zi_ren__diao_xiang_sui_lie_png = "z_0x4eba.seg/texture/新字教学-新字学习-汉字人-雕像碎裂.png";

			/// <summary>
			/// Three entries. The BarIcon and BookPage labels map to lowercase values, and the
			/// third value keeps its non-ASCII file name, so lookups must use these exact strings.
			/// </summary>
			public static readonly string[] all = new string[]{ "z_0x4eba.seg/texture/baricon.png", "z_0x4eba.seg/texture/bookpage.png", "z_0x4eba.seg/texture/新字教学-新字学习-汉字人-雕像碎裂.png" };
		}
    }
}
