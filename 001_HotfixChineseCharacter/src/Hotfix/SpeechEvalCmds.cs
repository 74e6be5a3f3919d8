/*
 * Command names for speech evaluation: starting and stopping it by hand, recording begin and end,
 * the JSON result, and uploading the recorded file along with its name, success and failure.
 */
namespace Hotfix {
    /// <summary>
    /// ON_BEGIN, ON_END and ON_RESULT join the verb without an underscore, as onbegin, onend and
    /// onresult, so senders must use these exact strings.
    /// </summary>
    public static class SpeechEvalCmds {
        /// <summary>
        /// 手动停止评测调用
        /// </summary>
        public const string MANUAL_STOP = "speechevalcmds_manual_stop";
        
        /// <summary>
        /// 手动开始评测调用
        /// </summary>
        public const string MANUAL_START = "speechevalcmds_manual_start";
        
        //开始录制
        public const string ON_BEGIN = "speechevalcmds_onbegin";
        
        //结束录制
        public const string ON_END = "speechevalcmds_onend";

        //返回分析结果JSON
        public const string ON_RESULT = "speechevalcmds_onresult";
        
        //返回上传文件的文件名
        public const string RESULT_FILENAME = "speechevalcmds_result_file_name";
        
        //上传文件成功，参数为上传的文件名
        public const string UPLOAD_SUCCESS = "speechevalcmds_upload_success";
        
        //上传文件失败，参数包括错误码、文件名
        public const string UPLOAD_FAIL = "speechevalcmds_upload_fail";
        
        //上传文件
        public const string UPLOAD_FILE = "speechevalcmds_upload_file";
    }
}
