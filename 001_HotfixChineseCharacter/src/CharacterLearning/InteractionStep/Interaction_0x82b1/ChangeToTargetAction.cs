using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
    /// <summary>
    /// Settings for a change-to-target animation: a callback and separate eases for move, rotate
    /// and scale.
    /// </summary>
    public class ChangeToTargetAction
    {
        /// <summary>
        /// 回调方法
        /// </summary>
        public TweenCallback action;
            
        /// <summary>
        /// 位移动画的插入缓动方式
        /// </summary>
        public Ease moveEase;

        /// <summary>
        /// 旋转动画的插入缓动方式
        /// </summary>
        public Ease rotateEase;

        /// <summary>
        /// 放缩动画的差异缓动方式
        /// </summary>
        public Ease scaleEase;
    }
}
