/*
 * Holds four message keys that show or hide the dotted-line images of a biscuit and of a cake.
 * Each key is a distinct lowercase string, so a listener can tell the show and hide commands for
 * each object apart.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e2d
{
    public static class Interaction_0x4e2dCmds 
    {
        /// <summary>
        /// 显示饼干的虚线图片
        /// </summary>
        public const string SHOW_BISCUIT_DOT_LINE = "interaction_0x4e2dcmds_show_biscuit_dot_line";
        /// <summary>
        /// 隐藏饼干的虚线图片
        /// </summary>
        public const string HIDE_BISCUIT_DOT_LINE = "interaction_0x4e2dcmds_hide_biscuit_dot_line";
        /// <summary>
        /// 隐藏蛋糕的虚线图片
        /// </summary>
        public const string HIDE_CAKE_DOT_LINE = "interaction_0x4e2dcmds_hide_cake_dot_line";
        /// <summary>
        /// 显示蛋糕的虚线图片
        /// </summary>
        public const string SHOW_CAKE_DOT_LINE = "interaction_0x4e2dcmds_show_cake_dot_line";
    }
}
