/*
 * Turns one nail transform into a widget that can drive itself into the door. InitFinder makes the
 * widget's own transform the Nail. InitNail reads Nail's position, so InitFinder must have run
 * first. AutoNail spins and slides the nail to a fixed depth, then disables its collider and
 * reports back through the callback stored by InitNail.
 */
using DG.Tweening;
using UnityEngine;
using System;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x95e8
{
    /// <summary>
    /// 钉子交互
    /// </summary>
    public class NailControl : BaseWidgetWithSObject
    {
        public Transform Nail { get; private set; }
        public bool isSetRight = false;
        public bool isNailed = false;
        
        public int targetRoundCount = 2;
        
        public float moveDis = 0.162f;
        
        private Vector3 _oriPos;

        private Action<NailControl> _finish;
        
        public void InitNail(Action<NailControl> finish)
        {
            _finish = finish;
            SetInteractable(false);
            // Stored once. AutoNail's target is measured from this point, so any offsets applied
            // to the nail before AutoNail do not change where it ends.
            _oriPos = Nail.localPosition;
        }

        public void SetInteractable(bool isInteractable)
        {
        }
        
        /// <summary>
        /// 将钉子钉入
        /// </summary>
        public void AutoNail(Action<NailControl> callback)
        {
            // 720 degrees on z with FastBeyond360 gives two full turns, running alongside the 1.2s
            // move.
            Nail.DOLocalRotate(new Vector3(0, 180f, 720), 1.2f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLink(Nail.gameObject);
            // The end point is absolute, for example original z plus 0.162, and it is reached
            // linearly over the same 1.2s as the spin.
            Nail.DOLocalMove(_oriPos + Vector3.forward * moveDis, 1.2f).SetEase(Ease.Linear).SetLink(Nail.gameObject).OnComplete(() =>
            {
                // Unity's overloaded bool check skips the completion if the object was destroyed
                // during the tween.
                if (gameObject)
                {
                    isNailed = true;
                    // Takes the first collider found on this object or its children; disabling it
                    // stops further hits on a driven nail.
                    var coll=gameObject.GetComponentInChildren<Collider>();
                    coll.enabled = false;
                    isNailed = true;
                    _finish?.Invoke(this);
                }
            });
        }

        protected NailControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Nail = transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
