/*
 * String constants naming two messages: hiding the upper bubble animation and its finished
 * playback.
 */
namespace Hotfix
{
public static class FindPropHintCmds
{
    /// <summary>
    /// 隐藏上层气泡动画
    /// </summary>
    public const string HIDE_BUBBLE = "findprophintcmds_hide_bubble";
    
    /// <summary>
    /// 上层气泡动画播放完成
    /// </summary>
    public const string FIND_PROP_HINT_COMPLETE = "findprophintcmds_find_prop_hint_complete";
}
}
