/*
 * Shared UI enums for the mask type, how a UI attaches to the stack, and how it closes. The old
 * mask names are kept as obsolete aliases of the new ones.
 */
namespace Hotfix{
    //UI模块公用常量
    public enum UIMaskType{
        //无遮罩，可穿透
        None = 0,

        //灰色遮罩，不可穿透，点击无响应
        [System.Obsolete("use the GrayModal type instead")]
        OnlyShow = 1,
        /// <summary>
        /// GrayModal equals OnlyShow, both with value 1, so the two names compare equal and the
        /// obsolete name only adds a compiler warning. For a value shared by two names,
        /// Enum.ToString may return either one.
        /// </summary>
        GrayModal = OnlyShow,

        //灰色遮罩，不可穿透，点击可关闭自身
        [System.Obsolete("use the GrayShut type instead")]
        TouchClose = 2,
        GrayShut = TouchClose,

        //透明遮罩，不可穿透，点击可关闭自身
        [System.Obsolete("use the TransparentModal type instead")]
        TouchCloseAlpha = 3,
        TransparentModal = TouchCloseAlpha,
        
        //无遮罩，可穿透，点击可关闭自身
        [System.Obsolete("use the TransparentShut type instead")]
        NoMaskNoTouch = 4,
        TransparentShut = NoMaskNoTouch,
    }

    /// <summary>
    /// Replace is 0 and HeapUp is 1, so default(UIAttachMode), such as an unset field, is Replace.
    /// </summary>
    public enum UIAttachMode{
        //直接压入栈，不会改变其他UI状态
        HeapUp = 1,

        //打开新UI非自身，会关闭已有UI，打开自身，已有UI拥有替换自身模式，则替换自身，或者压入栈顶
        Replace = 0,
    }

    /// <summary>
    /// PopAll is 0, so default(UICloseMode) is PopAll, and in the same way UIMaskType defaults to
    /// None.
    /// </summary>
    public enum UICloseMode{
        //关闭自身，并打开压入栈的上一个UI，没有动画
        PopAll = 0,

        //退出自身，并打开压入栈的上一个UI，会把栈下面所有UI退出。
        PopSelf = 1,

        //隐藏
        Hide = 2,

        //移动到指定位置回收
        Move = 3,

        //回收
        Recycle = 4,
    }
}
