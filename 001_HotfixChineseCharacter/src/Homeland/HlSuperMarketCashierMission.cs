/*
 * A cashier marker that follows a target transform and fires its callback at most once, on pointer
 * down. While the proxy's first-time guide is active, presses are dropped silently unless the
 * proxy's isCanClick is true. Dispose removes both the update handler and the pointer handler.
 */
using System;
using static Hotfix.Audio;
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketCashierMission : BaseWidget
    {
        private Transform _focusTrans;
        private ILRSCoroutine.CoroutineID _checkPosCoroutine;

        private UGUIEventHandleData _clickDownData;

        private Action _clickCallback;


        protected HlSuperMarketCashierMission(Transform trans) : base(trans)
        {
        }

        public void Init(Transform focusTrans, Action callback)
        {
            _focusTrans = focusTrans;

            _clickDownData =
                new UGUIEventHandleData(UGUIEventName.PointerDown, ClickDown);
            gameObject.HandleUGUIEvent(_clickDownData);
            _clickCallback = callback;

            Update();
            // Positioned once immediately, then every frame after that.
            gameObject.HandleUpdateEvent(Update);
        }

        private void Update()
        {
            transform.position = _focusTrans.position + new Vector3(0.4f, 1.6f, -0.4f);
            transform.localEulerAngles = new Vector3(16, 0, 0);
        }


        private void ClickDown(PointerEventData data)
        {
            // The proxy is looked up again on each press rather than cached.
            if (Facade.GetProxy<HlSuperMarketProxy>(HlSuperMarketProxy.NAME).isFirstInGuide)
            {
                if (!Facade.GetProxy<HlSuperMarketProxy>(HlSuperMarketProxy.NAME).isCanClick)
                {
                    return;
                }
            }

            // The sound plays on every accepted press, even after the callback has already fired.
            Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            if (_isCanClick)
            {
                // Cleared before invoking the callback, and never reset in this class, so later
                // presses only play the sound.
                _isCanClick = false;
                _clickCallback?.Invoke();
            }
        }

        private bool _isCanClick = true;


        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleUpdateEvent(Update);
            gameObject.UnHandleUGUIEvent(_clickDownData);
        }
    }
}
