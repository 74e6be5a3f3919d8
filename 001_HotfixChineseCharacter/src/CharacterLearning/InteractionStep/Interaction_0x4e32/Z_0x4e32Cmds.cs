/*
 * Holds the single message key for setting the on-screen click panel.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e32
{
    public static class Z_0x4e32Cmds
    {
        /// <summary>
        /// 设置界面点击面板
        /// </summary>
        public const string SET_CLICK_PANEL = "z_0x7247cmds_set_click_panel";
    }
}
