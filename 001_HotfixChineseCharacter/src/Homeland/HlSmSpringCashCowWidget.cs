/*
 * A cash-cow click widget. When a press accepted while interactive is released, it fires the Play
 * trigger on the Animator of its first child. It then turns its BoxCollider off for half a second,
 * so quick repeat clicks cannot fire the trigger again. InitTool must run before any click,
 * because both handlers use the components it caches.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSmSpringCashCowWidget : HlSuperMarketNormalClickToolBaseWidget
    {
        #region 生命周期

        protected HlSmSpringCashCowWidget(Transform transform) : base(transform)
        {
        }

        public override void InitTool()
        {
            base.InitTool();
            _boxCollider = gameObject.GetComponent<BoxCollider>();
            // This requires at least one child, since the Animator is read from child 0 and not
            // from this object.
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
            // Only a press accepted here sets _isClicking, so ClickUp ignores a release whose
            // press was rejected.
            if (!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            _isClicking = true;
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking) return;
            base.ClickUp(data);
            _isClicking = false;
            _animator.SetTrigger("Play");
            _boxCollider.enabled = false;
            // SetLink ties the 0.5 second timer to this object, so DOTween kills the timer if the
            // object goes away first.
            DOTween.Sequence().AppendInterval(0.5f).OnComplete((() =>
            {
                _boxCollider.enabled = true;
            })).SetLink(gameObject);
        }

        #endregion
    }
}
