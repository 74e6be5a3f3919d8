/*
 * Defines string keys for the candy mini-game. Blank lines group them into game events, sprite
 * input and AI movement, phase starts and timeouts, and a final clean-up key. Several phases have
 * matching start and finish keys: START_ROLL_BALL with FINISH_ROLL_BALL, START_DRAG_BALL with
 * FINISH_DRAG_BALL, and START_SETTLEMENT with FINISH_SETTLEMENT.
 */
namespace Hotfix
{
    public static class HomelandCandySpriteCmds
    {
        /// <summary>
        /// General key for candy sprite messages, kept apart from the specific event keys below.
        /// </summary>
        public const string HL_CANDY_SPRITE = "homelandcandyspritecmds_hl_candy_sprite";

        public const string FINISH_CHOOSE_BALL = "homelandcandyspritecmds_finish_choose_ball";
        public const string FINISH_ROLL_BALL = "homelandcandyspritecmds_finish_roll_ball";
        public const string FINISH_DRAG_BALL = "homelandcandyspritecmds_finish_drag_ball";
        public const string FINISH_SETTLEMENT = "homelandcandyspritecmds_finish_settlement";
        public const string FALL_CANDY = "homelandcandyspritecmds_fall_candy";
        public const string TRIGGER_BOMB = "homelandcandyspritecmds_trigger_bomb";
        /// <summary>
        /// Ketchup has an enter key and an exit key, unlike the single bomb and tomato triggers.
        /// </summary>
        public const string TRIGGER_ENTER_KETCHUP = "homelandcandyspritecmds_trigger_enter_ketchup";
        public const string TRIGGER_EXIT_KETCHUP = "homelandcandyspritecmds_trigger_exit_ketchup";
        public const string TRIGGER_TOMATO = "homelandcandyspritecmds_trigger_tomato";
        /// <summary>
        /// Has the same name as HomelandMainLandCmds.SHAKE_CAMERA but a different value, which
        /// starts with homelandcandyspritecmds_, so the two are distinct keys.
        /// </summary>
        public const string SHAKE_CAMERA = "homelandcandyspritecmds_shake_camera";
        /// <summary>
        /// SET_CHOOSEPOINT and MOVE_TO_PLAYPOINT store the split words set_choose_point and
        /// move_to_play_point in their values.
        /// </summary>
        public const string SET_CHOOSEPOINT = "homelandcandyspritecmds_set_choose_point";
        public const string MOVE_TO_PLAYPOINT = "homelandcandyspritecmds_move_to_play_point";

        public const string ON_DOWN_SPRITE = "homelandcandyspritecmds_on_down_sprite";
        public const string ON_UP_SPRITE_AND_STOP = "homelandcandyspritecmds_on_up_sprite_and_stop";
        public const string ON_SPRITE_GET_CANDY = "homelandcandyspritecmds_on_sprite_get_candy";
        public const string ON_AI_MOVE = "homelandcandyspritecmds_on_ai_move";

        public const string PROGRESS_TIME_OUT = "homelandcandyspritecmds_progress_time_out";
        /// <summary>
        /// Has a value of its own, so the immediate timeout is a separate message from
        /// PROGRESS_TIME_OUT.
        /// </summary>
        public const string PROGRESS_TIME_OUT_IMMEDIATELY = "homelandcandyspritecmds_progress_time_out_immediately";
        public const string START_ROLL_BALL = "homelandcandyspritecmds_start_roll_ball";
        public const string PREPARE_CHARACTER = "homelandcandyspritecmds_prepare_character";
        public const string PRE_INIT_DRAG_BALL = "homelandcandyspritecmds_pre_init_drag_ball";
        /// <summary>
        /// The field is named RESTAR_INIT_DRAG_BALL, but its value spells restart_init_drag_ball.
        /// </summary>
        public const string RESTAR_INIT_DRAG_BALL = "homelandcandyspritecmds_restart_init_drag_ball";
        public const string START_DRAG_BALL = "homelandcandyspritecmds_start_drag_ball";
        public const string START_SETTLEMENT = "homelandcandyspritecmds_start_settlement";

        public const string DESTORY_REMAIN = "homelandcandyspritecmds_destory_remain";
    }
}
