/*
 * String keys for app-wide events. They cover clearing a segment back, opening the parent center
 * with a NOT_VER variant, and the check, finish, cancel and verification steps of segment
 * downloads.
 */
namespace Hotfix
{

public static class GlobalEventHandleCmds
{
    public const string CLEAR_SEGMENT_BACK = "globaleventhandlecmds_clear_segment_back";
    public const string OPEN_PARENT_CENTER = "globaleventhandlecmds_open_parent_center";
    /// <summary>
    /// The NOT_VER key carries its own value, separate from OPEN_PARENT_CENTER, so the two are
    /// never equal.
    /// </summary>
    public const string OPEN_PARENT_CENTER_NOT_VER = "globaleventhandlecmds_open_parent_center_not_ver";
    public const string GLOBAL_DOWNLOAD_SEGMENT_CHECK = "globaleventhandlecmds_global_download_segment_check";
    public const string GLOBAL_DOWNLOAD_SEGMENT_FINISH = "globaleventhandlecmds_global_download_segment_finish";
    public const string GLOBAL_DOWNLOAD_SEGMENT_CANCEL = "globaleventhandlecmds_global_download_segment_cancel";
    public const string GLOBAL_DOWNLOAD_VERIFICATION = "globaleventhandlecmds_global_download_verification";
}
}
