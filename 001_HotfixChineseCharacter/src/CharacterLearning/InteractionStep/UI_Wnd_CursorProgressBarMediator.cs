/*
 * Animates a horizontal progress bar in which a pointer icon slides from anchored x -280 to 294
 * while a fill element moves from x 0 to its own width. The init notice sets the step count and
 * loads the pointer icon and an optional end icon. After that, progress moves one step per
 * upprecent notice or, once switched to proxy mode, follows CursorProgressBarProxy.CurrentPercent
 * on every update tick. The modes exclude each other: SetUpdateProxy sets _isUpdateByProxy, and
 * UpPercent then does nothing. Show and hide work by scaling the bar, and OnRemoved unregisters
 * the proxy and the update hook only in proxy mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Hotfix;
using PureMVC.Interfaces;
using ILRuntime.Redstone;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public class UI_Wnd_CursorProgressBarMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_CursorProgressBarMediator";
        private readonly UI_Wnd_CursorProgressBarView _view;
        /// <summary>
        /// Pointer anchored x at 0% and at 100% progress.
        /// </summary>
        float _pointerStartX = -280;
        float _pointerEndX = 294;
        /// <summary>
        /// Fill anchored x at 100%, set in InitBar to the fill rect's width.
        /// </summary>
        float _progressEndX = 0;
        /// <summary>
        /// Fill distance per step; _upFactor is the same value for the pointer.
        /// </summary>
        float _progressUpFactor=0;
        int _targetCount = 0;
        int _currentCount = 0;
        float _upFactor = 0;
        bool _isUpdateByProxy;
        /// <summary>
        /// Full travel ranges used in proxy mode, where a 0–1 percent is scaled directly.
        /// </summary>
        float _pointerRange;
        float _progressRange;
        /// <summary>
        /// Scale saved by HideBar so that ShowBar can restore it.
        /// </summary>
        Vector3 _barScale;
        /// <summary>
        /// Handle for the update callback added in SetUpdateProxy; it is disposed before being
        /// replaced and again in OnRemoved.
        /// </summary>
        ISObject _refObj;
        CursorProgressBarProxy _proxy;
        public UI_Wnd_CursorProgressBarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_CursorProgressBarView;
        }

        public override List<string> ListenNotices()
        {
            List<string> lstNotice = new List<string>();
            lstNotice.Add("interactionstepcmds_init_cursor_progress_bar");
            lstNotice.Add("interactionstepcmds_show_cursor_progress_bar");
            lstNotice.Add("interactionstepcmds_upprecent_cursor_progress_bar");
            lstNotice.Add("interactionstepcmds_hide_cursor_progress_bar");
            lstNotice.Add("interactionstepcmds_update_cursor_progress_bar_by_proxy");
            return lstNotice;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "interactionstepcmds_init_cursor_progress_bar":
                    InitBar(args);
                    break;
                case "interactionstepcmds_show_cursor_progress_bar":
                    ShowBar();
                    break;
                case "interactionstepcmds_upprecent_cursor_progress_bar":
                    UpPercent();
                    break;
                case "interactionstepcmds_hide_cursor_progress_bar":
                    HideBar();
                    break;
                case "interactionstepcmds_update_cursor_progress_bar_by_proxy":
                    SetUpdateProxy();
                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// Picks an overload by argument count, 2 to 5, and ignores any other count. The order must
        /// be int, string, string, bool, bool, or the casts throw.
        /// </summary>
        void InitBar(object[] args)
        {
            if (args.Length == 2)
            {
                InitBar((int)args[0], (string)args[1]);
            }else if(args.Length == 3)
            {
                InitBar((int)args[0], (string)args[1], (string)args[2]);
            }
            else if (args.Length == 4)
            {
                InitBar((int)args[0], (string)args[1], (string)args[2], (bool)args[3]);
            }
            else if (args.Length == 5)
            {
                InitBar((int)args[0], (string)args[1], (string)args[2], (bool)args[3], (bool)args[4]);
            }
        }
        /// <summary>
        /// async void, so the caller does not wait: the geometry is set synchronously, while the
        /// sprites are assigned later when their loads finish.
        /// </summary>
        async void InitBar(int targetCount, string iconPath, string endPath=null, bool isRight = true, bool isTop=false)
        {
            _targetCount = targetCount;
            // For example, targetCount 4 gives (294 - (-280)) / 4 = 143.5 per step. This is float
            // division, so a targetCount of 0 yields infinity.
            _upFactor = (_pointerEndX - _pointerStartX) / _targetCount;

            _progressEndX = _view.Progress_RectTransform.rect.width;
            _progressUpFactor = _progressEndX / _targetCount;
            // Mirrors the bar and pointer to (-s, s, s), where s is the current x scale. The end
            // icon's parent copies the pointer's scale so it flips as well.
            if (!isRight)
            {
                var scaleX = _view.Bar.transform.localScale.x;
                _view.Bar.transform.localScale = new Vector3(-1f, 1f, 1f) * scaleX;
                scaleX = _view.Pointer_RectTransform.localScale.x;
                _view.Pointer_RectTransform.localScale = new Vector3(-1f, 1f, 1f) * scaleX;
                _view.End.transform.parent.GetComponent<RectTransform>().localScale = _view.Pointer_RectTransform.localScale;
            }
            if (isTop)
            {
                var rect = _view.Bar.GetComponent<RectTransform>();
                var pos = rect.anchoredPosition;
                // Moves the bar to anchored y = 250.
                pos.y = 250;
                rect.anchoredPosition = pos;
            }
            var res = await AppCore.Res.LoadAsync<Sprite>(iconPath, Token);
            // Skips the assignment if the mediator was destroyed during the await or the load
            // failed.
            if (!Destroyed && res.IsLoaded)
            {
                _view.Icon_Image.sprite = res.Result as Sprite;
                _view.Icon_Image.SetNativeSize();
            }
            // The end icon is optional; with no path, the prefab's own sprite stays.
            if (!endPath.IsNullOrEmpty())
            {
                res = await AppCore.Res.LoadAsync<Sprite>(endPath, Token);
                if (!Destroyed && res.IsLoaded)
                {
                    _view.End_Image.sprite = res.Result as Sprite;
                    _view.End_Image.SetNativeSize();
                }
            }

        }

        void ShowBar()
        {
            // Scales up from 0 over 0.5 s to the current scale, or to the scale HideBar saved.
            _view.Bar.transform.DOKill(true);
            if (_view.Bar.transform.localScale == Vector3.zero) _view.Bar.transform.localScale = _barScale;
            _view.Bar.transform.DOScale(0, 0.5f).From().SetLink(_view.Bar);
            _view.Bar.SetActive(true);
        }

        void UpPercent()
        {
            if (_isUpdateByProxy)
            {
                return;
            }
            // Clamped at _targetCount, so extra notices just re-tween to the end. For example,
            // with target 4, the third call sends the pointer to -280 + 3 × 143.5 = 150.5 and the
            // fill to 3/4 of its width.
            _currentCount++;
            if(_currentCount> _targetCount)
            {
                _currentCount = _targetCount;
            }
            _view.Pointer_RectTransform.DOAnchorPosX(_pointerStartX + _currentCount * _upFactor, 0.5f).SetLink(_view.Pointer);
            _view.Progress_RectTransform.DOAnchorPosX(_currentCount * _progressUpFactor, 0.5f).SetLink(_view.Progress);
        }
        void HideBar()
        {
            // DOKill(true) first completes any running scale tween, so localScale holds that
            // tween's end value.
            _view.Bar.transform.DOKill(true);
            // Saves only a nonzero scale, so a second hide does not overwrite the saved scale with
            // zero.
            if (_view.Bar.transform.localScale != Vector3.zero) _barScale = _view.Bar.transform.localScale;
            _view.Bar.transform.DOScale(0, 0.5f).SetLink(_view.Bar);
        }
        void SetUpdateProxy()
        {
            _isUpdateByProxy = true;
            AppCore.Facade.RegisterSceneProxy(new CursorProgressBarProxy());
            _pointerRange = _pointerEndX - _pointerStartX;
            _progressRange = _progressEndX;
            _proxy = AppCore.Facade.GetProxy<CursorProgressBarProxy>("CursorProgressBarProxy");
            // Disposes any earlier hook before adding a new one, so repeated calls do not stack
            // callbacks.
            _refObj?.Dispose();
            _refObj = new SObjectInternal();
            ChineseCharacterUtility.AddUpdate(_refObj, Update);
        }
        void Update(float t)
        {
            // The value t passed in by the update hook is used as the tween duration. For example,
            // CurrentPercent 0.5 puts the pointer at -280 + 0.5 × 574 = 7.
            _view.Pointer_RectTransform.DOAnchorPosX(_pointerStartX + _proxy.CurrentPercent * _pointerRange, t).SetLink(_view.Pointer);
            _view.Progress_RectTransform.DOAnchorPosX(_proxy.CurrentPercent * _progressRange, t).SetLink(_view.Progress);
        }

        public override void OnInitData()
        {

        }

        public override void OnInitWidget()
        {

        }
        protected override void OnRegistered()
        {
            // The bar starts inactive; ShowBar activates it.
            _view.Bar.SetActive(false);
        }

        protected override void OnRemoved()
        {
            // The proxy and the update hook exist only in proxy mode.
            if (_isUpdateByProxy)
            {
                AppCore.Facade.RemoveProxy("CursorProgressBarProxy");
                _refObj?.Dispose();
            }
        }
    }
}
