/*
 * Drives a boss health bar that follows a world target and shrinks by one fixed step each time an
 * update notice arrives. HandleNotices routes four notices. Init sizes the bar from the hp and
 * caches the cameras and rect transforms. Show starts a coroutine that keeps the bar over the
 * target. Hide deactivates the bar and stops that coroutine. Update slides the health strip left.
 * Init must come before show or update, since both read the fields it sets. The SObject that owns
 * the coroutine is created in OnRegister and disposed in OnRemove.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using Main = Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    public class UI_Wnd_BossHpBarMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_BossHpBarMediator";
        private readonly UI_Wnd_BossHpBarView _view;
        private Camera _uiCamera;
        private Camera _mainCamera;
        private RectTransform _allRectTrans;
        private RectTransform _backgroundRectTrans;
        private RectTransform _maskRectTrans;
        private RectTransform _moveHpTrans;
        private Transform _targetTrans;
        private int _currentHp;
        private float _oriPosX;
        private float _endPosX;
        private float _currentPosX;
        private float _moveDelta;
        /// <summary>
        /// Last projected position from GetEnemyUiPos, in the UI camera's world space.
        /// </summary>
        private Vector3 _enemyUiPos;

        private ISObject _refSObject;
        /// <summary>
        /// Handle of the follow coroutine, kept so that HideHp or a later ShowHp can remove it.
        /// </summary>
        private ILRSCoroutine.CoroutineID _coroutineID;

        public UI_Wnd_BossHpBarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_BossHpBarView;
        }

        public override List<string> ListenNotices()
        {
            var result = new List<string>();
            result.Add("storycombatcmds_init_boss_hp_bar");
            result.Add("storycombatcmds_show_boss_hp_bar");
            result.Add("storycombatcmds_hide_boss_hp_bar");
            result.Add("storycombatcmds_update_boss_hp_bar");
            return result;
        }

        /// <summary>
        /// Arguments are cast by position, and only init reads them, as main camera, target
        /// transform and hp. Update ignores any arguments, so each update notice moves the strip by
        /// exactly one step whatever the damage.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "storycombatcmds_init_boss_hp_bar":
                    Init((Camera) args[0], (Transform) args[1], (int) args[2]);
                    break;
                case "storycombatcmds_show_boss_hp_bar":
                    ShowHp();
                    break;
                case "storycombatcmds_hide_boss_hp_bar":
                    HideHp();
                    break;
                case "storycombatcmds_update_boss_hp_bar":
                    UpdateBar();
                    break;
            }
        }

        public override void OnInitData()
        {

        }

        public override void OnInitWidget()
        {

        }

        protected override void OnRegistered()
        {

        }

        protected override void OnRemoved()
        {
            
        }

        public override void OnRegister()
        {
            base.OnRegister();
            _refSObject = new SObjectInternal();
            // The bar stays hidden until the first show has placed it over the target.
            _view.Di_ren_xue_tiao_di_ban_zong_ti_wei_zhi.SetActive(false);
        }
        
        public override void OnRemove()
        {
            base.OnRemove();
            ((IDisposable)_refSObject)?.Dispose();
        }

        /// <summary>
        /// Widths are 18 units per hp point, with the strip 15 narrower. With hp 10 and _oriPosX at
        /// its default of 0, the background and mask are 180 wide, the strip is 165, _endPosX is
        /// -160 and _moveDelta is 16. Hp must be nonzero, because it is the divisor for the step.
        /// </summary>
        public void Init(Camera mainCamera, Transform targetTrans, int hp)
        {
            _endPosX = -130;
            _currentHp = hp;
            _mainCamera = mainCamera;
            _uiCamera = AppCore.UI.UICamera;
            _allRectTrans = _view.Di_ren_xue_tiao_di_ban_zong_ti_wei_zhi_RectTransform;
            _backgroundRectTrans = _view.Di_ren_xue_tiao_di_ban_RectTransform;
            _maskRectTrans = _view.Xue_tiao_zhe_zhao_RectTransform;
            _moveHpTrans = _view.Xue_tiao_RectTransform;
            _backgroundRectTrans.sizeDelta = new Vector2(_currentHp * 18, _backgroundRectTrans.sizeDelta.y);
            _maskRectTrans.sizeDelta = new Vector2(_currentHp * 18, _maskRectTrans.sizeDelta.y);
            _moveHpTrans.sizeDelta = new Vector2(_currentHp * 18 - 15, _moveHpTrans.sizeDelta.y);
            _backgroundRectTrans.anchoredPosition = new Vector2(0, _backgroundRectTrans.anchoredPosition.y);
            _endPosX = _currentHp * -16;
            _moveDelta = (_oriPosX - _endPosX) / _currentHp;
            // This restarts the step counter, but the strip itself only moves on the next
            // UpdateBar tween.
            _currentPosX = _oriPosX;
            _targetTrans = targetTrans;
        }

        public void ShowHp()
        {
            // Removing the old loop first means that a repeated show replaces the follow loop
            // instead of running a second one.
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_coroutineID);
            _coroutineID = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, UpdatePosition());
        }

        public void HideHp()
        {
            _view.Di_ren_xue_tiao_di_ban_zong_ti_wei_zhi.SetActive(false);
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_coroutineID);
        }

        private IEnumerator UpdatePosition()
        {
            var wait = Coro.Wait(0.01f);
            // The bar is placed before it is activated, so it never shows for a frame at its
            // previous position.
            GetEnemyUiPos();
            _allRectTrans.position = _enemyUiPos;
            _view.Di_ren_xue_tiao_di_ban_zong_ti_wei_zhi.SetActive(true);
            // The loop never ends by itself; it stops only when HideHp or a later ShowHp removes
            // it. It repositions every 0.01 seconds.
            while (true)
            {
                GetEnemyUiPos();
                _allRectTrans.position = _enemyUiPos;
                yield return wait;
            }
        }

        /// <summary>
        /// Projects the target to screen space through the main camera, then back through the UI
        /// camera. Z is flattened and y is raised 240 units so the bar sits above the target.
        /// </summary>
        private void GetEnemyUiPos()
        {
            _enemyUiPos = _mainCamera.WorldToScreenPoint(_targetTrans.position);
            _enemyUiPos = _uiCamera.ScreenToWorldPoint(_enemyUiPos);
            _enemyUiPos.z = 0;
            _enemyUiPos.y += 240;
        }

        public void UpdateBar()
        {
            // After n updates the target x is the origin minus n times _moveDelta. In the hp 10
            // example, the tenth update reaches -160, the end position set by init.
            _currentPosX -= _moveDelta * 1.0f;
            // Killing the running tween lets rapid hits retarget from wherever the strip is now.
            // SetLink ends the tween if the strip's object is destroyed.
            _moveHpTrans.DOKill();
            _moveHpTrans.DOAnchorPosX(_currentPosX, 0.3f).SetLink(_moveHpTrans.gameObject);
        }
    }
}
