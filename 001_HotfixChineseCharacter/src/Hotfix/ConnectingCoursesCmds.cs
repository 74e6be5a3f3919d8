/*
 * String keys for the connecting-courses screen. They cover video start, end and recovery, a
 * successful VIP purchase and closing the VIP view, showing or hiding course and end panels, the
 * back sprite, write loading, going to learn and showing a guide.
 */
namespace Hotfix
{

public static class ConnectingCoursesCmds
{
    public const string RECOVER_VIDEOPLAY = "connectingcoursescmds_recover_videoplay";
    public const string BUY_VIP_SUC = "connectingcoursescmds_buy_vip_suc";
    public const string CLOSE_VIP_VIEW = "connectingcoursescmds_close_vip_view";
    public const string IS_SHOW_END_PANEL = "connectingcoursescmds_is_show_end_panel";
    public const string PLAY_VIDEO_END = "connectingcoursescmds_play_video_end";
    public const string PLAY_VIDEO_START = "connectingcoursescmds_play_video_start";
    public const string SET_BACK_SPRITE = "connectingcoursescmds_set_back_sprite";
    /// <summary>
    /// SHOW_WRITE_LOADING has a different value from CCOURSE_WRITE_LOADING in
    /// ConnectingCoursesWriteCmds; the class prefixes keep the two loading keys apart.
    /// </summary>
    public const string SHOW_WRITE_LOADING = "connectingcoursescmds_show_write_loading";
    public const string HIDE_COURSE_PANEL = "connectingcoursescmds_hide_course_panel";
    public const string SHOW_COURSE_PANEL = "connectingcoursescmds_show_course_panel";
    public const string GOTO_LEARN = "connectingcoursescmds_goto_learn";
    public const string SHOW_GUIDE = "connectingcoursescmds_show_guide";
}
}
