/*
 * Drives a global blocking spinner window. OnShowed reads the prompt text, a force flag and an
 * optional mask alpha from the view's data. A per-frame loop (OnUpdate) reveals the spinner only
 * after 0.2 seconds and closes it after 30 seconds unless forced, while a 0.25-second interval
 * mirrors the loading graphic. Close waits a further 0.2 seconds on a cancellation token, so a new
 * show arriving in that gap cancels the hide and keeps the window up. HideWaitting hides the
 * window, stops the interval, optionally reports how long the wait lasted, and releases the
 * remote-control and back-key hooks opened by OpenTvManifest.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TMPro;

namespace Hotfix.ChineseCharacter
{

    /// <summary>
    /// UI_Wnd_NativeWaitingMediator 窗口界面，全局等待菊花转界面窗口
    /// </summary>
    public class UI_Wnd_NativeWaitingMediator : ViewMediator
    {
        #region 成员变量
        /// <summary>
        /// 视图标识, 值为 "UI_Wnd_NativeWaitingMediator"
        /// </summary>
        public new const string NAME = "UI_Wnd_NativeWaitingMediator";

        private readonly UI_Wnd_NativeWaitingView _view;
        
        private bool _isLoad;
        private bool _isForceShow; // 是否强制等待
        /// <summary>
        /// Seconds accumulated by OnUpdate since the last OnShowed; compared against 0.2 to reveal
        /// the spinner and against 30 to time out.
        /// </summary>
        private float _timer;
        /// <summary>
        /// Per-frame loop handler created in OnInitWidget and removed in OnRemoved.
        /// </summary>
        private ILRuntime.Redstone.ITimeHandler _updateTimeHnadler;
        /// <summary>
        /// 0.25-second interval handler: started by OnUpdate when the spinner is revealed and
        /// stopped by HideWaitting.
        /// </summary>
        private ILRuntime.Redstone.ITimeHandler _intervalTimeHandler;
        private System.Threading.CancellationTokenSource _hideTokenSource; // 用于取消延时动画的TokenSource
        /// <summary>
        /// True between OnShowed and HideWaitting; OnUpdate does nothing while it is false, and
        /// HintView uses it to tell a repeated show from a fresh one.
        /// </summary>
        private bool _isShow;
        /// <summary>
        /// Set once the spinner is actually revealed; Close uses it to choose between an instant
        /// hide and the delayed hide.
        /// </summary>
        private bool _isActiveView;
        /// <summary>
        /// True when the caller supplied a mask alpha in data[2]; ShowView then leaves the mask
        /// colour alone instead of fading it.
        /// </summary>
        private bool _isControlMask;
        private float _showingTime; // 用于打点记录等待时长
        /// <summary>
        /// Set only by the COUNT_WAITING_UI notice and cleared by OnShowed, so that notice must
        /// arrive after the window is shown for the wait to be reported.
        /// </summary>
        private bool _isNeedCountTime;
        private string _waitingFor;
        /// <summary>
        /// Alternates between 1 and -1 and is applied as the loading graphic's X scale.
        /// </summary>
        private int _scaleX=1;
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public UI_Wnd_NativeWaitingMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_NativeWaitingView;
        }

        #region 通知

        /// <summary>
        /// 获取通知监听名称列表
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            var noticeList = new List<string>();
            noticeList.Add(AppCmd.CLOSE_WAITING_UI);
            noticeList.Add(AppCmd.CLOSE_WAITING_UI_IMMEDIATELY);
            noticeList.Add(AppCmd.COUNT_WAITING_UI);
            return noticeList;
        }
        
        /// <summary>
        /// 处理通知
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            // CLOSE_WAITING_UI_IMMEDIATELY hides at once, while CLOSE_WAITING_UI goes through
            // Close and its short delay.
            switch (name)
            {
                // 处理通知: 请求立即关闭等待窗口
                case AppCmd.CLOSE_WAITING_UI_IMMEDIATELY:
                    HideWaitting();
                    break;
                // 处理通知: 请求关闭等待窗口
                case AppCmd.CLOSE_WAITING_UI:
                    Close();
                    break;
                // 处理通知: 请求开启计时
                case AppCmd.COUNT_WAITING_UI:
                    _isNeedCountTime = true;
                    // args[0] must be a string naming what is being waited for; HideWaitting sends
                    // it with the measured duration.
                    _waitingFor = (string) args[0];
                    break;
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// 初始化界面数据
        /// </summary>
        /// <remarks>可重写此方法，以实现初始化界面数据的逻辑</remarks>
        public override void OnInitData()
        {
        }

        /// <summary>
        /// 初始化界面组件
        /// </summary>
        /// <remarks>可重写此方法, 以实现初始化界面组件的逻辑</remarks>
        public override void OnInitWidget()
        {
            // Without a current scene no timers are created, so OnUpdate never runs and the
            // spinner is never revealed.
            if (ILRuntime.Redstone.SGlobal.CurrentScene == null)
            {
                return;
            }
            _updateTimeHnadler = ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddFrameLoop(ILRuntime.Redstone.SGlobal.CurrentScene, OnUpdate, true);
            // The interval is created here, but the spinner animation only starts when OnUpdate
            // calls Start after the 0.2-second delay.
            _intervalTimeHandler = ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddInterval(ILRuntime.Redstone.SGlobal.CurrentScene, IntervalCall, 0.25f, false, false);
        }

        private void IntervalCall(int t)
        {
            // Flipping the sign each tick gives 1 → -1 → 1, mirroring the graphic horizontally
            // every 0.25 seconds; a full cycle takes 0.5 seconds.
            _scaleX *= -1;
            _view.LoadingView.transform.localScale = new Vector3(_scaleX, 1, 1);
        }

        #endregion

        #region 内部方法

        /// <summary>
        /// 注册
        /// </summary>
        protected override void OnRegistered()
        {
            BindTvButtons();
        }

        /// <summary>
        /// 移除
        /// </summary>
        protected override void OnRemoved()
        {
            // Both frame handlers are removed so the scene's time system stops calling into this
            // mediator after removal.
            if (_updateTimeHnadler != null)
            {
                ILRuntime.Redstone.SGlobal.CurrentScene?.Time?.Remove(_updateTimeHnadler);
            }
            if (_intervalTimeHandler != null)
            {
                ILRuntime.Redstone.SGlobal.CurrentScene?.Time?.Remove(_intervalTimeHandler);
            }
            // Cancelling makes a pending Close await finish as canceled, so it skips HideWaitting.
            if (_hideTokenSource != null && !_hideTokenSource.IsCancellationRequested)
            {
                _hideTokenSource.Cancel();
            }
            if (_hideTokenSource != null)
            {
                _hideTokenSource.Dispose();
                _hideTokenSource = null;
            }
            CloseTvManifest();
        }
        
        /// <summary>
        /// 当 UI 的显示过程结束, 过渡动画播放完毕时, 调用此方法, 子类重写此方法可监听此时刻
        /// </summary>
        public override void OnShowed()
        {
            base.OnShowed();
            // The graphic and text start hidden; ShowView reveals them once 0.2 seconds have
            // passed.
            _view.LoadingView.SetActive(false);
            _view.Info_TextMeshProUGUI.gameObject.SetActive(false);
            _isForceShow = false; // 是否强制等待
            string str = string.Empty;
            // Data layout: [0] prompt text, [1] bool force flag, [2] int mask alpha. For example,
            // {"", true, 128} shows the default text, never times out, and sets the mask alpha to
            // 128 of 255.
            if (_view.data != null && _view.data.Length > 0)
            {
                str = _view.data[0].ToString();
            }

            if (string.IsNullOrEmpty(str))
            {
                str = "请稍候…";
            }

            _view.Info_TextMeshProUGUI.text = str; // 菊花转下面的提示文案
            if (_view.data?.Length > 1)
            {
                _isForceShow = (bool) _view.data[1]; // 是否强制显示菊花转
            }

            _timer = 0; // 大于某个等待时间(30s)自动隐藏
            // HintView must run before the mask branch, because its result tells whether a
            // previous show was still active.
            var hadHint = HintView(); // 如果菊花转已经显示了就要隐藏之后再显示
            if (_view.data?.Length > 2)
            {
                // The int is narrowed to a byte for the colour, so it is expected to fall within
                // 0–255.
                var alpha = (int) _view.data[2];
                _view.Mask_Image.color = new Color32(0, 0, 0, (byte) alpha);
                _isControlMask = true;
            }
            else
            {
                _isControlMask = false;
                if (!hadHint)
                {
                    // An alpha of 1 of 255 keeps the mask nearly invisible during the first 0.2
                    // seconds; ShowView later fades it to 0.78.
                    _view.Mask_Image.color = new Color32(0, 0, 0, 1);
                }
                else
                {
                    // On a repeated show _isActiveView stays true, so ShowView will not run again
                    // and the manifest is reopened here instead.
                    OpenTvManifest();
                }
            }

            _isShow = true;
            // Start time for the duration that HideWaitting may report.
            _showingTime = Time.realtimeSinceStartup;
            // Clears any counting request left over from the previous show.
            _isNeedCountTime = false;
            _waitingFor = null;
        }

        // 响应开始菊花转
        private void OnUpdate(float time)
        {
            if (!_isShow)
            {
                return;
            }
            // _timer sums the values passed each frame; at 0.0167 per frame (60 fps) it passes 0.2
            // on the 12th frame.
            _timer += time;
            
            // The _isActiveView check means the spinner is revealed and the interval started only
            // once per show.
            if (_timer > 0.2f && !_isActiveView)
            {
                _isActiveView = true;
                ShowView();
                _intervalTimeHandler.Start();
            }
            // A forced show skips the 30-second timeout and stays until it is explicitly closed.
            if (_isForceShow)
            {
                return;
            }
            if (_timer > 30)
            {
                // A timeout still goes through Close, so the delayed hide applies here as well.
                TimeOut();
            }
        }

        /// <summary>
        /// Returns true when the window is already showing, after cancelling any pending delayed
        /// hide. Otherwise it resets the spinner to its hidden state and returns false.
        /// </summary>
        private bool HintView()
        {
            if (_isShow)
            {
                // 如果已经显示菊花转了,取消正在进行的延时隐藏
                if (_hideTokenSource != null && !_hideTokenSource.IsCancellationRequested)
                {
                    _hideTokenSource.Cancel();
                }
                if (_hideTokenSource != null)
                {
                    _hideTokenSource.Dispose();
                    _hideTokenSource = null;
                }

                return true;
            }
            //隐藏背景板
            _isActiveView = false;
            // Stops a running mask fade so it cannot overwrite the mask colour that OnShowed is
            // about to set.
            _view.Mask_Image.DOKill();
            _view.Info.SetActive(false);
            _view.LoadingView.SetActive(false);
            return false;
        }
        
        private void ShowView()
        {
            // 显示菊花转
            OpenTvManifest();
            if (!_isControlMask)
            {
                //持续待机状态
                _view.Mask_Image.DOFade(0.78f, 0.1f).SetLink(_view.Mask);
            }
            _view.Info.SetActive(true);
            _view.LoadingView.SetActive(true);
            _view.Info_TextMeshProUGUI.gameObject.SetActive(true);
            _isActiveView = true;
        }
        
        private void TimeOut()
        {
            Close();
        }

        private async void Close()
        {
            // If Close arrives before the 0.2-second reveal, nothing was ever visible, so the
            // window is hidden at once.
            if (!_isActiveView)
            {
                HideWaitting();
                return;
            }
            // An existing source is reused, so overlapping Close calls share one token; HintView
            // cancels and disposes it on a repeated show.
            if (!Destroyed && _hideTokenSource == null)
            {
                _hideTokenSource = AppCore.CreateTokenSource(default(System.Threading.CancellationToken));
                // Logs the cancellation and the stack trace at the point where the token was
                // cancelled.
                _hideTokenSource.Token.Register((object state) =>
                {
                    Debug.Log(string.Format("新建Token被取消, state: {0}", state));
                    Debug.Log(new System.Diagnostics.StackTrace());
                }, true);
            }
            // Waits 0.2 seconds with time scale ignored (second argument true), so the delay still
            // ends while timeScale is 0. SuppressCancellationThrow returns true instead of
            // throwing when the token is cancelled.
            var isCanceled = await Cysharp.Threading.Tasks.UniTask.DelaySeconds(0.2f, true, Cysharp.Threading.Tasks.PlayerLoopTiming.Update, _hideTokenSource.Token).SuppressCancellationThrow();
            // The Destroyed check prevents hiding through a mediator that has already been torn
            // down.
            if(!Destroyed && !isCanceled)
            {
                HideWaitting();
            }
        }

        private void HideWaitting()
        {
            // Clearing _isShow stops OnUpdate and makes the next OnShowed count as a fresh show.
            _isShow = false;
            AppCore.UI.Hide(Main.UIs.WndNativeWaiting);
            _intervalTimeHandler.Stop();
            if (_isNeedCountTime)
            {
                // Duration in real seconds: shown at 10.0 and hidden at 12.5 gives 2.5.
                _showingTime = Time.realtimeSinceStartup - _showingTime;
                if (!string.IsNullOrEmpty(_waitingFor))
                {
                    // The duration is reported only when a non-empty name was supplied with
                    // COUNT_WAITING_UI.
                    AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME)
                        .SendLoadingTime(_waitingFor, _showingTime);
                }
            }

            _isNeedCountTime = false;
            _waitingFor = null;
            // Releases the remote-control manifest and the back-key handler opened by
            // OpenTvManifest.
            CloseTvManifest();
        }

        private void BindTvButtons()
        {
            // On TV the manifest is added once at registration; OpenTvManifest and CloseTvManifest
            // then only open and close it.
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            SendNotification(TVRemoteControllerCmds.ADD_MANIFEST, NAME);
        }

        private void OpenTvManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                SendNotification(TVRemoteControllerCmds.OPEN_MANIFEST, NAME);
                // While waiting on TV, the remote cursor is hidden and locked.
                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
                SendNotification(TVRemoteControllerCmds.SET_CURSOR_LOCK_CONFIG, NAME, Babybus.Evo.RemoteControl.CursorLockConfig.Locked);
            }

            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        private void CloseTvManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                SendNotification(TVRemoteControllerCmds.CLOSE_MANIFEST, NAME);
            }

            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
        /// <summary>
        /// Does nothing and always returns true, so a back press leaves the waiting window open.
        /// </summary>
        private bool OnPressEscape()
        {
            return true;
        }
        #endregion
    }
}
