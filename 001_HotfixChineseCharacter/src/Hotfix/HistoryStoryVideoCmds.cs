/*
 * A single string key for the history story video, kept apart from HistoryStoryCmds by its own
 * prefix.
 */
namespace Hotfix
{

public static class HistoryStoryVideoCmds
{
    public const string HISTORY_STORY_VIDEO = "historystoryvideocmds_history_story_video";
}
}
