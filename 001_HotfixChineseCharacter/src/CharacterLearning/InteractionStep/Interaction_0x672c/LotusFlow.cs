/*
 * Makes one object drift sideways and back forever with a DOTween tween, optionally starting after
 * a delay through a coroutine. Initialize schedules Flow when autoFlow is set, Stop kills the
 * tween, and OnDispose drops any pending coroutine.
 */
using ILRuntime.Redstone;
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672c
{
    public class LotusFlow : BaseWidgetWithSObject
    {
        public Transform FlowTrans { get; private set; }

        public bool autoFlow = true;
        public float delay = 0.5f;

        protected LotusFlow(Transform transform) : base(transform)
        {

        }

        protected override void Initialize()
        {
            base.Initialize();
            // autoFlow and delay are read only here, so changing them afterwards neither starts
            // nor delays a flow.
            if (autoFlow)
            {
                WaitToFireAciton(delay, Flow);
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            FlowTrans = transform;
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void Flow()
        {
            // Moves 0.18 units along negative x and back in an endless yoyo; each call picks a
            // random 2 to 3.5 s leg, so several copies drift out of step.
            FlowTrans.DOBlendableMoveBy(Vector3.right * -1 * 0.18f, UnityEngine.Random.Range(2f, 3.5f)).SetLink(FlowTrans.gameObject).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }

        public void Stop()
        {
            // DOKill(false) stops the tween where it is instead of jumping to its end.
            FlowTrans.DOKill(false); // 停止
        }

        /// <summary>
        /// 等待X秒后执行委托
        /// </summary>
        private ILRSCoroutine.CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }

        private IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }
    }
}
