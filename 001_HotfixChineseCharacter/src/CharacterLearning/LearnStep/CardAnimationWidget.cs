/*
 * Runs a character card's intro animation: it loads the description audio and glyph texture, loads
 * the character video, and once loading ends plays video and audio and invokes the callback given
 * to Init. Preinstall and Harmony builds use a TransparentVideoPlayer; all others use an AVPro
 * MediaPlayer. Prepare-complete, first-frame, error, load-failure and a 3-second timeout all lead
 * to DoStartOrSkip, and the _isStarted, _isSkip and _isSkipVideo flags make only the first of them
 * count. Initialize must run before Init, and Init before LoadResources or LoadCharacterVideo,
 * because Init finds the video components those methods use. Other steps also call its background,
 * card, pause and skip methods.
 */
using System;
using System.Collections;
using App.Main;
using App.Main.TinyModule.Video;
using static Hotfix.AppCore;
using ArabicSupport;
using static Hotfix.Audio;
using Cinemachine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using ILRuntime.Redstone;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.Video;
using XPI;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class CardAnimationWidget : BaseWidget
    {
        public const string AB = "learnstep.seg/prefab/cardanimation.prefab";

        #region find var
        public Transform Background { get; private set; }
        public Transform Card { get; private set; }
        public Camera Camera { get; private set; }

        protected CardAnimationWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Card's path starts with Background's name, so the card is found under the background
            // object.
            Background = BaseView.FindObject("新字教学-学-背景", transform).transform;
            Card = BaseView.FindObject("新字教学-学-背景/汉字新字教学@字卡_新字_小动画", transform).transform;
            Camera = BaseView.FindObject("认字动画Camera", transform).GetComponent<Camera>();
        }
        #endregion
        public Transform CardParent { get; private set; }
        private bool _isLoadVideoFail;//视频加载失败
        private bool _isCheatLoadVideoFail;//作弊暂停加载视频
        private bool _isSkip; //跳过
        bool _isStarted; //是否开始播放
        bool _isSkipVideo;
        private bool _isSendRegister;
        private bool _isPoor;
        private bool _isUseVideoPlayer;
        private bool _isLearnStepInFirst; //学是否是在最开始
        private LearnStepProxy _learnStepProxy;
        ILRSCoroutine.CoroutineID _loadVideoTimeOutCor;//超时
        ILRSCoroutine.CoroutineID _startCor;//开始协程
        AudioClip _wordDescriptionAudioClip;//音频
        private Action _carAniOverCallBack;
        private GameObject _showEffect; //出现特效
        private Animator _cardAnimator;
        private SkinnedMeshRenderer _cardBackgroundRenderer;
        private Transform _cardTf;
        private Tween _backgroundTween;
        private Tween _aniTween;
        private ISObject _refObj;
        private TransparentVideoPlayer _transparentVideoPlayer; //透明视频
        private MeshRenderer _transparentVideoMeshRenderer;
        private MediaPlayer _mediaPlayer;    //图片视频
        private ApplyToMesh _applyToMesh;    //laya视频使用材质
        private MeshRenderer _wordTextureRenderer; //字形图片
        private Texture2D _wordTexture;

        protected override void Initialize()
        {
            base.Initialize();
            // Low-performance devices drop the background in LoadResources, before the animation
            // coroutine starts, instead of from inside the coroutine.
            _isPoor = Sys.Perf.Overall == Sys.PerfLevel.Low; //配置较低直接关闭

            _showEffect = BaseView.FindObject("其他卡出现", transform);
            _refObj = new SObjectInternal();
            _learnStepProxy = AppCore.Facade.GetProxy<LearnStepProxy>(typeof(LearnStepProxy).Name);
            // y 15 is the hidden starting height; DownBackGround moves the background to 0.5,
            // UpBackGround moves it back to 15, and SetBgToShowPos places it at 0.5.
            Background.transform.localPosition = new Vector3(0, 15, 5);

            // In continuous operation the camera and the background sprite stay off, and Init then
            // does not hand this camera to the proxy.
            if (_learnStepProxy.CheckIsContinuousOperation()) // 应在场景Adventure中已经设置，这里属于兼容之前的设置
            {
                Camera.gameObject.SetActive(false);
                Background.GetComponent<SpriteRenderer>().enabled = false;
            }

            // The video backend is fixed here, once per widget, and GetVideoComponent, PlayVideo
            // and LoadCharacterVideo all branch on it.
            if (ChineseCharacterUtility.IsPreinstall() || ChineseCharacterUtility.IsHarmony())
            {
                _isUseVideoPlayer = true;
            }
        }


        /// <summary>
        /// With _refObj null, Start and LoadCharacterVideo return without scheduling coroutines.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_refObj != null)
            {
                _refObj.Dispose();
                _refObj = null;
            }
        }

        /// <summary>
        /// Resets every per-run flag so the widget can be reused for another character, and stores
        /// the callback that FinishCallback fires at most once.
        /// </summary>
        public void Init(Action carAniOverCallBack)
        {
            _isSkipVideo = false;
            _isLoadVideoFail = false; //ios偶发视频播放不了
            _isCheatLoadVideoFail = false;
            _isSkip = false;
            _isStarted = false;
            _isSendRegister = false;//是否已经发送注册报告
            // True only when a learning proxy exists and its first step is 学. In that case
            // LoadResources drops the background at once, and DownBackGround snaps the background
            // instead of sliding it.
            _isLearnStepInFirst = _learnStepProxy.CharacterLearningProxy != null && _learnStepProxy.CharacterLearningProxy.LearningSteps[0] == LearningState.学;
            _carAniOverCallBack = carAniOverCallBack;
            if (!_learnStepProxy.CheckIsContinuousOperation())
            {
                _learnStepProxy.camera = Camera;
            }

            _cardTf = Card.transform;
            _cardAnimator = _cardTf.GetComponent<Animator>();
            _cardBackgroundRenderer = _cardAnimator.transform.Find("背001").GetComponent<SkinnedMeshRenderer>();
            _cardAnimator.enabled = true;
            _cardAnimator.Play("字卡_新字_小动画_待机");
            CardParent = BaseView.FindObject("p_01", _cardTf).transform;
            ShowEffectSwitch(false);
            GetVideoComponent();
            // The cheat flag was just cleared, so this sets the failure flag to false.
            SetLoadVideoState(false);
        }

        /// <summary>
        /// Each SuppressCancellationThrow result is a tuple: Item1 says whether the load was
        /// cancelled, and Item2 holds the asset. After each await the method stops if OverSkip ran
        /// or the widget was disposed, so a late load never touches a torn-down card.
        /// </summary>
        public async UniTask LoadResources(string character)
        {
            _wordDescriptionAudioClip = (await _learnStepProxy.LoadWordDescriptionAudio(character).SuppressCancellationThrow()).Item2;
            if (_isSkip || IsDisposed) return;
            _wordTexture = (await _learnStepProxy.GetWordTexture(character).SuppressCancellationThrow()).Item2;
            if (_isSkip || IsDisposed) return;
            SetTexture(_wordTexture);
            // Poor or first-step runs hide the progress bar and drop the background here; other
            // runs do both inside StartAnimationCor.
            if (_isPoor || _isLearnStepInFirst)
            {
                HideProgressBar();
                DownBackGround();
            }
        }

        /// <summary>
        /// Only the two listed entrance types send a notification; any other entrance type leaves
        /// the progress bar alone.
        /// </summary>
        private void HideProgressBar()
        {
            switch (_learnStepProxy.GetEnEntranceType())
            {
                case EntranceType.新字教学:
                    AppCore.Facade.SendNotification("characterlearningcmds_hide_character_progress_bar"); //没进度条改为隐藏
                    break;
                case EntranceType.新字教学_剧情版:
                    AppCore.Facade.SendNotification("characterlearningpremiumcmds_hide_character_progress_bar"); //没进度条改为隐藏
                    break;
            }
        }

        //开始播放视频
        private void DoStartOrSkip()
        {
            if (!_isSkip) Start();
            else OverSkip();
        }

        //结束播放并且进入下一个步骤
        private void Start()
        {
            if (_isStarted) return;
            _isStarted = true;
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_loadVideoTimeOutCor);
            if (_refObj == null) return;
            if (_isSkipVideo) return;

            _startCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refObj, StartAnimationCor());
        }

        /// <summary>
        /// CameraChangePerspective is called here and again in FinishCallback, so the two calls
        /// come in pairs around the animation.
        /// </summary>
        private IEnumerator StartAnimationCor()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.IsShowCursor = false;
            }
            _learnStepProxy.CameraChangePerspective(); //打开摄像机视角开始动画
            if (!_isPoor && !_isLearnStepInFirst)
            {
                HideProgressBar();
            }
            yield return Coro.Wait(0.7f); //固定字卡下移的速度0.8秒
            SendRegisterInteraction();
            float timelength = 0;
            // When loading failed or the proxy blocks video, timelength stays 0 and only the audio
            // sets the wait.
            if (_isLoadVideoFail == false)
            {
                if (_learnStepProxy.CheckBlockVideo() == false)
                    timelength = PlayVideo();
            }

            if (!_isPoor && !_isLearnStepInFirst)
            {
                DownBackGround();
            }

            // The wait is the longer of the two lengths. For example, with 3.2 s of video and 2.5
            // s of audio it waits 3.2 s; with no video and no clip it waits 0 and finishes at
            // once.
            float descriptionTimelength = PlayDescriptionAudio();
            if (timelength > descriptionTimelength)
                yield return Coro.Wait(timelength);
            else
                yield return Coro.Wait(descriptionTimelength);
            _learnStepProxy.CloseSkipVideo();
            FinishCallback();
        }

        /// <summary>
        /// The registration notification is sent at most once per Init, whether the coroutine or
        /// SkipVideo gets here first.
        /// </summary>
        private void SendRegisterInteraction()
        {
            if (_isSendRegister) return;
            _isSendRegister = true;
            Facade.SendNotification("learnstepcmds_register_interaction");
        }

        //背景图片向下移动
        public void DownBackGround(Action callback = null)
        {
            // The sequence holds only a callback, so it completes at once and the callback runs
            // right after. It does not wait for the 0.5 s scale or move tweens started inside.
            _backgroundTween = DOTween.Sequence()
                .AppendCallback(() =>
                {
                    // Continuous or first-step runs snap the background and pop the card up from
                    // its current scale. Other runs reset the card scale, place the background at
                    // y 15 with a zero-length tween, play the sound, turn the camera on and slide
                    // the background down to 0.5.
                    if (_learnStepProxy.CheckIsContinuousOperation() || _isLearnStepInFirst)
                    {
                        SetBgToShowPos(); //直接设置背景到显示位置
                        _cardTf.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetLink(_cardTf.gameObject);
                    }
                    else
                    {
                        _cardTf.localScale = Vector3.one;
                        Background.DOLocalMoveY(15, 0.0f).SetLink(Background.gameObject);
                        Sound.Play("learnstep.seg/audio/sound/sfxcgxzty034.ogg");
                        Camera.gameObject.SetActive(true);
                        Background.DOLocalMoveY(0.5f, 0.5f).SetEase(Ease.OutBack).SetLink(Background.gameObject);
                    }
                })
                .OnComplete(() => callback?.Invoke())
                .SetLink(_cardTf.gameObject)
                .SetLink(Background.gameObject)
                .SetLink(Camera.gameObject);
        }

        //背包图片向上移动
        public void UpBackGround(Action callback = null)
        {
            //正常播放退出音效
            Sound.Play("learnstep.seg/audio/sound/sfxcgxzty036.ogg");
            // Without a Background only the sound plays, and the callback is never invoked.
            if (null == Background)
            {
                return;
            }
            _backgroundTween = Background.DOLocalMoveY(15, 0.5f).SetEase(Ease.InBack).OnComplete(() => callback?.Invoke())
            .SetLink(Background.gameObject);
        }

        /// <summary>
        /// 移动卡片动画
        /// </summary>
        public void PlayCardAnimation()
        {
            // Returns when Init has not yet found the animator.
            if (_cardAnimator == null) return;
            _cardAnimator.Play("字卡_新字_小动画");

            GameObject videoObj = null;
            // Only the video object that belongs to the active backend is hidden later; the other
            // backend's fields are null.
            if (_isUseVideoPlayer)
            {
                if (_transparentVideoPlayer != null && _transparentVideoPlayer.gameObject != null)
                    videoObj = _transparentVideoPlayer.gameObject;
            }
            else
            {
                if (_mediaPlayer != null && _mediaPlayer.gameObject != null)
                    videoObj = _mediaPlayer.gameObject;
            }

            ShowEffectSwitch(true);

            //1、修改相对变化前的突出的状态
            _cardBackgroundRenderer.materials[0].renderQueue = 3001;
            // Killing the earlier sequence keeps repeated calls from stacking their callbacks.
            _aniTween?.Kill();
            _aniTween = DOTween.Sequence()
                .AppendInterval(0.8f)
                .AppendCallback(() =>
                {
                    if (videoObj != null)
                        videoObj.SetActive(false);
                    //3、修改隆起状态
                    _cardBackgroundRenderer.materials[0].renderQueue = 2000;
                })
                .AppendInterval(1.7f) //1.7 = 3*8/14
                .AppendCallback(() =>
                {
                    ShowEffectSwitch(false);
                    _cardAnimator.enabled = false;
                })
                .SetLink(_cardAnimator.gameObject)
                .SetLink(_cardBackgroundRenderer.gameObject);
        }

        /// <summary>
        /// 字卡翻转
        /// </summary>
        public void TurnFaceUp()
        {
            // Rotates the widget's own transform, not the card, to 90 degrees about the x axis.
            transform.localEulerAngles = Vector3.right * 90;
        }

        /// <summary>
        /// 字卡向上推出
        /// </summary>
        public void CardMoveOut_Up()
        {
            // Slides the card up to local y 15 over 0.5 s, then deactivates it.
            _cardTf.DOLocalMoveY(15, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
            {
                _cardTf.gameObject.SetActive(false);
            }).SetLink(_cardTf.gameObject); ;
        }

        /// <summary>
        /// 字卡向右推出
        /// </summary>
        public void CardMoveOut_Right()
        {
            _cardTf.DOLocalMoveX(15, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // Deactivates the card only if the widget is still alive, because this completion
                // can run after disposal.
                if (!IsDisposed && null != gameObject && null != _cardTf)
                {
                    _cardTf.gameObject.SetActive(false);
                }
            }).SetLink(_cardTf.gameObject);
        }

        /// <summary>
        /// 字卡向左推出
        /// </summary>
        public void CardMoveOut_Left()
        {
            _cardTf.DOLocalMoveX(-15, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (!IsDisposed && null != gameObject && null != _cardTf)
                {
                    _cardTf.gameObject.SetActive(false);
                }
            }).SetLink(_cardTf.gameObject);
        }

        /// <summary>
        /// 字卡快速消失
        /// </summary>
        public void CardHide()
        {
            // Shrinks the card to zero over 0.5 s, then deactivates it.
            _cardTf.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
            {
                _cardTf.gameObject.SetActive(false);
            }).SetLink(_cardTf.gameObject);;
        }

        public void ShowEffectSwitch(bool enable)
        {
            // Without the effect object, nothing happens and no sound plays.
            if (_showEffect == null) return;
            // Holders are always hidden first, so enabling goes through hide then show and plays
            // the sound each time.
            App.Main.EffectManager.HideHolders(_showEffect.name, _showEffect);
            if (enable)
            {
                Sound.Play("learnstep.seg/audio/sound/sfxcgxzty154.ogg");
                App.Main.EffectManager.ShowHolders(_showEffect.name, _showEffect);
            }
        }

        //视频完毕回调
        private void FinishCallback()
        {
            XPI.Log.Info("结束视频播放，进入下一步", Color.green);
            // Switches the camera perspective back after the switch made at the start of
            // StartAnimationCor.
            _learnStepProxy.CameraChangePerspective(); //关闭摄像机视角
            _carAniOverCallBack?.Invoke();
            // Clearing the callback makes any later FinishCallback call a no-op.
            _carAniOverCallBack = null;
        }

        /// <summary>
        /// 不播放动画设置成展示位置
        /// </summary>
        public void SetBgToShowPos()
        {
            if (Background == null) return;
            // Stops any running background tween so it cannot move the background after it is
            // placed.
            Background.DOKill();
            Background.localPosition = new Vector3(0, 0.5f, 5f);
        }

        //跳过视频并直接知道下一句
        public void OverSkip()
        {
            HideProgressBar();
            // With _isSkip set, pending loads in LoadResources return and late load signals repeat
            // this teardown. The cleared callback means the step never advances from this widget.
            _isSkip = true;
            _carAniOverCallBack = null;
            CloseVideo();
            ShowEffectSwitch(false);
            _aniTween?.Kill();
            RemoveWidget(this, false);
            if (Camera) Camera.gameObject.SetActive(false);
            if (gameObject != null) gameObject.SetActive(false);
        }


        #region 获取video组件
        /// <summary>
        /// 获取video组件
        /// </summary>
        private void GetVideoComponent()
        {
            // The glyph renderer is used if it already exists. Otherwise the video object is
            // cloned and given the same name, so the next Init finds the clone at this path
            // instead of cloning again.
            var newCharTrans = _cardTf.Find("p_01/p_02/p_003/字形图片");
            if (newCharTrans != null)
            {
                // 字卡需求变更,获取名称为字形图片的渲染器
                _wordTextureRenderer = newCharTrans.GetComponent<MeshRenderer>();
            }
            else
            {
                var clone = BaseView.FindObject("p_01/p_02/p_003/视频", _cardTf);
                _wordTextureRenderer = UnityEngine.Object.Instantiate(clone, clone.transform.parent).GetComponent<MeshRenderer>();
                _wordTextureRenderer.gameObject.name = "字形图片";
            }

            if (_isUseVideoPlayer)
            {
                _transparentVideoPlayer = BaseView.FindObject("p_01/p_02/p_003/视频", _cardTf).GetComponent<TransparentVideoPlayer>();
                _transparentVideoMeshRenderer = _transparentVideoPlayer.GetComponent<MeshRenderer>();
            }
            else
            {
                var go = BaseView.FindObject("p_01/p_02/p_003/AVPro视频", _cardTf);
                _mediaPlayer = go.GetComponent<MediaPlayer>();
                _applyToMesh = go.GetComponent<ApplyToMesh>();
            }
            // The glyph image shows until PlayVideo hides it in favour of the video.
            _wordTextureRenderer.gameObject.SetActive(true);
        }

        #endregion
        #region 挂载视频
        /// <summary>
        /// 挂载字动画
        /// </summary>
        public void LoadCharacterVideo()
        {
            if (_refObj == null) return;
            // When the proxy reports the video as already skipped, SkipVideo finishes the step
            // now. Loading still goes on, and Start returns early because _isSkipVideo is set.
            if (_learnStepProxy.CheckIsSkipVideoEd()) SkipVideo();
            // The timeout is scheduled before loading starts, so a load that never reports back
            // still ends the wait after 3 s.
            _loadVideoTimeOutCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refObj, LoadVideoTimeOutCor());
            if (_isUseVideoPlayer)
            {
                LoadWordVideoVideoPlayer();
            }
            else
            {
                LoadWordVideoAVPro();
            }
        }

        private void SetTexture(Texture2D texture)
        {
            if (_wordTextureRenderer == null) return;
            _wordTextureRenderer.material.SetTexture("_MainTex", texture);
            // On the AVPro path the same texture becomes ApplyToMesh's default texture.
            if (_applyToMesh != null) _applyToMesh.DefaultTexture = texture;
        }

        //使用VideoPlayer播放
        private void LoadWordVideoVideoPlayer()
        {
            // Zero scale keeps the player invisible while it prepares; PlayVideo later sets it to
            // 0.85.
            _transparentVideoPlayer.transform.localScale = Vector3.zero;
            _transparentVideoPlayer.gameObject.SetActive(true);
            _transparentVideoPlayer.Initialize(_learnStepProxy.GetWordVideoPath());
            // These handlers are removed again in CloseVideo.
            _transparentVideoPlayer.OnSetupTexture += VideoPlayerSetupTexture;
            _transparentVideoPlayer.OnPrepared += OnPrepareCompleted;
            _transparentVideoPlayer.Player.errorReceived += OnErrorReceived;
        }

        private void OnPrepareCompleted()
        {
            DoStartOrSkip();
        }

        private void OnErrorReceived(VideoPlayer source, string message)
        {
            XPI.Log.Info("视频播放失败:" + message, Color.yellow);
            SetLoadVideoState(true);
            DoStartOrSkip();
        }

        private void VideoPlayerSetupTexture(Texture texture)
        {
            if (_transparentVideoMeshRenderer == null) return;
            // Once loading is marked failed, new frames are not applied to the mesh.
            if (_isLoadVideoFail == false)
            {
                _transparentVideoMeshRenderer.material.SetTexture("_MainTex", texture);
            }
        }

        //使用MediaPlayer播放
        private async void LoadWordVideoAVPro()
        {
            // Same zero-scale trick as the VideoPlayer path. LoadVideoFail is passed to the proxy
            // as its failure callback.
            _mediaPlayer.transform.localScale = Vector3.zero;
            _mediaPlayer.gameObject.SetActive(true);
            _mediaPlayer.Events.AddListener(MediaPlayerEvents);
            await _learnStepProxy.LoadCharacterVideo(_mediaPlayer,
                _learnStepProxy.GetCurrentWord(), LoadVideoFail);
        }

        //视频加载失败
        private void LoadVideoFail()
        {
            // The card starts without video before the failure is reported below.
            SetLoadVideoState(true);
            DoStartOrSkip();
            XPI.Log.Info("加载视频失败", Color.yellow);
            // Reports the lesson's segment catalog name through appcmd_res_load_fail, looked up
            // through the current word's table row.
            WordLibrary wordInfo = Facade.GetProxy<TableDataProxy>(typeof(TableDataProxy).Name).GetWordData(_learnStepProxy.GetCurrentWord());
            string bundleName = Facade.GetProxy<SegmentProxy>(typeof(SegmentProxy).Name).GetLessonSegmentCatalogName(wordInfo.Lesson);
            Facade.SendNotification("appcmd_res_load_fail", bundleName, true); //字卡动画视频播放失败
        }

        /**
         * AVPro视频资源播放器回调
         */
        private void MediaPlayerEvents(MediaPlayer mediaPlayer, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
        {
            // Only FirstFrameReady and Error are handled; every other event is ignored.
            switch (eventType)
            {
                case MediaPlayerEvent.EventType.FirstFrameReady:
                    DoStartOrSkip(); //视频首帧就绪
                    break;
                case MediaPlayerEvent.EventType.Error:
                    SetLoadVideoState(true);
                    DoStartOrSkip();
                    XPI.Log.Error(new ArgumentNullException(errorCode.ToString()));
                    break;
            }
        }

        private IEnumerator LoadVideoTimeOutCor()
        {
            // After 3 s, if no other signal has started the card, loading counts as failed and the
            // card starts without video.
            yield return Coro.Wait(3f);
            if (_isStarted) yield break;
            SetLoadVideoState(true);
            DoStartOrSkip();
            XPI.Log.Info("加载视频超时！", Color.yellow);
        }
        #endregion

        /// <summary>
        /// 设置加载视频状态
        /// </summary>
        /// <param name="isFail">是否播放失败</param>
        private void SetLoadVideoState(bool isFail)
        {
            // The cheat flag forces failure whatever the argument is. Init clears it, so normally
            // isFail passes straight through.
            if (_isCheatLoadVideoFail)
            {
                _isLoadVideoFail = _isCheatLoadVideoFail;
                return;
            }

            _isLoadVideoFail = isFail;
        }

        //播放语音标准发音
        float PlayDescriptionAudio()
        {
            // The length of the started voice is the wait time; without a clip this returns 0.
            if (_wordDescriptionAudioClip != null)
                return Voice.Play(_wordDescriptionAudioClip.name, _wordDescriptionAudioClip).Length;
            return 0;
        }

        /**
         * 播放视频 返回视频时长
         */
        float PlayVideo()
        {
            // The glyph image is hidden so the video shown at 0.85 scale, 0.05 in front of it,
            // takes its place.
            _wordTextureRenderer.gameObject.SetActive(false);

            if (_isUseVideoPlayer)
            {
                var trans = _transparentVideoPlayer.transform;
                trans.localScale = Vector3.one * 0.85f;
                trans.localPosition = Vector3.forward * -0.05f;

                _transparentVideoPlayer.gameObject.SetActive(true);
                _transparentVideoPlayer.Play();

                // The VideoPlayer length is a double in seconds, cast to float for Coro.Wait.
                return (float)_transparentVideoPlayer.Player.length;
            }

            var mpTrans = _mediaPlayer.transform;
            mpTrans.localScale = Vector3.one * 0.85f;
            mpTrans.localPosition = Vector3.forward * -0.05f;

            _mediaPlayer.Play();
            // Material fixes are applied right after playback starts, and again in CloseVideo.
            SetAVProMaterial();
            return (float)_mediaPlayer.Info.GetDuration();
        }

        /**
         * 设置材质
         */
        void SetAVProMaterial()
        {
            // Only on iOS or in the editor, and only on the AVPro path: the mesh material gets
            // _VertScale -1 and its tiling and offset are reset.
            if (Sys.Info.IsIOSPlatform || Sys.Info.IsEditor)
            {
                if (_isUseVideoPlayer == false && _applyToMesh != null && _applyToMesh.MeshRenderer != null)
                {
                    Material newMat = _applyToMesh.MeshRenderer.material;
                    newMat.SetFloat("_VertScale", -1.0f);
                    newMat.mainTextureScale = Vector2.one;
                    newMat.mainTextureOffset = Vector2.zero;
                }
            }
        }


        /// <summary>
        /// 暂停视频
        /// </summary>
        public void PauseVideo()
        {
            // Video is touched only while the proxy does not block it and the component is active;
            // the VideoPlayer must also be prepared.
            if (_learnStepProxy.CheckBlockVideo() == false)
            {
                if (_mediaPlayer != null && _mediaPlayer.isActiveAndEnabled) _mediaPlayer.Pause();
                if (_transparentVideoPlayer != null && _transparentVideoPlayer.IsPrepared && _transparentVideoPlayer.isActiveAndEnabled) _transparentVideoPlayer.Pause();
            }

            if (_wordDescriptionAudioClip != null)
            {
                // The description voice is looked up by clip name, so it is paused only if Voice
                // still tracks it.
                var description = Voice.GetInfo(_wordDescriptionAudioClip.name);
                if (description != null) description.Pause();
            }
        }

        /// <summary>
        /// 继续播放视频
        /// </summary>
        public void ContinueVideo()
        {
            // Mirrors PauseVideo, resuming the same video and voice under the same conditions.
            if (_learnStepProxy.CheckBlockVideo() == false)
            {
                if (_mediaPlayer != null && _mediaPlayer.isActiveAndEnabled) _mediaPlayer.Play();
                if (_transparentVideoPlayer != null && _transparentVideoPlayer.IsPrepared && _transparentVideoPlayer.isActiveAndEnabled) _transparentVideoPlayer.Play();
            }

            if (_wordDescriptionAudioClip != null)
            {
                var description = Voice.GetInfo(_wordDescriptionAudioClip.name);
                if (description != null) description.Play();
            }
        }

        #region 外部调用函数

        //跳过视频
        public void SkipVideo()
        {
            // Runs at most once per Init.
            if (_isSkipVideo) return;
            _isSkipVideo = true;
            CloseVideo();
            if (!_isPoor)
                Facade.SendNotification("characterlearningcmds_hide_character_progress_bar");

            switch (_learnStepProxy.LearnType)
            {
                case LearnType.认字_切图_跳过学环节:
                case LearnType.认字_切图_跳过拼环节:
                case LearnType.认字_跳过学左拼读环节:
                case LearnType.认字_跳过学右拼读环节:
                case LearnType.认字_跳过学环节:
                    // For these learn types the card is hidden. With no card, the method returns
                    // before registration and FinishCallback, and the step does not advance from
                    // here.
                    if (_cardTf == null)
                    {
                        return;
                    }
                    _cardTf.gameObject.SetActive(false);
                    break;
            }
            SendRegisterInteraction();
            FinishCallback();
        }

        private void CloseVideo()
        {
            // Applies the same iOS and editor material fix as PlayVideo.
            SetAVProMaterial();

            _backgroundTween?.Kill();

            //关闭协程
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_startCor);
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_loadVideoTimeOutCor);

            if (_mediaPlayer != null)
                _mediaPlayer.Events.RemoveListener(MediaPlayerEvents);

            // Unsubscribes what LoadWordVideoVideoPlayer added, so events from this player no
            // longer reach the widget.
            if (_transparentVideoPlayer != null)
            {
                _transparentVideoPlayer.OnPrepared -= OnPrepareCompleted;
                _transparentVideoPlayer.OnSetupTexture -= VideoPlayerSetupTexture;
                _transparentVideoPlayer.Player.errorReceived -= OnErrorReceived;
            }

            if (_wordDescriptionAudioClip != null)
            {
                var description = Voice.GetInfo(_wordDescriptionAudioClip.name);
                if (description != null) description.Stop();
            }

            _learnStepProxy.CloseSkipVideo();
        }

        #endregion
    }
}
