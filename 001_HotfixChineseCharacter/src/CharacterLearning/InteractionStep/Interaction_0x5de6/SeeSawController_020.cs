#region Auto Generation

// 模型组件
using UnityEngine;
using DG.Tweening;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de6
{
    public partial class SeeSawController_020 : BaseWidgetWithSObject
    {
        public AnimationCurve Curve { get; private set; }

        protected SeeSawController_020(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Read from the curve2 field of a BezierDemo on the same object, and used as
            // RotateSelf's ease.
            Curve = this.gameObject.GetComponent<BezierDemo>().curve2;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
#endregion

//添加你自己的代码

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de6
{
    public partial class SeeSawController_020
    {
        private Transform _thisTrans;

        public float time = 1.5f;
        public Ease easetype = Ease.OutBack;
        public float limitAngle = 10f;
        public float limitOffset = 4;

        /// <summary>
        /// Must run before Rotate or RotateSelf, which both use _thisTrans.
        /// </summary>
        public void Init()
        {
            _thisTrans = this.transform;
        }

        /// <summary>
        /// Kills any running tween first. The angle is side sign × offset / limitOffset ×
        /// limitAngle: right 3 gives 7.5°, left 2 gives -5°. An offset of 0 eases back to level
        /// instead.
        /// </summary>
        public void Rotate(bool isLeft, int offset)
        {
            _thisTrans.DOKill();
            int num = (isLeft ? -1 : 1);
            if (offset == 0)
            {
                RotateSelf();
            }
            else
            {
                _thisTrans.DOLocalRotate(new Vector3(0, 0, num * (offset / limitOffset) * limitAngle), time)
                    .SetLink(_thisTrans.gameObject).SetEase(easetype);
            }
        }

        /// <summary>
        /// Returns to level over 1.5 s, eased by Curve.
        /// </summary>
        public void RotateSelf()
        {
            _thisTrans.DOKill(false);
            Sequence s = DOTween.Sequence();
            s.SetLink(gameObject).Append(_thisTrans.DOLocalRotate(Vector3.zero, 1.5f)
                .SetLink(_thisTrans.gameObject).SetEase(Curve));
        }
    }
}
