/*
 * Shows a short text toast whose background width follows the text length, fades it in, and after
 * three seconds fades it out and closes its window. A toast comes either from the view's initial
 * data when the mediator is registered, or from a SHOW_SIMPLE_TOAST notice carrying the text in
 * args[0]. A new notice first runs Reset, which cancels the pending auto-close, kills running
 * fades and restores full alpha, then sets the text and starts the fade-in. The cancellation
 * source is shared between AutoClose, Reset and OnRemoved so that only the latest toast closes the
 * window. All fades and the delay use unscaled time, so the toast still runs while Time.timeScale
 * is 0.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_SimpleToastMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_SimpleToastMediator";
        private readonly UI_Wnd_SimpleToastView _view;
        /// <summary>
        /// Token that the pending three-second delay waits on; it comes from _source when AutoClose
        /// creates one.
        /// </summary>
        private System.Threading.CancellationToken _token;
        private System.Threading.CancellationTokenSource _source;

        public UI_Wnd_SimpleToastMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_SimpleToastView;
        }
        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                AppCmd.SHOW_SIMPLE_TOAST,
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case AppCmd.SHOW_SIMPLE_TOAST:
                    // Reset must run first so an earlier toast's delay is cancelled and cannot
                    // close this new one.
                    Reset();
                    // args[0] must be a non-null string, because InitInfo reads its Length.
                    InitInfo((string)args[0]);
                    ShowToast();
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
            InitInfo((string)_view.data[0]);
        }

        /// <summary>
        /// Fire-and-forget: it creates a token source only when none exists, waits three unscaled
        /// seconds, then closes unless the wait was cancelled or the mediator is destroyed.
        /// </summary>
        private async void AutoClose()
        {
            if (!Destroyed && _source == null)
            {
                _source = AppCore.CreateTokenSource(default(System.Threading.CancellationToken));
                _token = _source.Token;
                // On cancellation the callback logs the state and a stack trace, which helps find
                // what ended the toast early.
                _token.Register(state =>
                {
                    Debug.Log($"Token被取消, state: {state}");
                    Debug.Log(new System.Diagnostics.StackTrace());
                }, true);
            }
            if(_source == null)
            {
                Debug.Log("Mediator已经被销毁，TokenSource为null");
            }
            // The second argument ignores time scale, and SuppressCancellationThrow turns
            // cancellation into a true result instead of an exception.
            bool isCanceled = await UniTask.DelaySeconds(3, true, cancellationToken: _token).SuppressCancellationThrow();
            if (!Destroyed && !isCanceled)
            {
                Close();
            }
        }
        protected override void OnRemoved()
        {
            // Cancelling ends any pending delay, so AutoClose will not call Close after removal.
            if (_source != null && !_source.IsCancellationRequested)
            {
                _source.Cancel();
            }
            if (_source != null)
            {
                _source.Dispose();
                _source = null;
            }
        }

        public override void OnShowed()
        {
            base.OnShowed();
            ShowToast();
        }
        /// <summary>
        /// 关闭
        /// </summary>
        private void Close()
        {
            // Both fades last 0.3 s in unscaled time, and SetLink stops each tween if its object
            // is destroyed; only the text fade's completion closes the window.
            _view.Bg_Image.DOFade(0, 0.3f).SetLink(_view.Bg).SetUpdate(true);
            _view.Info_TextMeshProUGUI.DOFade(0, 0.3f).SetLink(_view.Info).SetUpdate(true).OnComplete(() =>
            {
                AppCore.UI.Close(Main.UIs.WndSimpleToast);
            });
        }

        /// <summary>
        /// 初始化信息
        /// </summary>
        /// <param name="info"></param>
        private void InitInfo(string info)
        {
            _view.Info_TextMeshProUGUI.text = info;
            RectTransform rectTransform = _view.Bg_RectTransform;
            Vector2 sizeDelta = rectTransform.sizeDelta;
            // The width is a fixed 40 plus 20 per character; for example, a 5-character message
            // gives 40 + 5 × 20 = 140.
            sizeDelta.x = 40 + info.Length * 20;
            rectTransform.sizeDelta = sizeDelta;
        }

        /// <summary>
        /// 复原属性
        /// </summary>
        private void Reset()
        {
            if (_source != null && !_source.IsCancellationRequested)
            {
                _source.Cancel();
            }
            if (_source != null)
            {
                _source.Dispose();
                _source = null;
            }
            // DOKill(false) stops the fades without completing them, so a pending Close fade never
            // reaches OnComplete and never closes the window.
            _view.Bg_Image.DOKill(false);
            _view.Info_TextMeshProUGUI.DOKill(false);
            Color color = _view.Bg_Image.color;
            // Alpha is reset to 1 because ShowToast's From() fade goes from 0 up to the current
            // alpha; left at 0, the toast would stay invisible.
            color.a = 1;
            _view.Bg_Image.color = color;

            color = _view.Info_TextMeshProUGUI.color;
            color.a = 1;
            _view.Info_TextMeshProUGUI.color = color;
        }


        /// <summary>
        /// 显示提示
        /// </summary>
        private void ShowToast()
        {
            // From() makes the tween start at alpha 0 and rise to the current alpha over 0.1 s.
            _view.Bg_Image.DOFade(0, 0.1f).From().SetLink(_view.Bg).SetUpdate(true);
            _view.Info_TextMeshProUGUI.DOFade(0, 0.1f).From().SetLink(_view.Info).SetUpdate(true);
            AutoClose();
        }
    }
}
