/*
 * Drives one lesson node on a story map. It resolves its child UI objects, then picks one of three
 * looks (finished, locked or in progress) from the lesson's progress flags, and shows either a
 * gift animator or a loaded sprite model for the lesson's checkpoint game. Init caches the lesson
 * info, checkpoint game data and display flag, which OnEnable, ShowOrHideSpriteGift,
 * SetGiftAnimator, the async loaders and the click handler read later, so Init must run before any
 * of them. A click is ignored if it comes within 0.5 seconds of the last one, shakes the node when
 * locked, and otherwise fires the click callback, plays a voice line, zooms, and invokes the enter
 * callback after a delay. Asynchronous loads check IsDisposed after each await, so results that
 * arrive after disposal are dropped.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// Initialize uses the components resolved by InitFinder, so InitFinder has to have run before
    /// Initialize.
    /// </summary>
    public class LessonInfoGamePanelWidget : BaseWidget
    {

        #region region -找到的组件-

        // 按钮
        public Button Click_Button { get; private set; }

        // 罩子
        public GameObject CoverObj { get; private set; }
        public Image Cover_Image { get; private set; }

        // 圈圈
        public GameObject CircleObj { get; private set; }
        public Image Circle_Image { get; private set; }

        // 前背光
        public GameObject FrontLight { get; private set; }
        public Image FrontLight_Image { get; private set; }

        // 后背光
        public GameObject BackLight { get; private set; }
        public Image BackLight_Image { get; private set; }

        // 锁
        public GameObject Lock { get; private set; }

        // 打钩
        public GameObject Tick { get; private set; }

        // 底座
        public Image Bottom_Image { get; private set; }

        // 礼物盒
        public GameObject GiftObj { get; private set; }
        public Animator GiftAnimator { get; private set; }

        // 精灵父物体
        public GameObject SpriteParent { get; private set; }

        // 小红花
        public GameObject FlowerObj { get; private set; }

        #endregion region -找到的组件- end


        #region region -创建的引用-

        /// <summary>
        /// First receives the loaded prefab, then is replaced by its instance under SpriteParent;
        /// _spriteId records which id that instance was built for, so Init can skip a rebuild.
        /// </summary>
        private GameObject _spriteObj;
        private string _spriteId;
        /// <summary>
        /// Sprite cache keyed by resource path, shared by every LoadImageSprite call on this
        /// widget.
        /// </summary>
        private Dictionary<string, Sprite> _coverSprite = new Dictionary<string, Sprite>();
        /// <summary>
        /// Starts at 0, so on a fresh widget Init with CourseIndex 0 returns immediately and
        /// applies no state.
        /// </summary>
        private int _checkPoint;

        private CheckpointConfigData _gameData;
        private LessonUIInfo _courseInfo;

        private ConfigProxy _configProxy;
        private GameProxy _gameProxy;
        private ResourceUtilityProxy _resourceUtility;
        private Action _clickCallback;
        private Action<int, string> _enterCallback;
        private AnimationCurve _clickCurve;
        /// <summary>
        /// Set in Init from GameProxy.IsDisplay; it picks the gift pose, the paper-sprite treatment
        /// and the sad animation.
        /// </summary>
        private bool _isDisplay;
        private bool _isLock;
        public bool IsLock { get { return _isLock; } }

        #endregion region -创建的引用- end


        protected override void Initialize()
        {
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            // Without ComplexData, a flat curve of value 0 across time 0 to 1 becomes the click
            // zoom ease.
            if (AppCore.ComplexData != null)
                _clickCurve = AppCore.ComplexData.GetCurve(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").clickCurve);
            else
                _clickCurve = AnimationCurve.Constant(0, 1, 0);
            // Both the listener and the enable hook are removed again in OnDispose.
            Click_Button.onClick.AddListener(ButtonClick);
            gameObject.HandleOnEnableEvent(OnEnable);

            // Every state object starts hidden until Init chooses a state.
            InitHide();
        }

        protected override void OnDispose()
        {
            //外部销毁可能会同步异步一起销毁 Cysharp.Threading.Tasks.UniTask 导致报错
            if(gameObject== null) return;
            Click_Button.onClick.RemoveAllListeners();
            gameObject.UnHandleOnEnableEvent(OnEnable);
        }

        /// <summary>
        /// On a cache hit the sprite is set synchronously; on a miss it is loaded, assigned and
        /// cached. Two calls for the same path before the first load finishes both load, and when
        /// one image gets several loads, the load that finishes last decides the sprite.
        /// </summary>
        private async void LoadImageSprite(Image image, string path)
        {
            if (_coverSprite.ContainsKey(path) && _coverSprite[path] != null)
            {
                image.sprite = _coverSprite[path];
            }
            else
            {
                var res = await AppCore.Res.LoadAsync<Sprite>(path, Token);
                // Disposal during the await leaves the image untouched.
                if (IsDisposed) return;
                if (res != null && res.Result != null)
                {
                    image.sprite = res.Result;
                    _coverSprite[path] = res.Result;
                }
            }
        }

        /// <summary>
        /// Runs each time the GameObject is enabled and reactivates whichever of gift or sprite the
        /// game data selects, reapplying the gift pose before activation.
        /// </summary>
        public void OnEnable()
        {
            if (_gameData != null)
            {
                if (_gameData.IsGift())
                {
                    SetGiftAnimator();
                    if (GiftAnimator != null)
                    {
                        if (!GiftAnimator.gameObject.activeSelf)
                            GiftAnimator.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (_spriteObj != null)
                    {
                        if (!_spriteObj.activeSelf)
                            _spriteObj.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// In the gift case the animator object is activated before SetGiftAnimator, so Play runs
        /// on an active animator.
        /// </summary>
        public void ShowOrHideSpriteGift(bool isShow)
        {
            if (isShow)
            {
                if (_gameData != null)
                {
                    if (_gameData.IsGift())
                    {
                        GiftAnimator.gameObject.SetActive(true);
                        SetGiftAnimator();
                    }
                    else if (_spriteObj != null)
                    {
                        _spriteObj.SetActive(true);
                    }
                }
            }
            else
            {
                if (_gameData != null)
                {
                    if (_gameData.IsGift())
                    {
                        GiftAnimator.gameObject.SetActive(false);
                    }
                    else if (_spriteObj != null)
                    {
                        _spriteObj.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Reads _courseInfo, so Init must have run. Display mode or an unfinished lesson gives the
        /// idle clip at one fixed position with the flower hidden. Only a finished lesson outside
        /// display mode shows the opened frame with the flower, for example IsFinish true and
        /// _isDisplay false.
        /// </summary>
        private void SetGiftAnimator()
        {
            if (_isDisplay || !_courseInfo.IsFinish)
            {
                GiftAnimator.Play("吞吞怪_开礼物1_待机");
                GiftAnimator.transform.localPosition = new Vector3(-19, -172, -216);
                FlowerObj.SetActive(false);
            }
            else
            {
                GiftAnimator.Play("吞吞怪_打开静帧");
                GiftAnimator.transform.localPosition = new Vector3(-18, -218, -209);
                FlowerObj.SetActive(true);
            }
        }

        /// <summary>
        /// Runs unawaited from Init. The instance is parented under SpriteParent, scaled per sprite
        /// id and moved to layer 5, which is Unity's built-in UI layer. It then receives either
        /// paper materials or the override animator.
        /// </summary>
        private async void CreateSprite()
        {
            _spriteObj = await _resourceUtility.LoadSpriteDefaultPrefab(_gameData.SpriteOrGiftID);
            if (_spriteObj != null && !IsDisposed)
            {
                _spriteObj = GameObject.Instantiate(_spriteObj, SpriteParent.transform);
                _spriteObj.transform.localScale = Vector3.one * _configProxy.GetSpriteSizeInGlobe(_gameData.SpriteOrGiftID);
                _spriteObj.transform.ChangeLayer(5);

                // Only the paper-sprite game type in display mode gets the paper treatment; every
                // other case gets the tilted pose and the animator.
                if (_gameData.GameType.Equals(CheckpointGameType.粘纸片精灵.ToString()) && _isDisplay)
                {
                    SpriteParent.transform.localEulerAngles = new Vector3(0, -170, 0);
                    MakePaperSprite();
                }
                else
                {
                    SpriteParent.transform.localEulerAngles = new Vector3(12.7f, -168, 2.7f);
                    SetSpriteAnimator();
                }

                //特殊处理无耳猪精灵，模型做的有问题
                if (_gameData.SpriteOrGiftID == "NI01") 
                {
                    SpriteParent.transform.localPosition = new Vector3(-31f, -192, -253);
                    SpriteParent.transform.localEulerAngles = new Vector3(0, -177.2f, 0);
                }
            }
        }

        /// <summary>
        ///  制作纸片精灵
        /// </summary>
        private async void MakePaperSprite()
        {
            var res = await AppCore.Res.LoadAsync<Material>("_com#storymap/material/边缘发光.mat", Token);
            if (res != null && res.Result != null && !IsDisposed)
            {
                //处理材质
                List<Material> mats = new List<Material>();
                var renderers = _spriteObj.GetComponentsInChildren<SkinnedMeshRenderer>();
                for (int i = 0; i < renderers.Length; i++)
                {
                    for (int j = 0; j < renderers[i].materials.Length; j++)
                    {
                        mats.Add(renderers[i].materials[j]);
                    }
                }
                for (int i = 0; i < mats.Count; i++)
                {                    
                    mats[i].name = "新的_" + mats[i].name;

                    if (mats[i].shader.name != "Babybus/Unlit/Transparent" && mats[i].shader.name != "Unlit/Transparent")
                    {
                        mats[i].shader = res.Result.shader;
                        mats[i].renderQueue = 3000;
                        mats[i].SetColor("_Color", Color.white);
                        mats[i].SetColor("_OutlineColor", Color.white);
                        mats[i].SetFloat("_Outl", 1.0f);
                        mats[i].SetFloat("_Outline", 2.3f);
                        mats[i].SetFloat("_Factor", 0.0f);
                    }
                }
            }
        }

        /// <summary>
        /// Builds an override controller over the shared base controller and swaps in this sprite's
        /// idle and sad clips by the base clip names. A clip that fails to load keeps the base
        /// clip.
        /// </summary>
        private async void SetSpriteAnimator()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("_com#storymap/animator/sprite_coursetask.controller", Token);
            if (IsDisposed) return;
            if (res != null)
            {
                var animatorOv = new AnimatorOverrideController(res.Result);

                //精灵动画库
                var idleClipRes = await AppCore.Res.LoadAsync<AnimationClip>(_resourceUtility.GetSpriteIdlePath(_gameData.SpriteOrGiftID), Token);
                if (IsDisposed) return;
                if (idleClipRes != null && idleClipRes.Result != null)
                {
                    animatorOv["小嘀嗒_待机"] = idleClipRes.Result;
                }

                //精灵沮丧动画库
                var sadClipRes = await AppCore.Res.LoadAsync<AnimationClip>(_resourceUtility.GetSpriteAnimationClipPath(_gameData.SpriteOrGiftID, SpriteAnimationType.通用_沮丧), Token);
                if (IsDisposed) return;
                if (sadClipRes != null && sadClipRes.Result != null)
                {
                    animatorOv["小嘀嗒_通用_沮丧"] = sadClipRes.Result;
                }

                //Animator组件
                var animator = _spriteObj.GetComponent<Animator>();
                if (animator != null)
                {
                    animator.runtimeAnimatorController = animatorOv;

                    //播放精灵沮丧动画库（如果是显示的精灵游戏）
                    // The sad pose only plays for game types whose name contains the
                    // fight-creature keyword, and only in display mode.
                    if (_gameData.GameType.Contains("打精灵") && _isDisplay)
                        animator.SetBool("Sad", true);
                }
            }
        }

        /// <summary>
        /// A repeat call with the same CourseIndex returns early, so progress changes for that
        /// index are not redrawn. State choice: IsFinish gives finished. Otherwise, IsFinishWord
        /// false or isShowBlue true gives locked, and anything else gives in progress. For example,
        /// IsFinish false, IsFinishWord true and isShowBlue true gives locked.
        /// </summary>
        public void Init(LessonUIInfo courseInfo, bool isShowBlue = false)
        {
            if (_checkPoint == courseInfo.CourseIndex) return;
            _courseInfo = courseInfo;
            _checkPoint = courseInfo.CourseIndex;
            // The flower starts hidden; SetGiftAnimator turns it back on only for a finished
            // lesson outside display mode.
            FlowerObj.SetActive(false);

            _gameData = _configProxy.GetCheckpointGame(_checkPoint);
            // Must be set before the state methods and SetGiftAnimator below, which read it.
            _isDisplay = _gameProxy.IsDisplay(_gameData);

            //根据是否已经完成这个课程做UI处理
            if (_courseInfo.IsFinish)
            {
                _isLock = false;
                SetFinishedState();
            }
            else if (!_courseInfo.IsFinishWord || isShowBlue)
            {
                _isLock = true;
                SetLockState();
            }
            else
            {
                _isLock = false;
                SetBeingState();
            }

            //根据游戏类型激活精灵或者宝箱组件
            if (_gameData != null)
            {
                if (_gameData.IsGift())
                {
                    SpriteParent.gameObject.SetActive(false);
                    GiftObj.SetActive(true);
                    SetGiftAnimator();
                }
                else
                {
                    GiftObj.SetActive(false);
                    SpriteParent.gameObject.SetActive(true);
                    // The sprite is rebuilt only when the id changed or no instance exists. The
                    // old instance is destroyed immediately, so it is gone before the new load
                    // starts.
                    if (_spriteId != _gameData.SpriteOrGiftID || _spriteObj == null)
                    {
                        if (_spriteObj != null)
                            GameObject.DestroyImmediate(_spriteObj);
                        CreateSprite();
                        // Set as soon as the load starts. If the load yields nothing, _spriteObj
                        // stays null and a later Init with a new index tries again.
                        _spriteId = _gameData.SpriteOrGiftID;
                    }
                }
            }
            else
            {
                GiftObj.SetActive(false);
                SpriteParent.gameObject.SetActive(false);
            }

            // Preloads, without awaiting, the voice clip that ZoomTran plays on click.
            AppCore.Res.LoadAsync<AudioClip>("_com#storymap/audio/voice/vdt00027.ogg", Token);
        }

        public void SetCallback(Action clickClickCallback, Action<int, string> enterCallback)
        {
            _clickCallback = clickClickCallback;
            _enterCallback = enterCallback;
        }

        /// <summary>
        /// The debounce time lives on the lesson info object, not the widget. For example, clicks
        /// at 10.0s and 10.3s: the second is ignored. A click at 10.6s is accepted.
        /// </summary>
        private void ButtonClick()
        {
            if (Time.realtimeSinceStartup - _courseInfo.clickTime < 0.5f) return;
            _courseInfo.clickTime = Time.realtimeSinceStartup;

            if (IsLock)
            {
                // A 0.3-second shake; SetLink ties the tween's life to this GameObject.
                transform.DOShakePosition(0.3f, new Vector3(30, 30, 0))
                    .SetLink(gameObject);
            }
            else
            {
                _clickCallback?.Invoke();
                // ZoomTran is evaluated as an argument, so the voice and zoom start at the click
                // and the enter callback fires after the returned delay.
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene.Time,
                    () => _enterCallback?.Invoke(_courseInfo.CourseIndex, null), ZoomTran());
            }
        }

        /// <summary>
        /// Returns the larger of the voice length and 0.2 seconds, so the enter callback never
        /// fires before the 0.2-second zoom ends. A 1.5s clip gives 1.5; a zero-length clip gives
        /// 0.2.
        /// </summary>
        public float ZoomTran()
        {
            float soundLenth = Audio.Voice.Play("_com#storymap/audio/voice/vdt00027.ogg").Length;
            transform.DOScale(1.1f, 0.2f).SetEase(_clickCurve).SetLink(gameObject);
            return soundLenth > 0.2f ? soundLenth : 0.2f;
        }

        #region 状态处理

        /// <summary>
        /// FlowerObj and SpriteParent are left as they are; Init sets them.
        /// </summary>
        private void InitHide()
        {
            Lock.SetActive(false);
            Tick.SetActive(false);
            FrontLight.gameObject.SetActive(false);
            BackLight.gameObject.SetActive(false);
            CoverObj.SetActive(false);
            CircleObj.SetActive(false);
            GiftObj.SetActive(false);
        }

        /// <summary>
        ///  锁定状态
        /// </summary>
        private void SetLockState()
        {
            if (_gameData != null && _gameData.IsGift())
            {
                Lock.SetActive(true);
                Tick.SetActive(false);
                FrontLight.gameObject.SetActive(false);
                BackLight.gameObject.SetActive(false);
                CoverObj.SetActive(false);
                CircleObj.SetActive(false);
            }
            else
            {
                Lock.SetActive(true);
                Tick.SetActive(false);
                FrontLight.gameObject.SetActive(false);
                BackLight.gameObject.SetActive(false);
                CoverObj.SetActive(true);

                //设置罩子
                LoadImageSprite(Cover_Image, "_com#storymap/ui/lessoninfo/normal/globering0.png");
                LoadImageSprite(Bottom_Image, "_com#storymap/ui/lessoninfo/normal/globebottom0.png");
            }
        }

        /// <summary>
        ///  正在学习的状态
        /// </summary>
        private void SetBeingState()
        {
            Lock.SetActive(false);
            Tick.SetActive(false);
            LoadImageSprite(Bottom_Image, "_com#storymap/ui/lessoninfo/normal/globebottom1.png");
            if (_gameData != null && _gameData.IsGift())
            {
                CoverObj.SetActive(false);
                CircleObj.SetActive(false);
                FrontLight.gameObject.SetActive(false);
                BackLight.gameObject.SetActive(false);
            }
            else
            {
                CoverObj.SetActive(true);
                CircleObj.SetActive(true);
                FrontLight.gameObject.SetActive(true);
                BackLight.gameObject.SetActive(true);

                //设置罩子
                LoadImageSprite(Cover_Image, "_com#storymap/ui/lessoninfo/normal/globle1.png");
                LoadImageSprite(Circle_Image, "_com#storymap/ui/lessoninfo/normal/globering1.png");
            }
        }

        /// <summary>
        ///  已经完成的状态
        /// </summary>
        private void SetFinishedState()
        {
            Lock.SetActive(false);
            Tick.SetActive(true);
            FrontLight.gameObject.SetActive(false);
            BackLight.gameObject.SetActive(false);
            CoverObj.SetActive(false);
            CircleObj.SetActive(false);
            LoadImageSprite(Bottom_Image, "_com#storymap/ui/lessoninfo/normal/globebottom1.png");
        }

        #endregion

        /// <summary>
        /// Calls SetActive only when the requested state differs from activeSelf.
        /// </summary>
        public void SetActive(bool isActive)
        {
            if (isActive != gameObject.activeSelf)
                gameObject.SetActive(isActive);
        }






        #region 代码生成
        protected LessonInfoGamePanelWidget(Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// Paths are relative to this transform. FrontLight and Lock sit under the cover object, so
        /// they are visible only while CoverObj is active.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Click_Button = BaseView.FindObject("Button", transform).GetComponent<Button>();
            CoverObj = BaseView.FindObject("罩子/罩子", transform);
            Cover_Image = CoverObj.GetComponent<Image>();
            CircleObj = BaseView.FindObject("罩子/圈圈", transform);
            Circle_Image = CircleObj.GetComponent<Image>();
            FrontLight = BaseView.FindObject("罩子/罩子/罩子前光", transform);
            FrontLight_Image = FrontLight.GetComponent<Image>();
            BackLight = BaseView.FindObject("罩子/罩子背光", transform);
            BackLight_Image = BackLight.GetComponent<Image>();
            Lock = BaseView.FindObject("罩子/罩子/锁", transform);
            Tick = BaseView.FindObject("打钩", transform);
            Bottom_Image = BaseView.FindObject("底座", transform).GetComponent<Image>();
            GiftObj = BaseView.FindObject("礼物盒", transform);
            GiftAnimator = GiftObj.GetComponent<Animator>();
            SpriteParent = BaseView.FindObject("精灵位置", transform);
            FlowerObj = BaseView.FindObject("礼物盒小红花", transform);
        }
        #endregion 代码生成
    }
}
