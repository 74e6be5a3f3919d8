/*
 * Makes a transform drift back and forth along the x axis, 0.18 units to the left and back,
 * forever. Each Flow call picks a random duration between 2 and 3.5 seconds. When autoFlow is set,
 * Initialize starts the drift after delay seconds through a coroutine. Stop kills every tween on
 * the transform.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b50
{
    public class LotusFlow : BaseWidgetWithSObject
    {
        public Transform FlowTrans { get; private set; }

        public bool autoFlow = true;
        public float delay = 0.5f;

        protected override void Initialize()
        {
            base.Initialize();
            if (autoFlow) WaitToFireAciton(delay, () => { Flow(); });
        }

        public void Flow()
        {
            // A blendable move adds to other moves on the same transform instead of overriding
            // them. Yoyo with -1 loops repeats without end.
            FlowTrans.DOBlendableMoveBy(Vector3.right * -1 * 0.18f, Random.Range(2f, 3.5f)).SetLink(FlowTrans.gameObject).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }

        public void Stop()
        {
            FlowTrans.DOKill();
        }

        ILRSCoroutine.CoroutineID WaitToFireAciton(float d, System.Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }        
        IEnumerator WaitToActon(float d, System.Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }
        protected LotusFlow(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
            FlowTrans = transform;
        }
        public void FindOutside(Transform outParent)
        {

        }
    }
}
