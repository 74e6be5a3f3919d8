/*
 * Shakes the camera on this transform with DOTween in two modes: one-shot shakes from StartShake
 * and a looping boss-move rotation shake. _isOver blocks a new one-shot while one runs, and
 * _isBossMove blocks all one-shots until StopBossMoveShake. ResetShake puts back the position and
 * rotation captured in Initialize and kills both tweens. It runs when a boss shake starts, after
 * each one-shot, on stop and on dispose.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class ShakeCameraWidget : BaseWidget
    {
        
        private Camera _camera;

        //相机震动的动画
        private Sequence _shakeSeq;
        /// <summary>
        /// _shakeSeq holds the one-shot sequence and _shakeTween the boss-move shake.
        /// </summary>
        private Tween _shakeTween;
        /// <summary>
        /// True while a one-shot runs; cleared by its completion or by StopBossMoveShake.
        /// </summary>
        private bool _isOver;
        private bool _isBossMove;
        private Vector3 _camBeginPos;
        private Vector3 _camBeginRot;
        /// <summary>
        /// Default boss-move strength, halved when used.
        /// </summary>
        private Vector3 _defShakePos;

        protected ShakeCameraWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            _camera = transform.GetComponent<Camera>();
            _camBeginPos = transform.position;
            _camBeginRot = transform.eulerAngles;
            _defShakePos = new Vector3(2, 0, 0);
        }
        
        protected override void OnDispose()
        {
            ResetShake();
        }

        /// <summary>
        /// 相机震动
        /// </summary>
        /// <param name="repeatCount"></param>
        /// <param name="shakeTime"></param>
        /// <param name="waitTime"></param>
        public void StartShake(int repeatCount = 1, float shakeTime = 0.5f, float waitTime = 0.5f, bool isShakePos = true, Action action = null)
        {
            // Requests made while busy are dropped, not queued.
            if (_isOver || _isBossMove)
            {
                return;
            }
            _isOver = true;
            KillShakeSeq();
            if (isShakePos)
            {
                // Each loop is one shake plus a wait, so defaults last 1 × (0.5 + 0.5) = 1 s. A
                // repeatCount of -1 never completes, leaving _isOver true until StopBossMoveShake.
                // The action runs before the camera is reset.
                _shakeSeq = DOTween.Sequence()
                                   .Append(_camera.DOShakePosition(shakeTime, 0.05f, 10,90, false).SetLink(gameObject))
                                   .AppendInterval(waitTime)

                                   .SetLoops(repeatCount, LoopType.Incremental).SetEase(Ease.Linear)
                                   .OnComplete(() =>
                                   {
                                       action?.Invoke();
                                       ResetShake();
                                       _isOver = false;
                                   }).SetLink(gameObject);
                return;
            }
            // Same timing as above but shakes rotation instead of position.
            _shakeSeq = DOTween.Sequence()
                               .Append(_camera.DOShakeRotation(shakeTime, 0.05f, 10,90,  false).SetLink(gameObject))
                               .AppendInterval(waitTime)
                               .SetLoops(repeatCount, LoopType.Incremental).SetEase(Ease.Linear)
                               .OnComplete(() =>
                               {
                                   action?.Invoke();
                                   ResetShake();
                                   _isOver = false;
                               }).SetLink(gameObject);
        }

        public void StartBossMoveShake(int loop = -1)
        {
            StartBossMoveShake(_defShakePos,loop);
        }

        public void StartBossMoveShake(Vector3 shakePos, int loop = -1,float shakeTime = 0.5f,int vibrato = 50)
        {
            // Killing a running one-shot here skips its completion, so _isOver stays set until
            // StopBossMoveShake clears it.
            ResetShake();
            _isBossMove = true;
            // Strength is half of shakePos: the default (2, 0, 0) becomes (1, 0, 0). The shake
            // starts after a 0.73 s delay and restarts every loop; -1 loops forever.
            _shakeTween = _camera.DOShakeRotation(shakeTime, shakePos / 2, vibrato, 90, true).SetDelay(0.73f).SetEase(Ease.Linear)
                               .SetLoops(loop, LoopType.Restart).SetLink(gameObject);
        }

        /// <summary>
        /// Pausing keeps _isBossMove set, so one-shots stay blocked.
        /// </summary>
        public void PauseBossMoveShake(bool isPause)
        {
            if (null != _shakeTween)
            {
                if (isPause)
                {
                    _shakeTween.Pause();
                }
                else
                {
                    _shakeTween.Play();
                }
            }
        }

        public void StopBossMoveShake()
        {
            _isBossMove = false;
            _isOver = false;
            ResetShake();
        }

        private void KillShakeTween()
        {
            if (null == _shakeTween)
            {
                return;
            }
            _shakeTween.Kill();
        }

        private void KillShakeSeq()
        {
            if (null == _shakeSeq)
            {
                return;
            }
            _shakeSeq.Kill();
        }

        private void ResetShake()
        {
            // When gameObject is null the transform is not restored, but the tweens are still
            // killed.
            if (null != gameObject)
            {
                transform.eulerAngles = _camBeginRot;
                transform.position = _camBeginPos;
            }
            KillShakeTween();
            KillShakeSeq();
        }
    }
}
