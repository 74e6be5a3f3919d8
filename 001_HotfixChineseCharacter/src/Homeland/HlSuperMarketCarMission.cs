/*
 * A world-space marker that follows a target transform and reports its tool name when released.
 * Init must be called once. It stores the target and the name, registers pointer-down and
 * pointer-up handlers and a per-frame Update, places the marker immediately and loads its icon.
 * Pointer down only plays a click sound; pointer up passes _toolName to the callback.
 * CheckMissionFinish matches a delivered tool against this marker's name.
 */
using System;
using static Hotfix.Audio;
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketCarMission : BaseWidget
    {
        private Transform _focusTrans;
        private ILRSCoroutine.CoroutineID _checkPosCoroutine;

        private UGUIEventHandleData _clickDownData;
        private UGUIEventHandleData _clickUpData;

        private Action<string> _clickCallback;


        private string _toolName;

        protected HlSuperMarketCarMission(Transform trans) : base(trans)
        {
        }

        public void Init(string toolName, Transform focusTrans, Action<string> callback)
        {
            _focusTrans = focusTrans;
            _toolName = toolName;

            _clickDownData =
                new UGUIEventHandleData(UGUIEventName.PointerDown, ClickDown);
            _clickUpData =
                new UGUIEventHandleData(UGUIEventName.PointerUp, ClickUp);
            gameObject.HandleUGUIEvent(_clickDownData);
            gameObject.HandleUGUIEvent(_clickUpData);
            _clickCallback = callback;

            // Placed once right away so the marker is in position before the first Update
            // callback.
            Update();
            gameObject.HandleUpdateEvent(Update);

            SetCarType();
        }

        private void Update()
        {
            // Offset up and toward the camera from the target. The 16° pitch matches the camera
            // rotation set in ExitCashierCameraPart.
            transform.position = _focusTrans.position + new Vector3(0.4f, 1.6f, -0.4f);
            transform.localEulerAngles = new Vector3(16, 0, 0);
        }

        private void ClickDown(PointerEventData data)
        {
            Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
        }

        private void ClickUp(PointerEventData data)
        {
            // Nothing in this class sets _isCanClick to false, so every release invokes the
            // callback.
            if (_isCanClick)
            {
                _clickCallback?.Invoke(_toolName);
            }
        }

        private void SetCarType()
        {
            var picturePath = "homelandsupermarket.seg/ui/mission/";
           // The icon path is the mission folder plus the tool name plus ".png".
           var res= AppCore.Res.Load<Sprite>(picturePath + _toolName + ".png");

           // The icon's SpriteRenderer sits on the first child.
           transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = res.Result;
        }

        private bool _isCanClick = true;


        public bool CheckMissionFinish(string toolName)
        {
            return toolName == _toolName;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleUpdateEvent(Update);
        }
    }
}
