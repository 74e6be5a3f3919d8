/*
 * Command names for background downloads: starting a silent download, starting or restarting a
 * daily one, and stopping.
 */
namespace Hotfix {
    /// <summary>
    /// The value of STOP_SILENCE_DOWNLOAD ends in stop_daily_download, and handlers match that
    /// text.
    /// </summary>
    public static class SilenceDownloadCmds
    {
        //开始一个静默下载；
        public const string START_SILENCE_DOWNLOAD = "silencedownloadcmds_start_silence_download";
        
        
        //开始一个每日下载；
        public const string START_DAILY_DOWNLOAD = "silencedownloadcmds_start_daily_download";
        //开始一个重新开始每日下载
        public const string RESTART_DAILY_DOWNLOAD = "silencedownloadcmds_restart_daily_download";
        
        //停止静默下载；
        public const string STOP_SILENCE_DOWNLOAD = "silencedownloadcmds_stop_daily_download";
    }
}
