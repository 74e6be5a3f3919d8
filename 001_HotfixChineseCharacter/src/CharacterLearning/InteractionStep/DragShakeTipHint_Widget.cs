/*
 * Plays four reusable DOTween attention animations on transforms: a left-right-left-centre
 * rotation shake, a squash-and-recover scale pop, a shorter left-right-centre shake, and an
 * elastic scale-in from a start scale. Each animation is a sequence built lazily on its first play
 * call, kept alive with auto-kill off, and replayed by pausing and rewinding it to the start. Its
 * Stop method rewinds without playing, and its Reset method kills the sequence so the next play
 * rebuilds it from the current fields. Start, run from InitFinder, points every unset target at
 * the widget's own transform, and disposal stops and kills all four.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    /// <summary>
    /// 用于界面交互提示的抖动动画（支持四种模式：抖动/Duang一下/抖动音效同步触发功能提示/OurOutElasticDuang缩放回弹）
    /// </summary>
    public class DragShakeTipHint_Widget : BaseWidget
    {
        #region 属性参数
        /// <summary>
        /// 抖动节点
        /// </summary>
        public Transform HintTrans { get; set; }
        /// <summary>
        /// Degrees of each swing. The sequence turns +r, -2r, +2r, -r, so with the default 10 the
        /// node goes to 10, -10, 10 and back to 0, a net zero turn per loop.
        /// </summary>
        [Header("/////（左右左中）抖动参数(通用)/////")]
        public float hintRotate = 10f;

        /// <summary>
        /// Seconds for one r of travel. A loop takes six of these, so 0.06 gives 0.36 s.
        /// </summary>
        public float hintTime = 0.06f;

        /// <summary>
        /// Loop count for the whole shake, callbacks included. The default 2 gives 0.72 s in all.
        /// </summary>
        public int shakeNum = 2;

        /// <summary>
        /// X maps to Vector3.right, Y to Vector3.up, and any other value to Vector3.forward.
        /// </summary>
        public AxisConstraint axis = AxisConstraint.Z;

        /// <summary>
        /// 是否需要播放抖动音效
        /// </summary>
        public bool isPlayAudio = false;
        #endregion

        #region 属性参数（Duang一下）

        /// <summary>
        /// Duang一下 节点
        /// </summary>
        public Transform DuangTrans { get; private set; }
        /// <summary>
        /// 压缩时 scale
        /// </summary>
        [Header("/////Duang一下参数/////")]
        public Vector3 duangScaleVec = new Vector3(0.9f, 1.25f, 1);

        /// <summary>
        /// Duang时 scale
        /// </summary>
        public Vector3 duangLastScaleVec = new Vector3(1, 1, 1);

        /// <summary>
        /// Duang一下动画时间
        /// </summary>
        public float duangTime = 0.1f;

        #endregion

        #region 属性参数(抖动音效同步触发功能提示)

        /// <summary>
        /// 左右中 抖动节点
        /// </summary>
        public Transform LRCTrans { get; private set; }

        /// <summary>
        /// Swing angle for the shorter shake. It turns +r, -2r, +r, which also ends at a net zero
        /// turn.
        /// </summary>
        [Header("/////左右中抖动参数/////")]
        public float hintLRCRotate = 10f;

        /// <summary>
        /// One loop of the shorter shake takes four of these, which is 0.24 s at the default.
        /// </summary>
        public float hintLRCTime = 0.06f;

        public int lRCShakeNum = 2;

        public AxisConstraint lRCAxis = AxisConstraint.Z;

        /// <summary>
        /// 是否需要播放抖动音效
        /// </summary>
        public bool isLRCPlayAudio = false;

        #endregion

        #region 属性参数（OurOutElasticDuang）

        /// <summary>
        /// OurOutElasticDuang 节点
        /// </summary>
        public Transform OurOEDuangTrans { get; private set; }
        /// <summary>
        /// 初始 scale
        /// </summary>
        [Header("/////OurOutElasticDuang一下参数/////")]
        public Vector3 ourOEDuangOriScaleVec = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// 目标 scale
        /// </summary>
        public Vector3 ourOEDuangScaleVec = new Vector3(1, 1, 1);

        /// <summary>
        /// 正增最大幅度
        /// </summary>
        public float plusMulScale = 1.2f;

        /// <summary>
        /// 负缩最大幅度
        /// </summary>
        public float reduceMulScale = .85f;

        /// <summary>
        /// OurOutElasticDuang动画时间
        /// </summary>
        public float ourOEDuangTime = 0.5f;
        #endregion


        #region  Unity回调
        /// <summary>
        /// Fills each unassigned animation target with the widget's own transform. This must run
        /// before any play method, because building a sequence dereferences its target.
        /// </summary>
        public void Start()
        {
            if (HintTrans == null)
            {
                HintTrans = transform;
            }

            if (DuangTrans == null)
            {
                DuangTrans = transform;
            }

            if (LRCTrans == null)
            {
                LRCTrans = transform;
            }

            if (OurOEDuangTrans == null)
            {
                OurOEDuangTrans = transform;
            }

        }

        /// <summary>
        /// Rewinds each sequence and then kills it, so every animation is rebuilt on its next play
        /// call.
        /// </summary>
        private void OnDisable()
        {
            StopHint();
            ResetHint();

            StopDuangMethod();
            ResetDuangHint();

            StopLRCHint();
            ResetLRCHint();

            StopOurOEDuangHint();
            ResetOurOEDuangHint();
        }
        #endregion

        #region Tween
        /// <summary>
        /// The sequence lambdas read these fields when they fire, so SetHintCallback can replace
        /// them even after the sequence exists.
        /// </summary>
        System.Action _hintCallback;
        System.Action _stopHintCallback;
        Tween _hintTween;
        public void SetHintCallback(System.Action hintCallback, System.Action stopHintCallback)
        {
            _hintCallback = hintCallback;
            _stopHintCallback = stopHintCallback;
        }

        /// <summary>
        /// 提示抖动（左右左中）
        /// </summary>
        public void HintOnce()
        {
            // The axis is resolved on every call but used only when the sequence is built. Later
            // changes to axis, hintRotate, hintTime or shakeNum take effect only after ResetHint.
            Vector3 rotateAxis = Vector3.zero;
            switch (axis)
            {
                case AxisConstraint.X:
                    rotateAxis = Vector3.right;
                    break;
                case AxisConstraint.Y:
                    rotateAxis = Vector3.up;
                    break;
                default:
                    rotateAxis = Vector3.forward;
                    break;
            }

            if (null == _hintTween)
            {
                // The start and stop callbacks sit inside the looped sequence, so each fires once
                // per loop, shakeNum times in all. Blendable relative rotations add to the node's
                // current rotation rather than setting an absolute one.
                _hintTween = DOTween.Sequence()
                    .AppendCallback(() => { _hintCallback?.Invoke(); })
                    .Append(
                        HintTrans.DOBlendableLocalRotateBy(rotateAxis * hintRotate, hintTime)
                            .SetEase(Ease.Linear))
                    .Append(HintTrans.DOBlendableLocalRotateBy(rotateAxis * -hintRotate * 2, hintTime * 2)
                        .SetEase(Ease.Linear))
                    .Append(HintTrans.DOBlendableLocalRotateBy(rotateAxis * hintRotate * 2, hintTime * 2)
                        .SetEase(Ease.Linear))
                    .Append(HintTrans.DOBlendableLocalRotateBy(rotateAxis * -hintRotate, hintTime)
                        .SetEase(Ease.Linear))
                    .AppendCallback(() => { _stopHintCallback?.Invoke(); })
                    .SetLoops(shakeNum)
                    .SetAutoKill(false)
                    .SetLink(HintTrans.gameObject);
            }

            // Pausing and then jumping to 0 with play on restarts the shake from the beginning,
            // even if it was mid-play.
            _hintTween.Pause();
            _hintTween.Goto(0, true);
        }

        public void StopHint()
        {
            if (_hintTween != null)
            {
                _hintTween.Pause();
                // Rewinds to the start and stays paused without killing the sequence, so HintOnce
                // can replay it.
                _hintTween.Goto(0, false);
            }
        }

        public void ResetHint()
        {
            if (_hintTween != null)
            {
                // Kills the sequence without completing it. Nulling the field makes the next
                // HintOnce build a new sequence with the current parameters.
                _hintTween.Kill(false);
                _hintTween = null;
            }
        }

        /// <summary>
        /// Duang动画
        /// </summary>
        /// <param name="callback"></param>
        public void SetDuangMethod(TweenCallback callback = null)
        {
            // Stored on every call and read by the sequence's closing callback, so the latest
            // callback runs even though the sequence is built only once.
            _duangCallback = callback;
            if (null == _duangTween)
            {
                // Squashes to duangScaleVec over duangTime, then springs to duangLastScaleVec over
                // twice that time with overshoot. The defaults give 0.1 s plus 0.2 s.
                _duangTween = DOTween.Sequence()
                    .Append(DuangTrans.DOScale(duangScaleVec, duangTime).SetEase(Ease.OutQuad))
                    .Append(DuangTrans.DOScale(duangLastScaleVec, duangTime * 2).SetEase(Ease.OutBack))
                    .AppendCallback(() => { _duangCallback?.Invoke(); })
                    .SetAutoKill(false)
                    .SetLink(DuangTrans.gameObject);
            }

            _duangTween.Pause();
            _duangTween.Goto(0, true);
        }

        public void StopDuangMethod()
        {
            if (_duangTween != null)
            {
                _duangTween.Pause();
                _duangTween.Goto(0, false);
            }
        }

        public void ResetDuangHint()
        {
            if (_duangTween != null)
            {
                _duangTween.Kill(false);
                _duangTween = null;
            }
        }

        /// <summary>
        /// Built once by SetDuangMethod and cleared by ResetDuangHint.
        /// </summary>
        Tween _duangTween;
        TweenCallback _duangCallback;


        /// <summary>
        /// 左右中抖动（抖动音效同步触发功能提示）
        /// </summary>
        public void LRCShake()
        {
            Vector3 rotateAxis = Vector3.zero;
            switch (lRCAxis)
            {
                case AxisConstraint.X:
                    rotateAxis = Vector3.right;
                    break;
                case AxisConstraint.Y:
                    rotateAxis = Vector3.up;
                    break;
                default:
                    rotateAxis = Vector3.forward;
                    break;
            }

            // Built once, so lRCAxis, hintLRCRotate, hintLRCTime and lRCShakeNum are read only
            // here. Changes to them need ResetLRCHint first.
            if (null == _hintLRCTween)
            {
                _hintLRCTween = DOTween.Sequence()
                    .AppendCallback(() => { })
                    .Append(
                        LRCTrans.DOBlendableLocalRotateBy(rotateAxis * hintLRCRotate, hintLRCTime)
                            .SetEase(Ease.Linear))
                    .Append(LRCTrans.DOBlendableLocalRotateBy(rotateAxis * -hintLRCRotate * 2, hintLRCTime * 2)
                        .SetEase(Ease.Linear))
                    .Append(LRCTrans.DOBlendableLocalRotateBy(rotateAxis * hintLRCRotate, hintLRCTime)
                        .SetEase(Ease.Linear))
                    .SetLoops(lRCShakeNum)
                    .SetAutoKill(false)
                    .SetLink(LRCTrans.gameObject);
            }

            _hintLRCTween.Pause();
            // Restarts the shorter shake from the beginning, whatever point it had reached.
            _hintLRCTween.Goto(0, true);
        }

        public void StopLRCHint()
        {
            if (_hintLRCTween != null)
            {
                _hintLRCTween.Pause();
                _hintLRCTween.Goto(0, false);
            }
        }

        public void ResetLRCHint()
        {
            if (_hintLRCTween != null)
            {
                // Kills the sequence without completing it and clears the field, so the next
                // LRCShake rebuilds it.
                _hintLRCTween.Kill(false);
                _hintLRCTween = null;
            }
        }

        Tween _hintLRCTween;

        /// <summary>
        /// OurOutElasticDuang动画
        /// </summary>
        /// <param name="callback"></param>
        public void SetOurOutElasticDuangMethod(TweenCallback callback = null)
        {
            // As in SetDuangMethod, the field is read when the closing callback fires, so each
            // call's callback replaces the previous one.
            _ourOEDuangCallback = callback;
            if (null == _ourOEDuangTween)
            {
                Sequence sequence = DOTween.Sequence();
                // The start scale is set only here, when the sequence is built. Replays rely on
                // rewinding the sequence, not on this assignment.
                OurOEDuangTrans.localScale = ourOEDuangOriScaleVec;
                // Each of the first three steps takes a fifth of ourOEDuangTime, and the settle
                // takes two fifths. With the default 0.5 s, that is 0.1 s each to 1.2x, 0.85x and
                // 1.05x of the target, then 0.2 s to 1x with OutBack overshoot.
                sequence.Append(OurOEDuangTrans.DOScale(ourOEDuangScaleVec * plusMulScale, ourOEDuangTime / 5).SetEase(Ease.Linear))
                                .Append(OurOEDuangTrans.DOScale(ourOEDuangScaleVec * reduceMulScale, ourOEDuangTime / 5).SetEase(Ease.Linear))
                                .Append(OurOEDuangTrans.DOScale(ourOEDuangScaleVec * (plusMulScale - 0.15f), ourOEDuangTime / 5).SetEase(Ease.Linear))
                                .Append(OurOEDuangTrans.DOScale(ourOEDuangScaleVec, ourOEDuangTime / 5 * 2).SetEase(Ease.OutBack))
                                .AppendCallback(() => { _ourOEDuangCallback?.Invoke(); })
                                .SetAutoKill(false)
                                .SetLink(OurOEDuangTrans.gameObject);
                _ourOEDuangTween = sequence;
            }

            // Restarts the elastic pop from the start of the sequence.
            _ourOEDuangTween.Pause();
            _ourOEDuangTween.Goto(0, true);
        }

        public void StopOurOEDuangHint()
        {
            if (_ourOEDuangTween != null)
            {
                _ourOEDuangTween.Pause();
                _ourOEDuangTween.Goto(0, false);

                // Unity's overloaded null check also treats a destroyed transform as null.
                if (null != OurOEDuangTrans)
                {
                    // After the rewind, the node is forced to the target scale. A stopped pop
                    // therefore leaves the element at full size rather than wherever the rewind
                    // left it.
                    OurOEDuangTrans.localScale = ourOEDuangScaleVec;
                }
            }
        }

        public void ResetOurOEDuangHint()
        {
            if (_ourOEDuangTween != null)
            {
                _ourOEDuangTween.Kill(false);
                // Kills the sequence and clears the field, so the next SetOurOutElasticDuangMethod
                // builds a new sequence and reapplies the start scale.
                _ourOEDuangTween = null;
            }
        }

        Tween _ourOEDuangTween;
        TweenCallback _ourOEDuangCallback;
        #endregion

        #region BaseWidget

        /// <summary>
        /// Runs the base disposal first, then the same stop-and-kill pass as OnDisable for all four
        /// sequences.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            OnDisable();
        }
        #endregion


        public void FindOutside(Transform outParent)
        {
        }

        // construct
        protected DragShakeTipHint_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // Assigns the default animation targets as part of finder initialisation, before any
            // play method is likely to be called.
            Start();
        }
    }
}
