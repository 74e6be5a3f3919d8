/*
 * Command keys for this interaction's hit and miss callbacks, finger guide, continued wait, moving
 * to the girl, the begin, check and check-result steps, the character target position and notes
 * disappearing. All are const strings, so their values are inlined into callers at compile time.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5973
{
    public static class Interaction_0x5973Cmds
    {
        public const string    HIT_CALLBACK              = "interaction_0x5973cmds_hit_callback";
        public const string    MISS_CALLBACK             = "interaction_0x5973cmds_miss_callback";
        public const string    GOTO_SHOW_FINGER          = "interaction_0x5973cmds_goto_show_finger";
        public const string    SHOW_FINGER               = "interaction_0x5973cmds_show_finger";
        public const string    CONTINUE_WAIT_T           = "interaction_0x5973cmds_continue_wait_t";
        /// <summary>
        /// MOVE_TO_GIRL_CALLBACK is a separate key from MOVE_TO_GIRL and has its own distinct
        /// value.
        /// </summary>
        public const string    MOVE_TO_GIRL              = "interaction_0x5973cmds_move_to_girl";
        public const string    MOVE_TO_GIRL_CALLBACK     = "interaction_0x5973cmds_move_to_girl_callback";
             
        public const string    BEGIN                 = "interaction_0x5973cmds_begin";
        public const string    CHECK                 = "interaction_0x5973cmds_check";//检测
        public const string    CHECK_RESULT          = "interaction_0x5973cmds_check_result";//检测结果

        //"吹的角色指句角色被风吹到了目标点
        public const string    SET_CHARACTER_TARGET_POS = "interaction_0x5973cmds_set_character_target_pos";
        public const string    SET_NOTES_DISPPEAR       = "interaction_0x5973cmds_set_notes_disppear";

    }
}
