/*
 * A lantern click widget for the house. When a press accepted while interactive is released, it
 * sends the 灯笼 hide trigger through HouseProxy. It then swings the lantern about local Z in a
 * fading series of rotations. Its BoxCollider stays off until the swing's OnComplete turns it back
 * on.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSpringLanternWidget : HlHouseNormalClickToolBaseWidget
    {
        #region 生命周期

        protected HlSpringLanternWidget(Transform transform) : base(transform)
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
            // The interactive check happens only on press. A release counts only if its press set
            // _isClicking.
            if (!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            _isClicking = true;
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking) return;
            base.ClickUp(data);
            // The trigger is sent once for each accepted click, before the swing starts.
            HouseProxy.SendHideTrigger("灯笼");
            _isClicking = false;
            _boxCollider.enabled = false;
            // The angles are captured at click time and each step adds to them. From a rest Z of 0
            // the swing runs 20, -15, 10, -5, 2, -1 and then 0, taking 10 seconds in total. The
            // collider is off throughout, so a new swing always starts from the rest angle.
            var angles = transform.localEulerAngles;
            // Each tween and the sequence itself are linked to this object, so DOTween kills them
            // if it is destroyed mid-swing.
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
