/*
 * Raises or lowers a water volume and moves its ripple cover between the water and the water's
 * original parent. Initialize records that parent. SetScaleAndRipple(true) parents the ripple to
 * the water, tweens the Y scale to 1 over 0.2 s and hides the ripple. SetScaleAndRipple(false)
 * parents it back to the original parent, tweens the Y scale to −0.2, restores the ripple's saved
 * local pose on repeat calls and shows it.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7533
{
    //水体
    public class WaterCubeController_026 : BaseWidgetWithSObject
    {
        #region 数据定义

        public Transform RippleTrans { get; private set; }

        private Transform _parentTrans;

        private Vector3 _coverPos;
        private Vector3 _coverEular;
        private Vector3 _coverScale;

        /// <summary>
        /// True until the first lowering call has stored the ripple's local pose.
        /// </summary>
        private bool _isFirst = true;

        #endregion

        #region 构造器

        protected WaterCubeController_026(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            RippleTrans = BaseView.FindObject("水面遮挡", transform).transform;
        }

        protected override void Initialize()
        {
            base.Initialize();

            _parentTrans = transform.parent;
        }

        #endregion

        #region 方法

        public void SetScaleAndRipple(bool isScale)
        {
            float y = isScale == true ? 1.0f : -0.2f;

            Transform t = isScale == true ? transform : _parentTrans;

            // SetParent keeps the world pose by default, so the ripple's local values change with
            // each new parent; this is why its local pose is saved and restored below.
            RippleTrans.SetParent(t);

            transform.DOScaleY(y, 0.2f).SetEase(Ease.Linear).SetLink(transform.gameObject);

            if (isScale == false)
            {
                if (_isFirst == true)
                {
                    // The pose is recorded after the ripple has been reparented, so it is in the
                    // original parent's space, which is the space later calls restore into.
                    _coverPos = RippleTrans.localPosition;
                    _coverEular = RippleTrans.localEulerAngles;
                    _coverScale = RippleTrans.localScale;

                    _isFirst = false;
                }
                else
                {
                    RippleTrans.localPosition = _coverPos;
                    RippleTrans.localEulerAngles = _coverEular;
                    RippleTrans.localScale = _coverScale;
                }
            }
            
            RippleTrans.gameObject.SetActive(!isScale);
        }

        #endregion
    }
}
