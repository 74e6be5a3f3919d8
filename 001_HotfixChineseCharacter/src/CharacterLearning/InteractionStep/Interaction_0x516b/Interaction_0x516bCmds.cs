/*
 * Holds message keys that move the interaction's flow into the shaver step or into the dye step,
 * plus one key that pauses the TV story when a branch button is pressed.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516b
{
    public static class Interaction_0x516bCmds 
    {
        /// <summary>
        /// 让flow的state状态改变到shaver剃须步骤
        /// </summary>
        public const string ENTER_TO_SHAVER_STEP = "interaction_0x516bcmds_enter_to_shaver_step";
        /// <summary>
        /// 让flow的state状态改变到染色步骤
        /// </summary>
        public const string ENTER_TO_DYE_STEP = "interaction_0x516bcmds_enter_to_dye_step";
        /// <summary>
        /// 当按下愤怒野猪分支（或剃须分支）时，发送此停顿TV的故事
        /// </summary>
        public const string TV_BUTTON_LISTEN = "interaction_0x516bcmds_tv_button_liste";
    }
}
