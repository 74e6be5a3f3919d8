/*
 * Target object that a drag tool hits; it fills unset references from its own hierarchy, can pulse
 * as a hint, and disappears either at once or by shrinking. The hint is a single paused, looping
 * scale tween built in Initialize. StartHint and StopHint rewind it and then play or pause it
 * instead of creating new tweens, and Disappear kills it.
 */
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    /// <summary>
    /// 可被拖拽击中的目标物体基类
    /// </summary>
    public class HitTargetItemWidget : BaseWidget
    {
        /// <summary>
        /// The collider's name, which DragToolBaseWidget's hit check matches by substring.
        /// </summary>
        public string Name => coll.name;
        /// <summary>
        /// 目标物体的transform,默认为组件自身
        /// </summary>
        public Transform itemTrans;
        /// <summary>
        /// 目标物体的碰撞,默认为自身子物体的
        /// </summary>
        public Collider coll;
        /// <summary>
        /// 目标物体的物体，用于setActive,默认为物体自身的gameObject
        /// </summary>
        public GameObject itemObj;
        /// <summary>
        /// 目标消失的方式
        /// </summary>
        public HitTargetDisappearType disappearType;
        /// <summary>
        /// 如果是缩放方式消失，缩放时间
        /// </summary>
        public float shrinkDuration = 0.5f;
        /// <summary>
        /// 如果是缩放方式消失，延迟时间
        /// </summary>
        public float shrinkDelay;
        private Renderer _renderer;
        private Material _mat;
        private Tween _hintTween;
        protected HitTargetItemWidget(Transform transform) : base(transform)
        {
        }
        protected override void Initialize()
        {
            base.Initialize();
            if (itemTrans == null)
            {
                itemTrans = transform;
            }

            if (coll == null)
            {
                // First collider on itemTrans or any of its children.
                coll = itemTrans.GetComponentInChildren<Collider>();
            }

            if (itemObj == null)
            {
                itemObj = gameObject;
            }

            // The pulse scales to 1.15 over 0.5 s, holds 0.15, returns to 1 over 0.5 and holds
            // 0.15, so one cycle is 1.3 s. It loops forever, starts paused, and has auto-kill off
            // so Goto can restart it.
            _hintTween = DOTween.Sequence().Append(itemTrans.DOScale(1.15f, .5f).SetEase(Ease.Linear))
                .AppendInterval(0.15f)
                .Append(itemTrans.DOScale(1f, .5f).SetEase(Ease.Linear))
                .AppendInterval(0.15f)
                .SetLoops(-1)
                .SetAutoKill(false)
                .Pause()
                .SetLink(itemTrans.gameObject);
        }

        public virtual void Disappear()
        {
            // Rewinds before killing, so the pulse's scale change is undone first.
            _hintTween.Goto(0, false);
            _hintTween.Kill();
            // Physics raycasts skip disabled colliders, so drag tools stop hitting the target even
            // while it shrinks.
            coll.enabled = false;
            switch (disappearType)
            {
                // Deactivates at once.
                case HitTargetDisappearType.直接消失:
                    itemObj.SetActive(false);
                    break;
                case HitTargetDisappearType.缩放消失:
                    // Shrinks to zero after shrinkDelay; the object stays active.
                    itemTrans.DOScale(0, shrinkDuration).SetDelay(shrinkDelay).SetLink(itemTrans.gameObject);
                    break;
            }
        }

        public void StartHint()
        {
            // Restarts the pulse from its beginning.
            _hintTween.Goto(0, true);
        }

        public void StopHint()
        {
            // Rewinds and pauses, then sets scale to one, the pulse's rest value.
            _hintTween.Goto(0, false);
            itemTrans.localScale = Vector3.one;
        }

        public void Show()
        {
            itemObj.SetActive(true);
        }

        public void Hide()
        {
            itemObj.SetActive(false);
        }
    }
}
