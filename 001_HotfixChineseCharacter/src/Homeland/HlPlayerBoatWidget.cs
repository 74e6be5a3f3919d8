/*
 * Drives the player's dragon boat through three phases: repainting it, seating sprites, then
 * racing. A colour change loads the texture once into a cache and cross-fades the boat material by
 * tweening its "_length" value. Sprites fill the five seat areas in array order, and
 * `_currentPutCount` decides when preparation is finished. During the race, three inputs set the
 * base class's `_moveSpeeed` and switch effects on or off: holding the screen or mouse, question
 * results and the lose-progress steps. The flags `_isSpeed`, `_isToolSpeed` and
 * `_isAllRightToSpeed` are shared across those paths so that one boost does not override another.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Res;
using EffectManager = App.Main.EffectManager;
using Random = UnityEngine.Random;
using Babybus.CodingTools;
using Debug = XPI.Log;
using ILRuntime.Redstone;
namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlPlayerBoatWidget : HlDragonBoatBaseWidget
    {
        /// <summary>
        /// Colour whose texture the material currently shows in "_MainTex2". It is also the
        /// dictionary key for that texture and the "from" side of the next cross-fade.
        /// </summary>
        private PaintBucketColorType _currentColorType;

        /// <summary>
        /// Cache of loaded paint textures, so each colour is loaded only once. Initialize seeds it
        /// with the starting colour's texture, read from the material.
        /// </summary>
        private Dictionary<PaintBucketColorType, Texture> _paintTexturesDic =
            new Dictionary<PaintBucketColorType, Texture>();

        private MaterialPropertyBlock _materialProperty;
        /// <summary>
        /// Number of filled seats. GenerateSprite and AutoGenerateSprite raise it and
        /// ResetSpriteToUiBar lowers it. Reaching the seat count (5) in GenerateSprite ends the
        /// preparation step.
        /// </summary>
        private int _currentPutCount;
        /// <summary>
        /// Per-instance copy of the boat material, so texture and "_length" changes touch only this
        /// boat.
        /// </summary>
        private Material _boatMat;

        /// <summary>
        /// Start and end values of "_length" for the colour cross-fade. The tween runs from -2 to
        /// 0.5, and the value is put back to -2 after each change.
        /// </summary>
        float _oriValue = -2;
        float _endValue = 0.5f;
        private HlHolidaySpriteAreaWidget[] _spriteAreaWidgets;
        private Animator _clickEffectAnimator;
        private HlDragonBoatProxy _dragonBoatProxy;
        /// <summary>
        /// Read from GameProxy in Initialize. While false, the first screen press ends the
        /// drag-guide state and sets it to true.
        /// </summary>
        bool _hasGuide = true;
        /// <summary>
        /// When true, the next ShowFingerGuide callback is swallowed once instead of showing the
        /// guide.
        /// </summary>
        private bool _isNeedIgnoreFingerGuide = true;
        /// <summary>
        /// Delay passed to StartVoiceTip. It is 0 for the first tip and becomes 5 after the first
        /// press or after leaving the game state.
        /// </summary>
        private float _guideDelayTime = 0;
        /// <summary>
        /// `_isSpeed` tracks whether a press boost is active, so CheckInteractiveSpeed acts only
        /// when the press state changes. `_isToolSpeed` blocks press handling during a
        /// question-success boost.
        /// </summary>
        bool _isSpeed = false;
        bool _isToolSpeed = false;
        /// <summary>
        /// Set only for an all-right boost, so SetIsInGameState knows it must cancel `_timeHandler`
        /// and restore normal speed itself.
        /// </summary>
        bool _isAllRightToSpeed = false;

        /// <summary>
        /// Default speeds and boost durations. In the editor the first four are overwritten from
        /// scene data; `_allWinSpeedTime` keeps its value.
        /// </summary>
        float _normalSpeed = 2;
        float _interactiveSpeed = 4;
        float _questionSuccessSpeed = 5f;
        float _questionSuccessSpeedTime = 3;
        float _allWinSpeedTime = 10;
        /// <summary>
        /// Handle of the question-success timeout. Only SetIsInGameState cancels it early.
        /// </summary>
        private ITimeHandler _timeHandler;

        protected HlPlayerBoatWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Copies the renderer's material and assigns the copy back. Initialize reads `_boatMat`,
        /// so it depends on this having run first.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            var boatRenderer = BaseView.FindObject("汉字@龙舟_NOani_0/汉字主版本_赛龙舟互动_龙舟", transform)
                .GetComponent<SkinnedMeshRenderer>();
            _boatMat = new Material(boatRenderer.material);
            boatRenderer.material = _boatMat;
        }

        protected override void Initialize()
        {
            base.Initialize();
            _boatAnimator = BaseView.FindObject("汉字@龙舟_NOani_0", transform).GetComponent<Animator>();
            _animationEventWidget = this.AddWidget<HlBoatAnimationEventWidget>(transform);
            _animationEventWidget.InitEventData(_boatAnimator, PlayBoatOarNormalEffect, PlayBoatOarFastEffect);
            // The starting colour's texture comes from the material's "_MainTex2" and is cached
            // here. Because of this, GetTexturePath is never asked for it.
            _currentColorType = PaintBucketColorType.木;
            _paintTexturesDic.Add(_currentColorType, _boatMat.GetTexture("_MainTex2"));
            // Starts the blend at -2, the same value PlayChangeColor returns to after each fade.
            _boatMat.SetFloat("_length", _oriValue);
            _dragonBoatProxy = AppCore.Facade.GetProxy<HlDragonBoatProxy>("HlDragonBoatProxy");

            _hasGuide = AppCore.Facade.GetProxy<GameProxy>("GameProxy").HasDragDragonBoatGuide();
            // If the guide was already done, the first finger-guide callback from the voice tip is
            // skipped.
            _isNeedIgnoreFingerGuide = _hasGuide;
            // Seats are built only once, even if Initialize runs again.
            if (_spriteAreaWidgets == null)
            {
                _spriteAreaWidgets = new HlHolidaySpriteAreaWidget[5];
                // Each seat i is found under the child named with index 0 to 4, and its areas are
                // set up for the holiday type.
                for (int i = 0; i < _spriteAreaWidgets.Length; i++)
                {
                    _spriteAreaWidgets[i] = this.AddWidget<HlHolidaySpriteAreaWidget>(BaseView
                        .FindObject($"汉字@龙舟_NOani_0/hanzi_longzhou_001/hanzi_longzhou_002/角色点位{i}", transform)
                        .transform);
                    _spriteAreaWidgets[i].InitArea(HolidayType.端午节);
                }
            }

            // Editor-only: reads the speed settings from the cheat SceneData under the proxy's
            // camera widget and logs them. Other builds keep the field defaults.
            if (XPI.Sys.Info.IsEditor)
            {
                var sceneData = BaseView
                    .FindObject("作弊", _dragonBoatProxy._cameraWidget.transform)
                    .GetComponent<SceneData>();
                _normalSpeed = sceneData.GetFloat("角色速度", "PlayerNormalSpeed");
                _interactiveSpeed = sceneData.GetFloat("角色速度", "PlayerClickSpeed");
                _questionSuccessSpeed = sceneData.GetFloat("角色速度", "PlayerQuestionSpeed");
                _questionSuccessSpeedTime = sceneData.GetFloat("角色速度", "QuestionSpeedTime");
                Debug.Info(
                    $"获取作弊速度：_normalSpeed：{_normalSpeed} " +
                    $"---_interactiveSpeed：{_interactiveSpeed} " +
                    $"---_questionSuccessSpeed：{_questionSuccessSpeed} " +
                    $"---_questionSuccessSpeedTime：{_questionSuccessSpeedTime} ",
                    Color.red);
            }
        }

        /// <summary>
        /// Loads the target texture if it is not cached, then cross-fades from the current texture
        /// to the new one. For a change from 木 to 红, red goes to "_MainTex" and wood to
        /// "_MainTex2". "_length" tweens from -2 to 0.5 over 1 s after a 0.5 s delay. When done,
        /// red moves into "_MainTex2", "_MainTex" is cleared and "_length" returns to -2. If the
        /// load is cancelled, returns nothing or the widget is disposed, the method returns and the
        /// callback is never invoked.
        /// </summary>
        public async void PlayChangeColor(PaintBucketColorType colorType, Action changeEndCallback)
        {
            if (!_paintTexturesDic.ContainsKey(colorType))
            {
                var (isCanceled, res) = await AppCore.Res.LoadAsync<Texture>(GetTexturePath(colorType), Token)
                    .AsUniTask(true).SuppressCancellationThrow();
                if (IsDisposed || isCanceled || res == null)
                {
                    return;
                }

                _paintTexturesDic.Add(colorType, res.Result);
            }

            _boatMat.SetTexture("_MainTex", _paintTexturesDic[colorType]);
            _boatMat.SetTexture("_MainTex2", _paintTexturesDic[_currentColorType]);
            // Updated before the tween starts, so the completion handler reads the new colour when
            // it moves the texture into "_MainTex2".
            _currentColorType = colorType;
            _effectPlayer.Play("换色反馈特效");
            // SetLink ties the tween to the boat's GameObject, so the tween is killed if that
            // object is destroyed.
            _boatMat.DOFloat(_endValue, "_length", 1f).OnStart(() =>
                {
                    Audio.Sound.Play("homelanddragonboat.seg/audio/sound/sfxcgjld08007.ogg", false);
                })
                .SetDelay(.5f).SetLink(gameObject).OnComplete(() =>
                {
                    _boatMat.SetTexture("_MainTex", null);
                    _boatMat.SetTexture("_MainTex2", _paintTexturesDic[_currentColorType]);
                    _boatMat.SetFloat("_length", _oriValue);
                    changeEndCallback?.Invoke();
                });
        }

        /// <summary>
        /// Maps a colour to its texture asset path. Any colour without its own case falls to the
        /// blue path. 木 never reaches here because it is cached in Initialize.
        /// </summary>
        private string GetTexturePath(PaintBucketColorType colorType)
        {
            switch (colorType)
            {
                case PaintBucketColorType.红:
                    return "homelanddragonboat.seg/texture/汉字主版本_赛龙舟互动_龙舟_红.png";
                case PaintBucketColorType.紫:
                    return "homelanddragonboat.seg/texture/汉字主版本_赛龙舟互动_龙舟_紫.png";
                case PaintBucketColorType.黄:
                    return "homelanddragonboat.seg/texture/汉字主版本_赛龙舟互动_龙舟_黄.png";
                default:
                    return "homelanddragonboat.seg/texture/汉字主版本_赛龙舟互动_龙舟_蓝.png";
            }
        }

        public void ShowEmptyEffect()
        {
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                _spriteAreaWidgets[i].ShowEmptyEffect();
            }
        }

        /// <summary>
        /// Fills the first empty seat in array order and awaits its sprite generation; a
        /// cancellation is suppressed, so the code after the await still runs. After the seat is
        /// filled, it becomes interactive and the count rises. The fifth fill locks the seats and
        /// hides the sprite bar. Any earlier fill sends the click-mask notification with false.
        /// Only one seat is filled per call. With no empty seat, the method just logs.
        /// </summary>
        public async void GenerateSprite(string spriteId, GameObject spritePrefab)
        {
            //分配 _spriteAreaWidgets，找到有位置的 按顺序填充
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                HlHolidaySpriteAreaWidget spriteAreaWidget = _spriteAreaWidgets[i];
                if (spriteAreaWidget.IsEmpty)
                {
                    //这边比较投机取巧
                    await spriteAreaWidget.GenerateSprite(spriteId, spritePrefab, true, true).SuppressCancellationThrow();
                    spriteAreaWidget.HideEmptyEffect();
                    // Checked after the await because the widget may have been disposed while the
                    // sprite was loading.
                    if (IsDisposed)
                    {
                        return;
                    }

                    spriteAreaWidget.SetSpriteIsCanInteractive(true);
                    //计数器
                    _currentPutCount++;
                    if (_currentPutCount >= _spriteAreaWidgets.Length)
                    {
                        //如果放够了，就结束这个大环节
                        Debug.Info("放置满了，直接收起ui 开始下一环节");
                        CompleteGenerate();
                        AppCore.Facade.SendNotification("homelandcmds_hide_sprite_bar");
                    }
                    else
                    {
                        Debug.Info("没有满，继续放置");
                        //如果没放够，就再次发送 点击放置 的回调
                        AppCore.Facade.SendNotification("homelanddragonboatcmds_click_mask_switch", false);
                    }

                    return;
                }
            }

            Debug.Info("放置满了 仍发送放置成功回调 检查", Color.red);
        }

        /// <summary>
        /// Makes every seated sprite non-interactive. After a 1 s timeout it plays the voice clip,
        /// then waits for the clip's length before sending the prepare-complete notification. For a
        /// 3 s clip, the notification comes about 4 s after this call.
        /// </summary>
        private void CompleteGenerate()
        {
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                _spriteAreaWidgets[i].SetSpriteIsCanInteractive(false);
            }

            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    var length = Audio.Voice.Play("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09008.ogg", false).Length;
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,
                        () => { AppCore.Facade.SendNotification("homelanddragonboatcmds_complete_prepare_boat"); }, length,
                        true);
                }, 1,
                true);
        }

        /// <summary>
        /// Removes the sprite from the first seat whose id matches and lowers the count, freeing
        /// that seat for GenerateSprite. If no seat matches, nothing changes.
        /// </summary>
        public void ResetSpriteToUiBar(string spriteId)
        {
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                HlHolidaySpriteAreaWidget spriteAreaWidget = _spriteAreaWidgets[i];
                if (spriteAreaWidget.CurrentSpriteId == spriteId)
                {
                    spriteAreaWidget.DestroyCurrentSprite();
                    _currentPutCount--;
                    break;
                }
            }
        }

        /// <summary>
        /// Seats a sprite without awaiting its generation and with both flags false. Interaction is
        /// enabled at once, and no full-check or notification follows. The prefab is renamed with
        /// the sprite id before the seat is chosen.
        /// </summary>
        public void AutoGenerateSprite(string spriteId, GameObject spritePrefab)
        {
            spritePrefab.name = "spritePrefab-" + spriteId;
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                HlHolidaySpriteAreaWidget spriteAreaWidget = _spriteAreaWidgets[i];
                if (spriteAreaWidget.IsEmpty)
                {
                    //这边比较投机取巧
                    spriteAreaWidget.GenerateSprite(spriteId, spritePrefab, false, false).SuppressCancellationThrow();
                    if (IsDisposed)
                    {
                        return;
                    }

                    spriteAreaWidget.SetSpriteIsCanInteractive(true);
                    _currentPutCount++;
                    break;
                }
            }
        }

        /// <summary>
        /// Starts racing at normal speed with the normal wake effect, and hides the floating
        /// effect. The voice tip is scheduled with the current delay: 0 on first entry, 5 once it
        /// has been raised.
        /// </summary>
        public override void EnterGameProgress()
        {
            base.EnterGameProgress();
            _moveSpeeed = _normalSpeed;
            _boatAnimator.enabled = true;
            PlayNormalEffect(true);
            PlayFastEffect(false);
            _effectPlayer.Hide("龙舟浮动特效");
            _dragonBoatProxy.StartVoiceTip(_guideDelayTime, HlDragonBoatProxy.DragonBoatGuideType.比赛引导, ShowFingerGuide,
                HideFingerGuide);
        }

        /// <summary>
        /// Requests the first tool at the spawn point ahead of the boat.
        /// </summary>
        public override void StartMove()
        {
            base.StartMove();
            AppCore.Facade.SendNotification("homelanddragonboatcmds_generate_tool", GetToolBornPos(true));
        }

        /// <summary>
        /// Returns the boat to its floating idle look and drops any press boost, so the next race
        /// starts without the trail effect.
        /// </summary>
        public override void ExitGameProgress()
        {
            base.ExitGameProgress();
            _effectPlayer.Play("龙舟浮动特效");
            PlayNormalEffect(false);
            PlayFastEffect(false);
            PlayNormalIdle();
            _isSpeed = false;
            PlayClickEffect(false);
        }

        /// <summary>
        /// Handles press-to-accelerate while in the game state, unless a question boost is running.
        /// A press over UI is ignored. Pressing raises speed from 2 to 4, doubles the animator
        /// speed and shows the trail. It also ends the drag guide once, stops the voice tip and
        /// sets its delay to 5. Releasing restarts the voice tip and eases speed back to normal
        /// through the base clamp. Because of the `_isSpeed` check, each branch runs once per
        /// change, not on every call.
        /// </summary>
        protected override void CheckInteractiveSpeed()
        {
            if (_isToolSpeed)
            {
                return;
            }

            if (!_isInGameState)
            {
                return;
            }

            if (Input.touchCount > 0 || Input.GetMouseButton(0))
            {
                if (ChineseCharacterUtility.IsPointerOverUIObject())
                {
                    Debug.Info("检测到UI 不触发交互加速");
                    return;
                }

                if (_isSpeed)
                {
                    return;
                }

                _isSpeed = true;
                if (!_hasGuide)
                {
                    AppCore.Facade.SendNotification("homelanddragonboatcmds_set_is_in_drag_guide_state", false);
                    _hasGuide = true;
                }

                // Clearing this means the finger guide will show when the voice tip fires after
                // release.
                if (_isNeedIgnoreFingerGuide)
                {
                    _isNeedIgnoreFingerGuide = false;
                }

                _guideDelayTime = 5;
                _dragonBoatProxy.StopVoiceTip();
                // Stops any running slow-down clamp first, so it cannot pull the speed back below
                // the press speed.
                ForceKillSpeedClamp();
                _moveSpeeed = _interactiveSpeed;
                _boatAnimator.speed = 2;
                PlayClickEffect(true);
            }
            else
            {
                if (!_isSpeed)
                {
                    return;
                }

                _isSpeed = false;
                _dragonBoatProxy.StartVoiceTip(_guideDelayTime, HlDragonBoatProxy.DragonBoatGuideType.比赛引导, ShowFingerGuide,
                    HideFingerGuide);
                SlowDownSpeedClamp(_normalSpeed);
                SlowDownAnimatorSpeedClamp();
                PlayClickEffect(false);
            }
        }

        /// <summary>
        /// Finds the wake effect from the holder's first child on the first call. Playing disables
        /// its animator and toggles the object off and on to restart it. Stopping only re-enables
        /// the animator.
        /// </summary>
        protected override void PlayNormalEffect(bool isPlay)
        {
            base.PlayNormalEffect(isPlay);
            if (_normalEffectAnimator == null)
            {
                EffectManager.ShowHolders("龙舟行驶特效_EffectHolder", BaseView.FindObject("汉字@龙舟_NOani_0/龙舟行驶特效_EffectHolder", transform));
                _normalEffectAnimator = BaseView.FindObject("汉字@龙舟_NOani_0/龙舟行驶特效_EffectHolder", transform)
                    .transform.GetChild(0).GetComponent<Animator>();
            }

            if (isPlay)
            {
                _normalEffectAnimator.enabled = false;
                _normalEffectAnimator.gameObject.SetActive(false);
                _normalEffectAnimator.gameObject.SetActive(true);
            }
            else
            {
                _normalEffectAnimator.enabled = true;
            }
        }

        /// <summary>
        /// Animation-event callback for each normal oar stroke. On first use it shows each child
        /// holder under the oar effect. Every stroke plays the sound and toggles the holder off and
        /// on to restart the effect.
        /// </summary>
        protected override void PlayBoatOarNormalEffect()
        {
            base.PlayBoatOarNormalEffect();
            if (_normalOarEffectHolder == null)
            {
                _normalOarEffectHolder = BaseView.FindObject("汉字@龙舟_NOani_0/龙舟行驶特效_船桨_EffectHolder", transform);
                for (int i = 0; i < _normalOarEffectHolder.transform.childCount; i++)
                {
                    EffectManager.ShowHolders(_normalOarEffectHolder.transform.GetChild(i).name,
                        _normalOarEffectHolder.transform.GetChild(i).gameObject);
                }
            }

            Audio.Sound.Play("homelanddragonboat.seg/audio/sound/sfxcgjld08009.ogg", false);
            _normalOarEffectHolder.SetActive(false);
            _normalOarEffectHolder.SetActive(true);
        }

        /// <summary>
        /// On first use it finds the fast mask and shows both fast holders, then takes the animator
        /// from the first child of the fast holder. Play and stop fire the "正常" and "消失" triggers
        /// and switch the mask to match.
        /// </summary>
        protected override void PlayFastEffect(bool isPlay)
        {
            base.PlayFastEffect(isPlay);
            if (_fastMaskEffect == null)
            {
                _fastMaskEffect = BaseView.FindObject("汉字@龙舟_NOani_0/龙舟快速行驶特效_x_EffectHolder", transform);

                EffectManager.ShowHolders("龙舟快速行驶特效_EffectHolder",
                    BaseView.FindObject("汉字@龙舟_NOani_0/龙舟快速行驶特效_EffectHolder", transform));

                EffectManager.ShowHolders(_fastMaskEffect.name,
                    _fastMaskEffect);

                _fastAnimator = BaseView.FindObject("汉字@龙舟_NOani_0/龙舟快速行驶特效_EffectHolder", transform)
                    .transform.GetChild(0).GetComponent<Animator>();
            }

            if (isPlay)
            {
                _fastAnimator.SetTrigger("正常");
                _fastMaskEffect.SetActive(true);
                return;
            }

            _fastAnimator.SetTrigger("消失");
            _fastMaskEffect.SetActive(false);
        }

        /// <summary>
        /// Fast-stroke counterpart of PlayBoatOarNormalEffect, with its own holder and sound,
        /// restarted the same way on every stroke.
        /// </summary>
        protected override void PlayBoatOarFastEffect()
        {
            base.PlayBoatOarFastEffect();
            if (_fastOarEffect == null)
            {
                _fastOarEffect = BaseView.FindObject("汉字@龙舟_NOani_0/龙舟快速行驶特效_船桨_EffectHolder", transform);
                for (int i = 0; i < _fastOarEffect.transform.childCount; i++)
                {
                    EffectManager.ShowHolders(_fastOarEffect.transform.GetChild(i).name,
                        _fastOarEffect.transform.GetChild(i).gameObject);
                }
            }

            Audio.Sound.Play("homelanddragonboat.seg/audio/sound/sfxcgjld08010.ogg", false);
            _fastOarEffect.SetActive(false);
            _fastOarEffect.SetActive(true);
        }

        /// <summary>
        /// Drives the trail effect through the "出现" bool. The lookup expects a "(Clone)" child to
        /// exist under the holder once ShowHolders has run.
        /// </summary>
        private void PlayClickEffect(bool isPlay)
        {
            if (_clickEffectAnimator == null)
            {
                EffectManager.ShowHolders("龙舟拖尾特效_EffectHolder",
                    BaseView.FindObject("汉字@龙舟_NOani_0/hanzi_longzhou_001/hanzi_longzhou_002/龙舟拖尾特效_EffectHolder", transform));
                _clickEffectAnimator = BaseView
                    .FindObject("汉字@龙舟_NOani_0/hanzi_longzhou_001/hanzi_longzhou_002/龙舟拖尾特效_EffectHolder/龙舟拖尾特效(Clone)", transform).GetComponent<Animator>();
            }

            _clickEffectAnimator.SetBool("出现", isPlay);
        }

        /// <summary>
        /// Passed to StartVoiceTip as the show callback. While the guide is unfinished it also
        /// enters the drag-guide state before showing a drag from (50, -100) to (350, -100).
        /// </summary>
        private void ShowFingerGuide()
        {
            if (_isNeedIgnoreFingerGuide)
            {
                _isNeedIgnoreFingerGuide = false;
                return;
            }

            if (!_hasGuide)
            {
                AppCore.Facade.SendNotification("homelanddragonboatcmds_set_is_in_drag_guide_state", true);
            }

            AppCore.Facade.SendNotification("appcmd_show_drag_guide_immediately", new Vector3(50, -100, 0),
                new Vector3(350, -100, 0), 1f, true);
        }

        private void HideFingerGuide()
        {
            AppCore.Facade.SendNotification("appcmd_hide_drag_guide");
        }

        /// <summary>
        /// Pauses racing visuals for a question: normal animator speed, no voice tip, floating
        /// effect on, and wake, fast and trail effects off. Clearing `_isSpeed` makes the next
        /// press after the question re-trigger the boost.
        /// </summary>
        public override void EnterQuestionState()
        {
            base.EnterQuestionState();
            _boatAnimator.speed = 1;
            _dragonBoatProxy.StopVoiceTip();
            _effectPlayer.Play("龙舟浮动特效");
            PlayNormalEffect(false);
            PlayFastEffect(false);
            PlayClickEffect(false);
            _isSpeed = false;
        }

        /// <summary>
        /// On success it boosts to speed 5 for 3 s, or 10 s when all answers were right. While
        /// boosted, `_isToolSpeed` keeps presses from changing speed. The timeout eases back to
        /// normal, restores driving visuals and, unless this was the last question, requests the
        /// next tool. On failure it only restores driving visuals and, unless last, requests the
        /// next tool after 1 s.
        /// </summary>
        public override void ExitQuestionState(bool isSuccess, bool isLast, bool isAllRight)
        {
            base.ExitQuestionState(isSuccess, isLast, isAllRight);
            AppCore.Facade.SendNotification("homelanddragonboatcmds_hide_tool", isSuccess);
            if (isSuccess)
            {
                float waitTime = _questionSuccessSpeedTime;
                if (isAllRight)
                {
                    waitTime = _allWinSpeedTime;
                    _isAllRightToSpeed = true;
                }

                Audio.Sound.Play("homelanddragonboat.seg/audio/sound/sfxcgjld08011.ogg", false);
                // Stops any slow-down clamp so the boost value set below is not overridden.
                ForceKillSpeedClamp();
                _effectPlayer.Hide("龙舟吃道具特效");
                _effectPlayer.Play("龙舟吃道具特效");
                Debug.Info("成功答题 持续加速");
                _isToolSpeed = true;
                _moveSpeeed = _questionSuccessSpeed;
                _boatAnimator.SetTrigger("快速行驶");
                PlayNormalEffect(false);
                PlayFastEffect(true);
                _effectPlayer.Hide("龙舟浮动特效");
                PlayAnswerRight();
                _timeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    //还原速度状态
                    SlowDownSpeedClamp(_normalSpeed);
                    _isSpeed = false;
                    _isToolSpeed = false;
                    PlayNormalIdle();
                    _boatAnimator.SetTrigger("行驶");
                    PlayNormalEffect(true);
                    PlayFastEffect(false);
                    if (!isLast)
                    {
                        AppCore.Facade.SendNotification("homelanddragonboatcmds_generate_tool", GetToolBornPos(false));
                    }
                }, waitTime, true);
            }
            else
            {
                _boatAnimator.SetTrigger("行驶");
                PlayNormalEffect(true);
                PlayFastEffect(false);
                _effectPlayer.Hide("龙舟浮动特效");
                Debug.Info("失败答题 维持原状");
                if (!isLast)
                {
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,
                        () => { AppCore.Facade.SendNotification("homelanddragonboatcmds_generate_tool", GetToolBornPos(false)); },
                        1f, true);
                }
            }
        }

        /// <summary>
        /// Spawns tools 20 units to the right of and 0.8 units above the boat; a boat at (0, 0, 0)
        /// gives (20, 0.8, 0).
        /// </summary>
        private Vector3 GetToolBornPos(bool isFirstTool)
        {
            return transform.position + Vector3.right * 20f + Vector3.up * 0.8f;
        }

        /// <summary>
        /// Also returns every seated sprite to its idle animation.
        /// </summary>
        protected override void PlayNormalIdle()
        {
            base.PlayNormalIdle();
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                _spriteAreaWidgets[i].PlayIdle();
            }
        }

        /// <summary>
        /// Plays the happy reaction on every seat alongside the base answer-right behaviour.
        /// </summary>
        protected override void PlayAnswerRight()
        {
            base.PlayAnswerRight();
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                _spriteAreaWidgets[i].PlayHappy2();
            }
        }

        /// <summary>
        /// Plays the fail sound and puts every seat into its disappointed loop.
        /// </summary>
        public override void PlayFailSettlement()
        {
            base.PlayFailSettlement();
            Audio.Sound.Play("homelanddragonboat.seg/audio/sound/sfxcgjld08001.ogg", false);
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                _spriteAreaWidgets[i].PlayDisappointedLoop();
            }
        }

        /// <summary>
        /// Plays the success sound and puts every seat into its dance loop.
        /// </summary>
        public override void PlaySuccessSettlement()
        {
            base.PlaySuccessSettlement();
            Audio.Sound.Play("homelanddragonboat.seg/audio/sound/sfxcgjld08004.ogg", false);
            for (int i = 0; i < _spriteAreaWidgets.Length; i++)
            {
                _spriteAreaWidgets[i].PlayDanceLoop();
            }
        }
        /// <summary>
        /// Sets speed directly with no easing. Step 1 sets 1, step 2 sets 1.5, and step 3 sets 0
        /// and triggers the idle animation. Any other step leaves the speed as it is.
        /// </summary>
        public void PlayBlackLoseProgress(int step)
        {
            switch (step)
            {
                case 1:
                    //减速阶段1
                    _moveSpeeed = 1;
                    break;
                case 2:
                    //减速阶段2
                    _moveSpeeed = 1.5f;
                    break;
                case 3:
                    //变慢停下
                    _moveSpeeed = 0f;
                    _boatAnimator.SetTrigger("待机");
                    break;
            }
        }

        /// <summary>
        /// Entering the game state only calls the base. Leaving stops the voice tip, marks the
        /// guide as done with a 5 s delay, drops any press boost and hides the trail.
        /// </summary>
        public override void SetIsInGameState(bool isIn)
        {
            base.SetIsInGameState(isIn);
            if (isIn)
            {
                return;
            }

            _dragonBoatProxy.StopVoiceTip();
            _isNeedIgnoreFingerGuide = false;
            _hasGuide = true;
            _guideDelayTime = 5f;
            _isSpeed = false;
            PlayClickEffect(false);
            // An all-right boost outlasts the state change. Its timeout is cancelled and the same
            // restore steps run here, but no new tool is requested.
            if (_isAllRightToSpeed)
            {
                _isAllRightToSpeed = false;
                if(_timeHandler != null)
                {
                    SGlobal.CurrentScene.Time.Remove(_timeHandler);
                    _timeHandler = null;
                }
                SlowDownSpeedClamp(_normalSpeed);
                _isSpeed = false;
                _isToolSpeed = false;
                PlayNormalIdle();
                _boatAnimator.SetTrigger("行驶");
                PlayNormalEffect(true);
                PlayFastEffect(false);
            }
        }
    }
}
