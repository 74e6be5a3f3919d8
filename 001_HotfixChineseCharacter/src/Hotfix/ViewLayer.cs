/*
 * UI layers from HUD at 0 up to loading at 7, in declaration order.
 */
namespace Hotfix
{
    /// <summary>
    /// 界面层级
    /// </summary>
    public enum ViewLayer
    {
        HUDLayer = 0,
        FullLayer,
        WindowLayer,
        PopupLayer,
        GuideLayer,
        ToastLayer,
        SystemLayer,
        LoadingLayer,
    }
}
