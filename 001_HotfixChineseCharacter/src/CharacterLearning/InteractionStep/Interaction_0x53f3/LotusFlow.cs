/*
 * Makes a lotus leaf drift back and forth. When autoFlow is set, Init waits delay seconds in a
 * coroutine started on RefSObject and then calls Flow, which loops an endless yoyo tween. Stop
 * kills the tweens whose target is the leaf's transform.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53f3
{
    /// <summary>
    /// 荷叶流动
    /// </summary>
    public class LotusFlow : BaseWidgetWithSObject
    {
        #region UI 控件字段
        public Transform FlowTrans { get; private set; }
        #endregion

        #region ctor
        /// <param name="transform"></param>
        protected LotusFlow(Transform transform) : base(transform) { }
        #endregion
        protected override void InitFinder()
        {
            base.InitFinder();
            FlowTrans = transform;
        }
        public bool autoFlow = true;
        public float delay = 0.5f;
        public void Init()
        {
            if (autoFlow)
            {
                WaitToFireAciton(delay, Flow);
            }
        }
        public void Flow()
        {
            // The offset is 0.18 units to the left, blended so it adds to other moves on the same
            // transform. Each call picks a period between 2 and 3.5 seconds; for example, 3 gives
            // 3 s to the left and 3 s back.
            FlowTrans.DOBlendableMoveBy(Vector3.right * -1 * 0.18f, UnityEngine.Random.Range(2f, 3.5f)).SetLink(FlowTrans.gameObject).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }
        public void Stop()
        {
            FlowTrans.DOKill();
        }
        private ILRSCoroutine.CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }

        private IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }
        public void FindOutside(Transform outParent)
        {

        }
    }
}
