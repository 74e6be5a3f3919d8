/*
 * String keys for the writing part of connecting courses. Alongside the learning-state,
 * progress-bar, unlock and skip keys, it has separate start and over keys for learn steps and for
 * write steps. It also has a key to finish the course, plus loading and show-skip keys. The
 * connectingcourseswritecmds_ prefix keeps names shared with other sets, such as START_LEARNING,
 * at different values.
 */
namespace Hotfix
{

public static class ConnectingCoursesWriteCmds
{
    public const string UPDATE_LEARNING_STATE = "connectingcourseswritecmds_update_learning_state";
    public const string SHOW_STEP_PROGRESS_BAR = "connectingcourseswritecmds_show_step_progress_bar";
    public const string HIDE_STEP_PROGRESS_BAR = "connectingcourseswritecmds_hide_step_progress_bar";
    public const string RESET_STEP_PROGRESS_BAR = "connectingcourseswritecmds_reset_step_progress_bar";
    public const string SET_UNLOCK_STEP = "connectingcourseswritecmds_set_unlock_step";
    /// <summary>
    /// SKIP_LEARNING_STEP and SKIP_LEARN_STEP further down differ by one word and hold different
    /// strings, so using the wrong one matches nothing sent under the other.
    /// </summary>
    public const string SKIP_LEARNING_STEP = "connectingcourseswritecmds_skip_learning_step";
    public const string SKIP_LEARNING = "connectingcourseswritecmds_skip_learning";
    public const string START_LEARN_STEP = "connectingcourseswritecmds_start_learn_step";
    public const string LEARN_STEP_OVER = "connectingcourseswritecmds_learn_step_over";
    public const string SKIP_LEARN_STEP = "connectingcourseswritecmds_skip_learn_step";
    public const string START_LEARNING = "connectingcourseswritecmds_start_learning";
    public const string FINISH_COURSE_LEARN = "connectingcourseswritecmds_finish_course_learn";
    public const string START_WRITE_STEP = "connectingcourseswritecmds_start_write_step";
    public const string WRITE_STEP_OVER = "connectingcourseswritecmds_write_step_over";
    public const string CCOURSE_WRITE_LOADING = "connectingcourseswritecmds_ccourse_write_loading";
    public const string SHOW_SKIP = "connectingcourseswritecmds_show_skip";
}
}
