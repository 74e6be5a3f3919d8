/*
 * Holds the one key that updates the word step progress bar.
 */
namespace Hotfix
{
    public static class WordStepProgressBarCmds
    {
        // 更新进度条
        public const string UPDATE_PROGRESS_BAR = "wordstepprogressbarcmds_update_progress_bar";

    }
}
