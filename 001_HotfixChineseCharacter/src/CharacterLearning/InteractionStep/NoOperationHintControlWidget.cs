/*
 * Wobbles a transform to prompt a player who has stopped interacting. Each wobble rotates the
 * target by +10, -20, +20 and -10 degrees about one axis in 0.36 s, so it ends back at its
 * starting angle, and it plays a sound if isPlayAudio is set. HintOnce plays a single wobble.
 * StartHint builds a looping sequence of a hintInterval wait, then a wobble, with the start and
 * stop callbacks around the wobble. Calling StartHint again restarts the wait, so it can be called
 * on each player action to reset the idle timer. StopHint and ResetHint kill both kinds of wobble,
 * and StopHint also writes back the angle recorded before the first wobble.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    /// <summary>
    /// 无操作提示控制组件
    /// </summary>
    public class NoOperationHintControlWidget : BaseWidget
    {
        /// <summary>
        /// 提示间隔秒数
        /// </summary>
        public float hintInterval = 5;

        /// <summary>
        /// 是否播放音效
        /// </summary>
        public bool isPlayAudio = true;
        /// <summary>
        /// 播放无操作提示的Tween
        /// </summary>
        private Tween _hintTween;

        /// <summary>
        /// 播放无操作提示是，开始的回调
        /// </summary>
        private Action _hintCallback;

        /// <summary>
        /// 播放无操作提示是，结束的回调
        /// </summary>
        private Action _stopHintCallback;

        /// <summary>
        /// 摇摆临时物体
        /// </summary>
        public Transform hintTrans;

        /// <summary>
        /// 摇晃方向轴
        /// </summary>
        public AxisConstraint axis = AxisConstraint.Z;

        /// <summary>
        /// 初始角
        /// </summary>
        private Vector3 _oriAngle;

        /// <summary>
        /// 已经设置初始角度
        /// </summary>
        private bool _isAngleSetted;

        /// <summary>
        /// The start callback runs just before each looped wobble and the stop callback just after
        /// it. They are read when the loop runs, so they can be set before or after StartHint.
        /// </summary>
        public void SetHintCallback(Action hintCallback, Action stopHintCallback = null)
        {
            _hintCallback = hintCallback;
            _stopHintCallback = stopHintCallback;
        }


        /// <summary>
        /// 摇摆一次
        /// </summary>
        public void HintOnce()
        {
            // X maps to right and Y to up. Z and every other AxisConstraint value fall back to
            // forward.
            Vector3 dir = Vector3.zero;
            switch (axis)
            {
                case AxisConstraint.X:
                    dir = Vector3.right;
                    break;
                case AxisConstraint.Y:
                    dir = Vector3.up;
                    break;
                default:
                    dir = Vector3.forward;
                    break;
            }
            // The angle is recorded only once, before any wobble, so a later call made mid-wobble
            // cannot record a tilted angle as the rest pose.
            if (!_isAngleSetted)
            {
                //记录初始角
                _oriAngle = hintTrans.localEulerAngles;
            }
            _isAngleSetted = true;


            // The rotations are blendable and relative, so they add to any other rotation on the
            // same transform. The link kills the sequence when the target object is destroyed.
            DOTween.Sequence()
               .AppendCallback(() =>
               {
                   if(isPlayAudio)
                    Audio.Sound.PlayAsync("_segment#characterlearningmanager/audio/sound/sfxcgxzty022.ogg", Token, false);
               })
               .Append(hintTrans.DOBlendableLocalRotateBy(dir * 10, 0.06f).SetEase(Ease.Linear))
               .Append(hintTrans.DOBlendableLocalRotateBy(dir * -20, 0.12f).SetEase(Ease.Linear))
               .Append(hintTrans.DOBlendableLocalRotateBy(dir * 20, 0.12f).SetEase(Ease.Linear))
               .Append(hintTrans.DOBlendableLocalRotateBy(dir * -10, 0.06f).SetEase(Ease.Linear))
               .SetLink(hintTrans.gameObject)
               .SetId("HintOnce");
        }

        /// <summary>
        /// 开始无操作提示
        /// </summary>
        public void StartHint()
        {
            // With no target, or an inactive one, no loop is built or restarted.
            if (null == hintTrans || !hintTrans.gameObject.activeInHierarchy)
                return;
            // The looping sequence is built once and kept, because auto-kill is off, so later
            // calls only restart it.
            if (_hintTween == null)
            {
                Vector3 dir = Vector3.zero;
                switch (axis)
                {
                    case AxisConstraint.X:
                        dir = Vector3.right;
                        break;
                    case AxisConstraint.Y:
                        dir = Vector3.up;
                        break;
                    default:
                        dir = Vector3.forward;
                        break;
                }

                if (!_isAngleSetted)
                {
                    //记录初始角
                    _oriAngle = hintTrans.localEulerAngles;
                }
                _isAngleSetted = true;

                Sequence seq = DOTween.Sequence();
                // One cycle with the default 5 s interval takes 5 s of waiting plus 0.36 s of
                // wobble. The loop count of -1 repeats the cycle until the sequence is killed.
                seq.AppendInterval(hintInterval).AppendCallback(() =>
                {
                    if (isPlayAudio)
                        Audio.Sound.PlayAsync("_segment#characterlearningmanager/audio/sound/sfxcgxzty022.ogg", Token, false);
                    _hintCallback?.Invoke();
                })
               .Append(hintTrans.DOBlendableLocalRotateBy(dir * 10, 0.06f).SetEase(Ease.Linear))
               .Append(hintTrans.DOBlendableLocalRotateBy(dir * -20, 0.12f).SetEase(Ease.Linear))
               .Append(hintTrans.DOBlendableLocalRotateBy(dir * 20, 0.12f).SetEase(Ease.Linear))
               .Append(hintTrans.DOBlendableLocalRotateBy(dir * -10, 0.06f).SetEase(Ease.Linear))
               .AppendCallback(() =>
               {
                   _stopHintCallback?.Invoke();
               }).SetLoops(-1)
               .SetAutoKill(false)
               .SetLink(hintTrans.gameObject);
                _hintTween = seq;
            }
            // Pausing and then going to 0 with play set rewinds the loop to the start of its wait,
            // so the next wobble comes a full hintInterval after this call.
            _hintTween.Pause();
            _hintTween.Goto(0, true);
        }

        /// <summary>
        /// 结束无操作提示
        /// </summary>
        public void StopHint()
        {
            //重置Transform和Hint状态
            ResetHint();

            // The recorded angle is written back because a wobble cut short would leave the target
            // tilted. _isAngleSetted stays true, so later hints reuse the same rest angle.
            if (null == gameObject)
            {
                return;
            }
            //回归初始位置
            if (_isAngleSetted)
                hintTrans.localEulerAngles = _oriAngle;
        }

        /// <summary>
        /// 重置无操作提示
        /// </summary>
        public void ResetHint()
        {
            if (_hintTween != null)
            {
                // Kill with complete set finishes the tween before removing it. The field is
                // cleared so the next StartHint builds a new loop.
                _hintTween.Kill(true);
                _hintTween = null;
            }
            // Killing by this id also stops HintOnce wobbles started by any other instance,
            // because every instance uses the same id.
            DOTween.Kill("HintOnce", true);
        }
        protected override void OnDispose()
        {
            base.OnDispose();

            // StopHint already calls ResetHint. The second call finds both tweens gone.
            StopHint();
            ResetHint();
        }
        //找元素赋值的初始化找元素函数
        protected override void InitFinder()
        {
            base.InitFinder();
            hintTrans = transform;
        }

        protected NoOperationHintControlWidget(Transform transform) : base(transform)
        {
        }
    }
}
