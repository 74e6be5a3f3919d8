/*
 * None is 0, so an unset LoginState field reads as None.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 登录状态
    /// </summary>
    public enum LoginState
    {
        None,
        未登陆,
        自动登录中,
        手动登录中,
        登录成功,
    }
}
