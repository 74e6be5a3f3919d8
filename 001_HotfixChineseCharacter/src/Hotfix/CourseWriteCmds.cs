/*
 * Two string keys for course writing: reading a stroke and resetting stroke colour.
 */
namespace Hotfix
{

public static class CourseWriteCmds
{
    public const string READ_STROKE = "coursewritecmds_read_stroke";
    public const string RESET_STROKE_COLOR = "coursewritecmds_reset_stroke_color";
}
}
