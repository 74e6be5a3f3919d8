/*
 * Runs an ice-cream-machine quiz scene in which a right answer drops a coloured ball onto a stack
 * and a wrong answer drops a cabbage ball. HandleNotices sends clicks to HandleOptionClick or
 * HandleJudgeOptionClick, which start AnswerIsRight or AnswerIsWrong as scene coroutines; these
 * end in a drop tween whose callback records the answer and calls SetupRound. SetupRound shuffles
 * options and swaps them through fade-out and scale-in animations, and CompleteTransition raises
 * _currentRound, so the counter equals the question on screen. Once _currentRound reaches
 * _totalrounds, SetupRound runs Settlement, which moves the camera and finishes the game. An idle
 * coroutine prompts the player after five seconds without input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using DG.Tweening;
using Hotfix.ChineseCharacter.UnitTesting.Args;
using UnityEngine;
using PureMVC.Interfaces;
using UnityEngine.EventSystems;
using ILRuntime.Redstone;
using static XPI.Aud;
using static ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// Round counters, the ball slot index and idle-timer state live in fields shared by the answer
    /// coroutines, tween callbacks and notice handlers. Methods change these fields rather than
    /// pass values to each other, so the order of calls matters.
    /// </summary>
    public class UnitTestingIceCreamMechineSceneMediator : UnitTestingBaseMediator
    {

        /// <summary>
        /// Passed to the base constructor as this mediator's registration name.
        /// </summary>
        public const string NAME = "UnitTestingIceCreamMechineSceneMediator";
        /// <summary>
        /// Cast from the view component in the constructor; every method below dereferences it
        /// without a null check.
        /// </summary>
        public UnitTestingIceCreamMechineSceneView _view;
        private readonly SScene _sscene;

        //冰淇淋球起始高度
        const float BASE_Y_POSITIONBASE = 0.3f;

        //垂直方向偏移量
        const float Y_INCREMENT = 0.8f;

        //冰淇淋球数组
        private IceCreamMechineWidget[] _icecreamItems;

        /// <summary>
        /// One-based slot of the ball that drops next. FinalizeDrop and FinalizeCabbageDrop raise
        /// it after each landing, and it sets both the target height and which ball, drop effect
        /// and cabbage instance the proxy returns.
        /// </summary>
        private int _currentIceCreamIndex = 1; // 当前处理的冰淇淋球索引
        /// <summary>
        /// Keyed by material index. Key 5 holds the cabbage material, which
        /// GetMaterialIndexByBallIndex leaves out of its random choice; that method also assumes
        /// the keys run from 1 to Count.
        /// </summary>
        public Dictionary<int, Material> _iceCreamMaterials = new Dictionary<int, Material>();
        /// <summary>
        /// Zero before the first question. CompleteTransition raises it once the new options have
        /// scaled in, so during question n it holds n.
        /// </summary>
        private int _currentRound = 0; // 当前题目索引
        /// <summary>
        /// The initial 6 is replaced in OnInitWidget by the proxy's TestCount; SetupRound and
        /// Settlement treat 6 and 8 as the two layouts.
        /// </summary>
        private int _totalrounds = 6; // 总题数
        /// <summary>
        /// Material index of the most recent ball, passed to the proxy's ShowIceCreamEffect when a
        /// ball drops. ApplyRandomMaterial sets it, and ApplyCabbageMaterial resets it to 5.
        /// </summary>
        private int _randomIndex = 5;
        private int _lastMaterialIndex = -1; // 记录上一次使用的材质索引
        /// <summary>
        /// Keyed by the same indices as _iceCreamMaterials; these textures go onto the drop-effect
        /// renderers, not onto the balls.
        /// </summary>
        public Dictionary<int, Texture2D> _iceCreamTextures = new Dictionary<int, Texture2D>();
        // 射线检测器
        private PhysicsRaycaster _mainCameraRaycaster;

        //答对次数
        private int _answerRightCount;

        //选项列表
        private List<string> _currentOptions = new List<string>();

        //是否停止提示
        private bool _isstopTipVoice;

        //错误答案
        private List<string> _wrongAnswers;

        //包菜球
        public GameObject _cabbageBallPrefab;

        //包菜球实例
        private Dictionary<int, GameObject> _cabbageBallInstances = new Dictionary<int, GameObject>();

        private App.Main.Effects.EffectPlayer _effectPlayer;

        //记录上一次点击的位置
        private Vector3 _lastClickPosition;

        //记录上一次冰淇淋球代表的材质
        private int _previousIceCreamIndex = -1;

        //记录第二个问题是否回答正确
        private bool _isSecondAnswerCorrect = false;

        //空闲计时
        private float _idleTimer = 0f;
        /// <summary>
        /// Seconds of accumulated frame time without a click before IdleCheckCoroutine plays a
        /// prompt.
        /// </summary>
        private const float IDLE_TIMEOUT = 5f;
        /// <summary>
        /// Set by StartIdleDetection and cleared by StopIdleDetection; it is both the loop
        /// condition of IdleCheckCoroutine and a gate in ResetIdleTimer.
        /// </summary>
        private bool _isWaitingForInput = false;
        /// <summary>
        /// Null means no idle coroutine is running; ResetIdleTimer relies on this so it never
        /// starts a second one.
        /// </summary>
        private ILRSCoroutine.CoroutineID _idleCheckCoroutine;
        private float _idleWaitTimer = 0f;

        //记录是否是第二个问题
        private bool _isSecondAnswer;

        //冰淇淋代理
        private IceCreamProxy _iceCreamproxy;
        private ILRSCoroutine.CoroutineID _tipsCor;

        //相机目标位置(默认)
        readonly Vector3 _cameraTargetPosition = new Vector3(0, 5.36f, -14.7f);

        //动作挂件
        private DuoBaoWidget _duobaoWidget;
        private TaiYiWidget _taiyiWidget;

        /// <summary>
        /// Set when an answer arrives on the last question. After that, ResetIdleTimer will not
        /// start the idle coroutine and a running one leaves its loop.
        /// </summary>
        private bool _isFinish;

        //是否是动画中
        private bool _isAnimating;

        /// <summary>
        /// The as cast gives null for any other view type, and the rest of the class uses _view
        /// directly, so callers must pass an UnitTestingIceCreamMechineSceneView.
        /// </summary>
        public UnitTestingIceCreamMechineSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as UnitTestingIceCreamMechineSceneView;
            _sscene = scene;
        }

        protected override void OnRegistered()
        {
            base.OnRegistered();
            // Runs after the base registration so the block attaches to a mediator that is already
            // registered.
            this.RegisterBlock<IceCreamMechineBlock>(_view);
        }

        public override void ManualBindUI()
        {
            // Binds the screen-mask frame under the view to its UI type and identifier.
            UIManager.BindUI(_view.UI_Frm_ScreenMask.transform, typeof(UI_Frm_ScreenMaskView), Hotfix.ChineseCharacter.Main.UIs.FrmScreenMask);
        }

        public override List<IProxy> RegisterProxies()
        {
            // The base call fills _iProxy first; the ice-cream proxy is appended after it and gets
            // both the view and this mediator.
            base.RegisterProxies();
            _iProxy.Add(new IceCreamProxy(_view, this));
            return _iProxy;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // No commands are registered; all interaction comes through the notices in
            // ListenNotices.
            return new Dictionary<string, Type>();
        }

        public override List<string> ListenNotices()
        {
            // The base adds its own notices first, and the six below are appended to the same
            // list.
            base.ListenNotices();
            _listenNotices.Add(UnitTestingIceCreamMechineCmds.CLICK_OPTION);
            _listenNotices.Add(UnitTestingIceCreamMechineCmds.SHOW_JUGDGE_PANEL);
            _listenNotices.Add(UnitTestingIceCreamMechineCmds.CLICK_JUDGE_OPTION);
            _listenNotices.Add(UnitTestingIceCreamMechineCmds.START_ROUND);
            _listenNotices.Add(AppCmd.CLICK_PAUSE_BUTTON);
            _listenNotices.Add(AppCmd.CLICK_CONTINUE_BUTTON);
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // The base sees every notice first; the switch only adds scene-specific handling.
            base.HandleNotices(name, args);
            switch (name)
            {
                case UnitTestingIceCreamMechineCmds.CLICK_OPTION:
                    {
                        // For CLICK_OPTION, args[0] is the one-based option index, args[1] the
                        // world click position, and the index is also used as the brand index.
                        int clickedIndex = (int)args[0];
                        // Records that the player has clicked an option, so the
                        // continue-after-pause branch below stops showing the guide.
                        AppCore.DataSave.BoolValue[_iceCreamproxy.disfirstEnter] = true;
                        HandleOptionClick(args, clickedIndex);
                        // Runs after the answer coroutine has been queued; it stops tip audio and
                        // sets _isstopTipVoice, which blocks the idle coroutine's repeat voice.
                        StopTips();
                        break;
                    }
                case UnitTestingIceCreamMechineCmds.SHOW_JUGDGE_PANEL:
                    _view.IceCreamMechine_Widget.ShowJudgPanel();
                    break;
                case UnitTestingIceCreamMechineCmds.CLICK_JUDGE_OPTION:
                    // The cast runs before HandleJudgeOptionClick checks the length, so this
                    // notice must carry at least three arguments with an int at index 2.
                    _ = (int)args[2];
                    // HandleJudgeOptionClick derives its brand index from args[0], not from this
                    // -1.
                    HandleJudgeOptionClick(args, -1);
                    StopTips();
                    break;
                case UnitTestingIceCreamMechineCmds.START_ROUND:
                    // Besides this notice, SetupRound is reached from the drop callbacks after
                    // every answer.
                    SetupRound();
                    break;
                case AppCmd.CLICK_PAUSE_BUTTON:
                    // Hides the click guide during the pause; the continue branch decides whether
                    // to show it again.
                    SendNotification(AppCmd.HIDE_CLICK_GUIDE);
                    break;
                case AppCmd.CLICK_CONTINUE_BUTTON:
                    {
                        // 第一题未点击过时重新显示引导
                        if (_currentRound == 1 && !AppCore.DataSave.BoolValue[_iceCreamproxy.disfirstEnter])
                        {
                            // Only on the first question, and only if no option click has been
                            // recorded yet, is the guide shown again at the correct option.
                            var (foundCorrectOption, guidePosition) = TryFindCorrectOptionPosition(_unitTestingProxy.GetCurrentWord(-1));
                            if (foundCorrectOption)
                            {
                                ShowClickGuide(guidePosition);
                            }
                        }
                        break;
                    }
            }
        }

        public override void OnInitWidget()
        {
            base.OnInitWidget();
            // Both proxies are looked up here, so notices that reach HandleNotices before
            // OnInitWidget would find them null.
            _iceCreamproxy = AppCore.Facade.GetProxy<IceCreamProxy>("IceCreamProxy");
            _unitTestingProxy = AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy");
            _duobaoWidget = this.AddWidget<DuoBaoWidget>(_view.Duo_bao.transform);
            _taiyiWidget = this.AddWidget<TaiYiWidget>(_view.Tai_yi.transform);
            // From here on, the proxy's TestCount decides when SetupRound switches to Settlement.
            _totalrounds = _unitTestingProxy.TestCount;
            _iceCreamproxy.LoadFeedbackMaterials();
            _unitTestingProxy.IsIceCreamMechine = true;
            // Clicks on the 3D options pass through this raycaster; SetRaycasterEnabled toggles it
            // to block input during animations.
            _mainCameraRaycaster = _view.MainCamera.GetComponent<PhysicsRaycaster>();
            // Background music starts through a string notification rather than a direct audio
            // call.
            SendNotification("audioplaymanagercmds_play_bgm", "unittestingicecreammechine.seg/audio/bgmcgcs06001.ogg");
        }

        // 投掷冰淇淋球或包菜球
        private void StartIceCreamDrop(GameObject iceCream, GameObject dropEffect, Action onComplete)
        {
            // Preparation must come first: it activates the ball and hides the drop effect before
            // the tween starts.
            InitializeDrop(iceCream, dropEffect);
            ExecuteDropAnimation(iceCream, dropEffect, onComplete);
        }

        private void InitializeDrop(GameObject iceCream, GameObject dropEffect)
        {
            // _randomIndex was just set by ApplyRandomMaterial in AnswerIsRight, so the effect
            // matches the new ball's colour.
            SendNotification(UnitTestingIceCreamMechineCmds.HIDE__ICE_CREAM_MECHINE_IMAGINE_BOX);
            _iceCreamproxy.ShowIceCreamEffect(_randomIndex);
            _view.IceCreamMechine_Widget.PlayProduceAnimation();
            iceCream.SetActive(true);
            dropEffect.SetActive(false);
        }

        private void ExecuteDropAnimation(GameObject iceCream, GameObject dropEffect, Action onComplete)
        {
            // Each slot sits 0.8 above the one below it, starting at 0.3: slot 1 lands at 0.3 and
            // slot 3 at 1.9. Fall time is 0.2 s per unit of height, so a ball at y 5 falling to
            // 1.9 takes 0.62 s.
            float targetY = BASE_Y_POSITIONBASE + (_currentIceCreamIndex - 1) * Y_INCREMENT;
            float dropDuration = Mathf.Abs(iceCream.transform.position.y - targetY) * 0.2f;

            // The tween is linked to the ball, so it ends when the ball is destroyed and its
            // callbacks cannot run on a torn-down scene.
            iceCream.transform.DOMoveY(targetY, dropDuration)
                .SetEase(Ease.InQuad)
                .OnUpdate(() => UpdateDropEffect(iceCream, dropEffect, targetY))
                .OnComplete(() => OnDropComplete(iceCream, dropEffect, onComplete))
                .SetLink(iceCream); // 绑定到 iceCream，防止页面销毁时卡死
        }

        private void UpdateDropEffect(GameObject iceCream, GameObject dropEffect, float targetY)
        {
            // The first ball has nothing below it to splash on. The activeSelf check keeps this
            // per-frame callback from setting the effect more than once.
            if (_currentIceCreamIndex > 1 && iceCream.transform.position.y <= targetY && !dropEffect.activeSelf)
            {
                dropEffect.SetActive(true);
            }
        }

        private void OnDropComplete(GameObject iceCream, GameObject dropEffect, Action onComplete)
        {
            GameObject SpecialEffect = null;
            // Fetched for every ball but shown only for balls above the first.
            SpecialEffect = _iceCreamproxy.GetQuickEffectByBallIndex(_currentIceCreamIndex);

            //播放音效（第一个球特殊处理）
            if (_currentIceCreamIndex == 1)
            {
                // The first ball plays a single landing sound; later balls get two sounds, the
                // material effect and the quick effect.
                Audio.Sound.Play("unittestingicecreammechine.seg/audio/sfxcgcs113.ogg", false);
            }

            //显示落地特效
            if (_currentIceCreamIndex != 1)
            {
                Audio.Sound.Play("unittestingicecreammechine.seg/audio/sfxcgcs117.ogg", false);
                Audio.Sound.Play("unittestingicecreammechine.seg/audio/sfxcgcs118.ogg", new PlayOptions { FadeOptions = new FadeOptions(0f, 0f, 0.6f) });
                // 材质特效
                _iceCreamproxy.ShowIceCreamEffect(_currentIceCreamIndex, _randomIndex);
                // 快速答对特效
                App.Main.EffectManager.ShowHolders("冰淇淋答对快速展示特效", SpecialEffect);
            }

            // 非第1个球落地后激活下落特效
            if (_currentIceCreamIndex > 1)
            {
                // Set again here in case OnUpdate never saw the ball at or below its target before
                // the tween completed.
                dropEffect.SetActive(true);
            }

            //执行缩放动画并继续流程
            _iceCreamproxy.PlayScaleAnimation(iceCream, () => FinalizeDrop(onComplete));
        }
         
        private void FinalizeDrop(Action onComplete)
        {
            // The index is raised before the parity test, so after balls 2, 4 and 6 land it
            // becomes 3, 5 and 7. The machine and camera therefore lift after every second ball,
            // and onComplete waits for that lift.
            _currentIceCreamIndex++; //冰淇淋球下落index
            // Without the machine or camera in the view, the lift is skipped and the flow goes
            // straight to onComplete.
            if (_currentIceCreamIndex % 2 == 1 && _view.IceCreamMechine != null && _view.MainCamera != null)
            {
                HandleCameraAndMachineMovement(onComplete); //移动摄像机与冰淇淋机
            }
            else
            {
                //直接执行收尾操作
                onComplete?.Invoke();
                // 如果未达到总轮次，显示冰淇淋机的想象框
                if (_currentRound < _totalrounds)
                {
                    // Checked after onComplete has run, so the imagine box appears only while
                    // questions remain.
                    SendNotification(UnitTestingIceCreamMechineCmds.SHOW__ICE_CREAM_MECHINE_IMAGINE_BOX, true);
                }
            }
        }

        /// <summary>
        /// 包菜球下落
        /// </summary>
        private void StartCabbageDrop(GameObject cabbageBall, GameObject normalDrop, GameObject cabbageDrop, Action onComplete)
        {
            // The proxy prepares the cabbage and drop objects, then the normal ball for this slot
            // is set up hidden before the fall starts.
            _iceCreamproxy.InitializeCabbageDrop(cabbageBall, normalDrop, cabbageDrop);
            SetupCurrentIceCreamBall();
            ExecuteCabbageDropAnimation(cabbageBall, normalDrop, cabbageDrop, onComplete);
        }

        private void SetupCurrentIceCreamBall()
        {
            // The slot's ice-cream ball is activated with its renderer off. It still takes up its
            // place in the stack, and CheckPreviousBallActive later reads the disabled renderer.
            GameObject currentIceCream = _iceCreamproxy.GetIceCreamBall(_currentIceCreamIndex);
            if (currentIceCream != null)
            {
                currentIceCream.SetActive(true);
                Renderer iceCreamRenderer = currentIceCream.GetComponent<Renderer>();
                if (iceCreamRenderer != null)
                {
                    iceCreamRenderer.enabled = false;
                }

                // 如果不是第一个球，设置初始位置
                if (_currentIceCreamIndex > 1)
                {
                    GameObject previousIceCream = _iceCreamproxy.GetIceCreamBall(_currentIceCreamIndex - 1);
                    if (previousIceCream != null)
                    {
                        Vector3 iceCreamPosition = currentIceCream.transform.position;
                        // Places the hidden ball one slot height above the ball below, for example
                        // 1.1 over a ball at 0.3.
                        iceCreamPosition.y = previousIceCream.transform.position.y + Y_INCREMENT;
                        currentIceCream.transform.position = iceCreamPosition;
                    }
                }
            }
        }

        private void ExecuteCabbageDropAnimation(GameObject cabbageBall, GameObject normalDrop, GameObject cabbageDrop, Action onComplete)
        {
            // Same height and timing rule as ExecuteDropAnimation.
            float targetY = BASE_Y_POSITIONBASE + (_currentIceCreamIndex - 1) * Y_INCREMENT;
            float dropDuration = Mathf.Abs(cabbageBall.transform.position.y - targetY) * 0.2f;

            // Read once before the tween, so every OnUpdate frame and the completion callback use
            // the same answer.
            bool previousBallActive = CheckPreviousBallActive();

            cabbageBall.transform.DOMoveY(targetY, dropDuration)
                .SetEase(Ease.InQuad)
                .OnUpdate(() => UpdateCabbageDropEffect(cabbageBall, cabbageDrop, targetY, previousBallActive))
                .OnComplete(() => OnCabbageDropComplete(cabbageBall, cabbageDrop, onComplete, previousBallActive))
                .SetLink(cabbageBall); // 绑定到 cabbageBall，防止页面销毁时卡死
        }

        private bool CheckPreviousBallActive()
        {
            // Slot 1 has no ball beneath it.
            if (_currentIceCreamIndex <= 1) return false;
            GameObject previousIceCream = _iceCreamproxy.GetIceCreamBall(_currentIceCreamIndex - 1);
            Renderer previousRenderer = previousIceCream?.GetComponent<Renderer>();
            // SetupCurrentIceCreamBall turns off the renderer of a slot taken by a cabbage, so a
            // cabbage landing on a cabbage gets false and no splash.
            return previousIceCream != null && previousRenderer != null && previousRenderer.enabled;
        }

        private void UpdateCabbageDropEffect(GameObject cabbageBall, GameObject cabbageDrop, float targetY, bool previousBallActive)
        {
            if (_currentIceCreamIndex > 1 && cabbageBall.transform.position.y <= targetY && !cabbageDrop.activeSelf && previousBallActive)
            {
                cabbageDrop.SetActive(true);
            }
        }

        private void OnCabbageDropComplete(GameObject cabbageBall, GameObject cabbageDrop, Action onComplete, bool previousBallActive)
        {
            // The splash and effect play before the sounds and before the scale animation that
            // leads to FinalizeCabbageDrop.
            PlayDropEffects(cabbageDrop, previousBallActive);
            if (_currentIceCreamIndex == 1)
            {
                Audio.Sound.Play("unittestingicecreammechine.seg/audio/sfxcgcs113.ogg", false);
            }
            else
            {
                Audio.Sound.Play("unittestingicecreammechine.seg/audio/sfxcgcs117.ogg", false);
                Audio.Sound.Play("unittestingicecreammechine.seg/audio/sfxcgcs118.ogg", new PlayOptions { FadeOptions = new FadeOptions(0f, 0f, 0.6f) });
            }
            // Shown again before the scale animation, while the cabbage is still settling.
            _view.IceCreamMechine_Widget.ShowAllBrands();
            _iceCreamproxy.PlayScaleAnimation(cabbageBall, () => FinalizeCabbageDrop(onComplete));
        }

        private void PlayDropEffects(GameObject cabbageDrop, bool previousBallActive)
        {
            if (_currentIceCreamIndex > 1 && previousBallActive)
            {
                // On round 3 a fixed pink effect on ball 3's widget is shown in place of the
                // proxy's material effect.
                if(_currentRound != 3)
                {
                    // _previousIceCreamIndex is written only by the general branch of
                    // ApplyRandomMaterial; the ball-2 branch leaves the older value.
                    _iceCreamproxy.ShowIceCreamEffect(_currentIceCreamIndex, _previousIceCreamIndex);
                }
                else
                {
                    App.Main.EffectManager.ShowHolders("冰淇淋球粉色特效", _view.IceCreamBall3_Widget.IceCreamDropEffectPink);
                }
                cabbageDrop.SetActive(true);
            }
        }

        private void FinalizeCabbageDrop(Action onComplete)
        {
            // Same parity rule as FinalizeDrop: the slot index turns odd after every second
            // landing, which triggers the lift.
            _currentIceCreamIndex++;
            if (_currentIceCreamIndex % 2 == 1 && _view.IceCreamMechine != null && _view.MainCamera != null)
            {
                HandleCameraAndMachineMovement(onComplete);
            }
            else
            {
                onComplete?.Invoke();
                if (_currentRound < _totalrounds)
                {
                    SendNotification(UnitTestingIceCreamMechineCmds.SHOW__ICE_CREAM_MECHINE_IMAGINE_BOX, true);
                }
            }
        }

        private void ApplyCabbageMaterial(GameObject iceCreamBall, GameObject cabbageDropEffect)
        {
            // On any early return the cabbage keeps its prefab material, and _randomIndex is left
            // unchanged.
            if (iceCreamBall == null || cabbageDropEffect == null || _iceCreamMaterials.Count == 0) return;

            Renderer iceCreamBallRenderer = iceCreamBall.GetComponent<Renderer>();
            Renderer effectRenderer = cabbageDropEffect.GetComponent<Renderer>();
            if (iceCreamBallRenderer == null || effectRenderer == null) return;

            // The cabbage gets material 5, but its drop effect takes the texture of _randomIndex,
            // the last coloured ball. If that ball used 2, texture 2 is applied. Afterwards
            // _randomIndex stays 5 until the next ApplyRandomMaterial.
            if (_iceCreamMaterials.TryGetValue(5, out Material material) && _iceCreamTextures.TryGetValue(_randomIndex, out Texture2D texture))
            {
                iceCreamBallRenderer.material = material;
                effectRenderer.material.mainTexture = texture;
                _lastMaterialIndex = 5;
                _randomIndex = 5;
            }
            else
            {
                Debug.LogError("包菜材质或纹理加载失败");
            }
        }

        // 回答正确处理
        private IEnumerator AnswerIsRight(int brandIndex)
        {
            // _currentRound already equals the question being answered, so this is true on the
            // last question.
            if (_currentRound >= _totalrounds)
                _isFinish = true;

            StopTips();
            // Input stays blocked until the next options have scaled in and
            // HandleRaycasterBasedOnQuestionType enables the raycaster again.
            SetRaycasterEnabled(false);

            // 获取常用实例
            GameObject currentIceCream = _iceCreamproxy.GetIceCreamBall(_currentIceCreamIndex);

            //播放正确音效
            Audio.Sound.Play("unittestingcommon.seg/audio/sound/sfxcgcs004.ogg", false);
            //播放贴静音片段音效
            SendNotification(UnitTestingIceCreamMechineCmds.PLAY_PHARSE_VOICE);

            // 从点击位置发射星星(如果有)
            var sourcePosition = WordToUIPosition(_lastClickPosition);

            // The star trail starts from the click position stored by the click handler before
            // this coroutine was queued.
            SendNotification(SegmentUnitTestingCmds.EFFECT_TRAIL_UPDATE_PROGRESS_BAR, sourcePosition, true);

            // 记录第二个问题是否回答正确
            _isSecondAnswerCorrect = _currentRound == 2;
            // _isSecondAnswer is never cleared, so Settlement picks the pink eating effect once
            // question 2 has been answered correctly.
            if (_currentRound == 2) _isSecondAnswer = true;

            //播放读字音效
            if (_unitTestingProxy.GetCurrentQuest() != AnswerQuestionType.听音辫字判断 && brandIndex > 0)
            {
                // The notice handler fills resAudioLength; a positive value makes the coroutine
                // wait for the reading voice before the feedback material changes.
                PlayCharacterVoiceArgs args = new PlayCharacterVoiceArgs();
                SendNotification(UnitTestingIceCreamMechineCmds.PLAY_CHARACTER_VOICE, args);
                if (args.resAudioLength > 0)
                {
                    yield return Wait(args.resAudioLength);
                }
                _iceCreamproxy.ApplyFeedbackMaterial(true, brandIndex);
            }
            // 播放音效
            _iceCreamproxy.PlayRandomIceCreamSound();
            //水果球出现动画和音效
            _duobaoWidget.PlayHappyAnimation();
            // 记录连续答对次数
            _unitTestingProxy.StreakOfCorrectAnswers += 1;
            
            //判断是否显示连赞特效
            if (_unitTestingProxy.StreakOfCorrectAnswers > 0 && _unitTestingProxy.StreakOfCorrectAnswers % 3 == 0)
            {
                //连续播放连赞出现特效
                SendNotification(SettlementCmds.SHOW_CONTINUOUS_LIKES,_unitTestingProxy.StreakOfCorrectAnswers);

                //判断是否需要重置
                if(_unitTestingProxy.StreakOfCorrectAnswers >= 6)
                {
                    // Likes show at streaks of 3 and 6, and the streak resets at 6, so the next
                    // likes come after three more right answers.
                    _unitTestingProxy.StreakOfCorrectAnswers = 0;
                }
            }

            // 应用随机材质
            ApplyRandomMaterial(currentIceCream);
            //正确选项执行缩小动画，并发送角色语音
            ChineseCharacterUtility.StartCor(_view.IceCreamMechine_Widget.FadeOutOptions(() =>
            {
                // IceCreamDrop only starts the tween, so the increment below runs before the drop
                // callback reaches SetupRound and Settlement reads _answerRightCount.
                IceCreamDrop();
                // 增加答对次数
                _answerRightCount++;

                //重置所有冰淇淋球材质
                _iceCreamproxy.ResetAllBrandMaterials();

                //重置是第二个问题回答正确
                _isSecondAnswerCorrect = false;
            }));
        }

        // 回答错误处理
        private IEnumerator AnswerIsWrong(int brandIndex)
        {
            // Same last-question test as AnswerIsRight.
            if (_currentRound >= _totalrounds)
                _isFinish = true;

            //射线检测器禁用
            SetRaycasterEnabled(false);

            //播放贴静音片段音效
            SendNotification(UnitTestingIceCreamMechineCmds.PLAY_PHARSE_VOICE);

            // The answer state is set and the question type read once, before the branches below.
            SendNotification(UnitTestingIceCreamMechineCmds.SET_QUESTION_ANSWER_STATE);
            AnswerQuestionType currentQuest = _unitTestingProxy.GetCurrentQuest();
            //根据答案类型调整延迟时间
            float delayTime = GetDelayTimeByQuestionType(currentQuest);

            //处理听音辨字判断题目

            if (currentQuest == AnswerQuestionType.听音辫字判断)
            {
                // Judge questions go through the tick and cross brands, not through the option
                // list.
                yield return HandleJudgeQuestionWrong(brandIndex);
            }
            else if (brandIndex > 0)
            {
                // A choice question with a valid brand index plays its wrong-option sequence;
                // brandIndex 0 or less skips it.
                yield return HandleChoiceQuestionWrong(brandIndex, delayTime);
            }

            //发送音标音频
            PlayCharacterVoiceArgs args = new PlayCharacterVoiceArgs();
            // The judge branch already played the voice, so only other question types send it
            // here; for judge questions resAudioLength stays at its default.
            if (currentQuest != AnswerQuestionType.听音辫字判断)
                SendNotification(UnitTestingIceCreamMechineCmds.PLAY_CHARACTER_VOICE, args);
            // 进行抖动动画
            _duobaoWidget.PlayShakeAnimation();

            // 处理错误后的视觉效果
            HandleWrongAnswerEffects();
            //延迟恢复等待
            if (currentQuest != AnswerQuestionType.选字填句)
                yield return Wait(1.5f);
            else
                yield return Wait(args.resAudioLength);

            // 执行冰淇淋缩小收起动画
            yield return ChineseCharacterUtility.StartCor(_view.IceCreamMechine_Widget.FadeOutOptions(null));
            //重置冰淇淋球材质
            _iceCreamproxy.ResetBrandMaterials();
            // 启动包菜下落动画
            StartCabbageDropAfterWrongAnswer();
        }

        /// <summary>
        /// Returns 1.7 s for the judge type and 1 s otherwise; the result only feeds
        /// HandleChoiceQuestionWrong.
        /// </summary>
        private float GetDelayTimeByQuestionType(AnswerQuestionType questionType)
        {
            return questionType == AnswerQuestionType.听音辫字判断 ? 1.7f : 1f;
        }

        /// <summary>
        /// A judge wrong answer shakes and hides the clicked brand, then lights the opposite brand
        /// as correct.
        /// </summary>
        private IEnumerator HandleJudgeQuestionWrong(int brandIndex)
        {
            //当前题目在回答错误情况下，点击的是哪一个选项，是正确的还是错误的
            SendNotification(UnitTestingIceCreamMechineCmds.SET_ANSWER_RIGHT_OR_ERROR, false);

            PlayCharacterVoiceArgs args = new PlayCharacterVoiceArgs();
            SendNotification(UnitTestingIceCreamMechineCmds.PLAY_CHARACTER_VOICE, args);
            

            GameObject brand1 = _view.IceCreamMechine_Widget.JudgeBrand1;
            GameObject brand2 = _view.IceCreamMechine_Widget.JudgeBrand2;

            // brandIndex 1 is the tick brand and 2 the cross, as mapped in HandleJudgeOptionClick.
            var brand = brandIndex == 1 ? brand1 : brand2;

            _view.IceCreamMechine_Widget.ApplyShakeEffect(brand);
            yield return _view.IceCreamMechine_Widget.HideWrongBrand(brand);
            // Flips the index, 1 to 2 and 2 to 1, so the brand that was not clicked shows correct
            // feedback.
            _iceCreamproxy.ApplyJudgeFeedbackMaterial(true,  brandIndex == 1 ? 2 : 1);
        }


        private IEnumerator HandleChoiceQuestionWrong(int brandIndex, float delayTime)
        {
            //播放错选开始语音
            Audio.Voice.PlayAsync("unittestingcommon.seg/audio/voice/vfx02007.ogg", Token, false);

            // 播放反馈材质
            _iceCreamproxy.ApplyFeedbackMaterial(false, brandIndex);

            // 冰淇淋抖动动画
            _view.IceCreamMechine_Widget.ApplyShakeEffect(_iceCreamproxy.GetBrandObject(brandIndex));
            string correctAnswer = _unitTestingProxy.GetCurrentWord(-1);
            // The correct option is found by comparing text, so it works after the options have
            // been shuffled.
            var correctOptionIndex = _iceCreamproxy.GetCorrectOptionIndex(correctAnswer);
            // 依次隐藏所有错误选项
            yield return _view.IceCreamMechine_Widget.HideAllWrongOptionsExcept(correctOptionIndex);
            // Pause between hiding the wrong options and lighting the correct one.
            yield return Wait(delayTime);
            _iceCreamproxy.ApplyFeedbackMaterial(true, correctOptionIndex);

            // The coroutine is awaited, so the cabbage drop starts only after the flash sequence
            // ends.
            yield return ChineseCharacterUtility.StartCor(_iceCreamproxy.FlashCorrectOptionWithReset(correctAnswer));
        }

        /// <summary>
        /// Resets the streak, swaps in the cabbage instance and shakes the progress bar. It must
        /// run before StartCabbageDropAfterWrongAnswer, which reads the instance stored here.
        /// </summary>
        private void HandleWrongAnswerEffects()
        {
            // 获取当前冰淇淋球
            GameObject currentIceCream = _iceCreamproxy.GetIceCreamBall(_currentIceCreamIndex);

            // 重置连赞次数
            _unitTestingProxy.StreakOfCorrectAnswers = 0;

            //换成包菜球
            ReplaceWithCabbageBall(_currentIceCreamIndex, currentIceCream);

            // 进度条抖动
            SendNotification(SegmentUnitTestingCmds.UPDATE_PROGRESS_BAR, false);
        }

        /// <summary>
        /// Uses the cabbage instance stored for the current slot by ReplaceWithCabbageBall; without
        /// it the dictionary lookup below throws.
        /// </summary>
        private void StartCabbageDropAfterWrongAnswer()
        {
            GameObject normalDrop = _iceCreamproxy.GetIceCreamBallDrop(_currentIceCreamIndex);
            GameObject cabbageDrop = _iceCreamproxy.GetCabbageDropByIndex(_currentIceCreamIndex);

            // The callback runs after the landing and any lift, then records the wrong answer and
            // moves to the next round.
            StartCabbageDrop(_cabbageBallInstances[_currentIceCreamIndex], normalDrop, cabbageDrop, () =>
            {
                // 重置为普通材质并创建下一轮
                _unitTestingProxy.AddAnswerData(AnswerResultType.答错, true);
                _iceCreamproxy.ResetJudgeBrandMaterials();
                SetupRound();
            });
        }

        /// <summary>
        /// Each slot holds at most one cabbage instance. An older one is destroyed first, and the
        /// new one copies the position, rotation and scale of the ball it replaces.
        /// </summary>
        private void ReplaceWithCabbageBall(int index, GameObject originalIceCream)
        {
            // 销毁之前的包菜球实例
            if (_cabbageBallInstances.ContainsKey(index) && _cabbageBallInstances[index] != null)
            {
                // Unity destroys the object at the end of the frame, so the reference is
                // overwritten below right away.
                GameObject.Destroy(_cabbageBallInstances[index]);
            }

            // 创建新的包菜球
            GameObject cabbageBall = GameObject.Instantiate(_cabbageBallPrefab);
            // The cabbage starts exactly where the hidden ice-cream ball was placed.
            cabbageBall.transform.position = originalIceCream.transform.position;
            cabbageBall.transform.rotation = originalIceCream.transform.rotation;
            cabbageBall.transform.localScale = originalIceCream.transform.localScale;

            // 存储实例
            _cabbageBallInstances[index] = cabbageBall;

            // Skinned with the drop effect of the same slot as its splash.
            ApplyCabbageMaterial(cabbageBall, _iceCreamproxy.GetCabbageDropByIndex(index));
        }

        // 生成局方法
        private void SetupRound()
        {
            // Stopped first so no idle prompt fires during the transition or settlement;
            // StartIdleDetection below and OnNewOptionsScaledIn restart it.
            StopIdleDetection();// 暂时停止空闲检测，避免干扰
            //标记未开始播放，能重新播放
            _isstopTipVoice = false;

            // CompleteTransition raised the counter when the last question appeared, so after its
            // answer this becomes true and the game settles.
            if (_currentRound >= _totalrounds)
            {
                Audio.Sound.Play("unittestingicecreammechine.seg/audio/sfxcgcs118.ogg", false);
                // Any count other than 6 uses the 8-ball finish effect.
                if (_totalrounds == 6)
                {
                    App.Main.EffectManager.ShowHolders("冰淇淋6球展示特效", _view.IceCreamBallFinishEffect6);
                }
                else
                {
                    App.Main.EffectManager.ShowHolders("冰淇淋8球展示特效", _view.IceCreamBallFinishEffect8);
                }

                Settlement();
                return;
            }

            //准备下一题
            StartIdleDetection();//开始空闲检测

            // 清除判断题选项文本
            if (_unitTestingProxy.GetCurrentQuest() == AnswerQuestionType.听音辫字判断)
                for (int i = 1; i <= 4; i++)
                {
                    // Judge questions show no option texts, so all four slots are blanked.
                    _view.IceCreamMechine_Widget.SetOptionText(i, "");
                }

            // 保护检查：如果正在进行过渡动画，则跳过
            if (_isAnimating) return;

            // Blocks a second SetupRound call until CompleteTransition clears the flag; a blocked
            // call still restarts idle detection and can blank the texts.
            _isAnimating = true;

            Debug.Log($"当前EntranceType: {_unitTestingProxy.EntranceType}");

            //激活选项
            _view.IceCreamMechine_Widget.Select.SetActive(true);

            // The select panel is shown and the judge panel hidden; the judge panel only appears
            // through the SHOW_JUGDGE_PANEL notice.
            _view.IceCreamMechine_Widget.Judge.SetActive(false);

            // 获取正确答案和错误选项
            string correctAnswer = _unitTestingProxy.GetCurrentWord(-1);
            // The proxy's four option words may include the correct word; only its first
            // occurrence is removed. Four words with the correct one give 1 + 3 options, four
            // without it give 1 + 4, and the fifth is never displayed.
            _wrongAnswers = new List<string>(_unitTestingProxy.GetCurrentOptionWords(4));
            if (_wrongAnswers.Contains(correctAnswer))
            {
                _wrongAnswers.Remove(correctAnswer);
            }

            // 创建并打乱选项列表
            _currentOptions.Clear();
            // The correct answer is added first, then the list is shuffled so its position varies.
            _currentOptions.Add(correctAnswer);
            _currentOptions.AddRange(_wrongAnswers);
            //打乱选项
            _iceCreamproxy.SortRandomArray(_currentOptions);

            // 进入下一题过渡动画
            TransitionToNextQuestion();
        }

        /// <summary>
        /// Input stays off until OnNewOptionsScaledIn turns it back on.
        /// </summary>
        private void TransitionToNextQuestion()
        {
            //关闭射线检测器
            SetRaycasterEnabled(false);

            //开始选项消失
            ChineseCharacterUtility.StartCor(_view.IceCreamMechine_Widget.FadeOutOptions(OnOptionsFadedOut));
        }

        //批量更新选项方法
        private void OnOptionsFadedOut()
        {
            // Texts change while the options are hidden, so the player never sees the swap.
            UpdateAllOptionTexts();
            // 缩放显现选项
            ChineseCharacterUtility.StartCor(_view.IceCreamMechine_Widget.ScaleInNewOptions(OnNewOptionsScaledIn));
        }

        //批量更新选项文本
        private void UpdateAllOptionTexts()
        {
            // Slots are one-based, so entry i goes to slot i + 1; the list must hold at least four
            // entries or the indexer throws.
            for (int i = 0; i < 4; i++)
            {
                _view.IceCreamMechine_Widget.SetOptionText(i + 1, _currentOptions[i]);
            }
        }

        //开启射线检测器
        private void OnNewOptionsScaledIn()
        {
            // Order matters: input is enabled, the round counter is raised, idle detection
            // restarts, and then the first-question guide check reads the new counter.
            HandleRaycasterBasedOnQuestionType();
            CompleteTransition();
            StartIdleDetection();

            // This is read after CompleteTransition has raised the round, so on the first question
            // it is 1.
            if (_currentRound == 1)
            {
                HandleFirstQuestionGuide();
            }
        }

        private void HandleRaycasterBasedOnQuestionType()
        {
            // Judge questions keep input off for 2 s longer, presumably while the word is read;
            // other types enable it at once.
            if (_unitTestingProxy.GetCurrentQuest() == AnswerQuestionType.听音辫字判断)
            {
                //延时启用检测器
                ChineseCharacterUtility.StartCor(DelayedEnableRaycaster(2f));
            }
            else
            {
                SetRaycasterEnabled(true);
            }
        }

        //引导提示
        private void HandleFirstQuestionGuide()
        {
            // 通知展示相应文本选项的提示
            var (foundCorrectOption, guidePosition) = TryFindCorrectOptionPosition(_unitTestingProxy.GetCurrentWord(-1));
            if (foundCorrectOption)
            {
                // The guide and its delayed prompt show only while the alreadyEnter flag is unset;
                // it is set right after, so later first questions skip them.
                if (!AppCore.DataSave.BoolValue[_iceCreamproxy.alreadyEnter])
                {
                    ShowClickGuide(guidePosition);
                    ChineseCharacterUtility.StartCor(DelayedPlayIdlePrompt());
                }
                AppCore.DataSave.BoolValue[_iceCreamproxy.alreadyEnter] = true;
            }
        }

        private (bool, Vector3) TryFindCorrectOptionPosition(string correctAnswer)
        {
            // Scans slots 1 to 4 for the correct text; the first match with a transform wins, and
            // the guide point sits 0.4 below the option.
            for (int i = 1; i <= 4; i++)
            {
                if (_view.IceCreamMechine_Widget.GetOptionText(i) == correctAnswer)
                {
                    Transform optionTransform = _view.IceCreamMechine_Widget.GetOptionTransform(i);
                    if (optionTransform != null)
                    {
                        Vector3 position = optionTransform.position;
                        position.y -= 0.4f;
                        return (true, position);
                    }
                }
            }
            return (false, Vector3.zero);
        }

        private void ShowClickGuide(Vector3 position)
        {
            // The world position is converted to UI coordinates before the guide is shown.
            AppCore.Facade.SendNotification(AppCmd.SHOW_CLICK_GUIDE, WordToUIPosition(position));
        }

        private void CompleteTransition()
        {
            // This is the only place the round counter rises, so it counts questions shown, not
            // answers.
            _currentRound++;
            _isAnimating = false;
        }

        //计时器算法
        private void ResetIdleTimer()
        {

            // Both timers restart. The coroutine starts only when input is awaited, none is
            // running and the game is not finished; otherwise the running loop simply counts again
            // from zero.
            _idleTimer = 0f;         // 重置总空闲时间
            _idleWaitTimer = 0f;     // 本阶段空闲时间也清零

            // 如果正在等待输入，启动空闲检测协程
            if (_isWaitingForInput && _idleCheckCoroutine == null && !_isFinish)
            {
                _idleCheckCoroutine = ChineseCharacterUtility.StartCor(IdleCheckCoroutine());
            }
        }

        IEnumerator DelayedPlayIdlePrompt()
        {
            // Short delay so the idle prompt follows the click guide.
            yield return Wait(0.4f);
            _view.IceCreamMechine_Widget.PlayIdlePrompt();
        }

        //结算逻辑处理

        private void Settlement()
        {
            // 停止空闲检测与提示
            StopIdleDetection();
            // Tips are stopped here as well because Settlement can begin while a tip is still
            // playing.
            StopTips();

            // 计算相机结算位置
            Vector3 settlementPosition = _cameraTargetPosition;
            // The camera goes to (0, 5.84, -14.7) for a 6-ball stack, or to (0, 6.64, -16.4) when
            // there are 8 rounds, so the taller stack fits.
            if (_totalrounds == 8)
            {
                settlementPosition.y = 6.64f;
                settlementPosition.z = -16.4f;
            }
            else
            {
                settlementPosition.y = 5.84f;
            }

            // 将相机移动到目标位置
            _view.MainCamera.transform.DOMove(settlementPosition, 1f).SetEase(Ease.InOutQuad);

            // With no right answers the game ends with a voice line after 4 s and no eating scene;
            // otherwise the eating sequence drives the end.
            if (_answerRightCount < 1)
            {
                //播放不给派报语音
                Audio.Sound.Play("unittestingicecreammechine.seg/audio/vcs06002.ogg", false);

                // 延迟多宝吃掉
                ChineseCharacterUtility.StartCor(DelayedFinishGame(4f));
            }
            // 启动太一进场动画并监控最后动画事件
            else
            {
                StartTaiyiEnterAnimation();
            }
        }

        //多宝播放待机动画
        private IEnumerator IdleCheckCoroutine()
        {
            // Time.deltaTime is added once per frame while waiting, so the prompt fires about five
            // seconds after the last reset.
            while (_isWaitingForInput && _currentRound <= _totalrounds && !_isFinish)
            {
                _idleTimer += Time.deltaTime;// 累加总空闲时间
                _idleWaitTimer += Time.deltaTime;// 累加阶段内空闲时间

                //如果总时间到了 5 秒
                if (_idleTimer >= IDLE_TIMEOUT && !_isFinish)
                {
                    if (_currentRound > _totalrounds)
                    {
                        yield break; // 如果所有轮次已完成，则结束协程
                    }

                    // Judge questions replay the reading voice; other types play the option prompt
                    // animation.
                    _duobaoWidget.PlayWaitAnimation();// 播放等待动画

                    //题句模式，播放语音。其余模式播放选项提示动效
                    if (_unitTestingProxy.GetCurrentQuest() == AnswerQuestionType.听音辫字判断)
                        SendNotification(UnitTestingIceCreamMechineCmds.PLAY_CHARACTER_VOICE, new PlayCharacterVoiceArgs());
                    else
                        _view.IceCreamMechine_Widget.PlayIdlePrompt();

                    // 重置计时器
                    _idleTimer = 0f;
                    // Both timers restart before the 4 s wait, so the next prompt comes no sooner
                    // than about 9 s after this one.
                    _idleWaitTimer = 0f;

                    // 等待4秒
                    yield return Wait(4f);

                    // 再判断一次用户是否已经做出操作 如果没有，再次发送提示语音
                    if (_isWaitingForInput && !_isstopTipVoice && _unitTestingProxy.GetCurrentQuest() != AnswerQuestionType.听音辫字判断)
                    {
                        // The repeat voice is skipped if StopTips ran in the meantime, since it
                        // sets _isstopTipVoice, and SetupRound clears that flag for each question.
                        SendNotification(UnitTestingIceCreamMechineCmds.PLAY_CHARACTER_VOICE, new PlayCharacterVoiceArgs());
                    }
                }
                else
                {
                    // Yielding null resumes on the next frame, which keeps the deltaTime sum
                    // accurate.
                    yield return null; // 等待下一帧
                }
            }
        }

        //启动太一进场动画
        private void StartTaiyiEnterAnimation()
        {
            // The scene runs inside two nested callbacks: entrance, then rotate-and-eat, and only
            // then the effects, voices, settle notice and delayed finish.
            _taiyiWidget.EnterScene(() => {
                _taiyiWidget.RotateAndEat(() => {
                    // 太一吃完后播放语音
                    ChineseCharacterUtility.StartCor(_taiyiWidget.DelayedPlayVoice(1.5f));

                    //太一吃完后，多宝播放吃特效
                    App.Main.EffectManager.ShowHolders("多宝吃冰淇淋特效", _view.DuoBaoEatEffect);

                    //太一吃完后，太一播放吃特效
                    App.Main.EffectManager.ShowHolders(
                        _isSecondAnswer ? "太一吃冰淇淋特效粉" : "太一吃冰淇淋特效绿",
                        _isSecondAnswer ? _view.TaiYiEatPink : _view.TaiYiEatGreen
                    );

                    // 播放两个角色的吃东西动画
                    _taiyiWidget.PlayEatAnimation();
                    // Both characters eat at the same time, after the effect for each one starts.
                    _duobaoWidget.PlayEatAnimation();

                    // 根据入口类型播放不同语音
                    if (_unitTestingProxy.EntranceType == EntranceType.大地图)
                    {
                        //选择game的语音
                        Audio.Sound.Play("unittestingicecreammechine.seg/audio/vcs06003.ogg", false);
                    }
                    else
                    {
                        //播放选择操作的语音
                        Audio.Sound.Play("unittestingicecreammechine.seg/audio/vcs06005.ogg", false);
                    }

                    // 发送结算事件
                    SendNotification(UnitTestingIceCreamMechineCmds.SHOW_SETTLE_EFFECT);

                    // 结束游戏
                    ChineseCharacterUtility.StartCor(DelayedFinishGame(_speakTime + 3f));

                });
            });
        }
        /// <summary>
        /// The game finishes 3.1 + 3 = 6.1 s after the eating scene starts.
        /// </summary>
        private float _speakTime = 3.1f;
        /// <summary>
        /// FinishGame is only reached after the delay; nothing here cancels it if the scene changes
        /// first.
        /// </summary>
        IEnumerator DelayedFinishGame(float delay)
        {
            yield return Wait(delay);
            FinishGame(false, false);
        }

        private IEnumerator DelayedEnableRaycaster(float delay)
        {
            // Judge questions use this to hold input off while the word plays.
            yield return Wait(delay);
            SetRaycasterEnabled(true);
        }

        private void SetRaycasterEnabled(bool enabled)
        {
            // If the camera has no PhysicsRaycaster, toggling does nothing and input is never
            // blocked.
            if (_mainCameraRaycaster != null)
            {
                _mainCameraRaycaster.enabled = enabled;
            }
        }

        //判断题选项分支
        private void HandleJudgeOptionClick(object[] args, int clickedBrandIndex)
        {
            // 通知关闭选项的提示
            AppCore.Facade.SendNotification(AppCmd.HIDE_CLICK_GUIDE);

            // 重置空闲计时器
            ResetIdleTimer();

            //射线检测器禁用
            SetRaycasterEnabled(false);

            // 处理参数
            if (args == null || args.Length < 2)
            {
                // With too few arguments no answer coroutine starts, and the raycaster stays off
                // as set above.
                Debug.LogWarning("CLICK_JUDGE_OPTION通知没有传递足够参数");
                return;
            }

            // args[0] is true when the tick was clicked; args[1] is the world click position used
            // for the star trail.
            bool isCorrect = (bool)args[0];
            _lastClickPosition = (Vector3)args[1];

            //判断分支
            string wordText = _iceCreamproxy.currentWord;
            // The tick is right when the shown word is the correct word, and the cross is right
            // otherwise. Shown "A", correct "A", tick gives true. Shown "B", correct "A", cross
            // gives !false = true. brandIndex is 1 for the tick and 2 for the cross.
            string correctAnswer = _unitTestingProxy.GetCurrentWord(-1);
            //这是正确分支
            var IsRight = (wordText == correctAnswer ? isCorrect : !isCorrect);
            //这是正确与错误图标标记
            int brandIndex = (bool)args[0] ? 1 : 2;

            //判断是否回答正确
            if (IsRight)
            {
                // Only the clicked sign is set to white on a right answer.
                if ((bool)args[0])
                {
                    _view.IceCreamMechine_Widget.Zheng_que_SpriteRenderer.color = Color.white;
                }
                else
                {
                    _view.IceCreamMechine_Widget.Cuo_wu_SpriteRenderer.color = Color.white;
                }
                // 回答正确，传递正确的参数
                _iceCreamproxy.ApplyJudgeFeedbackMaterial(true, brandIndex);

                // The coroutine is queued on the current scene without keeping a handle, so it
                // cannot be stopped from here.
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, AnswerIsRight(brandIndex));
            }
            else
            {
                // 清除对勾和叉子的发光效果，恢复为白色
                _view.IceCreamMechine_Widget.Zheng_que_SpriteRenderer.color = Color.white;
                // Both signs go white before the wrong feedback.
                _view.IceCreamMechine_Widget.Cuo_wu_SpriteRenderer.color = Color.white;
                // 回答错误，应用错误反馈
                _iceCreamproxy.ApplyJudgeFeedbackMaterial(false, brandIndex);

                //翻转错误分支
                _iceCreamproxy.ApplyJudgeFeedbackMaterial(true, 3 - brandIndex);

                // Wrong feedback goes on the clicked brand; the line before it lit the other brand
                // (3 - brandIndex) as correct.
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, AnswerIsWrong(brandIndex));
            }

        }

        //选字填句选项区域分支
        private void HandleOptionClick(object[] args, int clickedBrandIndex)
        {
            // 通知关闭选项的提示
            AppCore.Facade.SendNotification(AppCmd.HIDE_CLICK_GUIDE);

            // 重置空闲计时器
            ResetIdleTimer();

            //射线检测器禁用
            SetRaycasterEnabled(false);

            // Same early return as the judge handler; input stays disabled.
            if (args == null || args.Length < 2)
            {
                Debug.LogWarning("CLICK_OPTION通知没有传递足够参数");
                return;
            }

            // The option slot and the brand index passed to the answer coroutine are both args[0].
            int index = (int)args[0];
            _lastClickPosition = (Vector3)args[1];

            // 获取正确答案
            string correctAnswer = _unitTestingProxy.GetCurrentWord(-1);

            // 判断是否是正确选项
            bool isRealCorrect = false;
            // An index outside 1 to 4 leaves isRealCorrect false and counts as a wrong answer.
            if (index >= 1 && index <= 4)
            {
                string optionText = _view.IceCreamMechine_Widget.GetOptionText(index);
                isRealCorrect = (optionText == correctAnswer);
            }

            if (isRealCorrect)
            {
                // A right click passes its slot as brandIndex, so AnswerIsRight plays the reading
                // voice and feedback for that slot.
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, AnswerIsRight(clickedBrandIndex));

            }
            else
            {
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, AnswerIsWrong(clickedBrandIndex));
            }
        }

        //应用随机材质到冰淇淋球
        private void ApplyRandomMaterial(GameObject iceCreamBall)
        {
            // Without materials or a renderer, the ball keeps its current material and
            // _randomIndex is not updated.
            if (iceCreamBall == null || _iceCreamMaterials.Count == 0) return;

            Renderer iceCreamBallRenderer = iceCreamBall.GetComponent<Renderer>();
            if (iceCreamBallRenderer == null) return;
            int ballIndex = _iceCreamproxy.GetIceCreamBallIndex(iceCreamBall);
            GameObject iceCreamBallDrop = _iceCreamproxy.GetIceCreamBallDrop(ballIndex);
            // The drop effect may be missing; only the ball material is set in that case.
            Renderer iceCreamBallMat = iceCreamBallDrop?.GetComponent<Renderer>();

            // 特殊逻辑：如果当前球是 ball2
            if (ballIndex == 2 && _iceCreamMaterials.TryGetValue(3, out Material material))
            {
                // Ball 2 always takes material 3 when it exists, and this branch leaves
                // _previousIceCreamIndex unchanged.
                iceCreamBallRenderer.material = material;

                // 如果 ball2 的 dropEffect 也存在，且材质和纹理都有效，就一起设置
                if (iceCreamBallMat != null && _iceCreamTextures.ContainsKey(3))
                {
                    iceCreamBallMat.material.mainTexture = _iceCreamTextures[3];
                }

                _lastMaterialIndex = 3;
                _randomIndex = 3;
                return;
            }

            // 通用逻辑
            int materialIndex = GetMaterialIndexByBallIndex(ballIndex);
            // If the chosen index has no material, nothing changes, including _randomIndex.
            if (_iceCreamMaterials.TryGetValue(materialIndex, out Material mat))
            {
                iceCreamBallRenderer.material = mat;

                if (iceCreamBallMat != null && _iceCreamTextures.TryGetValue(materialIndex, out Texture2D texture))
                {
                    iceCreamBallMat.material.mainTexture = texture;
                }

                _lastMaterialIndex = materialIndex;
                _randomIndex = materialIndex;
                // Recorded so a later cabbage splash on this slot uses this colour.
                _previousIceCreamIndex = _randomIndex;
            }
        }

        //通过球数index获取材料索引
        private int GetMaterialIndexByBallIndex(int ballIndex)
        {
            // Candidates run 1 to Count without 5: with six materials they are {1, 2, 3, 4, 6}.
            var availableMaterials = Enumerable.Range(1, _iceCreamMaterials.Count).Where(i => i != 5).ToList();

            // Asks the proxy which material a lower slot ended up with, so neighbouring balls
            // differ.
            int GetUsedMaterial(int index) => _iceCreamproxy.GetIceCreamBallMaterial(index);

            // Each call shuffles by a fresh Guid per candidate; if every candidate is excluded,
            // FirstOrDefault gives 0, a key the material table does not normally hold.
            int RandomExcluding(int[] exclude) =>
                availableMaterials.Except(exclude).OrderBy(_ => Guid.NewGuid()).FirstOrDefault();

            // Slot 2 is handled earlier as material 3. Slots 1, 3 and 4 avoid 3 and the colours
            // below them. With six materials and ball 1 on 2, ball 3 picks from {1, 4, 6}.
            return ballIndex switch
            {
                1 => RandomExcluding(new[] { 3 }),
                3 => RandomExcluding(new[] { 3, GetUsedMaterial(1) }),
                4 => RandomExcluding(new[] { GetUsedMaterial(1), 3, GetUsedMaterial(3) }),
                5 => RandomExcluding(new[] { GetUsedMaterial(4) }),
                6 => RandomExcluding(new[] { GetUsedMaterial(5) }),
                7 => RandomExcluding(new[] { GetUsedMaterial(5), GetUsedMaterial(6) }),
                8 => RandomExcluding(new[] { GetUsedMaterial(5), GetUsedMaterial(6), GetUsedMaterial(7) }),
                _ => RandomExcluding(Array.Empty<int>()) // 默认逻辑（保险起见）
            };
        }


        //相机与机器移动
        private void HandleCameraAndMachineMovement(Action onComplete)
        {
            // On the last round the machine plays its own move and the camera is left for
            // Settlement.
            if (_currentRound >= _totalrounds)
            {
                _view.IceCreamMechine_Widget.IceCreamMechineMove(onComplete);
                return;
            }
            // The machine rises 1.2, and the camera rises 1 while pulling back 1.7, keeping the
            // taller stack in view.
            Vector3 machinePosition = _view.IceCreamMechine_Widget.Mechine.transform.position + Vector3.up * 1.2f;
            Vector3 cameraPosition = _view.MainCamera.transform.position;
            cameraPosition.y += 1;
            cameraPosition.z -= 1.7f;

            // 播放机械上移时的音效
            Audio.Sound.Play("unittestingicecreammechine.seg/audio/sfxcgcs116.ogg", false);

            // 第一段上升动画
            Sequence upwardSequence = DOTween.Sequence();
            // The machine and camera move together for 0.5 s, then the machine dips 0.15 and
            // returns, 0.8 s in total.
            upwardSequence.Append(_view.IceCreamMechine_Widget.Mechine.transform.DOMove(machinePosition, 0.5f).SetEase(Ease.OutQuad));
            upwardSequence.Join(_view.MainCamera.transform.DOMove(cameraPosition, 0.5f).SetEase(Ease.OutQuad));
            // 小幅下降 0.15
            upwardSequence.Append(_view.IceCreamMechine_Widget.Mechine.transform.DOMoveY(machinePosition.y - 0.15f, 0.15f).SetEase(Ease.OutQuad));
            // 回弹到原始位置
            upwardSequence.Append(_view.IceCreamMechine_Widget.Mechine.transform.DOMoveY(machinePosition.y, 0.15f).SetEase(Ease.InQuad));
            // Linked to the camera so the sequence dies with it when the scene unloads.
            upwardSequence.SetLink(_view.MainCamera); // 防止切场景时报错

            // onComplete, which normally calls SetupRound, runs only after the whole bounce.
            upwardSequence.OnComplete(() =>
            {
                // 机械上升动画完成后执行回调
                onComplete?.Invoke();

                // 如果未达到总轮次，显示冰淇淋机的想象框
                if (_currentRound < _totalrounds)
                {
                    SendNotification(UnitTestingIceCreamMechineCmds.SHOW__ICE_CREAM_MECHINE_IMAGINE_BOX, true);
                }
            });
        }

        // 当前冰淇淋球下落
        private void IceCreamDrop()
        {
            //挂载特效
            GameObject iceCream = _iceCreamproxy.GetIceCreamBall(_currentIceCreamIndex);
            // Both objects are needed: one tweens, the other splashes.
            GameObject dropEffect = _iceCreamproxy.GetIceCreamBallDrop(_currentIceCreamIndex);
            if (iceCream == null || dropEffect == null)
            {
                Debug.Log("所有冰淇淋球已下落完成");
                // When the proxy has no ball for this slot, the callback below never runs, so no
                // answer is recorded and SetupRound is not called.
                return;
            }
            // 将当前球下落后的回调传入 StartIceCreamDrop
            StartIceCreamDrop(iceCream, dropEffect, () =>
            {
                //添加答对数据
                _unitTestingProxy.AddAnswerData(AnswerResultType.答对, true);
                //进入下一轮
                SetupRound();
            });
        }

        private void StartIdleDetection()
        {
            // The flag has to be set before ResetIdleTimer, which only starts the coroutine while
            // it is true.
            _isWaitingForInput = true;
            ResetIdleTimer();
        }

        //停止提示
        private void StopTips()
        {
            // Stops a stored tips coroutine if present, then any tip voice and sound still
            // playing.
            if (_tipsCor != null)
            {
                ILRSTunnel.CurrentScene?.Coroutine.Remove(_tipsCor);
            }
            IAudioPlaybackInfo tipVoiceInfo = Audio.Voice.GetInfo("unittestingicecreammechine.seg/audio/vcs06004.ogg");
            IAudioPlaybackInfo tipSoundInfo = Audio.Sound.GetInfo("unittestingicecreammechine.seg/audio/sfxcgcs121.ogg");
            tipVoiceInfo?.Stop(false, true);
            tipSoundInfo?.Stop(false, true);
            // Stays true until SetupRound clears it for the next question, blocking the idle
            // coroutine's repeat voice.
            _isstopTipVoice = true;
        }

        private void StopIdleDetection()
        {
            // Clearing the flag also ends a running loop on its next check; the coroutine is
            // removed anyway and its handle cleared so ResetIdleTimer can start a new one.
            _isWaitingForInput = false;
            if (_idleCheckCoroutine != null)
            {
                ChineseCharacterUtility.RemoveCor(_idleCheckCoroutine);
                _idleCheckCoroutine = null;
            }
        }
    }
}
