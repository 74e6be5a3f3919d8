/*
 * Base for a review-question panel that holds the state its subclasses share: the two proxies, the
 * option widgets, the title voice clip, the guide tween and a cancellation source. Subclasses fill
 * in Show, Hide, SetOption and the guide, and pass answers to AnswerRight or AnswerError. A title
 * voice tap plays the clip through PlayClickAudio and blocks further taps for the clip's length,
 * until the delay ends or is cancelled. On TV devices the option buttons are registered with the
 * remote-control system through facade notifications. OnDispose stops the guide, cancels any
 * pending wait and removes the buttons and item config.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using App.Main;
using Babybus.CodingTools;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using Audio = XPI.Aud;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.OldWordReview {
    public class QuestionPanelWidgetBase : BaseWidget {

        protected OldWordReviewProxy _proxy;
        
        protected ResourceUtilityProxy _resourceUtilityProxy;

        protected readonly Color _normalColor = new Color(100f / 255, 151f / 255, 1, 1);
        protected readonly Color _errorColor = new Color(252f / 255, 134f / 255, 134f / 255, 1);
        protected readonly Color _rightColor = new Color(132f / 255, 210f / 255, 93f / 255, 1);

        /// <summary>
        /// Replaced by ResetCancellationToken; cancelling the old source ends a pending
        /// WaitForVoice early.
        /// </summary>
        protected CancellationTokenSource _cancellationTokenSource;
        
        protected QuestionPanelItemWidget[] _itemWidgets;

        protected GameObject _currentTitleObj;

        protected GameObject _defaultButtonObj;
        
        // 引导Tween
        protected Tween _guideTween;
        protected AudioClip _voiceClip;
        protected AudioClip _titleVoiceClip;
        protected WordLibrary _currentCharacterData;
        protected string _currentTerm;
        protected float _clipLength;
        /// <summary>
        /// True while the title voice plays, so WaitPlayTitleVoice returns at once and repeated
        /// taps cannot restart the clip.
        /// </summary>
        public   bool   isNotClick;

        protected GameObject[] _extraObjects;
        protected Tween        _extraTween;

        protected QuestionPanelWidgetBase(Transform transform) : base(transform) { }

        protected override void Initialize() {
            Init();
        }

        /// <summary>
        /// Fetches the proxies when Initialize runs; an override that uses _proxy or
        /// _resourceUtilityProxy must call this base first.
        /// </summary>
        protected virtual async void Init() {
            _proxy = AppCore.Facade.GetProxy<OldWordReviewProxy>("OldWordReviewProxy");
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
        }

        public virtual void InitData(WordLibrary currentCharacterData) {
            _currentCharacterData = currentCharacterData;
        }

        public virtual async UniTaskVoid Show() { }
        
        public virtual void Hide() { }

        public virtual void SetOption() { }
        #region 弹窗、音效相关

        /// <summary>
        /// Each accepted call cancels any earlier wait before playing. If PlayClickAudio returns
        /// false (no clip), the method returns without blocking taps.
        /// </summary>
        public virtual async UniTask WaitPlayTitleVoice() {
            if (isNotClick) {
                return;
            }
            ResetCancellationToken();
            if (PlayClickAudio()) {
                isNotClick = true;
                await WaitForVoice(_clipLength);
            }
        }

        private async UniTask<bool> WaitForVoice(float duration) {
            // SuppressCancellationThrow yields true on cancellation instead of throwing, and
            // isNotClick is cleared in both cases, so StopPlayTitleVoice or OnDispose also unlocks
            // taps.
            bool b = await UniTask.Delay(TimeSpan.FromSeconds(duration), cancellationToken: _cancellationTokenSource.Token).SuppressCancellationThrow();
            isNotClick = false;
            return b;
        }

        /// <summary>
        /// Cancels the pending wait, which frees isNotClick, then stops every clip on both voice
        /// channels.
        /// </summary>
        public void StopPlayTitleVoice() {
            ResetCancellationToken();
            Audio.CharacterVoice.StopAll(false, true);
            Audio.Voice.StopAll(false, true);
        }

        /// <summary>
        ///     默认播放点击音效，如果要自定义点击音效则继承此方法重写
        /// </summary>
        protected virtual bool PlayClickAudio() {
            if (_titleVoiceClip == null) {
                return false;
            }

            // The length returned by Play is kept in _clipLength and later read as seconds by
            // TimeSpan.FromSeconds in WaitForVoice.
            _clipLength = Audio.CharacterVoice.Play(_titleVoiceClip.name, _titleVoiceClip).Length;
            return true;
        }

        /// <summary>
        /// Cancels and disposes any old source before creating a new one, so the field is never
        /// null after this call, including after OnDispose.
        /// </summary>
        protected void ResetCancellationToken() {
            if (_cancellationTokenSource != null) {
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
            }

            _cancellationTokenSource = new CancellationTokenSource();
        }
        #endregion

        /// <summary>
        /// Stops the guide and turns off clicks on every option so no second answer can be given,
        /// then hides the tips image (0.1 is passed through to the proxy).
        /// </summary>
        protected virtual void AnswerRight(QuestionPanelItemWidget itemWidget) {
            StopGuide();
            CloseClick();
            _proxy.TipsImageSwitch(false, 0.1f);
        }

        /// <summary>
        /// Records the error and shows the tips image. It restarts the guide and removes only the
        /// wrong option from remote navigation, so focus cannot land on it again.
        /// </summary>
        protected virtual void AnswerError(QuestionPanelItemWidget itemWidget) {
            _proxy.CurrentWordAnswerError();
            _proxy.TipsImageSwitch(true, 0.1f);
            StartGuide();
            UnbindTVButton(itemWidget.gameObject);
        }

        protected virtual void CloseClick() {
            for (int i = 0; i < _itemWidgets.Length; i++) {
                _itemWidgets[i].CloseClick();
            }
        }

        #region 引导相关

        /// <summary>
        /// The base only kills the running tween; overrides that call base first keep at most one
        /// guide tween alive.
        /// </summary>
        protected virtual void StartGuide() {
            StopGuide();
        }

        protected virtual void StopGuide() {
            if (_guideTween != null) {
                _guideTween.Kill();
            }
        }

        #endregion

        protected override void OnDispose() {
            StopGuide();
            ResetCancellationToken();
            UnbindTVButton();
            RemoveBindTVConfig();
            base.OnDispose();
        }

        /// <summary>
        /// An explicitly set _defaultButtonObj wins. Otherwise the option with the smallest local x
        /// is taken; with x values 120, -80 and 40 the second item is chosen. Strict &lt; keeps the
        /// earlier item on ties. The method needs _itemWidgets to have at least one element.
        /// </summary>
        private GameObject GetDefaultButton() {
            if (this._defaultButtonObj != null)
                return this._defaultButtonObj;
            
            // 默认获取最左边的按钮
            Transform trans = this._itemWidgets[0].transform;
            float myPos = trans.localPosition.x;
            
            for (int i = 0; i < this._itemWidgets.Length; ++i)
            {
                float pos = this._itemWidgets[i].transform.localPosition.x;
                if (pos < myPos)
                {
                    trans = this._itemWidgets[i].transform;
                    myPos = pos;
                }
            }
            return trans.gameObject;
        }
        
        /// <summary>
        /// 添加遥控器配置
        /// </summary>
        /// <param name="bindMainObj">用于绑定的父对象</param>
        /// <param name="buttonObjs"></param>
        /// <param name="camera"></param>
        protected void AddBindTVConfig(GameObject bindMainObj, GameObject[] buttonObjs, Camera camera) {
            // Each button gets the same camera and a screen offset of (0, -20). itemObjs[i] is the
            // object just added for buttonObjs[i], because both lists grow in the same order.
            if (ChineseCharacterUtility.IsTV()) {
                List<GameObject> itemObjs = new List<GameObject>();
                RemoteControlItemConfig config = bindMainObj.AddComponent<RemoteControlItemConfig>();
                for (int i = 0; i < buttonObjs.Length; i++) {
                    RemoteControlItemConfigInfo itemInfo = new RemoteControlItemConfigInfo();
                    itemObjs.Add(buttonObjs[i].gameObject);
                    itemInfo.item             = itemObjs[i];
                    itemInfo.camera           = camera;
                    itemInfo.screenOffset     = new Vector2(0, -20);
                    config.configs.Add(itemInfo);
                }
                // The config component added to bindMainObj is handed to the remote system under
                // the default manifest.
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", TVRemoteProxy.DefaultManifestName, config);
            }
        }

        /// <summary>
        /// Only the manifest name is sent; no config object is passed.
        /// </summary>
        protected void RemoveBindTVConfig() {
            if (ChineseCharacterUtility.IsTV()) {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", TVRemoteProxy.DefaultManifestName);
            }
        }

        protected void BindTVButton() {
            // The buttons are registered first, then the cursor is shown, the default item is set,
            // custom navigation is selected and wrap-around is turned on.
            if (ChineseCharacterUtility.IsTV() && _itemWidgets != null && _itemWidgets[0].gameObject != null) {
                for (int i = 0; i < _itemWidgets.Length; i++) {
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button",
                                                    TVRemoteProxy.DefaultManifestName,
                                                    _itemWidgets[i].gameObject);
                }
            
                RemoteControlManager.IsShowCursor = true;
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", 
                                                TVRemoteProxy.DefaultManifestName,
                                                GetDefaultButton());
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", 
                                                TVRemoteProxy.DefaultManifestName,
                                                0, 
                                                RemoteControlNavigation.Mode.CUSTOM);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_warp_around", TVRemoteProxy.DefaultManifestName, 0, true);
            }
        }

        protected void UnbindTVButton() {
            // Unlike BindTVButton there is no IsTV check, so the remove notifications are sent on
            // every device; the cursor is hidden afterwards.
            if (_itemWidgets != null && _itemWidgets[0].gameObject != null) {
                for (int i = 0; i < _itemWidgets.Length; i++) {
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button",
                        TVRemoteProxy.DefaultManifestName,
                        _itemWidgets[i].gameObject);
                }
                RemoteControlManager.IsShowCursor = false;
            }
        }
        /// <summary>
        /// Removes one button only and leaves the cursor setting as it is.
        /// </summary>
        protected void UnbindTVButton(GameObject obj) {
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button",
                TVRemoteProxy.DefaultManifestName,
                obj);
        }
    }
}
