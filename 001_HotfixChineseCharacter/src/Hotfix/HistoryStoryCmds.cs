/*
 * String keys for the history story flow. They cover entry, returning to the scene, prefab and
 * UI-prefab loading, dialogue end, game start and completion, and words flying to a panel. They
 * also cover the back and skip buttons, the cloud, progress, closing learning UI, end effects,
 * word setup and auto-play, items and their effects, the tip panel and its reading, and guide
 * tips.
 */
namespace Hotfix
{

public static class HistoryStoryCmds
{
    public const string HISTORY_STORY = "historystorycmds_history_story";
    public const string BACK_SCENE = "historystorycmds_back_scene";
    /// <summary>
    /// This value and the next are spelled load, unlike the constant names, so a search by the
    /// names' words misses them.
    /// </summary>
    public const string FINISH_LAOD_PREFAB = "historystorycmds_finish_load_prefab";
    public const string FINISH_LAOD_PREFAB_UI = "historystorycmds_finish_load_prefab_ui";
    public const string DIALOGUE_END = "historystorycmds_dialogue_end";
    public const string START_GAME = "historystorycmds_start_game";
    public const string COMPLETE_GAME = "historystorycmds_complete_game";
    /// <summary>
    /// WORD_FLY_TO_PANEL and WORD_FLY_TO_PANEL_END are separate strings, and the first is a leading
    /// part of the second, so only exact comparison tells them apart.
    /// </summary>
    public const string WORD_FLY_TO_PANEL = "historystorycmds_word_fly_to_panel";
    public const string WORD_FLY_TO_PANEL_END = "historystorycmds_word_fly_to_panel_end";
    public const string CLICK_BACK_BUTTON = "historystorycmds_click_back_button";
    public const string HIDE_BACK_BUTTON = "historystorycmds_hide_back_button";
    public const string SET_BACK_BUTTON_UP = "historystorycmds_set_back_button_up";
    public const string CLICK_SKIP_BUTTON = "historystorycmds_click_skip_button";
    public const string HIDE_SKIP_BUTTON = "historystorycmds_hide_skip_button";
    public const string OPEN_CLOUD = "historystorycmds_open_cloud";
    public const string PROGRESS_UP = "historystorycmds_progress_up";
    public const string CLOSE_LEARNING_UI = "historystorycmds_close_learning_ui";
    public const string PLAY_END_EFFECT = "historystorycmds_play_end_effect";
    public const string UI_INIT_WORD = "historystorycmds_ui_init_word";
    public const string SET_TIP_PANEL_CAN_CLICK = "historystorycmds_set_tip_panel_can_click";
    /// <summary>
    /// Opening and stopping auto-play are two distinct keys rather than one key with a flag.
    /// </summary>
    public const string OPEN_AUTO_PLAY_WORD = "historystorycmds_open_auto_play_word";
    public const string STOP_AUTO_PLAY_WORD = "historystorycmds_stop_auto_play_word";
    public const string SET_ITEM = "historystorycmds_set_item";
    public const string SET_ITEM_EFFECT = "historystorycmds_set_item_effect";
    public const string SHOW_TIP_PANEL = "historystorycmds_show_tip_panel";
    public const string HIDE_TIP_PANEL = "historystorycmds_hide_tip_panel";
    public const string TIP_PANEL_READ_WORD = "historystorycmds_tip_panel_read_word";
    public const string SHOW_RIGHT_GUIDE_TIP = "historystorycmds_show_right_guide_tip";
    public const string HIDE_GUIDE = "historystorycmds_hide_guide";
}
}
