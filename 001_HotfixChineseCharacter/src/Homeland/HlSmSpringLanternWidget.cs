/*
 * A lantern click widget. When a press accepted while interactive is released, it swings the
 * object about its local Z axis in a damped series of rotations. Its BoxCollider stays off until
 * the whole swing has finished. InitTool has to cache the collider before any click reaches
 * ClickUp.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSmSpringLanternWidget : HlSuperMarketNormalClickToolBaseWidget
    {
        #region 生命周期

        protected HlSmSpringLanternWidget(Transform transform) : base(transform)
        {
        }

        public override void InitTool()
        {
            base.InitTool();
            _boxCollider = gameObject.GetComponent<BoxCollider>();
        }

        #endregion

        #region 内部组件

        private BoxCollider _boxCollider;

        #endregion

        #region 事件监听

        protected override void ClickDown(PointerEventData data)
        {
            // A rejected press leaves _isClicking false, so its release does nothing.
            if (!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            _isClicking = true;
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking) return;
            base.ClickUp(data);
            _isClicking = false;
            _boxCollider.enabled = false;
            // The offsets are added to the angles captured at click time. With a rest Z of 0, the
            // lantern goes to 20, -15, 10, -5, 2, -1 and then back to 0. This takes
            // 1+2+1.8+1.6+1.4+1.2+1 = 10 seconds. The collider is off for that whole time, so the
            // next click captures the rest angle again and not an angle mid-swing.
            var angles = transform.localEulerAngles;
            // SetLink on each tween and on the sequence lets DOTween kill them when this object is
            // destroyed.
            DOTween.Sequence().Append(transform.DOLocalRotate(angles+new Vector3(0,0,20f),1f).SetEase(Ease.OutCubic).SetLink(gameObject))
                .Append(transform.DOLocalRotate(angles+new Vector3(0,0,-15f),2f).SetEase(Ease.InOutCubic).SetLink(gameObject))
                .Append(transform.DOLocalRotate(angles+new Vector3(0,0,10),1.8f).SetEase(Ease.InOutCubic).SetLink(gameObject))
                .Append(transform.DOLocalRotate(angles+new Vector3(0,0,-5),1.6f).SetEase(Ease.InOutCubic).SetLink(gameObject))
                .Append(transform.DOLocalRotate(angles+new Vector3(0,0,2),1.4f).SetEase(Ease.InOutCubic).SetLink(gameObject))
                .Append(transform.DOLocalRotate(angles+new Vector3(0,0,-1),1.2f).SetEase(Ease.InOutCubic).SetLink(gameObject))
                .Append(transform.DOLocalRotate(angles,1f).SetEase(Ease.Linear).SetLink(gameObject))
                .OnComplete((() =>
                {
                    _boxCollider.enabled = true;
                })).SetLink(gameObject);
        }

        #endregion
    }
}
