/*
 * Study window command keys, each value being the class name and constant name in lower case.
 */
namespace Hotfix.ChineseCharacter.StudyWindow
{
    public static class StudyWindowCmds
    {
        public const string STUDY_WINDOW = "studywindowcmds_study_window";
        public const string NEXT_STEP = "studywindowcmds_next_step";
        public const string COURSE_VERIFICATION = "studywindowcmds_course_verification";
    }
}
