namespace Hotfix
{
/// <summary>
/// 新版建造界面音效参数名
/// </summary>
public static class AudioPlayCmds
{
    /// <summary>
    /// 播放音效
    /// </summary>
    public const string AUDIO_PLAY = "audioplaycmds_audio_play";

    /// <summary>
    /// 语音提示
    /// </summary>
    public const string AUDIO_TIP_INVOKE = "audioplaycmds_audio_tip_invoke";

    /// <summary>
    /// 语音提示取消
    /// </summary>
    public const string CANCEL_AUDIO_TIP_INVOKE = "audioplaycmds_cancel_audio_tip_invoke";

}
}
