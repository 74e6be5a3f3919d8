/*
 * Raises or lowers a water cube and moves its cover object between the cube and the cube's own
 * parent, which Initialize records. Lowering puts the cover under the parent and shows it; raising
 * puts it back under the cube and hides it.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7532
{
    public class WaterCubeController_026 :  BaseWidgetWithSObject
    {
        public Transform RippleTrans { get; private set; }

        private Transform _parentTrans;
        
        private bool _isFirst = true;

        private Vector3 _coverPos;
        private Vector3 _coverEular;
        private Vector3 _coverScale;
        
        protected override void Initialize()
        {
            base.Initialize();
            _parentTrans = transform.parent;
        }

        public void SetScaleAndRipple(bool isScale)
        {
            // Lowered means a Y scale of -0.2, which flips the cube as well as shrinking it; both
            // directions take 0.2 s.
            float targetScale = isScale ? 1 : -0.2f;
            var parent = isScale ? transform : _parentTrans;
            // SetParent keeps the world pose, so the cover's local values change with each parent
            // switch.
            RippleTrans.SetParent(parent);
            transform.DOScaleY(targetScale, 0.2f).SetEase(Ease.Linear).SetLink(transform.gameObject);
            if (!isScale)
            {
                // The first lowering records the cover's local pose under the parent. Later
                // lowerings reapply it, so the cover always ends in that same place.
                if (_isFirst)
                {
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

        protected WaterCubeController_026(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
            RippleTrans = BaseView.FindObject("水面遮挡", transform).transform;
        }
    }
}
