/*
 * Drives one lotus leaf: scaling in and out, an optional back-and-forth drift along z that can be
 * paused and replayed, an idle sideways sway of its first child, and a bob when landed on.
 * InitMove builds the drift and must come before StartMove. GetBoyPointPos predicts where the boy
 * point will be a given time ahead; it relies on moveDir matching the current drift direction,
 * which the drift tween's callbacks keep up to date.
 */
using DG.Tweening;
using Hotfix;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x897f
{
    /// <summary>
    /// 荷叶
    /// </summary>
    public class LotusLeaf : BaseWidgetWithSObject
    {
        /// <summary>
        /// 自身下标
        /// </summary>
        public int index;

        /// <summary>
        /// 移动距离
        /// </summary>
        public float moveDistance;

        /// <summary>
        /// 方向（1为向正方向移动、-1为向负方向移动）
        /// </summary>
        public int moveDir = 1;

        /// <summary>
        /// 移动速度
        /// </summary>
        public float moveSpeed = 1;

        /// <summary>
        /// 移动状态
        /// </summary>
        public bool isMoving;

        /// <summary>
        /// Position captured at Initialize; MoveToCenter tweens back to its z.
        /// </summary>
        private Vector3 _middlePos;
        /// <summary>
        /// Kept paused and never auto-killed, so StartMove can rewind and replay the same tween.
        /// </summary>
        private Tween _moveTween;

        /// <summary>
        /// 是否已经流动起来
        /// 因为第一个荷叶物体不会流动
        /// </summary>
        private bool _isFlow;

        public Transform LotusLeafTrans { get; private set; }

        public Transform BoyPoint { get; private set; }

        public Animator Anim { get; private set; }

        protected LotusLeaf(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            LotusLeafTrans = transform;
            // 男孩起跳的目标为男孩应该起跳时，点的位置，自已做了父级
            BoyPoint = transform.GetChild(0).GetChild(0);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Hide(0) zeroes the scale at once, so each leaf stays invisible until Show.
            _middlePos = LotusLeafTrans.position;
            Hide(0);
        }

        public void Hide(float d)
        {
            // A zero duration sets the scale directly instead of tweening.
            if (d == 0)
            {
                LotusLeafTrans.localScale = Vector3.zero;
                return;
            }

            LotusLeafTrans.DOScale(0, d).SetEase(Ease.Linear).SetLink(LotusLeafTrans.gameObject);
        }

        public void Show(float d = .3f)
        {
            LotusLeafTrans.DOScale(1, d).SetEase(Ease.Linear).SetLink(LotusLeafTrans.gameObject);
        }

        public void InitMove()
        {
            // Leaves 3 and 4 drift faster than the default speed of 1.
            if (index == 3)
            {
                moveSpeed = 2f;
            }
            else if (index == 4)
            {
                moveSpeed = 1.5f;
            }

            // A leaf with no move distance only sways; any earlier drift tween is killed, so
            // StartMove and StopMove then do nothing.
            if (moveDistance == 0)
            {
                StartFlow();
                _moveTween?.Kill(false);
                _moveTween = null;
                return;
            }

            // Gives the distance the sign of the direction; e.g. moveDistance 1 with moveSpeed 2
            // gives d = 0.5 s.
            moveDistance *= moveDir;
            float d = moveDistance / moveSpeed;
            _moveTween?.Kill(false);
            // Out by moveDistance, back through the start to the other side, then back to the
            // start. One loop lasts 4d (2 s in the example) and ends where it began; moveDir flips
            // at both turns, so it names the current direction.
            _moveTween = DOTween.Sequence()
                    .Append(LotusLeafTrans
                        .DOBlendableMoveBy(Vector3.forward * moveDistance, d)
                        .SetEase(Ease.Linear)
                        .OnComplete(() => moveDir *= -1))
                    .Append(LotusLeafTrans
                        .DOBlendableMoveBy(Vector3.forward * -2f * moveDistance, 2f * d)
                        .SetEase(Ease.Linear)
                        .OnComplete(() => moveDir *= -1))
                    .Append(LotusLeafTrans
                        .DOBlendableMoveBy(Vector3.forward * moveDistance, d)
                        .SetEase(Ease.Linear))
                    .SetLoops(-1)
                    .SetLink(LotusLeafTrans.gameObject)
                    .SetAutoKill(false)
                    .Pause()
                ;

            // Rewinds to the start without playing.
            _moveTween.Goto(0, false);
        }

        /// <summary>
        /// 开始移动
        /// </summary>
        public void StartMove()
        {
            // Restarts from the beginning and plays, so each call begins a fresh cycle from the
            // start.
            _moveTween?.Goto(0, true);
        }

        public void StopMove()
        {
            _moveTween?.Pause();
        }

        public void StartFlow()
        {
            // The guard stops repeated calls from stacking tweens on the child; StopFlow clears
            // it.
            if (_isFlow) return;
            _isFlow = true;
            // BoyPoint sits under this child, so the boy's target sways along with it.
            LotusLeafTrans.GetChild(0)
                          .DOBlendableMoveBy(Vector3.right * -1 * .08f, Random.Range(1.5f, 2f)).SetEase(Ease.Linear)
                          .SetLink(LotusLeafTrans.gameObject).SetLoops(-1, LoopType.Yoyo);
        }

        public void StopFlow()
        {
            _isFlow = false;
            LotusLeafTrans.GetChild(0).DOKill();
        }

        /// <summary>
        /// 上下移动效果
        /// 默认实现，存在引用Animator组件的时候，使用Animator控制；反之使用DoTween控制
        /// </summary>
        public void UpAndDown()
        {
            if (null != Anim)
            {
                Anim.SetTrigger("Play");
            }
            else
            {
                // Dips 0.03, rises 0.05 and settles 0.02 while tilting 3, -6 and 3 degrees over
                // 0.28 s; both sums are zero, so the leaf ends where it started.
                DOTween.Sequence()
                       .SetLink(LotusLeafTrans.gameObject)
                       .Append(LotusLeafTrans.DOBlendableMoveBy(Vector3.up * -0.03f, 0.08f).SetEase(Ease.Linear))
                       .Append(LotusLeafTrans.DOBlendableMoveBy(Vector3.up * 0.05f, 0.15f).SetEase(Ease.Linear))
                       .Append(LotusLeafTrans.DOBlendableMoveBy(Vector3.up * -0.02f, 0.05f).SetEase(Ease.Linear))
                       .Insert(0, LotusLeafTrans.DOBlendableLocalRotateBy(Vector3.forward * 3f, 0.08f).SetEase(Ease.Linear))
                       .Insert(0.08f, LotusLeafTrans.DOBlendableLocalRotateBy(Vector3.forward * -6f, 0.15f).SetEase(Ease.Linear))
                       .Insert(0.23f, LotusLeafTrans.DOBlendableLocalRotateBy(Vector3.forward * 3f, 0.05f).SetEase(Ease.Linear));
            }
        }

        /// <summary>
        /// 移动至中间位置
        /// 后续有音效抖动移动至原位置，可以使用这个方法
        /// </summary>
        public void MoveToCenter()
        {
            // Tweens only z, undoing the drift along z without touching x or y.
            LotusLeafTrans.DOMoveZ(_middlePos.z, .3f)
                          .SetEase(Ease.Linear).SetLink(LotusLeafTrans.gameObject);
        }

        /// <summary>
        /// 得到下一个预计跳跃过去的男孩应该在的位置
        /// </summary>
        public Vector3 GetBoyPointPos(float nextT)
        {
            //前面*是移动方向，后面一部分是移动量，移动量 = 移动距离t * 基础移动方向 * 移动速度
            return BoyPoint.position + Vector3.forward * (moveDir * nextT * moveSpeed);
        }
    }
}
