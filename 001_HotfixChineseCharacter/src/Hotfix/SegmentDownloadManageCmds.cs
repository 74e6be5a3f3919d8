/*
 * Command names for segment downloads: closing or cancelling, starting a download in plain, first,
 * tip-popup or silent form, and turning a tip sound on or off, playing it and stopping it.
 */
namespace Hotfix {
    /// <summary>
    /// Every value starts with segmentdownloadmanagecmds_, the lowercased class name, which keeps
    /// these strings distinct from other command classes.
    /// </summary>
    public static class SegmentDownloadManageCmds
    {
        //关闭下载
        public const string CLOSE_DOWNLOAD = "segmentdownloadmanagecmds_close_download";
        //取消下载
        public const string CANCEL_DOWNLOAD = "segmentdownloadmanagecmds_cancel_download";
        //下载关卡
        public const string DOWNLOAD_SEGMENT = "segmentdownloadmanagecmds_download_segment";
        //下载关卡
        public const string DOWNLOAD_SEGMENT_FIRST = "segmentdownloadmanagecmds_download_segment_first";
        //下载关卡（弹窗提示）
        public const string DOWNLOAD_SEGMENT_WITH_TIP = "segmentdownloadmanagecmds_download_segment_with_tip";
        //下载关卡（静默下载）
        public const string DOWNLOAD_SEGMENT_SILENCE = "segmentdownloadmanagecmds_download_segment_silence";
        //是否播放提示音效
        public const string SET_IS_PLAY_TIP_AUDIO = "segmentdownloadmanagecmds_set_is_play_tip_audio";
        //播放提示音效
        public const string PLAY_TIP_AUDIO = "segmentdownloadmanagecmds_play_tip_audio";
        //停止播放
        public const string STOP_TIP_AUDIO = "segmentdownloadmanagecmds_stop_tip_audio";
        
    }
}
