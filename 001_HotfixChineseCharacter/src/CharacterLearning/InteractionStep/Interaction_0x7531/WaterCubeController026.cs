/*
 * Raises or lowers a water cube by tweening its Y scale, and swaps in the ripple cover object.
 * Initialize caches the parent. On lowering, the ripple moves to that parent so the cube's −0.2
 * scale does not flip it. Its local pose is recorded on the first lowering and restored on later
 * ones.
 */
using DG.Tweening;
using UnityEngine;

namespace  Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7531
{
    public class WaterCubeController026:BaseWidgetWithSObject
    {
        #region 组件

        public Transform RippleTrans { get; private set; }

        #endregion

        #region 参数

       private Transform _parentTrans;
       private bool _isFirst = true;
       private Vector3 _coverPos;
       private Vector3 _coverEular;
       private Vector3 _coverScale;

        #endregion

        protected WaterCubeController026(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            RippleTrans = FindObject("水面遮挡", transform).transform;
        }

        #region function

        protected override void Initialize()
        {
            base.Initialize();
            _parentTrans = transform.parent;
        }
        
        /// <summary>
        /// 改变水的高度
        /// </summary>
        public void SetScaleAndRipple(bool isScale)
        {
            // Lowering uses −0.2 and raising uses 1, each tweened linearly over 0.2 seconds.
            float scale = isScale ? 1 : -0.2f;
            Transform temp = isScale ? transform : _parentTrans;
            // The ripple follows the cube when raising and stays with the parent when lowering.
            RippleTrans.SetParent(temp);
            transform.DOScaleY(scale, 0.2f).SetEase(Ease.Linear).SetLink(transform.gameObject);
            if (!isScale)
            {
                if (_isFirst)
                {
                    _coverPos = RippleTrans.localPosition;
                    _coverEular = RippleTrans.localEulerAngles;
                    _coverScale = RippleTrans.localScale;
                    _isFirst = false;
                }
                else
                {
                    // The pose saved on the first lowering is restored, undoing any drift from
                    // being carried by the cube in between.
                    RippleTrans.localPosition = _coverPos;
                    RippleTrans.localEulerAngles = _coverEular;
                    RippleTrans.localScale = _coverScale;
                }
            }
            // The ripple is shown only while the water is lowered.
            RippleTrans.gameObject.SetActive(!isScale);
        }

        #endregion
    }
}
