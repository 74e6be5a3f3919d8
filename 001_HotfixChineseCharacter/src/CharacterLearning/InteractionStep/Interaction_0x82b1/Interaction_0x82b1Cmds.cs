/*
 * Command keys for the cutting, vase and flower-placing steps. They cover step entry and change,
 * cut tips, pattern hints and drops, dragging, placing, moving and removing flowers, vase scale
 * and game finish, followed by the step enum. Every key is a const string, so its value is
 * compiled into its callers, and a changed value needs those callers rebuilt.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
    public static class Interaction_0x82b1Cmds
    {   
        /// <summary>
        /// GO_TO_NEXT_STEP, CHANGE_TO_NEXT and CHANGE_TO_NEXT_FLOWER are three distinct keys
        /// despite their similar names.
        /// </summary>
        public const string    GO_TO_NEXT_STEP           = "interaction_0x82b1cmds_go_to_next_step";
        public const string    CUT_ONE_FLOWER            = "interaction_0x82b1cmds_cut_one_flower";
        public const string    PLAY_CUT_TIP_SOUND        = "interaction_0x82b1cmds_play_cut_tip_sound";
        public const string    ENTER_STEP                = "interaction_0x82b1cmds_enter_step";
        public const string    INIT_CUT_STEP             = "interaction_0x82b1cmds_init_cut_step";
        public const string    CHANGE_TO_NEXT_FLOWER     = "interaction_0x82b1cmds_change_to_next_flower";
        public const string    HIDE_CUT_TIP              = "interaction_0x82b1cmds_hide_cut_tip";
        public const string    STOP_PARRTERN_HINT        = "interaction_0x82b1cmds_stop_parrtern_hint";
        public const string    DROP_PATTERN              = "interaction_0x82b1cmds_drop_pattern";
        public const string    DRAGABLE_OTHERS              = "interaction_0x82b1cmds_dragable_others";
        public const string    REMOVE_FLOWER             = "interaction_0x82b1cmds_remove_flower";
        public const string    PUT_EVENT                 = "interaction_0x82b1cmds_put_event";
        public const string    VASE_SCALE                = "interaction_0x82b1cmds_vase_scale";
        /// <summary>
        /// UN_PUT_FLOWER is a separate key from PUT_EVENT and REMOVE_FLOWER.
        /// </summary>
        public const string    UN_PUT_FLOWER             = "interaction_0x82b1cmds_un_put_flower";
        public const string    MOVE_OTHER_FLOWER         = "interaction_0x82b1cmds_move_other_flower";
        public const string    CANCEL_PLAY_TIP           = "interaction_0x82b1cmds_cancel_play_tip";
        public const string    CHANGE_TO_NEXT            = "interaction_0x82b1cmds_change_to_next";
        public const string    FINISH_GAME               = "interaction_0x82b1cmds_finish_game";
    }

    /// <summary>
    /// Steps with explicit values CutRepair = 0, SelectVase = 1 and PutFlower = 2; None = 3 follows
    /// them.
    /// </summary>
    public enum StepType
    {
        CutRepair=0,
        
        SelectVase=1,
        
        PutFlower=2,
        
        None=3
    }
}
