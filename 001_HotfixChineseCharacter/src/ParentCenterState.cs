namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// States sent with NativeProtocolProxy.GameParentCenterState. Create is sent when the member
    /// center is created over the parent center, which the native side takes as leaving it: 0, as
    /// UI_Wnd_VipWindowMediator sends before going to the member center (the member-center close
    /// callback sends 1 again).
    /// </summary>
    public enum ParentCenterState
    {
        Create = 0,
    }
}
