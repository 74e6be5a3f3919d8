namespace Hotfix
{
    /// <summary>
    /// Kind of UI view. HUD is fixed at 0 and the rest count up from it, so inserting a member
    /// shifts every later value.
    /// </summary>
    public enum ViewType
    {
        /// <summary>
        /// HUD层界面
        /// </summary>
        HUD = 0,

        /// <summary>
        /// 全屏界面
        /// </summary>
        Full,

        /// <summary>
        /// 普通界面
        /// </summary>
        Normal,

        /// <summary>
        /// 弹窗界面
        /// </summary>
        Popup,
    }
}
