/*
 * A drum click widget. When a press accepted while interactive is released, it sends the 鼓 hide
 * trigger and turns its BoxCollider off. It then fires Play on the first child's Animator and
 * plays a one-shot sound. The collider comes back after a quarter of a second, a shorter lockout
 * than the cash-cow widgets use.
 */
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSpringDrumWidget : HlHouseNormalClickToolBaseWidget
    {
        #region 生命周期

        protected HlSpringDrumWidget(Transform transform) : base(transform)
        {
        }

        public override void InitTool()
        {
            base.InitTool();
            _boxCollider = gameObject.GetComponent<BoxCollider>();
            // The Animator comes from child 0, so the drum object needs at least one child.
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
            // A press rejected here leaves _isClicking false, so its release is ignored.
            if (!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            _isClicking = true;
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking) return;
            base.ClickUp(data);
            HouseProxy.SendHideTrigger("鼓");
            _isClicking = false;
            // The collider is turned off before the animation and sound start. This shuts out
            // further clicks for the 0.25 second window set below.
            _boxCollider.enabled = false;
            _animator.SetTrigger("Play");
            Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01136.ogg", false);
            // SetLink lets DOTween drop this timer if the object is destroyed before the collider
            // is turned back on.
            DOTween.Sequence().AppendInterval(0.25f).OnComplete((() =>
            {
                _boxCollider.enabled = true;
            })).SetLink(gameObject);
        }

        #endregion

    }
}
