/*
 * Implements a draggable laser tool. During a drag, CheckHit casts rays through the tool's
 * RayPoint and records a collider whose name contains the target name. While some hit collider is
 * named "透视仪", it plays the beam effect and a looping sound, and it stops them once none is.
 * _isEffectPlay keeps repeated checks from restarting or re-stopping them. On release, unless the
 * inherited isTv flag is set, the beam is stopped. In work state, the tilt is reset, dragging is
 * re-enabled and the hint restarts. The hint sound repeats every second until the next press,
 * another StartHintEffect call or disposal.
 */
using System;
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8c61
{
    public class LaserTool : DragToolBaseWidget
    {
        private ILRSCoroutine.CoroutineID _effectWaitToEndCor;
        private Action _upCallback;

        private Action<bool> _dragCallback;

        //协程
        private ILRSCoroutine.CoroutineID _laserCor;

        private bool _isWork;
        private bool _isEffectPlay;

        public EffectHolder Effect { get; private set; }
        public EffectHolder HintEffect { get; private set; }
        public Transform DragTrans { get; private set; }
        public Transform RayPoint { get; private set; }
        public Transform HintTrans { get; private set; }

        public Vector3 oriRot = new Vector3(0f, 0f, 0f);
        public Vector3 useRot = new Vector3(0f, 0f, 35f);

        private ILRSCoroutine.CoroutineID _coroutine;
        private ISObject _refObj;

        protected override void Initialize()
        {
            base.Initialize();

            _refObj = new SObjectInternal();
            // This is the distance Out moves the tool upward.
            inOutDistance = 10f;
        }

        protected override void CheckHit()
        {
            bool isTv = false;
            // Projects RayPoint's world position to the screen and casts from the camera through
            // that screen point, up to 100 units. The ray therefore passes through RayPoint as the
            // camera sees it.
            RaycastHit[] hit = Physics.RaycastAll(_eventCam.ScreenPointToRay(_eventCam.WorldToScreenPoint(rayPoint.position)), 100);
            for (int i = 0; i < hit.Length; i++)
            {
                // If several colliders match, the last one in the array wins. _hitColl keeps its
                // previous value when none matches in this call.
                if (hit[i].collider.name.Contains(_hitTargetName))
                {
                    _hitColl = hit[i].collider;
                }
                else if (hit[i].collider.name.Contains("透视仪"))
                {
                    isTv = true;
                }
            }

            if (isTv)
            {
                // The flag makes the effect and loop start once on entering "透视仪" and stop once on
                // leaving it, not on every check.
                if (!_isEffectPlay)
                {
                    Effect.Play();
                    Audio.Sound.Play("z_0x8c61.seg/audio/sound/sfxcgxzxiang11702.ogg", true);
                    _isEffectPlay = true;
                }
            }
            else
            {
                if (_isEffectPlay)
                {
                    Audio.Sound.GetInfo("z_0x8c61.seg/audio/sound/sfxcgxzxiang11702.ogg").Stop(false, true);
                    Effect.Stop();
                    _isEffectPlay = false;
                }
            }
        }

        //设置工作状态
        public void SetWorkState(bool isWork)
        {
            _isWork = isWork;
        }

        public void SetUpCallback(Action upCallback)
        {
            _upCallback = upCallback;
        }

        public void StartHintEffect()
        {
            HintEffect.Play();

            // Cancels any running hint loop first, so only one one-second sound loop exists at a
            // time.
            if (_coroutine != null)
            {
                ChineseCharacterUtility.RemoveCor(_coroutine);
            }

            _coroutine = ChineseCharacterUtility.StartCor(_refObj, PlayHintEffectSound());
        }

        private System.Collections.IEnumerator PlayHintEffectSound()
        {
            // The loop never ends by itself; only RemoveCor in OnDown, StartHintEffect or
            // OnDispose stops it.
            while (true)
            {
                Audio.Sound.Play("z_0x8c61.seg/audio/sound/sfxcgxzxiang11704.ogg", false);
                yield return Coro.Wait(1f);
            }
        }

        protected override void OnDown(DragEvent3D eventData)
        {
            base.OnDown(eventData);

            // Tilts the tool to useRot (35° about z) while it is held. OnUp restores oriRot only
            // in work state and when not isTv.
            dragTrans.localEulerAngles = useRot;

            if (_coroutine != null)
            {
                ChineseCharacterUtility.RemoveCor(_coroutine);
            }
        }

        protected override void OnUp(DragEvent3D eventData)
        {
            if (!isTv)
            {
                // A null-conditional call is used here, while CheckHit stops the same sound
                // without one.
                Audio.Sound.GetInfo("z_0x8c61.seg/audio/sound/sfxcgxzxiang11702.ogg")?.Stop(false, true);
                Effect.Stop();
                _isEffectPlay = false;
            }

            base.OnUp(eventData);
            _upCallback?.Invoke();

            if (_isWork)
            {
                if (!isTv) dragTrans.localEulerAngles = oriRot;
                SetInteractable(true);
                StartHintEffect();
            }
        }

        public void StartLaser(HitTargetItem target)
        {
            Audio.Sound.Play("z_0x8c61.seg/audio/sound/sfxcgxzxiang11703.ogg", false);
            target.Disappear();
        }

        /// <summary>
        /// Cancels any pending run and then plays the beam for 0.5 s before stopping it and its
        /// looping sound.
        /// </summary>
        private void StartEffect()
        {
            StopWaitToStopEffect();
            _effectWaitToEndCor = ChineseCharacterUtility.StartCor(_refObj, EffectAndWaitToStop());
        }

        private void StopWaitToStopEffect()
        {
            if (_effectWaitToEndCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_effectWaitToEndCor);
            }
        }

        private System.Collections.IEnumerator EffectAndWaitToStop()
        {
            Effect.Play();
            yield return Coro.Wait(0.5f);
            Effect.Stop();
            Audio.Sound.GetInfo("z_0x8c61.seg/audio/sound/sfxcgxzxiang11702.ogg").Stop(false, true);
        }

        public override void Out(bool isSnap = false)
        {
            // Killing running tweens first keeps a new exit move from stacking on an unfinished
            // one. Interaction is turned off before the tool leaves.
            dragTrans.DOKill(false);
            SetInteractable(false);

            if (isSnap)
            {
                // isSnap moves the tool the full inOutDistance at once. Otherwise it tweens
                // linearly over 0.3 s, and SetLink ties the tween to the gameObject's lifetime.
                dragTrans.Translate(Vector3.up * inOutDistance, Space.World);
            }
            else
            {
                dragTrans.DOBlendableMoveBy(Vector3.up * inOutDistance, 0.3f).SetEase(Ease.Linear).SetLink(gameObject);
            }
            StopHint();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_coroutine != null)
            {
                ChineseCharacterUtility.RemoveCor(_coroutine);
            }
        }

        protected LaserTool(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // Each reference is looked up by a fixed child path under the tool's transform.
            // dragTrans is the tool root itself, so dragging moves the whole tool.
            this.Effect = BaseView.FindObject("中心父物体/新汉字-新字教学-道具-激光器/激光器照射", this.transform).GetComponent<EffectHolder>();
            this.HintEffect = BaseView.FindObject("中心父物体/新汉字-新字教学-道具-激光器/激光笔提示", this.transform).GetComponent<EffectHolder>();
            this.dragTrans = this.transform;
            this.rayPoint = BaseView.FindObject("中心父物体/新汉字-新字教学-道具-激光器/RayPoint", this.transform).transform;
            this.hintTrans = BaseView.FindObject("中心父物体", this.transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
