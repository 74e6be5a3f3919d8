/*
 * Step a media network request was in when it broke; None is 0.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 媒体网络请求中断时所在的步骤
    /// </summary>
    public enum MediaNetDisState
    {
        None,
        获取媒体信息,
        请求专辑信息,
    }
}
