/*
 * Drives a single on-screen button that, depending on the first view data flag, either leaves the
 * scene directly by sending "appcmd_back" or toggles a pause overlay. OnInitData reads the flags
 * and starts the async loads, OnRegistered wires the button listeners, and OnShowed records the
 * button's resting height. Pause sets Time.timeScale to 0, pauses audio, raises the UI camera and
 * shows a mask, a continue button and either a progress widget or an info panel with a flower,
 * card or sprite. ContinueClick and Back undo that through ResetProperty. Touch goes straight to
 * the button listeners, while escape and TV remote input pass through the CheckIsClick gate.
 * Notices slide the button in or out and start a looping bounce guide that the next mouse press
 * stops.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using App.Main;
using Babybus.CodingTools;
using Babybus.Evo.RemoteControl;
using Babybus.Evo.Caching;
using Babybus.Evo.InformationSave;
using Cysharp.Threading.Tasks;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Main;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// NAME is both the mediator's registration name and the TV remote manifest key, so
    /// OnReleaseTVButton can tell whether this mediator's manifest was active at press time.
    /// </summary>
    public class UI_Frm_BackMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_BackMediator";
        
        /// <summary>
        /// Cast with "as", so a view component of another type leaves this null and every later
        /// view access throws.
        /// </summary>
        private readonly UI_Frm_BackView _view;

        /// <summary>
        /// Read from view data slot 0 in OnInitData. OnRegistered reads it to choose listeners, so
        /// the pause wiring only happens if OnInitData has already set it; otherwise the default
        /// false wires Back.
        /// </summary>
        private bool _isChangeToPause;
        /// <summary>
        /// True while the click guide window is up, which happens only after ShowButtonClickGuide
        /// with isFirst. Back and RemoveClickCheck send the hide notification and clear it.
        /// </summary>
        private bool _isGuide;
        
        #region 暂停
        /// <summary>
        /// True from Pause until ResetProperty. ClickPause uses it to turn a second press into
        /// Back. The async loaders check it so that content finishing after the pause began is
        /// still shown.
        /// </summary>
        private bool _isPause;
        /// <summary>
        /// AudioSource on the Mask object. Back disables it; nothing in this class re-enables it.
        /// </summary>
        private AudioSource _audioSource;
        /// <summary>
        /// Handle of the voice started by Pause. ResetProperty stops it only if it is still
        /// playing.
        /// </summary>
        private IAudioPlaybackInfo _pauseVoiceInfo;
        private bool _isTV;
        private ButtonGestureEvent _pauseWidget;
        private ButtonGestureEvent _continueWidget;
        /// <summary>
        /// UI camera depth captured in OnInitData before any pause. Pause raises the depth to 99,
        /// and Back and ContinueClick put this value back.
        /// </summary>
        private float _oriUICameraDepth;
        /// <summary>
        /// _pauseSprite is whatever the button image held before LoadSprite ran. _backSprite is the
        /// loaded back image. Pause swaps to the back sprite and ContinueClick swaps back.
        /// </summary>
        private Image _pauseButtonImg;
        private Sprite _pauseSprite;
        private Sprite _backSprite;
        /// <summary>
        /// Exists only when CheckPauseShow takes the lesson-one path and its prefab loads. When it
        /// exists, Pause plays the generic voice and shows this widget instead of the panel.
        /// </summary>
        private PauseShowProgressWidget _pauseShowProgressWidget;
        #endregion
        
        
        #region 解锁内容
        /// <summary>
        /// Set only on CheckPauseShow's non-progress path. It gates all Panel showing and hiding in
        /// Pause, ContinueClick and Back.
        /// </summary>
        private bool _isShowPanel;
        /// <summary>
        /// The flower and card flags are set by ShowFlower and ShowCard. Pause, ContinueClick and
        /// Back check them in the order flower, card, course, and act on the first one that is
        /// true.
        /// </summary>
        private bool _isShowFlowerInfo;
        private bool _isShowCardInfo;
        private bool _isShowCcourseInfo;
        private Animator _flowerAnim;
        private Animator _ccourseAnim;
        private Animator _cardAnim;
        /// <summary>
        /// Stays null until SetSpriteAnimator has finished all of its loads, so a pause before then
        /// skips PlaySprite.
        /// </summary>
        private Animator _spriteAnim;
        /// <summary>
        /// Built lazily and never auto-killed, so it can be paused and restarted from zero on every
        /// later pause.
        /// </summary>
        private Tween _spritePlayTween;
        #endregion

        /// <summary>
        /// CheckIsClick ignores input while this is false. ShowButton sets it back to true only
        /// when its slide tween completes.
        /// </summary>
        private bool _isShowingButton;    //当前按钮是否处于展示状态,
        /// <summary>
        /// Resting anchored y, recorded in OnShowed. The hidden position is 180 above it; for
        /// example, 40 gives a hidden y of 220.
        /// </summary>
        private float _oriAnchoredPosY;
        /// <summary>
        /// Read from view data slot 1 and cleared by ShowButton. It blocks only the CheckIsClick
        /// path (escape and remote); the button's onClick listeners do not consult it.
        /// </summary>
        private bool _isWait;
        /// <summary>
        /// Read from view data slot 2. When true, CheckPanelInfo shows the card before any other
        /// check.
        /// </summary>
        private bool _isShowCard;
        /// <summary>
        /// Read from view data slot 3. When true, OnShowed snaps the button to its hidden height
        /// without changing _isShowingButton.
        /// </summary>
        private bool _isHidePauseButton;

        /// <summary>
        /// Set at the very start of Back, even when Back then returns early because a scene session
        /// is active. From then on, Pause does nothing.
        /// </summary>
        private bool _isBacking;        // 是否正在执行返回动作

        /// <summary>
        /// Looping bounce guide. SetButtonScale kills it before rebuilding it, and RemoveClickCheck
        /// kills it.
        /// </summary>
        private Sequence _sequence;
        /// <summary>
        /// Animator on the Pause object, found once and disabled while the bounce sequence drives
        /// the scale.
        /// </summary>
        private Animator _animator;
        /// <summary>
        /// Tracks the per-frame subscription, so RemoveClickCheck unsubscribes only when one is
        /// active.
        /// </summary>
        private bool _isUpdate;

        /// <summary>
        /// Guards BindTVButton and UnBindTVButton, so the manifest add and remove notifications
        /// stay paired.
        /// </summary>
        private bool _isBindTVButton;

        public UI_Frm_BackMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_BackView;
        }

        protected override void OnRegistered()
        {
            // The button counts as shown from the start, so CheckIsClick accepts input
            // immediately.
            _isShowingButton = true;
            // In pause mode the one Pause_Button toggles through ClickPause, and Continue_Button
            // resumes.
            if (_isChangeToPause)
            {
                _view.Pause_Button.onClick.AddListener(ClickPause);
                _view.Continue_Button.onClick.AddListener(ContinueClick);
            }
            else
            {
                _view.Pause_Button.onClick.AddListener(Back);
            }

            _isTV = ChineseCharacterUtility.IsTV();

            // OnRemoved unregisters under the same condition, so the two checks must stay
            // identical.
            if (_isTV || ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }

            // On TV the button stays hidden until a pause shows it. Remote presses and releases
            // are handled by the methods in the TV region.
            if (!_isTV) return;
            _view.Pause.SetActive(false);
            RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            RemoteControlManager.Caster.Add("HandleRelease", OnReleaseTVButton);
        }

        /// <summary>
        /// Escape triggers the click only off TV with the back-button option open; on TV the
        /// remote's Confirm handles clicks. The method returns true in every case.
        /// </summary>
        private bool OnPressEscape()
        {
            if (!_isTV && ChineseCharacterUtility.IsOpenBackButton())
            {
                CheckIsClick();
            }

            return true;
        }

        /// <summary>
        /// Stops the guide and its per-frame check, unbinds the TV buttons, and drops the remote
        /// listeners. The escape handler is removed separately in OnRemoved.
        /// </summary>
        public override void OnPrepareDispose()
        {
            RemoveClickCheck();

            UnBindTVButton();

            if (_isTV)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
                RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseTVButton);
            }
        }
        
        /// <summary>
        /// Called from OnInitData only in pause mode. It chooses between the progress widget and
        /// the info panel that Pause will display.
        /// </summary>
        private async void CheckPauseShow()
        {
            var configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            var currentSceneName = configProxy.GetActiveSceneName();
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            
            // The progress path needs all of the following: lesson id 1, a scene name containing
            // one of the four listed strings, not coming from a connected course, and AR not open.
            if (AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").CurrentLessonId == 1 &&
                (currentSceneName.Contains("CharacterLearningManager") ||
                 currentSceneName.Contains("OpenGift") ||
                 currentSceneName.Contains("StoryCombat") ||
                 currentSceneName.Contains("RecoverSprite")) &&
                !gameProxy.isFromConnectCourse &&
                !AppCore.Facade.GetProxy<ArCardCommonProxy>("ArCardCommonProxy").IsOpenAr)
            {
                // This path passes true to SetCurrentButton; every other path in this class passes
                // false.
                _view.SetCurrentButton(true);
                // If this load fails, neither a widget nor the panel is set up, and a pause shows
                // only the mask and continue button.
                var getPauseShowProgress = await AppCore.Res.LoadAsync<GameObject>("pauseshowprogress.seg/prefab/pauseshowprogress.prefab", Token);
                if (getPauseShowProgress.IsLoaded)
                {
                    var pauseShowProgress = UnityEngine.Object.Instantiate(getPauseShowProgress.Result, _view.transform);
                    _pauseShowProgressWidget = this.AddWidget<PauseShowProgressWidget>(pauseShowProgress.transform);
                    _pauseShowProgressWidget.Init(ContinueClick);
                    // The load can finish after a pause has already started, so the widget matches
                    // the current pause state instead of always starting hidden.
                    if (_isPause)
                        _pauseShowProgressWidget.Show();
                    else
                        _pauseShowProgressWidget.Hide();
                }
                // Returns without setting _isShowPanel, so the Panel is never shown on this path.
                return;
            }

            _isShowPanel = true;
            _view.SetCurrentButton(false);

            // Tapping the panel resumes the game exactly like the continue button.
            _view.Panel.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ContinueClick);
            CheckPanelInfo(configProxy, currentSceneName);
        }

        /// <summary>
        /// Priority order is: the card flag, then character learning opened from the word table,
        /// then the story, recover or learning scenes, and otherwise the flower. For example, a
        /// StoryCombat scene with a non-gift checkpoint whose 新字巩固 task is unfinished ends in
        /// ShowSprite.
        /// </summary>
        private void CheckPanelInfo(ConfigProxy configProxy, string currentSceneName)
        {
            if (_isShowCard)
            {
                ShowCard();
                return;
            }

            var isCharacterLearning = currentSceneName.Contains("CharacterLearningManager");
            if (isCharacterLearning && AppCore.Facade.GetProxy<CharacterLearning.CharacterLearningProxy>("CharacterLearningProxy").IsFromWordTable)
            {
                ShowFlower();
                return;
            }
            
            if ((currentSceneName.Contains("StoryCombat") || 
                currentSceneName.Contains("RecoverSprite")) || isCharacterLearning)
            {
                var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
                var currCheckpointId = gameProxy.CurrentCheckpointId;
                var checkpointData = configProxy.GetCheckpointGame(currCheckpointId);
                var storageLessonTaskData = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>("StorageLessonTaskDataProxy");
                if (checkpointData.IsGift())
                {
                    ShowFlower();
                }
                else
                {
                    if (storageLessonTaskData.IsFinishLessonTaskType(currCheckpointId, DailyTaskType.新字巩固))
                    {
                        ShowFlower();
                    }
                    else
                    {
                        // isPaper is true when the checkpoint's game type string equals the 粘纸片精灵
                        // enum name; such sprites get the material treatment instead of an
                        // animator.
                        ShowSprite(checkpointData.SpriteOrGiftID, checkpointData.GameType.Equals(CheckpointGameType.粘纸片精灵.ToString()));
                    }
                }
            }
            else
            {
                ShowFlower();
            }
        }

        /// <summary>
        /// The named child must exist under Flower, or the Animator lookup throws before Flower is
        /// activated.
        /// </summary>
        private void ShowFlower()
        {
            _isShowFlowerInfo = true;
            _flowerAnim = _view.Flower.transform.Find("汉字@跳过弹窗_新字教学_小红花裂开_NOani_0").GetComponent<Animator>();
            _view.Flower.SetActive(true);
        }

        private void ShowCard()
        {
            _isShowCardInfo = true;
            _cardAnim = _view.Card.transform.Find("汉字@跳过弹窗_新字教学_字卡裂开_NOani_0").GetComponent<Animator>();
            _view.Card.SetActive(true);
        }
        
        /// <summary>
        /// async void: the sprite prefab loads in the background while the rest of initialisation
        /// continues.
        /// </summary>
        private async void ShowSprite(string spriteID, bool isPaper)
        {
            var resProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            var getSpriteCache = await resProxy.LoadSpriteDefaultPrefab(spriteID, null);
            // The mediator may have been destroyed during the await, so nothing is touched in that
            // case.
            if (!Destroyed)
            {
                if (getSpriteCache != null)
                {
                    var parent = _view.SpritePoint.transform;
                    
                    // Removes any earlier sprite, so repeated calls leave a single instance under
                    // SpritePoint.
                    if (parent.childCount > 0)
                    {
                        var count = parent.childCount;
                        for (int i = count - 1; i >= 0; i--)
                        {
                            GameObject.Destroy(parent.GetChild(i).gameObject);
                        }
                    }
                    
                    var spriteObj = GameObject.Instantiate(getSpriteCache, _view.SpritePoint.transform);
                    var spriteType = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetSpriteTypeName(spriteID);
                    // Uniform scale is 220 times a per-type factor from the config; for example, a
                    // factor of 0.5 gives a scale of 110.
                    spriteObj.transform.localScale = Vector3.one * 220f *
                                                     AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").GetSpriteSizeInGlobeByType(spriteType);

                    // Layer 5 is Unity's built-in UI layer, so the UI camera renders the sprite.
                    ChineseCharacterUtility.ChangeLayer(spriteObj.transform, 5);

                    // The depth offset depends on the type. The six listed types use z -115, 乘龙类
                    // also sets y to 0, 龟类 uses z -90, and all others use z -149.
                    if (spriteType.Equals("角木蛟类") || spriteType.Equals("蛇类") || spriteType.Equals("大寒类") ||
                        spriteType.Equals("神兽类") || spriteType.Equals("玄武类") || spriteType.Equals("麒麟类"))
                    {
                        var pos = _view.SpritePoint.transform.localPosition;
                        pos.z = -115;
                        _view.SpritePoint.transform.localPosition = pos;
                    }
                    else if (spriteType.Equals("乘龙类"))
                    {
                        var pos = _view.SpritePoint.transform.localPosition;
                        pos.z = -115;
                        pos.y = 0;
                        _view.SpritePoint.transform.localPosition = pos;
                    }
                    else if(spriteType.Equals("龟类"))
                    {
                        var pos = _view.SpritePoint.transform.localPosition;
                        pos.z = -90;
                        _view.SpritePoint.transform.localPosition = pos;
                    }
                    else
                    {
                        var pos = _view.SpritePoint.transform.localPosition;
                        pos.z = -149;
                        _view.SpritePoint.transform.localPosition = pos;
                    }

                    if (isPaper)
                    {
                        MakePaperSprite(spriteObj);
                    }
                    else
                    {
                        SetSpriteAnimator(spriteID, spriteObj);
                    }
                }

                // Sprite is activated even when the prefab failed to load, leaving an empty sprite
                // point.
                _view.Sprite.SetActive(true);
            }
        }
        
        // 粘纸片做个shader
        private async void MakePaperSprite(GameObject spriteObj)
        {
            // Only the loaded material's shader is used; the sprite's own materials keep their
            // textures.
            var getMat = await AppCore.Res.LoadAsync<Material>("_com#storymap/material/边缘发光.mat", Token);
            if (!Destroyed)
            {
                if (getMat.IsLoaded && spriteObj != null)
                {
                    var mats = new List<Material>();
                    // Reading Renderer.materials gives per-renderer instances, so these edits
                    // affect only this spawned sprite.
                    var spriteRenderers = spriteObj.GetComponentsInChildren<SkinnedMeshRenderer>();
                    for (int i = 0; i < spriteRenderers.Length; i++)
                    {
                        for (int j = 0; j < spriteRenderers[i].materials.Length; j++)
                        {
                            mats.Add(spriteRenderers[i].materials[j]);
                        }
                    }

                    for (int i = 0; i < mats.Count; i++)
                    {
                        // The rename happens before the transparency check, so skipped materials
                        // are renamed too.
                        mats[i].name = "新的_" + mats[i].name;
                        // Materials on either transparent shader keep their shader.
                        if (mats[i].shader.name == "Babybus/Unlit/Transparent" || mats[i].shader.name == "Unlit/Transparent") continue;
                        mats[i].shader = getMat.Result.shader;
                        // 3000 is Unity's Transparent render queue.
                        mats[i].renderQueue = 3000;
                        mats[i].SetColor("_Color", Color.white);
                        mats[i].SetColor("_OutlineColor", Color.white);
                        mats[i].SetFloat("_Outl", 1);
                        mats[i].SetFloat("_Outline", 2.300000f);
                        mats[i].SetFloat("_Factor", 0f);
                    }
                }
            }
        }
        
        /// <summary>
        /// Three loads run one after another, each followed by a Destroyed check. Clips in the
        /// override controller are replaced by name, and a clip that fails to load leaves the base
        /// controller's clip in place.
        /// </summary>
        private async void SetSpriteAnimator(string spriteID, GameObject spriteObj)
        {
            var resProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            var getRes = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("_com#storymap/animator/sprite_coursetask.controller", Token);
            if (!Destroyed)
            {
                if (getRes == null) return;
                var newController = new AnimatorOverrideController(getRes.Result);
                var getIdleRes = await AppCore.Res.LoadAsync<AnimationClip>(resProxy.GetSpriteIdlePath(spriteID), Token);
                if (!Destroyed)
                {
                    if (getIdleRes?.Result != null)
                    {
                        newController["小嘀嗒_待机"] = getIdleRes.Result;
                    }

                    var getSadRes = await AppCore.Res.LoadAsync<AnimationClip>(resProxy.GetSpriteAnimationClipPath(spriteID, SpriteAnimationType.通用_沮丧), Token);
                    if (!Destroyed)
                    {
                        if (getSadRes?.Result != null)
                        {
                            newController["小嘀嗒_通用_沮丧"] = getSadRes.Result;
                        }

                        if (spriteObj == null) return;

                        _spriteAnim = spriteObj.GetComponent<Animator>();
                        _spriteAnim.runtimeAnimatorController = newController;
                        // Pause sets Time.timeScale to 0, so the animator must run on unscaled
                        // time to animate while the game is paused.
                        _spriteAnim.updateMode = AnimatorUpdateMode.UnscaledTime;

                        // The loads may finish after the pause began, so the sad loop starts here
                        // in that case.
                        if (_isPause)
                            PlaySprite();
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same condition as OnRegistered, so registration and removal stay paired.
        /// </summary>
        protected override void OnRemoved()
        {
            if (_isTV || ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
        #region TV按键处理

        /// <summary>
        /// Manifest key captured at press time. A release acts only if this mediator's manifest or
        /// the default one was current when the press happened, and every release clears the key.
        /// </summary>
        private string _currentManifestKey;
        
        private void OnPressTVButton(object buttonObject)
        {
            _currentManifestKey = RemoteControlManager.CurrentManifest.key;
        }
        
        private void OnReleaseTVButton(object buttonObject)
        {
            if(_currentManifestKey != NAME && _currentManifestKey != TVRemoteProxy.DefaultManifestName)
            {
                _currentManifestKey = null;
                return;
            }
            _currentManifestKey = null;
            // Only the Confirm button is handled; all other buttons are ignored.
            switch ((RemoteControlButton)buttonObject)
            {
                case RemoteControlButton.Confirm:
                    CheckIsClick();//按遥控器确认键视为点击
                    break;
            }
        }
        #endregion
        /// <summary>
        /// Gate for escape and remote input, checked in this order: button shown, no scene loading,
        /// scene ready, no wait flag. Touch input skips this gate because it calls the listeners
        /// directly.
        /// </summary>
        private void CheckIsClick()
        {
            if (!_isShowingButton)
            {
                Log.Info("按钮未展示, 无效");
                return;
            }

            if (AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").CheckIsInLoadong())
            {
                Log.Info("正在loading场景, 无效");
                return;
            }

            if (!SGlobal.CurrentScene.IsReady)
            {
                Log.Info("当前场景未准备完成, 无效");
                return;                    //当前场景是否准备完成 (控制某些课程期间不允许响应菜单按钮)
            }

            if (_isWait)
            {
                Log.Info("需要等待则不响应");
                return;
            }

            if (_isChangeToPause)
            {
                ClickPause();
            }
            else
            {
                Back();
            }
        }
        
        /// <summary>
        /// HandleNotices handles every name listed here.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var noticeList = new List<string>();
            noticeList.Add("appcmd_show_back_click_guide");      //显示返回按钮引导
            noticeList.Add("appcmd_show_back");                //显示返回按钮功能 (目前为创新积木场景使用)
            noticeList.Add("appcmd_hide_back");             //隐藏返回按钮功能 (目前为创新积木场景使用)
            noticeList.Add("appcmd_show_back_button");         //显示返回按钮 
            noticeList.Add("appcmd_hide_back_button");          //隐藏返回按钮
            noticeList.Add("appcmd_update_pause_panel");         //更新pause弹窗层级
            noticeList.Add("appcmd_simulate_click_close_window");         //模拟点击继续游戏，关掉弹窗
            return noticeList;
        }

        /// <summary>
        /// Arguments are cast to bool without checks. The click-guide notice needs at least one
        /// argument, with an optional second for sound that defaults to true. The hide notice needs
        /// one argument.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_show_back_click_guide":
                    if(args.Length > 1)
                        ShowButtonClickGuide((bool)args[0], (bool)args[1]);
                    else
                        ShowButtonClickGuide((bool)args[0]);
                    break;
                case "appcmd_show_back":
                    // On TV the button stays hidden here; only Pause shows it there.
                    if(!_isTV)
                        _view.Pause.SetActive(true);
                    break;
                case "appcmd_hide_back":
                    _view.Pause.SetActive(false);
                    break;
                case "appcmd_show_back_button":
                    ShowButton();
                    break;
                case "appcmd_hide_back_button":
                    HideButton((bool)args[0]);
                    break;
                case "appcmd_update_pause_panel":
                    // Moving to the last sibling draws this view above the other UI under the same
                    // parent.
                    _view.transform.SetAsLastSibling();
                    break;
                case "appcmd_simulate_click_close_window":
                    ContinueClick();
                    break;
            }
        }

        public override void OnInitData()
        {
            // The view stays hidden until LoadSprite has loaded the back sprite.
            _view.gameObject.SetActive(false);
            // Data layout is: slot 0 pause mode, slot 1 wait, slot 2 show card, slot 3 hide
            // button. Missing slots leave their flags false.
            if (_view.data != null && _view.data.Length != 0)
            {
                _isChangeToPause = (bool) _view.data[0];
                if (_view.data.Length > 1)
                {
                    _isWait = (bool) _view.data[1];
                }
                if (_view.data.Length > 2)
                {
                    _isShowCard = (bool) _view.data[2];
                }

                if (_view.data.Length > 3)
                {
                    _isHidePauseButton = (bool) _view.data[3];
                }
            }
            else
            {
                _isChangeToPause = false;
            }

            // Must run before LoadSprite, which reads this image's current sprite as the pause
            // sprite.
            _pauseButtonImg = _view.Pause.GetComponent<Image>();
            LoadSprite(_isChangeToPause);
            // Captured before any pause raises the depth to 99.
            _oriUICameraDepth = AppCore.UI.UICamera.depth;

            if (_isChangeToPause)
            {
                CheckPauseShow();
            }
            else
            {
                _view.SetCurrentButton(false);
            }
        }

        /// <summary>
        /// The pause and continue objects each get a gesture widget. The continue widget is used
        /// for its breathing scale while paused.
        /// </summary>
        public override void OnInitWidget()
        {
            _audioSource = _view.Mask.GetComponent<AudioSource>();

            _pauseWidget = this.AddWidget<ButtonGestureEvent>(_view.Pause.transform);
            _pauseWidget.Init();

            _continueWidget = this.AddWidget<ButtonGestureEvent>(_view.Continue.transform);
            _continueWidget.Init();
        }

        public override void OnShowed()
        {
            // The safe-area adaptation notice is sent before the resting y is read.
            base.OnShowed();
            SendNotification(
                "screenadaptivecmds_adapt_ui",
                _view.Pause.transform.parent.GetComponent<SafeAreaAdaptiveContainer>()
            );
            _oriAnchoredPosY = _view.Pause.GetComponent<RectTransform>().anchoredPosition.y;
            if (_isHidePauseButton)
            {
                // Snaps the button hidden; _isShowingButton stays true.
                IsHidePauseButton(true);
            }
        }

        /// <summary>
        /// Clears the wait flag. If the button already counts as shown, it only snaps back to the
        /// resting height, which undoes a snap-hide. Otherwise it slides down over 0.3 s and
        /// re-enables the button on completion, so clicks during the slide are ignored.
        /// </summary>
        private void ShowButton()
        {
            _isWait = false;
            if (_isShowingButton)
            {
                IsHidePauseButton(false);
                return;
            }

            _view.Pause.GetComponent<RectTransform>()
                .DOAnchorPosY(_oriAnchoredPosY, 0.3f)
                .SetLink(_view.Pause)
                .OnComplete(() =>
                {
                    _view.Pause_Button.enabled = true;
                    _isShowingButton = true;
                });
        }

        /// <summary>
        /// Does nothing if already hidden. It disables the button at once, then either snaps or
        /// slides 180 up over 0.3 s.
        /// </summary>
        private void HideButton(bool isSnap)
        {
            if (_isShowingButton)
            {
                _view.Pause_Button.enabled = false;
                _isShowingButton = false;
                if (isSnap)
                {
                    IsHidePauseButton(true);
                    return;
                }

                _view.Pause.GetComponent<RectTransform>()
                    .DOAnchorPosY(_oriAnchoredPosY + 180f, 0.3f)
                    .SetLink(_view.Pause);
            }
        }

        /// <summary>
        /// Moves the button only. It changes neither _isShowingButton nor the button's enabled
        /// state.
        /// </summary>
        private void IsHidePauseButton(bool isHide)
        {
            var rectTransform = _view.Pause.GetComponent<RectTransform>();
            var anchoredPosition = rectTransform.anchoredPosition;
            if (isHide)
            {
                anchoredPosition.y = _oriAnchoredPosY + 180f;
            }
            else
            {
                anchoredPosition.y = _oriAnchoredPosY;
            }

            rectTransform.anchoredPosition = anchoredPosition;
        }

        /// <summary>
        /// Restores the camera, mask, TV binding and panel, resets the paused state, plays a click
        /// sound marked to survive the scene change, hides any guide, and sends "appcmd_back".
        /// </summary>
        private void Back()
        {
            Log.Info("点击返回", Color.magenta);
            // 能点击返回表示返回动作会进行
            _isBacking = true;

            // 检查当前Session是否准备进入下一场景 (ps. 当存在场景跳转时, 主动触发一个跳转请求可能会引起嵌套式跳转并且本意为一次跳转被中途打断而触发一个错误的跳转)
            if (Scene.HasSession)
            {
                Log.Info("当前场景跳转未结束,忽略Back请求");
                return;
            }
            
            // The same restore steps as ContinueClick, except that the mask's AudioSource is also
            // disabled.
            AppCore.UI.UICamera.depth = _oriUICameraDepth;
            _audioSource.enabled = false;
            _view.Mask.SetActive(false);
            UnBindTVButton();
            _view.Continue.SetActive(false);
            
            if (_isShowPanel)
            {
                _view.Panel.SetActive(false);
                if (_isShowFlowerInfo)
                {
                    _flowerAnim.enabled = false;
                }
                else if(_isShowCardInfo)
                {
                    _cardAnim.enabled = false;
                }
                else if (_isShowCcourseInfo)
                {
                    _ccourseAnim.enabled = false;
                }
            }
            
            // Restores Time.timeScale to 1 and unpauses audio before the scene change is
            // requested.
            ResetProperty();
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg").MarkAsCrossSceneAudio();
            if (_isGuide)
            {
                AppCore.Facade.SendNotification("appcmd_hide_guide");
                _isGuide = false;
            }
            SendNotification("appcmd_back");
        }

        /// <summary>
        /// The bounce always starts. The guide window and click guide appear only when isFirst is
        /// true. The next mouse press stops the bounce through AddClickCheck.
        /// </summary>
        private void ShowButtonClickGuide(bool isFirst, bool isPlayGuideSound = true)
        {
            SetButtonScale();
            if(isFirst)
            {
                _isGuide = true;
                AppCore.UI.Show(UIs.WndGuide);
                AppCore.Facade.SendNotification("appcmd_show_click_guide", _view.Pause.transform.position);
                AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCompleteFlowerNotEnouthGuide();
            }
            AddClickCheck();

            if (isPlayGuideSound)
            {
                Audio.Voice.Play("homeland.seg/audio/voice/vjld03003.ogg");
            }
        }

        /// <summary>
        /// Subscribes UpdateClickCheck to the view's per-frame update.
        /// </summary>
        private void AddClickCheck()
        {
            _isUpdate = true;
            _view.gameObject.HandleUpdateEvent(UpdateClickCheck);
        }

        /// <summary>
        /// Also runs from OnPrepareDispose. The view object check skips unsubscribing after Unity
        /// has destroyed the object. The scale is reset because killing the sequence can leave it
        /// mid-bounce.
        /// </summary>
        private void RemoveClickCheck()
        {
            if (_isGuide)
            {
                AppCore.Facade.SendNotification("appcmd_hide_click_guide");
                _isGuide = false;
            }

            if (_isUpdate && _view.gameObject)
            {
                _view.gameObject.UnHandleUpdateEvent(UpdateClickCheck);
                _isUpdate = false;
            }

            _sequence?.Kill();
            
            if (_view.Pause != null)
                _view.Pause.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Any left mouse press anywhere ends the guide, not only a press on the button.
        /// </summary>
        private void UpdateClickCheck()
        {
            if (Input.GetMouseButtonDown(0))
            {
                RemoveClickCheck();
            }
        }

        /// <summary>
        /// Five steps of 0.075, 0.1, 0.15, 0.1 and 0.1 s make a 0.525 s cycle, and SetLoops(-1)
        /// repeats it indefinitely. The last step scales from 1 to 1 and acts as a pause between
        /// bounces.
        /// </summary>
        private void SetButtonScale()
        {
            if (_sequence != null)
                _sequence.Kill();

            if (_animator == null)
            {
                _animator = _view.Pause.GetComponent<Animator>();
            }
            
            if (_animator != null)
            {
                // Disabled so the animator does not overwrite the scale the sequence sets.
                _animator.enabled = false;
            }
            
            _sequence = DOTween.Sequence();
            _sequence.Append(_view.Pause.transform.DOScale(new Vector3(1.6f, 0.75f, 1f), 0.075f).SetEase(Ease.OutQuad).SetLink(_view.Pause))
                .Append(_view.Pause.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f).SetEase(Ease.OutBack).SetLink(_view.Pause))
                .Append(_view.Pause.transform.DOScale(new Vector3(1.4f, 0.8f, 1f), 0.15f).SetEase(Ease.OutQuad).SetLink(_view.Pause))
                .Append(_view.Pause.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f).SetEase(Ease.OutBack).SetLink(_view.Pause))
                .Append(_view.Pause.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f).SetEase(Ease.OutBack).SetLink(_view.Pause)).OnComplete(() =>
            {
                if (_animator != null)
                {
                    _animator.enabled = true;
                }
            })
                .SetLoops(-1)
                .SetLink(_view.Pause);
        }

        /// <summary>
        /// Toggles the state: a press while paused leaves the scene through Back instead of
        /// resuming.
        /// </summary>
        private void ClickPause()
        {
            if (_isPause)
            {
                Back();
            }
            else
            {
                Pause();
            }
        }

        /// <summary>
        /// Ignored once Back has started. Setting timeScale to 0 freezes scaled-time logic, while
        /// unscaled tweens and animators keep running.
        /// </summary>
        private void Pause()
        {
            if (_isBacking) return;
            
            Log.Info("点击暂停", Color.magenta);
            Time.timeScale = 0;
            _isPause = true;
            //暂停其他正在播放的声效和背景音乐以及所有注册暂停方法的业务逻辑
            SendNotification("audioplaymanagercmds_pause_audio");
            SendNotification("appcmd_click_pause_button");

            // Without the progress widget the voice follows the panel content: flower voice, card
            // voice, otherwise the generic one. With the widget it always plays the generic voice.
            if (_pauseShowProgressWidget == null)
            {
                if (_isShowFlowerInfo)
                    _pauseVoiceInfo = Audio.Voice.Play("_com/audio/voice/vhzty00013.ogg", new PlayOptions() { PlayPolicy = PlayPolicy.Prohibit });
                else if (_isShowCardInfo)
                    _pauseVoiceInfo = Audio.Voice.Play("_com/audio/voice/vcs11003.ogg", new PlayOptions() { PlayPolicy = PlayPolicy.Prohibit });
                else
                    _pauseVoiceInfo = Audio.Voice.Play("_com/audio/voice/vhzty00015.ogg", new PlayOptions() { PlayPolicy = PlayPolicy.Prohibit });
            }
            else
                _pauseVoiceInfo = Audio.Voice.Play("_com/audio/voice/vhzty00015.ogg", new PlayOptions() { PlayPolicy = PlayPolicy.Prohibit });

            if (null != AppCore.UI.UICamera)
            {
                // Raises the UI camera so the pause overlay draws above other cameras; Back and
                // ContinueClick restore the depth.
                AppCore.UI.UICamera.depth = 99;
            }

            if (_view != null)
            {
                _view.Mask.SetActive(true);
                _view.Continue.SetActive(true);
                
                if (_isShowPanel)
                {
                    _view.Panel.SetActive(true);
                    if (_isShowFlowerInfo)
                    {
                        _flowerAnim.enabled = true;
                    }
                    else if (_isShowCardInfo)
                    {
                        _cardAnim.enabled = true;
                    }
                    else if (_isShowCcourseInfo)
                    {
                        _ccourseAnim.enabled = true;
                    }
                    else if(null != _spriteAnim)
                    {
                        // Only reached on the sprite path once its animator has loaded; otherwise
                        // SetSpriteAnimator starts the loop itself.
                        PlaySprite();
                    }
                }

                _view.transform.SetAsLastSibling();
                if (_isTV)
                {
                    _view.Pause.SetActive(true);
                }
            }

            if (_continueWidget != null)
            {
                _continueWidget.BreathScaleSelf();
            }
            _pauseShowProgressWidget?.Show();

            // While paused the button shows the back image, since pressing it again leaves the
            // scene.
            SetPauseButtonSprite(_backSprite);

            BindTVButton();
        }

        /// <summary>
        /// The loop sets Sad true, waits 1.2 s, sets it false and waits 5 s, giving a 6.2 s cycle.
        /// SetUpdate(true) runs it on unscaled time, so it plays while paused. Goto(0, true)
        /// restarts the loop from the start on each pause.
        /// </summary>
        private void PlaySprite()
        {
            if (_spritePlayTween == null)
            {
                _spritePlayTween = DOTween.Sequence()
                    .SetLink(_spriteAnim.gameObject)
                    .AppendCallback(() =>
                    {
                        _spriteAnim.SetBool("Sad", true);
                    })
                    .AppendInterval(1.2f)
                    .AppendCallback(() =>
                    {
                        _spriteAnim.SetBool("Sad", false);
                    })
                    .AppendInterval(5f)
                    .SetLoops(-1)
                    .SetUpdate(true)
                    .SetAutoKill(false);
            }
            _spritePlayTween.Goto(0, true);
        }

        private void StopPlaySprite()
        {
            // Paused rather than killed, so PlaySprite can reuse the tween.
            _spritePlayTween?.Pause();
        }

        /// <summary>
        /// Reverses Pause's overlay. It is reached from the continue button, a panel tap, the
        /// progress widget, and the simulated-close notice.
        /// </summary>
        private void ContinueClick()
        {
            AppCore.UI.UICamera.depth = _oriUICameraDepth;
            _view.Mask.SetActive(false);
            UnBindTVButton();
            _view.Continue.SetActive(false);
            
            if (_isShowPanel)
            {
                _view.Panel.SetActive(false);
                if (_isShowFlowerInfo)
                {
                    _flowerAnim.enabled = false;
                }
                else if(_isShowCardInfo)
                {
                    _cardAnim.enabled = false;
                }
            }

            SendNotification("appcmd_click_continue_button");
            ResetProperty();
            // Restores the sprite the button had before the back image replaced it.
            SetPauseButtonSprite(_pauseSprite);

            if (_isTV)
            {
                _view.Pause.SetActive(false);
            }
        }

        /// <summary>
        /// Shared by Back, ContinueClick and OnRemove. It sets timeScale to 1 whatever it was
        /// before, unpauses audio, pauses the sprite loop, stops the pause voice and hides the
        /// progress widget.
        /// </summary>
        private void ResetProperty()
        {
            Time.timeScale = 1;
            SendNotification("audioplaymanagercmds_unpause_audio");
            _isPause = false;
            StopPlaySprite();
            if (_pauseVoiceInfo != null && _pauseVoiceInfo.IsPlaying)
            {
                _pauseVoiceInfo.Stop(false, true);
            }
            _pauseShowProgressWidget?.Hide();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Ensures the game is not left frozen when the mediator is removed while paused.
            ResetProperty();
        }
        
        private async void LoadSprite(bool isToPause)
        {
            // Captured before the await, so this is the image's original sprite.
            _pauseSprite = _pauseButtonImg.sprite;
            var getBackSprite = await AppCore.Res.LoadAsync<Sprite>("_com/ui/dynamicload/back.png", Token);
            if (!Destroyed)
            {
                if (getBackSprite.IsLoaded)
                {
                    _backSprite = getBackSprite.Result;

                    // In back mode the back image is shown right away; in pause mode it appears
                    // only while paused.
                    if (!isToPause)
                    {
                        SetPauseButtonSprite(_backSprite);
                    }
                    // The view becomes visible only when the load succeeded and the mediator is
                    // still alive; otherwise it stays hidden.
                    _view.gameObject.SetActive(true);
                }
            }
        }
        
        /// <summary>
        /// Registers a manifest named NAME with the continue and pause buttons and makes continue
        /// the default item. The flag keeps repeated pauses from adding it twice.
        /// </summary>
        private void BindTVButton()
        {
            if(!_isTV) return;
            if(_isBindTVButton)return;
            SendNotification("tvremotecontrollercmds_add_manifest", NAME);
            SendNotification("tvremotecontrollercmds_add_button", NAME, _view.Continue, _view.Pause);
            SendNotification("tvremotecontrollercmds_set_default_item", NAME,_view.Continue);
            _isBindTVButton = true;
        }

        /// <summary>
        /// Reverses BindTVButton and hides the remote cursor.
        /// </summary>
        private void UnBindTVButton()
        {
            if(!_isTV) return;
            if (!_isBindTVButton) return;
            RemoteControlManager.IsShowCursor = false;
            SendNotification("tvremotecontrollercmds_remove_button", NAME, _view.Continue,_view.Pause);
            SendNotification("tvremotecontrollercmds_remove_manifest", NAME);
            _isBindTVButton = false;
        }

        private void SetPauseButtonSprite(Sprite s)
        {
            _pauseButtonImg.sprite = s;
            // Resizes the image to the new sprite's native size, so the pause and back images each
            // show at their own dimensions.
            _pauseButtonImg.SetNativeSize();
        }
    }
}
