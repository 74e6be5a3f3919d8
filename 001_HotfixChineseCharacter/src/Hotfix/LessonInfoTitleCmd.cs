/*
 * Show and hide title identifiers whose values use the _segmentcmds_ prefix that PlayerInfoCmd
 * also uses.
 */
using XPI;

namespace Hotfix
{
    public static class LessonInfoTitleCmd
    {
        public const string SHOW_LESSON_INFO_TITLE = "_segmentcmds_show_lesson_info_title";
        
        public const string HIDE_LESSON_INFO_TITLE = "_segmentcmds_hide_lesson_info_title";
    }
}
