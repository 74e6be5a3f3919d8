/*
 * A cash-cow click widget for the house. When a press accepted while interactive is released, it
 * sends the 发财树 hide trigger through HouseProxy and fires Play on the first child's Animator. It
 * then turns its BoxCollider off for half a second. InitTool must cache both components before
 * clicks arrive.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSpringCashCowWidget : HlHouseNormalClickToolBaseWidget
    {
        #region 生命周期

        protected HlSpringCashCowWidget(Transform transform) : base(transform)
        {
        }

        public override void InitTool()
        {
            base.InitTool();
            _boxCollider = gameObject.GetComponent<BoxCollider>();
            // There must be a child at index 0, because the Animator is read from it.
            _animator = this.transform.GetChild(0).GetComponent<Animator>();
        }

        #endregion

        #region 内部组件

        private BoxCollider _boxCollider;
        private Animator _animator;

        #endregion

        #region 事件监听

        protected override void ClickDown(PointerEventData data)
        {
            // Only an accepted press arms _isClicking. This keeps stray releases from triggering
            // the effect.
            if (!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            _isClicking = true;
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking) return;
            base.ClickUp(data);
            // The hide trigger is sent before the flag resets. It runs once for each accepted
            // press-and-release.
            HouseProxy.SendHideTrigger("发财树");
            _isClicking = false;
            _animator.SetTrigger("Play");
            _boxCollider.enabled = false;
            // The collider comes back after 0.5 seconds. SetLink drops this timer if the object is
            // destroyed first.
            DOTween.Sequence().AppendInterval(0.5f).OnComplete((() =>
            {
                _boxCollider.enabled = true;
            })).SetLink(gameObject);
        }

        #endregion
    }
}
