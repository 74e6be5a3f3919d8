/*
 * Adds press feedback to a UI element. On pointer down it enables or plays its AudioSource and
 * pops the scale to 1.2. On pointer up it disables the source, springs the scale back to 1 and can
 * restart a looping breath pulse. Init must run first because it fetches the AudioSource and
 * registers the four pointer handlers that OnDispose later removes. The enter and exit handlers
 * only track whether the pointer is over the element.
 */
using System;
using DG.Tweening;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class ButtonGestureEvent : BaseWidget
    {
        private Action<PointerEventData> _onDownCallback;
        private Action<PointerEventData> _onUpCallback;
        private Tween _scaleT;
        private Tween _breathScaleT;
        private bool _isPointerOnBtn;
        /// <summary>
        /// Set when BreathScaleSelf runs and never cleared here, so breathing can resume after each
        /// release.
        /// </summary>
        private bool _isNeedBreath;
        private AudioSource _audioSource;
        private UGUIEventHandleData _downData;
        private UGUIEventHandleData _upData;
        private UGUIEventHandleData _pointerEnterData;
        private UGUIEventHandleData _pointerExitData;

        public void Init()
        {
            _audioSource = transform.GetComponent<AudioSource>();
            _downData = new UGUIEventHandleData(UGUIEventName.Down, OnDown);
            _upData = new UGUIEventHandleData(UGUIEventName.Up, OnUp);
            _pointerEnterData = new UGUIEventHandleData(UGUIEventName.Enter, OnPointerEnter);
            _pointerExitData = new UGUIEventHandleData(UGUIEventName.Exit, OnPointerExit);
            gameObject.HandleUGUIEvents(_downData, _upData, _pointerEnterData, _pointerExitData);
        }

        public void BreathScaleSelf()
        {
            _isNeedBreath = true;
            var breath = transform;
            _breathScaleT?.Kill();
            breath.localScale = Vector3.one;
            // Loops from 1 to 1.1 and back, 0.5 s each way, forever (-1 loops); SetUpdate(true)
            // makes it ignore Time.timeScale, and SetLink ends it with the GameObject.
            _breathScaleT = DOTween.Sequence().Append(breath.DOScale(1.1f, 0.5f).SetEase(Ease.Linear))
                .Append(breath.DOScale(1f, 0.5f).SetEase(Ease.Linear)).SetUpdate(true).SetLoops(-1)
                .SetLink(gameObject);
        }

        private void OnDown(PointerEventData data)
        {
            // Because OnUp disables the source, the first press after a release only re-enables
            // it; a press while it is still enabled calls Play.
            if (!_audioSource.enabled)
            {
                _audioSource.enabled = true;
            }
            else
            {
                _audioSource.Play();
            }

            _breathScaleT?.Kill();
            // Resets the scale before the pop so a half-finished breath does not start the pop
            // from 1.1.
            transform.localScale = Vector3.one;
            _scaleT = transform.DOScale(1.2f, 0.05f).SetUpdate(true).SetLink(gameObject);
            _onDownCallback?.Invoke(data);
        }

        private void OnUp(PointerEventData data)
        {
            _audioSource.enabled = false;
            _onUpCallback?.Invoke(data);
            _scaleT = transform.DOScale(1f, 0.05f).SetEase(Ease.OutBack).SetUpdate(true).SetLink(gameObject);
            // Breathing restarts only if the pointer has left the element; releasing while over it
            // leaves it resting at scale 1.
            if (!_isPointerOnBtn && _isNeedBreath)
            {
                BreathScaleSelf();
            }
        }

        /// <summary>
        /// Clears the hover flag and stops both tweens but keeps _isNeedBreath, so breathing
        /// resumes only on the next release off the element or a new BreathScaleSelf call.
        /// </summary>
        public void OnDisable()
        {
            _isPointerOnBtn = false;
            _scaleT?.Kill();
            _breathScaleT?.Kill();
        }

        protected override void OnDispose()
        {
            _scaleT?.Kill();
            _breathScaleT?.Kill();
            // Unity's overloaded null check treats a destroyed GameObject as null, so the handlers
            // are unregistered only while the object still exists.
            if (null != gameObject)
            {
                gameObject.UnHandleUGUIEvents(_downData, _upData, _pointerEnterData, _pointerExitData);
            }
        }

        private void OnPointerEnter(PointerEventData eventData)
        {
            _isPointerOnBtn = true;
        }

        private void OnPointerExit(PointerEventData eventData)
        {
            _isPointerOnBtn = false;
        }

        protected ButtonGestureEvent(Transform trans) : base(trans)
        {
        }
    }
}
