/*
 * Holds the string keys for the character-using game. A blank line splits them into two groups.
 * The first group covers finishing, skipping and player state. The second covers guide steps, map
 * arrows, card flight, camera facing, progress display, answers, settlement, feedback and
 * completion effects, animations and guide blocking. Each value starts with
 * characterusingmanagercmds_.
 */
namespace Hotfix
{

public static class CharacterUsingManagerCmds
{
    public const string FINISH_CHARACTER_USING = "characterusingmanagercmds_finish_character_using";
    public const string SKIP_CHARACTER_USING = "characterusingmanagercmds_skip_character_using";
    public const string SET_PLAYER_STATE = "characterusingmanagercmds_set_player_state";
    
    public const string GAME_FIRST_GUIDE = "characterusingmanagercmds_game_first_guide";
    /// <summary>
    /// The value reads start_first_card_guide after the prefix, which is not the constant's own
    /// wording; search with the literal.
    /// </summary>
    public const string FIRST_CARD_GUIDE = "characterusingmanagercmds_start_first_card_guide";
    public const string FIRST_THINKBOX_GUIDE = "characterusingmanagercmds_first_thinkbox_guide";
    public const string SET_PLAYER_FORCE_GUIDE = "characterusingmanagercmds_set_player_force_guide";
    public const string START_MAP_ARROW_GUIDE  = "characterusingmanagercmds_start_map_arrow_guide";
    public const string STOP_MAP_ARROW_GUIDE  = "characterusingmanagercmds_stop_map_arrow_guide";
    /// <summary>
    /// The value's middle word is spelled differently from the constant name.
    /// </summary>
    public const string WITH_NO_OPREATE_GUIDE = "characterusingmanagercmds_with_no_operate_guide";
    public const string CARD_FLY_TO_TARGET = "characterusingmanagercmds_card_fly_to_target";
    public const string PLAYER_LOOK_AT_CAMERA = "characterusingmanagercmds_player_look_at_camera";
    public const string SHOW_OR_HIDE_PROGRESS = "characterusingmanagercmds_show_or_hide_progress";
    public const string UPDATE_PROGRESS = "characterusingmanagercmds_update_progress";
    public const string SET_PLAYER_ANSWER  = "characterusingmanagercmds_set_player_answer";
    public const string GAME_COMPLETED_TO_SETTLEMENT = "characterusingmanagercmds_game_completed_to_settlement";
    public const string SHOW_PROP_FEEDBACK_EFFECT = "characterusingmanagercmds_show_prop_feedback_effect";
    public const string SHOW_COMPLETED_EFFECT = "characterusingmanagercmds_show_completed_effect";
    public const string PLAYER_TO_PLAY_ANIM  = "characterusingmanagercmds_player_to_play_anim";
    /// <summary>
    /// The value ends in set_guide_msg, which is shorter than the constant name, so a text search
    /// for the name's words will not find it.
    /// </summary>
    public const string SET_GUIDE_BLOKC_MSG = "characterusingmanagercmds_set_guide_msg";
    public const string STOP_GUIDE_BLOCK_RUN = "characterusingmanagercmds_stop_guide_block_run";
}
}
