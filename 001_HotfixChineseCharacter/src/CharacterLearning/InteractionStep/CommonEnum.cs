/*
 * Defines the enums that interaction steps share: how an option object appears, how a hit target
 * disappears, the axis a scale plays on, what happens to an option once used, progress-bar
 * feedback effects and option-item kinds.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public enum OptionObjShowType
    {
        Tween归位, //会自带动画,不需要额外的其他组件
        直接显示, //不会自带动画
        缩放出现, //不会自带动画
    }
    public enum HitTargetDisappearType 
    {
        直接消失,
        缩放消失
    }
    //播放时的角度问题
    public enum ScaleDiraction
    {
        All,
        X,
        Y,
        Z,
        None
    }
    //选项被使用时的类型
    public enum OptionUsedType
    {
        移回选项栏,
        直接回选项栏,
        摇晃并移回选项栏,
        摇晃后直接消失,
        消失,
        不自动控制,
    }

    //进度条的反馈效果
    public enum ProgressBarReactionEffectType
    {
        通用UI光球拖尾反馈01,
        通用UI光球拖尾反馈02,
        通用UI拖尾反馈01,
    }

    //选项栏中选项的类型
    public enum OptionItemType
    {
        AlwaysInScreen,
    }
}
