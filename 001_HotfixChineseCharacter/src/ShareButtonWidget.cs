/*
 * Shows a share button in one of three forms: a sprite loaded from a server URL, a video button,
 * or a default icon. The default icon is used when loading fails, when it times out, or when
 * ShareInformationProxy reports a reward that cannot be claimed. The public InitButton overloads
 * either pick URLs from the proxy or take a video URL directly, then reset the visuals and start
 * either the video widget or TryShowIcon. For icon loads, a coroutine marks a timeout after
 * timeLimit seconds and falls back to the default; the ready handlers stop that coroutine, show
 * the matching child, send a show notification, invoke the success callback and play narration.
 * Clicks send a share notification carrying the login source, then call the click callback.
 */
using System;
using App.Main;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 分享按钮
    /// </summary>
    public class ShareButtonWidget : BaseWidget
    {
        public Button Self_Button { get; private set; }

        public GameObject ShareIcon { get; private set; }
        public Image ShareIcon_Image { get; private set; }

        public GameObject DefaultIcon { get; private set; }
        public Image DefaultIcon_Image { get; private set; }

        public GameObject VideoButton { get; private set; }
        public VideoButtonWidget VideoButton_Widget { get; private set; }

        public const string AB = "_com/prefab/sharebutton.prefab";

        /// <summary>
        /// Seconds allowed before an icon load counts as failed. It is copied to the video widget
        /// on each Reset, so a change takes effect from the next Reset.
        /// </summary>
        public float timeLimit = 2;
        /// <summary>
        /// When false, a failure hides the whole button instead of showing the default icon, and
        /// _isButtonReady stays false.
        /// </summary>
        public bool isFailShowDefault = true;

        //上报按钮点击
        private Action _clickCallback;
        //按钮初始化失败
        private Action _failCallback;
        //按钮初始化成功
        private Action _successCallback;
        //角色是什么，审核的按钮显示不一样
        private LoginSource _loginSource;
        //超时
        private bool _isOutOfTime = false;
        //超时计时器
        private CoroutineID _waitTimeOutCor;
        //引用
        private ISObject _refObj;
        //按钮初始化完成
        private bool _isButtonReady;
        //旁白
        private string _narrationAudioUrl;
        //是否是展示默认
        private bool _isShowDefault = false;
        
        /// <summary>
        /// Set by Cancel and cleared by the InitButton overloads that take callbacks. A video that
        /// becomes ready after Cancel is not shown.
        /// </summary>
        private bool _isCancel = false;

        protected override void Initialize()
        {
            base.Initialize();

            // The owner object for the timeout coroutine must exist before any icon load can start
            // that coroutine.
            _refObj = new SObjectInternal();
            Self_Button.onClick.AddListener(ButtonClicked);
        }

        /// <summary>
        /// 初始化按钮
        /// </summary>
        /// <param name="loginSource">谁初始化的按钮</param>
        /// <param name="clickCallback">分享按钮点击回调</param>
        /// <param name="failCallback">按钮初始化失败回调——new</param>
        /// <param name="successCallback">按钮初始化成功回调</param>
        public void InitButton(LoginSource loginSource, Action clickCallback = null, Action failCallback = null, Action successCallback = null, bool putConfig = false)
        {
            _clickCallback = clickCallback;
            _failCallback = failCallback;
            _successCallback = successCallback;
            _isCancel =false;

            //使用的是点击分享按钮展示的配置
            ShareInformationProxy proxy = AppCore.Facade.GetProxy<ShareInformationProxy>("ShareInformationProxy");
            // A true putConfig forces the configured URLs even when a reward exists and cannot be
            // claimed. For example, CheckHasReward true, IsCanGetReward false and putConfig false
            // go to ShowDefault.
            if ((!proxy.CheckHasReward() || proxy.IsCanGetReward) | putConfig)
            {
                InitButton(proxy.GetShareButtonUrl(),
                    proxy.GetShareButtonVideoUrl(), 
                    proxy.GetNarrationAudioUrl(),
                    loginSource, 
                    clickCallback, 
                    failCallback, 
                    successCallback);
                return;
            }
            // Stored here because ButtonClicked sends it with the share notification even when the
            // default icon is shown.
            _loginSource = loginSource;
            ShowDefault();
        }

        public void Cancel()
        {
            // Only blocks a video that becomes ready later. An icon load already in flight is
            // unaffected, because only VideoButtonReady checks _isCancel.
            _isCancel = true;
            VideoButton_Widget.Cancel();
        }
        
        /// <summary>
        /// 指定弹窗类型初始化按钮
        /// </summary>
        /// <param name="popUpType"></param>
        /// <param name="loginSource"></param>
        /// <param name="clickCallback">分享按钮点击回调</param>
        /// <param name="failCallback">按钮初始化失败回调——new</param>
        /// <param name="successCallback">按钮初始化成功回调</param>
        public void InitButton(PopUpType popUpType, LoginSource loginSource, Action clickCallback = null, Action failCallback = null, Action successCallback = null)
        {
            _clickCallback = clickCallback;
            _failCallback = failCallback;
            _successCallback = successCallback;
            _isCancel = false;
            
            //使用的是点击分享按钮展示的配置
            ShareInformationProxy proxy = AppCore.Facade.GetProxy<ShareInformationProxy>("ShareInformationProxy");
            // Makes the same choice as the other overload, but looks up the URLs per popUpType and
            // has no putConfig override.
            if (!proxy.CheckHasReward() || proxy.IsCanGetReward)
            {
                InitButton(proxy.GetShareButtonUrl(popUpType),
                    proxy.GetShareButtonVideoUrl(popUpType),
                    proxy.GetNarrationAudioUrl(),
                    loginSource, 
                    clickCallback, 
                    failCallback, 
                    successCallback);
                return;
            }
             _loginSource = loginSource;
            ShowDefault();
        }

        private void InitButton(string picUrl, string videoUrl, string audioUrl, LoginSource loginSource,  Action clickCallback = null, Action failCallback = null, Action successCallback = null)
        {
            //已经有动作了
            if (_isButtonReady && _loginSource == loginSource)
            {
                gameObject.SetActive(true);
                if (VideoButton_Widget.IsVideoReady)
                    VideoButton_Widget.Play();
                _successCallback?.Invoke();
                //修改成默认显示先旁白,然后展示按钮
                if (!_isShowDefault) 
                    PlayAudio();
                return;
            }
            // Reset hides all children and the button itself, so nothing is visible until a ready
            // or fail handler runs.
            Reset();
            _loginSource = loginSource;
            
            if (isFailShowDefault && DefaultIcon_Image.sprite == null)
            {
                Log.Info($"----分享按钮默认图片未赋值, 请确认是否有误----", Color.red);
            }
            
            //如果图片地址为空
            if(StringExtention.IsNullOrEmpty(picUrl))
            {
                VideoButton.SetActive(true);
                gameObject.SetActive(true);
                VideoButton_Widget.Init(videoUrl, null, ButtonInitFail, VideoButtonReady, true);
            }
            else
            {
                TryShowIcon(picUrl);
            }

            // PlayAudio reads this field when a ready handler fires, so narration follows the URL
            // from the most recent call.
            _narrationAudioUrl = audioUrl;
        }

        /// <summary>
        /// Takes the video URL directly, skipping the proxy lookup and narration. It calls
        /// InitUseUrl instead of Init and leaves the stored callbacks and _isCancel as they are.
        /// </summary>
        public void InitButton(string videoUrl, LoginSource loginSource)
        {
            //已经有动作了
            if (_isButtonReady && _loginSource == loginSource)
            {
                gameObject.SetActive(true);
                if (VideoButton_Widget.IsVideoReady)
                    VideoButton_Widget.Play();
                _successCallback?.Invoke();
                return;
            }
            Reset();
            _loginSource = loginSource;

            VideoButton.SetActive(true);
            gameObject.SetActive(true);
            VideoButton_Widget.InitUseUrl(videoUrl, null, ButtonInitFail, VideoButtonReady);
            // Replaces any existing ButtonClicked listener, so one click calls ButtonClicked once.
            Self_Button.onClick.RemoveListener(ButtonClicked);
            Self_Button.onClick.AddListener(ButtonClicked);
        }

        /// <summary>
        /// 按钮重置
        /// </summary>
        public void Reset()
        {
            DefaultIcon.SetActive(false);
            ShareIcon.SetActive(false);
            VideoButton.SetActive(false);

            gameObject.SetActive(false);

            VideoButton_Widget.timeLimit = timeLimit;
            // Clearing _isOutOfTime lets the next load's ready handlers run. Clearing
            // _isButtonReady makes the next InitButton reload instead of reshowing.
            _isButtonReady = false;
            _isOutOfTime = false;
        }

        /// <summary>
        /// 隐藏按钮
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private async void TryShowIcon(string url)
        {
            // The timeout starts before the await, and whichever finishes first decides the
            // result. A timeout sets _isOutOfTime and shows the default, so a sprite that arrives
            // later is dropped.
            StartCheckOutTime();
            var icon = await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").LoadServerSprite(url, Token);

            //超时了
            if (IsDisposed) 
                return;

            // _isOutOfTime is cleared by Reset, so only a timeout of this load returns here.
            if (_isOutOfTime) 
                return;

            //加载失败认定为按钮加载失败，显示默认配置
            if(icon == null)
            {
                // Stops the timer first so the timeout cannot call ButtonInitFail a second time.
                StopWaitCor();
                ButtonInitFail();
                return;
            }

            ShareIcon_Image.sprite = icon;
            ShareIcon_Image.SetNativeSize();

            IconButtonReady();
        }

        /// <summary>
        /// 按钮被点击
        /// </summary>
        private void ButtonClicked()
        {
            // Sends the stored login source as the notification body, then runs the caller's
            // callback.
            AppCore.Facade.SendNotification("shareinformationcmds_share_information", _loginSource);
            _clickCallback?.Invoke();
        }

        public void ResetButtonClicked()
        {
            // Removes every listener, including ButtonClicked, so later clicks only call the click
            // callback and send no share notification. A later InitButton(videoUrl, loginSource)
            // adds ButtonClicked back alongside it.
            Self_Button.onClick.RemoveAllListeners();
            Self_Button.onClick.AddListener(SimpleButtonClick);
        }

        /// <summary>
        /// 按钮被点击
        /// </summary>
        private void SimpleButtonClick()
        {
            _clickCallback?.Invoke();
        }

        #region 各种处理

        /// <summary>
        /// 开启超时计时
        /// </summary>
        private void StartCheckOutTime()
        {
            // Stopping first means only the newest timeout coroutine stays tracked in
            // _waitTimeOutCor.
            StopWaitCor();
            _waitTimeOutCor = SGlobal.CurrentScene.Coroutine.Add(_refObj, WaitOutOfTime());
        }

        /// <summary>
        /// 停止计时协程
        /// </summary>
        protected void StopWaitCor()
        {
            // A null ID means no timeout has been started yet.
            if (_waitTimeOutCor != null)
                SGlobal.CurrentScene.Coroutine.Remove(_waitTimeOutCor);
        }

        /// <summary>
        /// 超时操作
        /// </summary>
        IEnumerator WaitOutOfTime()
        {
            // With the default of 2, a sprite that arrives after two seconds is ignored and the
            // default icon is shown instead.
            yield return Coro.Wait(timeLimit);

            // Set before ButtonInitFail so that TryShowIcon and IconButtonReady see the timeout
            // and return.
            _isOutOfTime = true;

            ButtonInitFail();

            Log.Error("-----分享按钮图标加载超时-----");
        }

        /// <summary>
        /// 显示默认的
        /// </summary>
        private void ShowDefault()
        {
            if (isFailShowDefault)
            {
                DefaultIcon.SetActive(true);
                ShareIcon.SetActive(false);
                VideoButton.SetActive(false);
                gameObject.SetActive(true);
                //初始化成功之后发送通知，动态调整视图
                AppCore.Facade.SendNotification("shareinformationcmds_send_show_share");
                _isButtonReady = true;
                // _isShowDefault is never cleared, so once the default has been shown, every later
                // reshow skips narration.
                _isShowDefault = true;
            }
            else
            {
                // With the default disabled, the fallback hides the button and leaves it not
                // ready, so the next InitButton reloads.
                gameObject.SetActive(false);
                _isButtonReady = false;
            }
        }

        /// <summary>
        /// 失败回调集合
        /// </summary>
        private void ButtonInitFail()
        {
            // The fallback is applied before the fail callback runs, so the callback sees either
            // the default icon visible or the button hidden.
            ShowDefault();
            _failCallback?.Invoke();
        }

        /// <summary>
        /// 按钮图标加载成功
        /// </summary>
        private void IconButtonReady()
        {
            StopWaitCor();

            // If the timeout already fired, the default icon stays visible and success is not
            // reported.
            if (_isOutOfTime) 
                return;

            DefaultIcon.SetActive(false);
            ShareIcon.SetActive(true);
            VideoButton.SetActive(false);
            gameObject.SetActive(true);
            //初始化成功之后发送通知，动态调整视图
            AppCore.Facade.SendNotification("shareinformationcmds_send_show_share");
            _isButtonReady = true;
            _successCallback?.Invoke();
            
            PlayAudio();
        }

        /// <summary>
        /// 按钮视频加载成功
        /// </summary>
        private void VideoButtonReady()
        {
            StopWaitCor();
            // A video that becomes ready after a timeout or after Cancel is ignored.
            if (_isOutOfTime || _isCancel) 
                return;

            DefaultIcon.SetActive(false);
            ShareIcon.SetActive(false);
            VideoButton.SetActive(true);
            gameObject.SetActive(true);
            //初始化成功之后发送通知，动态调整视图
            AppCore.Facade.SendNotification("shareinformationcmds_send_show_share");
            _isButtonReady = true;
            _successCallback?.Invoke();
            
            PlayAudio();
        }

        private async void PlayAudio()
        {
            // Narration is skipped when no URL is stored, when any voice clip is already playing,
            // or when the URL is empty or rejected by ChineseCharacterUtility.IsUrl. The
            // downloaded clip is dropped if the widget was disposed during the await.
            if (_narrationAudioUrl == null)
                return;

            IEnumerable<IAudioPlaybackInfo> audios = Audio.Voice.AudioList;
            if (audios != null)
            {
                foreach (var item in audios)
                {
                    if (item != null && item.IsPlaying == true)
                        return;
                }
            }
            
            if (string.IsNullOrEmpty(_narrationAudioUrl) || !ChineseCharacterUtility.IsUrl(_narrationAudioUrl))
                return;
            AudioClip ac = await XPI.DL.GetAudioAsync(_narrationAudioUrl, true);
            if (IsDisposed)
                return;
            if (ac != null)
                Audio.Voice.Play(ac.name, ac);
        }

        #endregion

        protected override void OnDispose()
        {
            base.OnDispose();

            ((IDisposable)_refObj)?.Dispose();
        }

        #region Widget Tree

        protected override void InitFinder()
        {
            // Looks up children by the names shareIcon, defaultIcon and VideoButton and creates
            // the child video widget. The other members dereference these, so the prefab must
            // contain all three.
            base.InitFinder();

            Self_Button = transform.GetComponent<Button>();

            ShareIcon = BaseView.FindObject("shareIcon", transform);
            ShareIcon_Image = ShareIcon.GetComponent<Image>();

            DefaultIcon = BaseView.FindObject("defaultIcon", transform);
            DefaultIcon_Image = DefaultIcon.GetComponent<Image>();

            VideoButton = BaseView.FindObject("VideoButton", transform);
            VideoButton_Widget = AddWidget<VideoButtonWidget>(VideoButton.transform);
        }

        #endregion

        #region Method

        public ShareButtonWidget(Transform transform) : base(transform)
        {

        }

        protected ShareButtonWidget(Transform transform, object parent) : base(transform, parent)
        {

        }

        #endregion
    }
}
