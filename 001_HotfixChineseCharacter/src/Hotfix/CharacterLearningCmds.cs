/*
 * Holds the string keys for character learning as compile-time constants in one static class. The
 * keys cover learning and character state, skipping, step and character progress bars, finish
 * effects, background music, scene readiness, lock-step prompts, read-permission info and
 * pronunciation playback. Each value is the lowercased class name, an underscore and a lowercased
 * phrase. That prefix keeps every key distinct from same-named constants in sibling classes such
 * as CharacterLearningPremiumCmds.
 */
namespace Hotfix
{

/// <summary>
/// A static class cannot be instantiated. Const strings are copied into every referencing assembly
/// at compile time, so a changed value reaches those callers only after they are rebuilt.
/// </summary>
public static class CharacterLearningCmds
{
    public const string UPDATE_LEARNING_STATE = "characterlearningcmds_update_learning_state";
    public const string UPDATE_CHARACTER_STATE = "characterlearningcmds_update_character_state";
    public const string SKIP_LEARNING = "characterlearningcmds_skip_learning";
    public const string SKIP_LEARNING_STEP = "characterlearningcmds_skip_learning_step";
    public const string SHOW_STEP_PROGRESS_BAR = "characterlearningcmds_show_step_progress_bar";
    public const string HIDE_STEP_PROGRESS_BAR = "characterlearningcmds_hide_step_progress_bar";
    public const string RESET_STEP_PROGRESS_BAR = "characterlearningcmds_reset_step_progress_bar";
    public const string SHOW_CHARACTER_PROGRESS_BAR = "characterlearningcmds_show_character_progress_bar";
    public const string HIDE_CHARACTER_PROGRESS_BAR = "characterlearningcmds_hide_character_progress_bar";
    public const string CHOSE_CHARACTER_PROGRESS_BAR_ITEM = "characterlearningcmds_chose_character_progress_bar_item";
    public const string CHARACTER_LEARNING_FINISH = "characterlearningcmds_character_learning_finish";
    public const string ONE_CHARACTER_FINISH = "characterlearningcmds_one_character_finish";
    /// <summary>
    /// The value is not spelled exactly like the constant name, so any text search or literal
    /// comparison must use the value as written.
    /// </summary>
    public const string MOVE_ON_LEARNING = "characterlearningcmds_move_on_leanring";
    public const string SHOW_FINISH_EFFECT = "characterlearningcmds_show_finish_effect";
    public const string HIDE_FINISH_EFFECT = "characterlearningcmds_hide_finish_effect";
    public const string PLAY_DEFAULT_BGM = "characterlearningcmds_play_default_bgm";
    public const string FIRST_STEP_BASE_LOADED = "characterlearningcmds_first_step_base_loaded";
    public const string SCENE_OPEN_READY = "characterlearningcmds_scene_open_ready";
    public const string START_LEARNING = "characterlearningcmds_start_learning";
    public const string SHOW_LOCK_STEP = "characterlearningcmds_show_lock_step";
    public const string CLICK_LOCK_STEP = "characterlearningcmds_click_lock_step";
    public const string UNLOCK_STEP = "characterlearningcmds_unlock_step";
    public const string SET_UNLOCK_STEP = "characterlearningcmds_set_unlock_step";
    public const string SHOW_LOCK_STEP_INFO = "characterlearningcmds_show_lock_step_info";
    public const string HIDE_LOCK_STEP_INFO = "characterlearningcmds_hide_lock_step_info";
    public const string SHOW_READ_PERMISSION_INFO = "characterlearningcmds_show_read_permission_info";
    public const string HIDE_READ_PERMISSION_INFO = "characterlearningcmds_hide_read_permission_info";
    /// <summary>
    /// Here too the value's last word is spelled differently from the constant name. Code that
    /// compares strings only ever sees the value.
    /// </summary>
    public const string PLAY_CHARACTER_PROUNUNCIATION = "characterlearningcmds_play_character_pronunciation";
}
}
