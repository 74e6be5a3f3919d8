/*
 * Bed bell tool. While pressed, it locks the camera, doubles the rotation animation speed and
 * calls the downing callback every update frame; releasing undoes these. Rotation runs through one
 * scene coroutine, LoopShowRotate, which spins for at least two seconds and keeps spinning while a
 * sprite is present or the bell is held. _loopShowRotateCor stops a second loop from starting, and
 * StopRotate clears it. StopRotate also schedules the effect to hide 0.85 s later, and PlayRotate
 * cancels that timeout if rotation restarts first. InitTool must run before input, since it sets
 * the collider, animator and callback.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using Coro = ILRuntime.Redstone.Coro;
using ILRSCoroutine = ILRuntime.Redstone.ILRSCoroutine;
using static XPI.Aud;
using ITimeHandler = ILRuntime.Redstone.ITimeHandler;
using SGlobal = ILRuntime.Redstone.SGlobal;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseNormalBellWidget : HlHouseToolBaseWidget
    {
        private Animator _animator;
        private GameObject _bellEffectHolder;
        private IAudioPlaybackInfo _audioPlaybackInfo;

        private Action _downingCallback;

        /// <summary>
        /// True from PlayRotate until StopRotate, so repeated calls to either one do nothing.
        /// </summary>
        private bool _isRotating;
        private bool _hasSprite;
        /// <summary>
        /// Non-null while a loop is pending; StopRotate clears it so the next trigger can start a
        /// new loop.
        /// </summary>
        private ILRSCoroutine.CoroutineID _loopShowRotateCor;

        /// <summary>
        /// Timeout that hides the effect after a stop. PlayRotate removes it so a quick restart
        /// keeps the effect visible.
        /// </summary>
        private ITimeHandler _hideEffectTime;
        
        public void InitTool(Action downingCallback)
        {
            InitNormalData();
            _downingCallback = downingCallback; 
            _boxCollider = transform.GetComponent<BoxCollider>();
            _animator = FindObject("汉字主版本-精灵之家-卧室-睡觉区域-床-摇铃", transform).GetComponent<Animator>();
            SetIsCanDrag(true);
            SetIsCanInteractive(true);
        }

        public void SetHasSprite(bool hasSprite)
        {
            _hasSprite = hasSprite;
            // Only a true value starts a loop. Passing false lets a running loop end once the bell
            // is no longer held.
            if (_hasSprite && _loopShowRotateCor == null)
            {
                _loopShowRotateCor = ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(ILRuntime.Redstone.SGlobal.CurrentScene, LoopShowRotate());
            }
        }

        public void AutoRotate()
        {
            // Starts spinning at once. A loop already running is reused, and it decides when to
            // stop.
            PlayRotate();
            if (_loopShowRotateCor == null)
            {
                _loopShowRotateCor = ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(ILRuntime.Redstone.SGlobal.CurrentScene, LoopShowRotate());
            }
        }
        
        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }
            base.ClickDown(data);
            AppCore.Facade.SendNotification(HlHouseCameraCmds.OPEN_CAMERA_LOCK_STATE,"床摇铃 ClickDown");
            _isClicking = true;
            StartInput();
            // Registered here and removed in ClickUp, so the downing callback runs on each frame
            // of the hold.
            gameObject.HandleUpdateEvent(UpdateDuringDown);

            if (_loopShowRotateCor == null)
            {
                _loopShowRotateCor = ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(ILRuntime.Redstone.SGlobal.CurrentScene, LoopShowRotate());
            }
            SpeedRotate();
        }

        private IEnumerator LoopShowRotate()
        {
            PlayRotate();
            // A single tap still spins for two seconds; after that the loop polls every 0.1 s.
            yield return ILRuntime.Redstone.Coro.Wait(2f);
            while (_hasSprite || _isClicking)
            {
                yield return ILRuntime.Redstone.Coro.Wait(0.1f);
            }
            StopRotate();
        }

        private void PlayRotate()
        {
            if (_isRotating)
            {
                return;
            }
            // The effect holder is found and shown through the effect manager on first use only;
            // later it is just toggled.
            if (_bellEffectHolder == null)
            {
                _bellEffectHolder = FindObject("汉字主版本-精灵之家-卧室-睡觉区域-床-摇铃/摇铃特效_Holder", transform);
                App.Main.EffectManager.ShowHolders(_bellEffectHolder.name, _bellEffectHolder);
            }

            if (_hideEffectTime != null)
            {
                ILRuntime.Redstone.SGlobal.CurrentScene.Time.Remove(_hideEffectTime);
                _hideEffectTime = null;
            }
            
            _bellEffectHolder.SetActive(true);
            _isRotating = true;
            _animator.SetBool("转动", true);
        }

        private void StopRotate()
        {
            if (!_isRotating)
            {
                return;
            }
            _isRotating = false;
            _animator.SetBool("转动", false);
            _loopShowRotateCor = null;
            // The 0.85 s delay lets the effect linger after the animator stops.
            _hideEffectTime = ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddTimeout(ILRuntime.Redstone.SGlobal.CurrentScene, () =>
            {
                _bellEffectHolder.SetActive(false);
            }, 0.85f);
        }

        private void SpeedRotate()
        {
            _animator.speed = 2;
        }

        private void NormalSpeedRorate()
        {
            _animator.speed = 1f;
        }
        
        protected override void ClickUp(PointerEventData data)
        {
            base.ClickUp(data);
            // Only a press that passed the interactive check sets _isClicking, so any other
            // release skips the cleanup and leaves the speed unchanged.
            if (_isClicking)
            {
                _isClicking = false;
                EndInput();
                gameObject.UnHandleUpdateEvent(UpdateDuringDown);
                AppCore.Facade.SendNotification(HlHouseCameraCmds.CLOSE_CAMERA_LOCK_STATE,"床摇铃 ClickDown");
                NormalSpeedRorate();
            }
        }

        protected override void UpdateDuringDown()
        {
            base.UpdateDuringDown();
            _downingCallback?.Invoke();
        }

        protected HlHouseNormalBellWidget(Transform transform) : base(transform)
        {
        }
    }
}
