/*
 * Runs a story-combat scene in which the player answers character questions to attack a boss ship.
 * Init gets the proxy, loads the camera, sprite box and player prefabs, preloads audio in batches,
 * opens the scene's UI windows, builds a shuffled order that asks each word twice, and starts the
 * intro coroutine. The intro ends in VideoFinish, which moves the player to the centre. After each
 * right answer, HitAnimation plays an attack and moves the player again, until the answer count
 * reaches twice the word count and the final hit leads to SaveSprite. Wrong answers reset the
 * streak and record the word. Coroutines are added against the shared _refSObject and tracked
 * through CoroutineID fields, so the intro and the guides can be removed early.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using PureMVC.Interfaces;
using UnityEngine;
using static XPI.Aud;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    public partial class StoryCombatBaseMediator : SceneMediator
    {
        /// <summary>
        /// Set once in the constructor by casting the view component. It is null if the component
        /// is not a StoryCombatBaseView.
        /// </summary>
        protected readonly StoryCombatBaseView _viewBase;

        /// <summary>
        /// Created in OnRegistered and disposed in OnRemoved. Every Coroutine.Add call in this
        /// class passes it as the first argument.
        /// </summary>
        protected ISObject _refSObject;

        protected StoryCombatProxy _storyCombatProxy;

        /// <summary>
        /// Word list copied from the proxy in GetWord. _levelWordsIndex holds positions into this
        /// array.
        /// </summary>
        protected string[] _levelWords;

        protected int[] _levelWordsIndex;

        /// <summary>
        /// Number of level words. Twice this value is both the boss HP bar size and the number of
        /// right answers that ends the fight.
        /// </summary>
        protected int _targetCount;

        /// <summary>
        /// Incremented on every second right answer in HitAnimation. GetOptionLength reads it.
        /// </summary>
        protected int _count;

        protected SpriteBoxWidget _spriteBoxWidget;

        protected MainCameraWidget _cameraWidget;

        protected PlayerWidget _playerWidget;

        protected BossShipWidget _bossShipWidget;

        protected OptionWidget _optionWidget;

        /// <summary>
        /// True after a right answer and false after a wrong one. Init starts it as true.
        /// </summary>
        protected bool _isRightClick;

        protected bool _isFirstError;

        /// <summary>
        /// Starts true and is cleared by any wrong answer. It is passed to CompleteState at the
        /// end.
        /// </summary>
        protected bool _isAllRight;

        /// <summary>
        /// Gates the "appcmd_back" handling. It is true from Init until SaveSprite runs.
        /// </summary>
        protected bool _isListenBack;

        protected OptionItemWidget _rightOptionWidget;

        protected PlayerInfoWidget _playerInfoWidget;

        /// <summary>
        /// Question type chosen in ShowThinkBox. It picks the streak animation delay in
        /// CheckPlayStreakOfCorrectAnswersAnim.
        /// </summary>
        private AnswerQuestionType _currentQuest;

        protected ImagineBoxType _imagineBoxType;

        protected IAudioPlaybackInfo _currentAudioClip;

        /// <summary>
        /// Handle for the repeating voice loop of the error guide. StopErrorGuide removes it.
        /// </summary>
        protected CoroutineID _errorGuideCor;

        /// <summary>
        /// Handle for ShowThinkBoxCor. StopGuide removes it on either answer.
        /// </summary>
        protected CoroutineID _guideCor;

        /// <summary>
        /// Handle for the intro coroutine. Init and the cheat-finish notice remove it before a new
        /// start or a skip.
        /// </summary>
        protected CoroutineID _startCor;

        private int _lastQuestIndex = -1;

        /// <summary>
        /// Local count of right answers seen by HitAnimation, kept apart from the proxy's
        /// AnswerCount.
        /// </summary>
        private int _answerCount;

        /// <summary>
        /// World-space shift added to the right option's position when placing the click guide.
        /// </summary>
        protected Vector3 _offset;

        /// <summary>
        /// Set near the end of StartCor. WaitStartAnimationOver polls it every 0.1 s.
        /// </summary>
        protected bool _isStartAnimationFinish;

        /// <summary>
        /// Anti-aliasing level saved before UseAntiAliasing raises it, so that ResetAntiAliasing
        /// can restore it.
        /// </summary>
        private int _oriAntiAliasing;

        protected StoryCombatBaseMediator(string mediatorName, object viewComponent = null)
            : base(mediatorName, viewComponent)
        {
            _viewBase = viewComponent as StoryCombatBaseView;
        }

        public override void ManualBindUI()
        {
        }

        public override List<string> ListenNotices()
        {
            // Only the names in this list are delivered to HandleNotices.
            var noticeList = new List<string>
            {
                "appcmd_back",
                "appcmd_cheat_change_time_scale",
                "_segmentcmds_accept_player_info_widget",
                "storycombatcmds_tv_player_move_switch",
                "storycombatcmds_cheat_finish",
                "storycombatcmds_hit_sprite_box",
            };
            return noticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_back":
                    // Back is ignored once SaveSprite has cleared _isListenBack, so after the last
                    // answer it no longer finishes the session or opens the map.
                    if (_isListenBack)
                    {
                        _storyCombatProxy.SharJahFinish(true);
                        SendNotification("appcmd_open_map");
                    }
                    break;
                case "_segmentcmds_accept_player_info_widget":
                    // Stores the widget sent in reply to
                    // "_segmentcmds_request_player_info_widget". StartCor uses it right after
                    // sending that request, so it must be assigned by then.
                    _playerInfoWidget = (PlayerInfoWidget)args[0];
                    break;
                case "storycombatcmds_hit_sprite_box":
                    PlayHitSpriteBox();
                    break;
                case "storycombatcmds_tv_player_move_switch":
                    _playerWidget.TVButtonListenSwitch((bool)args[0]);
                    break;
                case "storycombatcmds_cheat_finish":
                    // The cheat skips the intro: the start coroutine is removed if one is running,
                    // then the character consolidation is shown straight away.
                    if (_startCor != null)
                    {
                        ILRSTunnel.CurrentScene?.Coroutine.Remove(_startCor);
                    }

                    _spriteBoxWidget.ShowCharacterConsolidate(true);
                    break;
                //按键修改时间流速
                case "appcmd_cheat_change_time_scale":
                    // Only a requested scale above 1 resets Time.timeScale to 1. Smaller values
                    // leave it untouched.
                    if ((float)args[0] > 1)
                    {
                        Time.timeScale = 1;
                    }

                    break;
            }
        }

        public override Dictionary<string, global::System.Type> RegisterCommandTypes()
        {
            // No command types are registered.
            return null;
        }

        public override List<IProxy> RegisterProxies()
        {
            var proxyies = new List<IProxy>();
            // Init later fetches this proxy by the name "StoryCombatProxy".
            proxyies.Add(new StoryCombatProxy());
            return proxyies;
        }

        protected override void OnRegistered()
        {
            _refSObject = new SObjectInternal();
            // On TV builds, an escape handler is hooked and anti-aliasing may be raised. OnRemoved
            // undoes both under the same check.
            if (ChineseCharacterUtility.IsTV())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
                UseAntiAliasing();
            }
        }

        protected override void OnRemoved()
        {
            _refSObject?.Dispose();
            if (ChineseCharacterUtility.IsTV())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
                ResetAntiAliasing();
            }
        }

        private bool OnPressEscape()
        {
            // Returns true for every escape press and does nothing else.
            return true;
        }

        public override void OnInitWidget()
        {
            Init();
        }

        /// <summary>
        /// Save flag read here and set to true in VideoFinish after the first intro finishes.
        /// </summary>
        protected bool IsStoryCombatFirstVideoPlayEd => AppCore.DataSave.BoolValue["IsStoryCombatFirstVideoPlayEd"];

        private async UniTask LoadContinuousLinkes()
        {
            await AppCore.UI.ShowAsync(UIs.WndContinuousLikes);//刚进来加载连对UI到最上层
        }

        protected async void Init()
        {
            // Back handling is enabled before any await, so Back works while assets are still
            // loading.
            _isListenBack = true;
            _storyCombatProxy = AppCore.Facade.GetProxy<StoryCombatProxy>("StoryCombatProxy");
            _storyCombatProxy.SharJahEnter();
            _offset = new Vector3(0.6f, 0, 0);
            _isRightClick = true;
            _isAllRight = true;
            _imagineBoxType = ImagineBoxType.听音组词;
            // The order matters: the widgets must exist before LoadFirstUI and before
            // _playerWidget and _optionWidget are initialised below. A Destroyed check follows
            // every await, so a scene torn down mid-load stops here.
            await AddWidget().SuppressCancellationThrow();
            if (Destroyed) return;
            _isFirstError = _storyCombatProxy.GetFirstErrorGuideEd();
            // Not awaited. The audio preload runs alongside the UI loading below.
            LoadAllAudioClip(GetAllAudioAddress());
            await LoadFirstUI().SuppressCancellationThrow();
            if (Destroyed) return;
            _playerWidget.Init(_cameraWidget.MainCamera, _viewBase.Chang_jing_peng_zhuang_ti);
            _optionWidget.Init(RightClick, ErrorClick, _playerWidget.DoHit);
            // The word order must be built before the HP bar notice below, because GetWord sets
            // _targetCount.
            GetWord();
            AppCore.Caster.Send("StoryCombat.Ready");
            XPI.Log.Info("-----发送Ready----");
            SendNotification("audioplaymanagercmds_play_bgm", "storycombatbase.seg/audio/bgmcggg01001.ogg", BgmAudioType.None);
            // Any earlier intro coroutine is removed before a new one is stored, so only one intro
            // runs.
            if (_startCor != null)
            {
                ILRSTunnel.CurrentScene?.Coroutine.Remove(_startCor);
            }

            _startCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, StartCor());
            // The HP bar gets _targetCount * 2 units, one for each question asked. For example, 5
            // words give a bar of 10.
            SendNotification("storycombatcmds_init_boss_hp_bar", _cameraWidget.MainCamera, _bossShipWidget.transform,
                _targetCount * 2);
        }

        protected async UniTask LoadFirstUI()
        {
            // Windows open one after another, each awaited. The Destroyed checks stop the chain
            // when the scene goes away.
            await AppCore.UI.ShowAsync(UIs.WndStoryCombat);
            if (Destroyed) return;
            await AppCore.UI.ShowAsync(UIs.FrmBack, true);//不加载背景在第一次进入关卡时
            if (Destroyed) return;
            await AppCore.UI.ShowAsync(UIs.WndPlayerInfo);
            if (Destroyed) return;
            await AppCore.UI.ShowAsync(UIs.WndGuide);
            if (Destroyed) return;
            await AppCore.UI.ShowAsync(UIs.WndImagineBox);
            if (Destroyed) return;
            await AppCore.UI.ShowAsync(UIs.WndBossHpBar);
            if (Destroyed) return;
            await LoadContinuousLinkes();
            if (Destroyed) return;
            await AppCore.UI.ShowAsync(UIs.WndPictogram).SuppressCancellationThrow();
        }

        protected virtual async UniTask AddWidget()
        {
            // SuppressCancellationThrow yields a pair of cancel flag and result. Only the result
            // is kept, and it is null when LoadPrefab failed to load.
            var (_, pathOrga) = await LoadPrefab("storycombatbase.seg/prefab/maincamera.prefab").SuppressCancellationThrow();
            if (Destroyed) return;
            var (_, pathBox) = await LoadPrefab("storycombatbase.seg/prefab/spritebox.prefab").SuppressCancellationThrow();
            if (Destroyed) return;
            var (_, player) = await LoadPrefab("storycombatbase.seg/prefab/player.prefab").SuppressCancellationThrow();
            if (Destroyed) return;
            // Each widget is attached only if its prefab loaded. The sprite box Init uses
            // _cameraWidget, so the camera is attached first.
            if (pathOrga != null)
            {
                _cameraWidget = AddWidget<MainCameraWidget>(pathOrga.transform);
            }

            if (pathBox != null)
            {
                _spriteBoxWidget = AddWidget<SpriteBoxWidget>(pathBox.transform);
                _spriteBoxWidget.Init(_cameraWidget.MainCamera);
            }
            
            if (player != null)
            {
                _playerWidget = AddWidget<PlayerWidget>(player.transform);
                await _playerWidget.InitDate();
            }
        }

        protected Vector3 WordToUIPosition(Vector3 wordPos)
        {
            // Projects a world point through the main camera to screen space. It then sets depth 1
            // and unprojects through the UI camera, giving a position on the UI layer one unit in
            // front of that camera.
            wordPos = _cameraWidget.MainCamera.WorldToScreenPoint(wordPos);
            wordPos.z = 1;
            wordPos = AppCore.UI.UICamera.ScreenToWorldPoint(wordPos);
            return wordPos;
        }

        private IEnumerator StartCor()
        {
            // Intro timeline. It opens the boss, shows the sprite box if active, and runs the boss
            // talk. Then it shows the player info and morph sequence, reveals the player and
            // camera, and shows the box.
            _bossShipWidget.Init();
            yield return Coro.Wait(0.8f);
            if (_spriteBoxWidget.gameObject.activeInHierarchy)
            {
                _spriteBoxWidget.FirstShowSprite();
                yield return Coro.Wait(0.6f);
            }
            _bossShipWidget.DoTalkAnimation();
            // The talk wait is 10.5 − 3.5 = 7 s in scenes whose name contains
            // "StoryCombatGrassland", and 10.5 − 5.5 = 5 s elsewhere.
            var endTime = 10.5f;
            if (AppCore.Facade.sceneName.Contains("StoryCombatGrassland"))
            {
                endTime -= 3.5f;
            }
            else
            {
                endTime -= 5.5f;
            }
            yield return Coro.Wait(endTime);
            SendNotification("_segmentcmds_request_player_info_widget"); //显示登录信息
            SendNotification("_segmentcmds_show_player_info");
            // The login buttons are disabled while the intro shows the player info, and re-enabled
            // once it is hidden.
            _playerInfoWidget.SetLoginButtonEnable(false);
            _playerInfoWidget.SetUnLoginButtonEnable(false);
            _cameraWidget.OpenShowPlayer();
            yield return Coro.Wait(0.85f);
            Audio.Sound.Play("storycombatbase.seg/audio/sound/sfxcggg01067.ogg");
            SendNotification("_segmentcmds_move_flower", _cameraWidget.MainCamera,
                _playerWidget.transform.position + new Vector3(0, 0.5f, 0));
            yield return Coro.Wait(0.5f);
            _playerWidget.DoMorph();
            yield return Coro.Wait(6.5f);
            SendNotification("_segmentcmds_hide_player_info");
            _playerInfoWidget.SetLoginButtonEnable(true);
            _playerInfoWidget.SetUnLoginButtonEnable(true);
            yield return Coro.Wait(0.2f);
            // The flag is set here, so the poll in WaitStartAnimationOver only finishes after this
            // point.
            _isStartAnimationFinish = true;
            AppCore.UI.Close(UIs.WndPlayerInfo);
            yield return Coro.Wait(0.2f);
            _playerWidget.ShowPlayerAfterOpen();
            _cameraWidget.Open();
            yield return Coro.Wait(0.1f);
            SendNotification("storycombatcmds_flash_white_state", false);
            if (_spriteBoxWidget.gameObject.activeInHierarchy)
            {
                _spriteBoxWidget.ShowBox();
            }

            // Started last, after _isStartAnimationFinish is already true, so it calls VideoFinish
            // after its first check.
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, WaitStartAnimationOver());
        }

        private void ShowSkip()
        {
            // The skip frame is shown only after the first intro has been watched once.
            if (!IsStoryCombatFirstVideoPlayEd) return;
            AppCore.UI.Show(UIs.FrmSkip);
            AppCore.Facade.SendNotification("appcmd_set_skip_default_cursor_item");
        }

        private IEnumerator WaitStartAnimationOver()
        {
            var waitTime = Coro.Wait(0.1f);
            while (!_isStartAnimationFinish)
            {
                yield return waitTime;
            }

            VideoFinish();
        }

        private void VideoFinish()
        {
            // Marks the intro as seen, which makes later runs offer the skip frame through
            // ShowSkip.
            if (!IsStoryCombatFirstVideoPlayEd)
            {
                AppCore.DataSave.BoolValue["IsStoryCombatFirstVideoPlayEd"] = true;
            }
            
            AppCore.UI.Close(UIs.FrmSkip);

            // Any sped-up time scale is brought back to 1 before play starts.
            if (Time.timeScale > 1)
            {
                Time.timeScale = 1;
            }

            var sequence = DOTween.Sequence();
            // After a 1 s pause the first option round starts. SetLink ties the sequence to the
            // view's GameObject.
            sequence.AppendInterval(1f).AppendCallback(DoSpawnOptionAnimation).SetLink(_viewBase.gameObject);
        }

        protected virtual void DoSpawnOptionAnimation()
        {
            // Runs after the intro and after each non-final hit. It turns off TV player movement,
            // then moves the player to the centre.
            AppCore.Facade.SendNotification("storycombatcmds_tv_player_move_switch", false);
            _playerWidget.DoMoveToCenter();
        }

        protected virtual void ErrorClick(OptionItemWidget widget)
        {
            // A wrong answer breaks the correct streak and stops the think-box guide. It also
            // marks the run as not all right and records the current word as a wrong word.
            _storyCombatProxy.StreakOfCorrectAnswers = 0;
            _storyCombatProxy.OpenGiftAnswerData(AnswerResultType.答错);
            StopGuide();
            _isAllRight = false;
            _isRightClick = false;
            SendNotification("storycombatcmds_hide_imagine_box", false);
            // Only for the 听音辫字 box type, the tips image button is switched on with the current
            // word.
            if (_imagineBoxType == ImagineBoxType.听音辫字)
            {
                AppCore.Facade.SendNotification("opengiftcommoncmds_tips_image_button_switch", true,
                    _storyCombatProxy.GetCurrentWord());
            }

            AppCore.Facade.GetProxy<StorageLearningDataProxy>("StorageLearningDataProxy").SetCourseWrongWord(_storyCombatProxy.GetCurrentWord());
        }

        private void RightClick(OptionItemWidget widget)
        {
            // Updates the streak and the proxy's answer count before HitAnimation starts, because
            // HitAnimation reads both.
            _storyCombatProxy.StreakOfCorrectAnswers += 1;
            _storyCombatProxy.OpenGiftAnswerData(AnswerResultType.答对);
            StopGuide();
            _isRightClick = true;
            _storyCombatProxy.AnswerCount += 1;
            SendNotification("storycombatcmds_reset_last_term_index");
            SendNotification("storycombatcmds_show_finish_content");
            // The box is hidden 0.5 s later. The tween is linked to the clicked option's
            // GameObject.
            DOVirtual.DelayedCall(0.5f, (() => { SendNotification("storycombatcmds_hide_imagine_box"); })).SetLink(widget.gameObject);
            AppCore.Facade.SendNotification("opengiftcommoncmds_tips_image_button_switch");
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, HitAnimation(widget));
        }

        private IEnumerator HitAnimation(OptionItemWidget optionItemWidget)
        {
            var attackPoint = optionItemWidget.GetAttackPoint();
            // Every second right answer raises _count. For example, answers 2 and 4 give _count 1
            // and then 2, and from then on GetOptionLength returns 4.
            _answerCount++;
            if (_answerCount % 2 == 0 && _answerCount != 0)
            {
                _count++;
            }

            // The final blow comes when the proxy's answer count reaches twice the word count. For
            // example, 3 words end on the 6th right answer.
            if (_storyCombatProxy.AnswerCount >= _targetCount * 2)
            {
                _optionWidget.RemoveTVConfig();
                SendNotification("storycombatcmds_hide_boss_hp_bar");
                //最后一下前置延迟
                var delayTime = CheckPlayStreakOfCorrectAnswersAnim();
                // With no streak milestone the delay is 0, so both waits pass at once. At a
                // milestone, the streak delay is waited first, then 1.5 s after the likes popup.
                yield return Coro.Wait(delayTime);
                if (delayTime > 0)
                {
                    SendNotification("settlementcmds_show_continuous_likes", _storyCombatProxy.StreakOfCorrectAnswers);
                    // A streak of 6 or more is reset after its popup. A streak of 3 is kept, so
                    // the next milestone is at 6.
                    if (_storyCombatProxy.StreakOfCorrectAnswers >= 6)
                    {
                        _storyCombatProxy.StreakOfCorrectAnswers = 0; //改变当前连对数
                    }
                    delayTime = 1.5f;
                }

                yield return Coro.Wait(delayTime);
                _playerWidget.DoLastAttack(attackPoint);
                yield return Coro.Wait(1.2f);
                _playerWidget.BulletMove(attackPoint);
                yield return Coro.Wait(0.3f);
                _playerWidget.HideBulletModel();
                _optionWidget.ShowHitOptionEffect(attackPoint);
                _cameraWidget.ShowLast(_bossShipWidget.transform.position);
                optionItemWidget.DoAttackBoss(_bossShipWidget.transform.position);
                yield return Coro.Wait(0.3f);
                optionItemWidget.AttackBossEnd();
                _bossShipWidget.LastHit();
                yield return Coro.Wait(1f);
                _bossShipWidget.ShowStartEffect();
                SaveSprite();
            }
            else
            {
                // The HP bar is shown on the first right answer, not earlier.
                if (_storyCombatProxy.AnswerCount == 1)
                {
                    SendNotification("storycombatcmds_show_boss_hp_bar");
                }

                _playerWidget.Attack(attackPoint);
                yield return Coro.Wait(0.55f);
                _playerWidget.HideBulletModel();
                _optionWidget.ShowHitOptionEffect(optionItemWidget.transform.position);
                //光效显示完才会挪走
                optionItemWidget.DoAttackBoss(_bossShipWidget.transform.position);
                yield return Coro.Wait(0.2f);
                optionItemWidget.AttackBossEnd();
                SendNotification("storycombatcmds_update_boss_hp_bar");
                _bossShipWidget.DoHit();
                //播放连对动画
                var delayTime = CheckPlayStreakOfCorrectAnswersAnim();
                yield return Coro.Wait(delayTime);
                if (delayTime > 0)
                {
                    SendNotification("settlementcmds_show_continuous_likes", _storyCombatProxy.StreakOfCorrectAnswers);
                    if (_storyCombatProxy.StreakOfCorrectAnswers >= 6)
                    {
                        _storyCombatProxy.StreakOfCorrectAnswers = 0; //改变当前连对数
                    }
                    delayTime = 1.5f;
                }

                yield return Coro.Wait(delayTime);
                // After the hit and any streak popup, a further 0.5 s passes before the player
                // moves again for the next round.
                yield return Coro.Wait(0.5f);
                DoSpawnOptionAnimation();
            }
        }

        private float CheckPlayStreakOfCorrectAnswersAnim()
        {
            float tempDelayTime = 0;
            // Returns a delay only at streak multiples of 3. Listening question types get 1.2 s
            // and the rest get 0.5 s. For example, a streak of 6 on 听音组词 gives 1.2, and a streak
            // of 4 gives 0.
            if (_storyCombatProxy.StreakOfCorrectAnswers > 0 && _storyCombatProxy.StreakOfCorrectAnswers % 3 == 0)
            {
                switch (_currentQuest)
                {
                    case AnswerQuestionType.听音辨字:
                    case AnswerQuestionType.听音组词:
                    case AnswerQuestionType.听音填词:
                        tempDelayTime = 1.2f;
                        break;
                    default:
                        tempDelayTime = 0.5f;
                        break;
                }
            }

            return tempDelayTime;
        }

        private void PlayHitSpriteBox()
        {
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, PlayHitSpriteBoxCor());
        }

        private IEnumerator PlayHitSpriteBoxCor()
        {
            // Uses the same 1.2 s charge and 0.3 s bullet timing as the final boss attack, then
            // breaks the box.
            var targetPos = _spriteBoxWidget.GetSpriteBoxPoint();
            _playerWidget.PlayHitSpriteBoxVoice();
            _playerWidget.DoLastAttack(targetPos);
            yield return Coro.Wait(1.2f);
            _playerWidget.BulletMove(targetPos);
            yield return Coro.Wait(0.3f);
            _playerWidget.HideBulletModel();
            _spriteBoxWidget.DoBroken();
        }

        /// <summary>
        /// Builds a shuffled index order over the level words. Each index 0..n-1 appears twice,
        /// once per pass, so every word is asked twice per run. _targetCount is set to the word
        /// count here and used as the boss HP scale.
        /// </summary>
        private void GetWord()
        {
            var words = _storyCombatProxy.Words;
            _targetCount = words.Length;
            var length = words.Length;
            var temp = new int[length];
            for (int i = 0; i < length; i++)
            {
                temp[i] = i;
            }

            App.Main.ListExtension.OutOfOrder<int>(temp);
            _levelWords = words;
            // Example with 3 words shuffled to [2,0,1]: the index array becomes [2,0,1,2,0,1], so
            // the second pass repeats the first order.
            _levelWordsIndex = new int[_targetCount * 2];
            for (int j = 0; j < _levelWordsIndex.Length; j++)
            {
                if (j < length)
                {
                    _levelWordsIndex[j] = temp[j];
                }
                else
                {
                    _levelWordsIndex[j] = temp[j - length];
                }
            }
        }

        protected string[] GetErrorWords(string rightWord, int targetCount)
        {
            return _storyCombatProxy.GetErrorOptionWords(rightWord, targetCount, true).ToArray();
        }

        protected int GetOptionLength()
        {
            // Three options until _count reaches 2, which happens after the 4th right answer in
            // HitAnimation, then four.
            return _count >= 2 ? 4 : 3;
        }

        private void SaveSprite()
        {
            // After the last answer the back button is closed and Back handling is turned off,
            // then the sprite id is added to storage.
            AppCore.UI.Close(UIs.FrmBack);//答题结束需要隐藏返回按钮
            _isListenBack = false;
            AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").AddSprite(AppCore.Facade.GetProxy<StoryCombatProxy>("StoryCombatProxy").SpriteId);
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, SaveSpriteCor());
        }

        private IEnumerator SaveSpriteCor()
        {
            // With an active sprite box, the camera moves back over 0.5 s and the save is shown
            // for 1.5 s before the completion state.
            if (_spriteBoxWidget.gameObject.activeInHierarchy)
            {
                _cameraWidget.MoveCameraToNormalOpenCamera(0.5f);
                yield return Coro.Wait(0.5f);
                _spriteBoxWidget.ShowSaveSprite();
                yield return Coro.Wait(1.5f);
            }

            _spriteBoxWidget.CompleteState(_cameraWidget.MainCamera, _isAllRight);
        }

        protected void StartErrorGuide()
        {
            var startPoint = _playerWidget.transform.position;
            var endPoint = startPoint;
            // The drag target is 2 units to the side, kept inside ±4.5. For example, x = 3 gives
            // 5, which is not below 4.5, so the target is 1. x = −1 gives −3, and x = 0 takes the
            // else branch and goes to −2.
            if (startPoint.x > 0)
            {
                if (startPoint.x + 2 < 4.5f)
                {
                    endPoint.x += 2;
                }
                else
                {
                    endPoint.x -= 2;
                }
            }
            else
            {
                if (startPoint.x - 2 > -4.5f)
                {
                    endPoint.x -= 2;
                }
                else
                {
                    endPoint.x += 2;
                }
            }

            SendNotification("appcmd_show_drag_guide", WordToUIPosition(startPoint), WordToUIPosition(endPoint));
            // The voice loop runs until StopErrorGuide removes it by this handle.
            _errorGuideCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, ErrorGuideCor());
        }

        private IEnumerator ErrorGuideCor()
        {
            while (true)
            {
                _currentAudioClip = Audio.Voice.Play("storycombatbase.seg/audio/voice/vgg01009.ogg"); //语音
                // The voice repeats every clip length plus 5 seconds.
                yield return Coro.Wait(_currentAudioClip.Length + 5);
            }
        }

        protected void StopErrorGuide()
        {
            SendNotification("appcmd_hide_drag_guide");
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_errorGuideCor);
        }

        private void StopGuide()
        {
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_guideCor);
            SendNotification("appcmd_hide_click_guide");
        }

        protected void ShowThinkBox()
        {
            // The question type is set on the proxy and drives the box type below. A type that no
            // case matches keeps the previous _imagineBoxType.
            _currentQuest = _storyCombatProxy.GetCurrentQuestionTypes();
            _storyCombatProxy.SetCurrentQuest(_currentQuest);
            _storyCombatProxy.OpenGiftMainReviewEnter(_currentQuest);
            switch (_currentQuest)
            {
                case AnswerQuestionType.听音辨字:
                    _imagineBoxType = ImagineBoxType.听音辫字;
                    break;
                case AnswerQuestionType.听音组词:
                    _imagineBoxType = ImagineBoxType.听音组词;
                    break;
                case AnswerQuestionType.象形字:
                    _imagineBoxType = ImagineBoxType.象形字;
                    break;
                case AnswerQuestionType.看图填词:
                    _imagineBoxType = ImagineBoxType.看图填词;
                    break;
                case AnswerQuestionType.听音填词:
                    _imagineBoxType = ImagineBoxType.听音填词;
                    break;
            }

            // Stored so that StopGuide can end it, including the endless tips loop.
            _guideCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, ShowThinkBoxCor());
        }

        private IEnumerator ShowThinkBoxCor()
        {
            var word = _storyCombatProxy.GetCurrentWord();
            var isFirstGuide = _storyCombatProxy.IsStoryCombatFirstGuideEd;
            // First time: plays the intro voice and waits for its length, then shows the box.
            // After 1.5 s it places a click guide on the right option (except on TV), enables
            // clicking and marks the guide as done.
            if (!isFirstGuide)
            {
                yield return Coro.Wait(Audio.Voice
                    .Play("storycombatbase.seg/audio/voice/vgg01003.ogg")
                    .Length); //语音
                SendNotification("storycombatcmds_show_imagine_box", _imagineBoxType, word);
                yield return Coro.Wait(1.5f);
                if (!ChineseCharacterUtility.IsTV())
                {
                    SendNotification("appcmd_show_click_guide",
                        WordToUIPosition(_rightOptionWidget.transform.position + _offset));
                }
                Audio.Voice.PlayAsync("storycombatbase.seg/audio/voice/vgg01004.ogg", Token); //语音
                // isFirstGuide is false in this branch, so this enables clicking.
                _optionWidget.SetClick(!isFirstGuide);
                _storyCombatProxy.SetStoryCombatFirstGuideEd();
            }
            else
            {
                SendNotification("storycombatcmds_show_imagine_box", _imagineBoxType, word);
                _optionWidget.SetClick(true);
                // Repeats a tip on the box every 5 s until StopGuide removes this coroutine.
                while (true)
                {
                    yield return Coro.Wait(5f);
                    SendNotification("storycombatcmds_tips_imagine_box");
                }
            }
        }
        
        private List<string> GetAllAudioAddress()
        {
            var addressList = new List<string>();
            addressList.Add("storycombatbase.seg/audio/bgmcggg01001.ogg");
            addressList.Add("_com/audio/sound/sfxcgty01010.ogg");
            // Adds every sound and voice address listed in the generated R lists for this segment.
            addressList.AddRange(global::Hotfix.ChineseCharacter.R.Main.StoryCombat.storycombatbase_seg.audio.sound.all);
            addressList.AddRange(global::Hotfix.ChineseCharacter.R.Main.StoryCombat.storycombatbase_seg.audio.voice.all);
            return addressList;
        }

        protected async UniTask<GameObject> LoadPrefab(string path)
        {
            var res = await AppCore.Res.LoadAsync<GameObject>(path, Token);
            // Returns a new instance of the loaded prefab, or null when the load did not succeed.
            if (res.IsLoaded)
            {
                return Object.Instantiate(res.Result);
            }

            return null;
        }

        protected async void LoadAllAudioClip(List<string> allClips)
        {
            var tasks = new List<UniTask<IRes<AudioClip>>>();
            // a is advanced inside the inner loop. Clips load in batches of up to three, and each
            // batch is awaited before the next starts. For example, 7 clips load as 3, 3, then 1.
            for (int a = 0; a < allClips.Count;)
            {
                tasks.Clear();
                for (int i = 0; i < 3; i++)
                {
                    tasks.Add(AppCore.Res.LoadAsync<AudioClip>(allClips[a++], Token)
                        .AsUniTask()); //语音只加载一次 不释放，否则就要重加载 慢
                    // Stops the batch early once the list runs out, so the last batch can be
                    // smaller than three.
                    if (a >= allClips.Count)
                    {
                        break;
                    }
                }

                await UniTask.WhenAll(tasks).SuppressCancellationThrow();
                // Leaves between batches if the scene was destroyed during the wait.
                if (Destroyed)
                    return;
            }
        }
        
        private void UseAntiAliasing()
        {
            // On screens under 250 dpi, the current level is saved and 4x anti-aliasing is used.
            if (Screen.dpi < 250)
            {
                _oriAntiAliasing = QualitySettings.antiAliasing;
                QualitySettings.antiAliasing = 4;
            }
        }

        private void ResetAntiAliasing()
        {
            // Uses the same dpi check as UseAntiAliasing, so it restores only a value that was
            // saved.
            if (Screen.dpi < 250)
            {
                QualitySettings.antiAliasing = _oriAntiAliasing;
            }
        }
    }
}
