/*
 * Shows an offline notice. On show it closes the waiting spinner, announces itself, moves to the
 * front, plays a voice prompt, and may pause the game when the config proxy says the current scene
 * pauses while offline. The close, continue and settings buttons, the Start key on a TV remote and
 * the back key off TV all lead to Hide. Hide stops the voice, undoes only a pause this window
 * made, announces the hide and releases remote-control hooks. On TV the continue and settings
 * buttons are hidden and Close is the single remote-control button.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 这是一个窗口界面，离线操作提示窗口1
    /// </summary>
    public class UI_Wnd_OfflineTipMediator : ViewMediator
    {
        #region 成员变量
        /// <summary>
        /// 视图标识, 值为 "UI_Wnd_OfflineTipMediator"
        /// </summary>
        public new const string NAME = "UI_Wnd_OfflineTipMediator";

        private readonly UI_Wnd_OfflineTipView _view;

        private ConfigProxy _configProxy;
        /// <summary>
        /// Notification name taken from data[0]; OnClickConfirm sends it to open a settings window,
        /// and an empty value sends nothing.
        /// </summary>
        private string _settingCmd;
        /// <summary>
        /// True only after PauseGame ran, so Hide resumes only a pause this window itself made.
        /// </summary>
        private bool _isNeedUnPauseGame;
        /// <summary>
        /// Saved by PauseGame before the depth is raised to 99, and restored by UnpauseGame.
        /// </summary>
        private float _oriUICameraDepth;   //UI默认的深度
        /// <summary>
        /// Set only when the voice actually loaded; StopAudio checks it for null.
        /// </summary>
        private IAudioPlaybackInfo _audioInfo;
        
        /// <summary>
        /// The first OpenTvManifest on TV binds the manifest and close button; later shows only
        /// reopen the manifest.
        /// </summary>
        private bool _isBindTvButton;
        /// <summary>
        /// Manifest key recorded at a remote press and checked at release.
        /// </summary>
        private string _currentManifestKey;
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public UI_Wnd_OfflineTipMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_OfflineTipView;
        }

        #region 通知

        /// <summary>
        /// 获取通知监听名称列表
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            var noticeList = new List<string>();
            noticeList.Add(AppCmd.SIMULATE_CLICK_CLOSE_WINDOW);
            return noticeList;
        }

        /// <summary>
        /// 处理通知
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // 处理通知: 模拟点击窗口中的close按钮
                case AppCmd.SIMULATE_CLICK_CLOSE_WINDOW:
                    // A simulated close takes the same path as pressing the close button.
                    OnClickClose();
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
        }

        #endregion

        #region 内部方法

        /// <summary>
        /// 注册
        /// </summary>
        protected override void OnRegistered()
        {
            // Close is wired on every platform; continue and settings are wired only off TV, where
            // they are visible.
            _view.Close_Button.onClick.AddListener(OnClickClose);
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>(ConfigProxy.NAME);
            if (ChineseCharacterUtility.IsTV())
            {
                _view.Setting.SetActive(false);
                _view.Continue.SetActive(false);
                // With both side buttons hidden on TV, the title is moved to its anchor's centre.
                _view.Title.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            }
            else
            {
                _view.Continue_Button.onClick.AddListener(OnClickContinue);
                _view.Setting_Button.onClick.AddListener(OnClickConfirm);
            }

        }

        /// <summary>
        /// 移除
        /// </summary>
        protected override void OnRemoved()
        {
            _view.Close_Button.onClick.RemoveAllListeners();
            _view.Continue_Button.onClick.RemoveAllListeners();
            _view.Setting_Button.onClick.RemoveAllListeners();
            CloseTvManifest();
        }
        
        /// <summary>
        /// 当 UI 的显示过程结束, 过渡动画播放完毕时, 调用此方法, 子类重写此方法可监听此时刻
        /// </summary>
        public override void OnShowed()
        {
            base.OnShowed();
            // data[0] is required; its ToString becomes the settings command.
            _settingCmd = _view.data[0].ToString();
            
            // 主动关闭菊花转
            SendNotification(AppCmd.CLOSE_WAITING_UI);
            // 通知到兄弟, 已弹出断网提示
            SendNotification(AppCmd.OFFLINE_TIP_SHOWED);

            // Moving to the last sibling draws this window above its siblings.
            _view.transform.SetAsLastSibling();

            // Reset before CheckPauseGame so a flag left from an earlier show cannot trigger an
            // unpause.
            _isNeedUnPauseGame = false;
            CheckPauseGame();
            PlayAudioAsync();   
            
            OpenTvManifest();
        }
        
        private async void PlayAudioAsync()
        {
            var audioInfo = await Audio.Voice.PlayAsync("_com/audio/voice/vhzty00004.ogg", new PlayOptions
            {
                PlayPolicy = PlayPolicy.StopAndPlay,
            }, Token);
            // The result is kept only if the mediator still exists and the clip loaded.
            if (!Destroyed && audioInfo.IsLoaded)
            {
                _audioInfo = audioInfo;
            }
        }

        private void StopAudio()
        {
            if (_audioInfo != null && _audioInfo.IsPlaying)
            {
                _audioInfo.Stop(false, true);
            } 
        }
        
        private void CheckPauseGame()
        {
            if (_configProxy.CheckCurrentSceneOffLinePause())
            {
                // If timeScale is already 0, the game was paused elsewhere, so this window neither
                // pauses it nor later resumes it.
                if (UnityEngine.Time.timeScale > 0)
                {
                    PauseGame();
                }
            }
        }

        private void PauseGame()
        {
            _isNeedUnPauseGame = true;
            UnityEngine.Time.timeScale = 0f;
            SendNotification(AudioPlayManagerCmds.PAUSE_AUDIO);
            SendNotification(AppCmd.CLICK_PAUSE_BUTTON);
            
            // 需要将UI摄像机扣上，否则会被暂停按钮的背景面板遮挡
            if (null != AppCore.UI.UICamera)
            {
                // The original depth is saved before being overwritten, so UnpauseGame can restore
                // it.
                _oriUICameraDepth = AppCore.UI.UICamera.depth;
                AppCore.UI.UICamera.depth = 99;
            }
        }

        private void UnpauseGame()
        {
            _isNeedUnPauseGame = false;

            SendNotification(AppCmd.CLICK_CONTINUE_BUTTON);
            // The time scale is set to exactly 1 on resume.
            UnityEngine.Time.timeScale = 1f;
            SendNotification(AudioPlayManagerCmds.UNPAUSE_AUDIO);
            
            if (null != AppCore.UI.UICamera)
            {
                AppCore.UI.UICamera.depth = _oriUICameraDepth;
            }
        }


        private void OnClickConfirm()
        {
            // The tip is hidden, and the game resumed if this window paused it, before the
            // settings command is sent.
            Hide();
            if(!string.IsNullOrEmpty(_settingCmd))
            {
                // 拉起指定设置窗口
                SendNotification(_settingCmd);
            }
        }
        
        private void OnClickContinue()
        {
            Hide();
        }

        private void OnClickClose()
        {
            Hide();
        }

        private void Hide()
        {
            AppCore.UI.Hide(Main.UIs.WndOfflineTip);
            StopAudio();
            // Resumes only when this window paused the game itself.
            if (_isNeedUnPauseGame)
            {
                UnpauseGame();
            }
            // 隐藏断网提示
            SendNotification(AppCmd.OFFLINE_TIP_HIDE);
            CloseTvManifest();
        }

        private void BindTvButtons()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
            _isBindTvButton = true;
            SendNotification(TVRemoteControllerCmds.ADD_MANIFEST, NAME);
            var manifest =
                RemoteControlManager.GetManifest<RemoteControlListManifest>(
                    NAME);
            if (manifest != null)
            {
                // 关闭按键发射器，否则焦点会在待机界面消失
                manifest.isHideCursorWhenPressEnter = false;
            }
            // Registers the close button as a remote-control target in this window's manifest.
            SendNotification(TVRemoteControllerCmds.ADD_BUTTON, NAME, _view.Close);

        }

        private void OpenTvManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // The first show binds the manifest, which also adds it; later shows just reopen
                // it.
                if (_isBindTvButton)
                {
                    SendNotification(TVRemoteControllerCmds.OPEN_MANIFEST, NAME);
                }
                else
                {
                    BindTvButtons();
                }

                // 必须这么做，因为 ShowTipManiFest 会导致焦点变化
                SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, NAME, _view.Close);
                // Both handlers are attached to HandlePress, and CloseTvManifest removes the same
                // pair.
                RemoteControlManager.Caster.Add(RemoteControlManager.HandlePress, OnPressTVButton);
                RemoteControlManager.Caster.Add(RemoteControlManager.HandlePress, OnReleaseTVButton);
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
                // On close the remote cursor is hidden and the press handlers are detached.
                RemoteControlManager.IsShowCursor = false;
                SendNotification(TVRemoteControllerCmds.CLOSE_MANIFEST, NAME);
                RemoteControlManager.Caster.Remove(RemoteControlManager.HandlePress, OnPressTVButton);
                RemoteControlManager.Caster.Remove(RemoteControlManager.HandlePress, OnReleaseTVButton);
            }

            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
        private bool OnPressEscape()
        {
            // Off TV with the back button enabled, back closes the notice. On TV it does nothing
            // here, and it always returns true.
            if (!ChineseCharacterUtility.IsTV() && ChineseCharacterUtility.IsOpenBackButton())
            {
                OnClickClose();
            }
            return true;
        }
        private void OnPressTVButton(object buttonObject) 
        {
            // Records which manifest was current when the key went down.
            _currentManifestKey = RemoteControlManager.CurrentManifest.key;
        }

        private void OnReleaseTVButton(object buttonObject) 
        {
            // Acts only when the press started while this window's manifest was current. The key
            // is cleared on every release so it cannot carry over to a later press.
            if (_currentManifestKey != NAME)
            {
                _currentManifestKey = null;
                return;
            }
            _currentManifestKey = null;
            var button = (RemoteControlButton) buttonObject;
            // Only the Start button closes the notice; other buttons are ignored.
            if (button == RemoteControlButton.Start)
            {
                OnClickClose();
            }
        }
        #endregion
    }
}
