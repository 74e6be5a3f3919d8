/*
 * Keeps the premium learning flow's string keys as constants. Many names repeat
 * CharacterLearningCmds, such as SHOW_STEP_PROGRESS_BAR and START_LEARNING, but the
 * characterlearningpremiumcmds_ prefix gives each a different value, so the two sets never match
 * each other. Beyond the shared names, this set adds keys for skipping the current step, updating
 * the step bar, counting exercises, switching the background, the first premium interaction, all
 * characters finishing and a settings-button tip.
 */
namespace Hotfix
{
/// <summary>
/// Const fields are inlined into referencing assemblies when those assemblies compile, so editing a
/// value here needs those callers rebuilt.
/// </summary>
public static class CharacterLearningPremiumCmds
{
    /// <summary>
    /// SKIP_CURRENT_STEP and SKIP_LEARNING_STEP below are two separate strings; a comparison
    /// against one never matches the other.
    /// </summary>
    public const string SKIP_CURRENT_STEP = "characterlearningpremiumcmds_skip_current_step";
    public const string UPDATE_STEP_PROGRESS_BAR = "characterlearningpremiumcmds_update_step_progress_bar";
    public const string SHOW_STEP_PROGRESS_BAR = "characterlearningpremiumcmds_show_step_progress_bar";
    public const string HIDE_STEP_PROGRESS_BAR = "characterlearningpremiumcmds_hide_step_progress_bar";
    public const string UPDATE_LEARNING_STATE = "characterlearningpremiumcmds_update_learning_state";
    public const string RESET_STEP_PROGRESS_BAR = "characterlearningpremiumcmds_reset_step_progress_bar";
    public const string SKIP_LEARNING = "characterlearningpremiumcmds_skip_learning";
    public const string ADD_EXERCISE_COUNT = "characterlearningpremiumcmds_add_exercise_count";
    public const string SKIP_LEARNING_STEP = "characterlearningpremiumcmds_skip_learning_step";
    public const string SHOW_CHARACTER_PROGRESS_BAR = "characterlearningpremiumcmds_show_character_progress_bar";
    public const string HIDE_CHARACTER_PROGRESS_BAR = "characterlearningpremiumcmds_hide_character_progress_bar";
    public const string SCENE_BACKGROUND_SWITCH = "characterlearningpremiumcmds_scene_background_switch";
    public const string FIRST_PREMIUM_INTERACTION_READY = "characterlearningpremiumcmds_first_premium_interaction_ready";
    /// <summary>
    /// ONE_CHARACTER_FINISH and ALL_CHARACTER_FINISH are distinct values, one per finished
    /// character and one for the whole set, so neither can stand in for the other.
    /// </summary>
    public const string ONE_CHARACTER_FINISH = "characterlearningpremiumcmds_one_character_finish";
    public const string ALL_CHARACTER_FINISH = "characterlearningpremiumcmds_all_character_finish";
    public const string SHOW_LOCK_STEP = "characterlearningpremiumcmds_show_lock_step";
    public const string UNLOCK_STEP = "characterlearningpremiumcmds_unlock_step";
    public const string SET_UNLOCK_STEP = "characterlearningpremiumcmds_set_unlock_step";
    public const string CLICK_LOCK_STEP = "characterlearningpremiumcmds_click_lock_step";
    public const string SHOW_LOCK_STEP_INFO = "characterlearningpremiumcmds_show_lock_step_info";
    public const string HIDE_LOCK_STEP_INFO = "characterlearningpremiumcmds_hide_lock_step_info";
    public const string START_LEARNING = "characterlearningpremiumcmds_start_learning";
    public const string PREMIUM_SETTING_BUTTON_TIP = "characterlearningpremiumcmds_premium_setting_button_tip";
    public const string SHOW_READ_PERMISSION_INFO = "characterlearningpremiumcmds_show_read_permission_info";
    public const string HIDE_READ_PERMISSION_INFO = "characterlearningpremiumcmds_hide_read_permission_info";
}
}
