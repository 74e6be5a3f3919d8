/*
 * Wraps one hittable target. Initialize fills the item transform, collider and object from this
 * widget when they are unset, and builds a paused, looping pulse tween that StartHint plays and
 * StopHint rewinds. Disappear kills that tween and disables the collider so no further hits land.
 * It then removes the target at once or by shrinking, depending on disappearType.
 */
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8c61
{
    public class HitTargetItem : BaseWidgetWithSObject
    {
        /// <summary>
        /// Reads the collider's name, so Coll must already be set by Initialize.
        /// </summary>
        public string Name
        {
            get { return Coll.name; }
        }

        public Transform ItemTrans { get; private set; }
        public Collider Coll { get; private set; }
        public GameObject ItemObj { get; private set; }
        public HitTargetDisappearType disappearType;

        /// <summary>
        /// Used only by the shrinking disappear mode: the scaling time and the delay before it
        /// starts, in seconds.
        /// </summary>
        public float shrinkDuration = 0.5f;
        public float shrinkDelay = 0.1f;

        private Renderer _renderer;
        private Material _mat;
        private Tween _hintTween;

        protected HitTargetItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            if (ItemTrans == null)
            {
                ItemTrans = transform;
            }

            if (Coll == null)
            {
                Coll = ItemTrans.GetComponentInChildren<Collider>();
            }

            if (ItemObj == null)
            {
                ItemObj = gameObject;
            }


            // One cycle scales up to 1.15 over 0.5 s, pauses 0.15 s, scales back to 1 over 0.5 s
            // and pauses 0.15 s, which is 1.3 s per loop, repeating forever; SetAutoKill(false)
            // keeps the tween alive for reuse between Goto calls.
            _hintTween = DOTween.Sequence().SetLink(gameObject)
                .Append(ItemTrans.DOScale(1.15f, 0.5f).SetEase(Ease.Linear).SetLink(gameObject)).AppendInterval(0.15f)
                .Append(ItemTrans.DOScale(1f, 0.5f).SetEase(Ease.Linear).SetLink(gameObject)).AppendInterval(0.15f)
                .SetLoops(-1).SetAutoKill(false).Pause();
        }

        public virtual void Disappear()
        {
            // Rewinding first returns the scale to the tween's start value before the tween is
            // killed.
            _hintTween.Goto(0f);
            _hintTween.Kill();
            Coll.enabled = false;

            switch (disappearType)
            {
                case HitTargetDisappearType.直接消失:
                    ItemObj.SetActive(false);
                    break;
                case HitTargetDisappearType.缩放消失:
                    ItemTrans.DOScale(0f, shrinkDuration).SetDelay(shrinkDelay).SetLink(gameObject);
                    break;
            }
        }

        public void StartHint()
        {
            // Passing true to Goto restarts the pulse from its beginning and plays it.
            _hintTween.Goto(0f, true);
        }

        public void StopHint()
        {
            // Rewinds the tween without playing it, and also sets the scale to one directly.
            _hintTween.Goto(0f, false);
            ItemTrans.localScale = Vector3.one;
        }

        public void Show()
        {
            ItemObj.SetActive(true);
        }

        public void Hide()
        {
            ItemObj.SetActive(false);
        }
    }
}
