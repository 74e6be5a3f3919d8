/*
 * Runs a burger-stacking minigame in which a moving top is dropped onto the current burger by a
 * screen press or by OK or Left on a TV remote. Initialize builds burger and top widgets from
 * child transforms and an order of three slot indices; Init stores the finish callback, and
 * StartInteraction plays a dog intro before the first round in GetBurgReady. OnDownScreen resolves
 * each drop with CheckRayCast. OnFallHit then advances _currentIndex and stacks the burger, while
 * OnFallOnDesk counts a miss and respawns the same top. Once _currentIndex reaches targetCount,
 * the dog eats the stack and Finish invokes the callback. Guide coroutines and TV bindings are
 * tracked in fields so each drop and OnDispose can stop or unbind them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Babybus.Evo.InformationSave;
using UnityEngine.UI;
using App.Main;
using static XPI.Aud;

using Babybus.Evo.RemoteControl;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e09
{
    public class PutHamburgTopControlWidget : BaseWidgetWithSObject
    {
        /// <summary>
        /// GetBurgReady and DisapearTop pick the first Rule whose target is greater than
        /// _currentIndex and use its duration as the top's moveDuration.
        /// </summary>
        public class Rule
        {
            public int target;
            public float duration;
            public Rule(int t, float d) { target = t; duration = d; }
        }
        public float slowSpeed = 5;
        /// <summary>
        /// Successful drops needed before the dog scene; it also indexes hamburgBackPoints up to
        /// targetCount - 1 and the burger and top arrays through the slot formula, so those must be
        /// large enough.
        /// </summary>
        public int targetCount = 6;
        public bool isNeedGuide = true;
        /// <summary>
        /// Delay on the first round only, before the screen-press UI is opened in StartTouch.
        /// </summary>
        public float startGuideTime = 0.95f;
        public List<Rule> rules;

        public HamburgItemWidget[] hamburgs;
        public HamburgTopItemWidget[] tops;

        /// <summary>
        /// True only while a top is moving and can be dropped; OnDownScreen clears it, so each top
        /// takes one drop.
        /// </summary>
        public bool isReady;
        public bool isHit;
        public GameObject characterEffect;

        public UpdateShadowWidget dogShadow;

        /// <summary>
        /// Counts consecutive misses for the current top; it is reset at the start of each round
        /// and on every hit.
        /// </summary>
        private int _failCount = 0;
        private ILRSCoroutine.CoroutineID _waitToGuideCor;
        private ILRSCoroutine.CoroutineID _waitToStartGuideCor;

        /// <summary>
        /// Holds the three slot indices 0 to 2, which choose which burger and top of each group of
        /// three is used next.
        /// </summary>
        private List<int> _orderList = new List<int>();

        private Vector3 _oriPlatePos;
        private int _currentIndex;
        private HamburgTopItemWidget _currentTop;
        private HamburgItemWidget _currentBurg;
        private Action _finish;

        /// <summary>
        /// Set from the second consecutive miss; while it is true, OnDownScreen ignores input until
        /// FindGuide pauses the top and clears it.
        /// </summary>
        private bool _isTV;
        private bool _isBindTVButton;
        private bool _isForceGuide;


        #region SubTransform
        public Transform[] hamburgBackPoints;//堆叠的汉堡位置列表
        public Transform plate;//盘子
        public Transform hamburgOriParent;//汉堡初始父物体
        public Transform topOriParent;//汉堡盖初始父物体
        public Transform deskPoint;//桌面上的点
        public Transform besideBurgPoint;//汉堡旁边的一个点
        public Transform pointer;

        public GameObject dog;
        public GameObject dogEatAdd;//吃汉堡时安装的内容
        public GameObject dogEatEffect;
        public GameObject runEffect;
        public Animator eatBurgAnim;
        #endregion
        private Animator _dogAnimator;


        protected override void Initialize()
        {
            base.Initialize();
            InitRules();
            InitBurgerItems();
            InitBurgerTops();

            for (int i = 0; i < 3; i++)
                _orderList.Add(i);
            // The three indices are put through OutOfOrder before the first round and again after
            // every third hit.
            _orderList.OutOfOrder();

            isHit = false;
            // The plate's starting position is saved before it is hidden, so later rounds can
            // bring it back there.
            _oriPlatePos = plate.position;
            plate.gameObject.SetActive(false);
            for (int i = 0; i < hamburgs.Length; i++)
                hamburgs[i].hintObj.SetActive(false);

            _isTV = ChineseCharacterUtility.IsTV();
        }

        private void InitRules()
        {
            // Worked example: with _currentIndex 3, the targets 1, 2 and 3 are not greater, target
            // 4 is, so 2 s is used. Target 100 catches every later round.
            rules = new List<Rule> {
                new Rule( 1,2f),
                new Rule( 2,2f),
                new Rule( 3,2f),
                new Rule( 4,2f),
                new Rule( 5,2f),
                new Rule(100,2f)
            };
        }

        private void InitBurgerItems()
        {
            // Child order under hamburgOriParent defines burger indices, so it must line up with
            // the tops under topOriParent.
            hamburgs = new HamburgItemWidget[hamburgOriParent.childCount];
            for (int i = 0; i < hamburgs.Length; i++)
            {
                hamburgs[i] = AddWidget<HamburgItemWidget>(hamburgOriParent.GetChild(i));
            }
        }
        private void InitBurgerTops()
        {
            tops = new HamburgTopItemWidget[topOriParent.childCount];
            for (int i = 0; i < tops.Length; i++)
            {
                tops[i] = AddWidget<HamburgTopItemWidget>(topOriParent.GetChild(i));
            }
        }

        public void ShowBurg()
        {
            SetBurg();
            plate.gameObject.SetActive(true);
            // From() makes the plate grow from scale 0 to its current scale over 0.3 s; SetLink
            // ties the tween to the plate object.
            plate.DOScale(0, 0.3f).From().SetLink(plate.gameObject);
        }

        public void Init(Action finish)
        {
            _finish = finish;
        }

        public void StartInteraction()
        {
            ChineseCharacterUtility.StartCor(RefSObject, PlayStart());
        }

        private IEnumerator PlayStart()
        {

            // During the intro the shadow follows the dog's first child with a -0.5 z offset; the
            // offset is zeroed before the dog is hidden.
            GameObject shadow = BaseView.FindObject("狗影子", dog.transform);
            dogShadow = AddWidget<UpdateShadowWidget>(shadow.transform);
            dogShadow.SetFollowTarget(dog.transform.GetChild(0));
            dogShadow.SetFollowOffset(new Vector3(0, 0, -0.5f));
            MaterialPropertyBlock m = new MaterialPropertyBlock();
            m.SetColor("_Color", Color.white);
            // A white _Color is applied through a property block to material index 1 of the dog's
            // skinned mesh.
            BaseView.FindObject("小狗", dog.transform).GetComponent<SkinnedMeshRenderer>().SetPropertyBlock(m, 1);

            dog.SetActive(true);
            dog.transform.DOScale(0, 0.5f).From().SetEase(Ease.OutBack).SetLink(dog.transform.gameObject);

            yield return Coro.Wait(0.8f);
            _dogAnimator = dog.GetComponent<Animator>();
            _dogAnimator.SetTrigger("Talk");
            yield return Coro.Wait(Audio.Voice.Play("z_0x4e09.seg/audio/voice/vxzsan001.ogg").Length);

            _dogAnimator.SetTrigger("Idle");
            yield return Coro.Wait(0.7f);
            dog.transform.DOScale(0, 0.3f).SetLink(dog.transform.gameObject);
            yield return Coro.Wait(0.3f);
            
            dogShadow.SetFollowOffset(Vector3.zero);
            dog.SetActive(false);
            // Scale is restored after the shrink to zero, so the dog appears at full size when it
            // is shown again for eating.
            dog.transform.localScale = Vector3.one;

            hamburgOriParent.gameObject.SetActive(true);

            ShowBurg();

            yield return Coro.Wait(0.3f);
            ChineseCharacterUtility.StartCor(RefSObject, GetBurgReady());
        }


        private IEnumerator GetBurgReady()
        {
            _failCount = 0;
            // Slot formula: for index 4 with order [2,0,1], 4 % 3 = 1 picks 0, and 4 / 3 = 1 adds
            // 3, giving tops[3]. So indices 0 to 2 use elements 0 to 2, and indices 3 to 5 use
            // elements 3 to 5.
            _currentTop = tops[_orderList[_currentIndex % 3] + (_currentIndex / 3) * 3];

            // The duration stays 0 when no rule target exceeds _currentIndex.
            var duration = 0f;
            for (int i = 0; i < rules.Count; i++)
            {
                if (_currentIndex < rules[i].target)
                {
                    duration = rules[i].duration;
                    break;
                }
            }
            _currentTop.moveDuration = duration;

            // Round 0 uses the burger ShowBurg already placed; later rounds load the next burger
            // and move the plate back from hamburgOriParent, where OnFallHit sent it.
            if (_currentIndex != 0)
            {
                SetBurg();
                plate.gameObject.SetActive(true);
                plate.DOMove(_oriPlatePos, 0.5f).SetLink(plate.gameObject);
                Audio.Sound.Play("z_0x4e09.seg/audio/sound/sfxcgxzsan00601.ogg");
            }
            _currentTop.Show();
            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty025.ogg");
            yield return Coro.Wait(0.3f);

            // Parenting the pointer to the moving top makes it travel with the top; OnDownScreen
            // parks it off-screen again.
            pointer.SetParent(_currentTop.top);
            pointer.localPosition = Vector3.zero;
            _currentTop.SetCheckHitCallback(CheckHit);
            yield return Coro.Wait(0.2f);
            _currentTop.StartMove();

            isReady = true;
            if (isNeedGuide)
            {
                StartGuide();
            }
            // Only the first round opens the screen-press UI, and StartTouch also binds the TV
            // button. Later rounds bind the button directly, since the UI stays registered.
            if (_currentIndex == 0)
            {
                yield return Coro.Wait(startGuideTime);
                StartTouch();
                // The dog's run and eat effects are looked up and preloaded once, while runEffect
                // is still unset, so they are ready for ShowDogEatBurgAndFinish.
                if (runEffect == null)
                {
                    runEffect = BaseView.FindObject("pelvis/一溜烟特效", _dogAnimator.transform);
                    dogEatEffect = BaseView.FindObject("狗子吃面包", _dogAnimator.transform);

                    // 预加载特效
                    EffectManager.LoadAsync(runEffect.GetComponent<EffectHolder>().Address, runEffect.transform);
                    EffectManager.LoadAsync(dogEatEffect.GetComponent<EffectHolder>().Address, dogEatEffect.transform);
                }
            }
            else
            {
                BindTVButton();
            }
        }

        private async void StartTouch()
        {
            // The widget can be disposed while the UI is loading, so registration after the await
            // happens only if it is still alive.
            await AppCore.UI.ShowAsync(UIs.FrmScreenDownCheck);
            if (!IsDisposed)
            {
                AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
                AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
                BindTVButton();
                AddRemoteControlButtonListen();
            }
        }

        #region 引导
        public void StartGuide()
        {
            // Any running guide is stopped first, so only one FindGuide loop runs.
            StopGuide();
            _waitToGuideCor = ChineseCharacterUtility.StartCor(RefSObject, FindGuide());
        }

        private IEnumerator FindGuide()
        {
            // Records which side of x = 0.022 the top starts on, then polls every frame until it
            // crosses. At that point it pauses the top, clears forced guiding, and shows the tap
            // hint and voice on non-TV devices. The loop also ends if isNeedGuide turns false.
            bool isLeft = _currentTop.top.position.x < 0.022f;
            while (isNeedGuide)
            {
                yield return Coro.Wait(Time.deltaTime);
                if (_currentTop != null)
                {
                    if ((isLeft && _currentTop.top.position.x >= 0.022f) || ((!isLeft && _currentTop.top.position.x <= 0.022f)))
                    {
                        //关闭移动的速度
                        _currentTop.PauseMove();
                        if (_isForceGuide)
                            _isForceGuide = false;
                        if (!_isTV)
                        {
                            AppCore.Facade.SendNotification("guidecmds_show_click_guide", _currentTop.top.position);
                            Audio.Voice.Play("z_0x4e09.seg/audio/voice/vxzsan003.ogg");
                        }
                        yield break;
                    }
                }
            }
        }

        private IEnumerator WaitToStartGuide()
        {
            // Started on each drop; 10 s later it turns guiding back on, so a hesitant player gets
            // the hint again.
            yield return Coro.Wait(10);
            isNeedGuide = true;
            StartGuide();
        }

        public void StopGuide()
        {
            // Both guide coroutines are cancelled, then the on-screen hint and its voice line are
            // stopped.
            if (_waitToGuideCor != null)
                ChineseCharacterUtility.RemoveCor(_waitToGuideCor);
            if(_waitToStartGuideCor!=null)
                ChineseCharacterUtility.RemoveCor(_waitToStartGuideCor);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            ((IAudioControl)Audio.Voice.GetInfo("z_0x4e09.seg/audio/voice/vxzsan003.ogg"))?.Stop(false, true);
        }
        #endregion

        private void SetBurg()
        {
            // Uses the same slot formula as the tops, so burger and top at the same index form a
            // pair.
            _currentBurg = hamburgs[_orderList[_currentIndex % 3] + (_currentIndex / 3) * 3];
            _currentBurg.InitBurger();
            _currentBurg.hamburg.SetParent(plate.GetChild(0));
            _currentBurg.hamburg.localPosition = Vector3.zero;
        }

        #region 侦测
        /// <summary>
        /// The hint object is toggled only when the hit state changes, not on every callback.
        /// </summary>
        private void CheckHit(bool isHit)
        {
            if (isHit)
            {
                if (this.isHit != isHit)
                {
                    this.isHit = isHit;
                    _currentBurg.hintObj.SetActive(true);
                }
            }
            else
            {
                if (this.isHit != isHit)
                {
                    this.isHit = isHit;
                    _currentBurg.hintObj.SetActive(false);
                }
            }
        }
        #endregion

        public void OnDownScreen()
        {
            // Input is ignored unless a top is ready and no forced guide is waiting for FindGuide.
            if (isReady && !_isForceGuide)
            {
                UnbindTVButton();
                if (isNeedGuide)
                {
                    StopGuide();
                    // The top was paused by the guide, so it is resumed before the ray check reads
                    // its position.
                    _currentTop.UnpauseMove();
                }
                AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                isReady = false;
                int dir = _currentTop.CheckRayCast();
                pointer.SetParent(this.transform);
                pointer.localPosition = new Vector3(0, -100, 0);
                _currentBurg.hintObj.SetActive(false);
                isHit = false;
                // A CheckRayCast result of 3 is treated as landing on the burger. Any other result
                // sends the top to the desk height on layer 13 with a slower 0.5 s fall.
                if (dir == 3)
                {
                    ChineseCharacterUtility.ChangeLayer(_currentTop.transform, 0);
                    _currentTop.Fall(_currentBurg.topPoint.position.y, 0.2f, OnFallHit);
                    Audio.Sound.Play("z_0x4e09.seg/audio/sound/sfxcgxzsan00602.ogg");
                }
                else
                {

                    ChineseCharacterUtility.ChangeLayer(_currentTop.transform, 13);
                    _currentTop.Fall(deskPoint.position.y, 0.5f, OnFallOnDesk);
                    Audio.Sound.Play("z_0x4e09.seg/audio/sound/sfxcgxzsan00602_1.ogg");
                }

                if (_waitToStartGuideCor != null)
                    ChineseCharacterUtility.RemoveCor(_waitToStartGuideCor);
                // The 10 s guide timer restarts from each drop.
                _waitToStartGuideCor = ChineseCharacterUtility.StartCor(RefSObject, WaitToStartGuide());
            }
        }

        private void OnFallOnDesk()
        {
            _failCount++;
            DisapearTop();
        }

        private void OnFallHit()
        {
            _failCount = 0;
            // Guiding is switched off after a successful drop and comes back only through
            // WaitToStartGuide or two misses.
            if (isNeedGuide)
                isNeedGuide = false;
            _currentTop.top.SetParent(_currentBurg.hamburg);
            AddWidget<PlaceScaleWidget>(_currentBurg.transform).Scale();
            _currentIndex++;
            // The effect is deactivated and reactivated so it restarts on every hit.
            characterEffect.SetActive(false);
            characterEffect.SetActive(true);
            // After every third hit the order is reshuffled. If the new first slot equals the old
            // last one, it is swapped to the end to avoid repeating a slot; for example, old
            // [2,0,1] and shuffle [1,2,0] becomes [0,2,1].
            if (_currentIndex % 3 == 0)
            {
                int last = _orderList[_orderList.Count - 1];
                _orderList.OutOfOrder();
                if (_orderList[0] == last)
                {
                    _orderList[0] = _orderList[_orderList.Count - 1];
                    _orderList[_orderList.Count - 1] = last;
                }
            }

            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                // _currentIndex is already incremented, so the first stacked burger goes to back
                // point 0.
                _currentBurg.hamburg.SetParent(hamburgBackPoints[_currentIndex - 1]);
                _currentBurg.hamburg.DOLocalMove(Vector3.zero, 0.3f).SetLink(_currentBurg.hamburg.gameObject);
                _currentBurg.hamburg.DOScale(Vector3.one, 0.3f).SetLink(_currentBurg.hamburg.gameObject);

                _currentTop.ResetMat();
                plate.DOMove(hamburgOriParent.position, 0.5f).OnComplete(() =>
                {
                    // The tween can complete after the widget is hidden, so the next step is
                    // skipped then.
                    if (!gameObject.activeInHierarchy)
                        return;
                    // Reaching targetCount stops remote input and runs the dog scene; otherwise
                    // the next round starts.
                    if (_currentIndex >= targetCount)
                    {
                        RemoveRemoteControlButtonListen();
                        ChineseCharacterUtility.StartCor(RefSObject, ShowDogEatBurgAndFinish());
                    }
                    else
                    {
                        ChineseCharacterUtility.StartCor(RefSObject, GetBurgReady());
                    }
                }).SetLink(plate.gameObject);

            }, 0.8f);

            // On TV the cursor is hidden right away once the last top lands, before the delayed
            // stacking.
            if (_isTV && _currentIndex >= targetCount)
                RemoteControlManager.IsShowCursor = false;
        }

        private void DisapearTop()
        {
            _currentTop.Disapear();
            // On the first miss the duration grows by 40 %, for example 2 s to 2.8 s. From the
            // second miss on, guiding is forced and the duration is taken from rules.
            if (_failCount == 1)
            {
                _currentTop.moveDuration += _currentTop.moveDuration * 0.4f;
            }
            if (_failCount >= 2)
            {
                _currentTop.moveDuration = slowSpeed;
                isNeedGuide = true;
                _isForceGuide = true;

                var duration = 0f;
                for (int i = 0; i < rules.Count; i++)
                {
                    if (_currentIndex < rules[i].target)
                    {
                        duration = rules[i].duration;
                        break;
                    }
                }
                _currentTop.moveDuration = duration;
            }

            ChineseCharacterUtility.ChangeLayer(_currentTop.transform, 0);
            _currentTop.Show();
            Audio.Voice.Play("globalassets.seg/audio/sound/sfxcgxzty025.ogg");

            // After 0.3 s the same top restarts from its shown position with the pointer, hit
            // callback, guide and TV binding restored.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                pointer.SetParent(_currentTop.top);
                pointer.localPosition = Vector3.zero;
                _currentTop.StartMove();
                _currentTop.SetCheckHitCallback(CheckHit);

                isReady = true;
                if (isNeedGuide)
                {
                    StartGuide();
                }

                BindTVButton();

            }, 0.3f);
        }

        private IEnumerator ShowDogEatBurgAndFinish()
        {
            // The guide timer is cancelled so no hint appears during the eating scene.
            if (_waitToStartGuideCor != null)
                ChineseCharacterUtility.RemoveCor(_waitToStartGuideCor);
            plate.localScale = Vector3.zero;

            dogShadow.transform.localPosition = new Vector3(0f, 0.05f, 0f);
            dogShadow.StartFollow();

            dog.transform.DOKill();
            dog.transform.localScale = Vector3.one;
            dog.SetActive(true);
            _dogAnimator.SetTrigger("Eat");
            eatBurgAnim.enabled = true;

            // The effects are deactivated, reset to their parents' origin, and reactivated so they
            // replay from the start.
            runEffect.SetActive(false);
            dogEatEffect.SetActive(false);
            runEffect.transform.localPosition = Vector3.zero;

            dogEatEffect.transform.localPosition = Vector3.zero;
            runEffect.SetActive(true);
            dogEatEffect.SetActive(true);

            Audio.Voice.Play("z_0x4e09.seg/audio/voice/vxzsan002.ogg");
            Audio.Sound.Play("z_0x4e09.seg/audio/sound/sfxcgxzsan00603.ogg");
            // The eating scene runs 5 s, then the finish effect plays for 1.9 s before the stack
            // animator stops and Finish runs.
            yield return Coro.Wait(5f);

            Audio.Voice.Play("globalassets.seg/audio/sound/sfxcgxzty150.ogg");
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(1.9f);

            eatBurgAnim.enabled = false;

            Finish();

        }


        private void Finish()
        {
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");

            dog.SetActive(false);
            // The callback stored by Init is invoked last; when none was set, the step only
            // disables the camera and hides the dog.
            _finish?.Invoke();
        }

        protected override void OnDispose()
        {

            base.OnDispose();

            // Teardown mirrors StartTouch and BindTVButton: the UI is closed, the camera disabled,
            // and the remote button and listener removed.
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
            AppCore.Facade?.SendNotification("scenecameracmds_disable_up_ui_camera");
            UnbindTVButton();
            RemoveRemoteControlButtonListen();
        }

        private void BindTVButton()
        {
            // The flag prevents registering the same top twice; the current top becomes both the
            // remote button and the default item, with the cursor following it.
            if (_isTV && !_isBindTVButton)
            {
                _isBindTVButton = true;

                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button",
                                        TVRemoteProxy.DefaultManifestName, _currentTop.gameObject);

                SetDefaultButton(_currentTop.gameObject);
            }
        }

        private void UnbindTVButton()
        {
            // The binding is undone only if one was made and a top exists; the cursor lock then
            // returns to None.
            if (_isTV && _isBindTVButton && _currentTop != null)
            {
                _isBindTVButton = false;

                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button",
                                        TVRemoteProxy.DefaultManifestName, _currentTop.gameObject);

                ResetRemoteControlCursor();
            }
        }

        private void SetDefaultButton(GameObject itemObj)
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item",
                                        TVRemoteProxy.DefaultManifestName, itemObj);

                SetRemoteControlCursorFollow();
            }
        }

        #region Cursor
        /// <summary>
        /// 设置遥控器光标跟随
        /// </summary>
        private void SetRemoteControlCursorFollow()
        {
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_cursor_lock_config",
                                    TVRemoteProxy.DefaultManifestName, CursorLockConfig.Follow);
        }


        /// <summary>
        /// 重置遥控器光标模式
        /// </summary>
        private void ResetRemoteControlCursor()
        {
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_cursor_lock_config",
                                    TVRemoteProxy.DefaultManifestName, CursorLockConfig.None);
        }
        #endregion

        private void AddRemoteControlButtonListen()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Add("HandlePress",
                                                OnPressTVButton);
            }
        }

        private void RemoveRemoteControlButtonListen()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Remove("HandlePress",
                                                   OnPressTVButton);
            }
        }

        private void OnPressTVButton(object buttonObject)
        {
            // Presses are handled only while the default remote manifest is active; OK or Left
            // hides the cursor and acts as a screen press.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;

            var button = (RemoteControlButton)buttonObject;
            if (button == RemoteControlButton.Ok ||
                button == RemoteControlButton.Left)
            {
                RemoteControlManager.IsShowCursor = false;
                OnDownScreen();
            }
        }

        #region Sub
        protected PutHamburgTopControlWidget(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
            // Stack points come from the children of this node in order, and the same node's
            // Animator drives the eating animation.
            Transform points = BaseView.FindObject("堆积汉堡点", transform).transform;
            hamburgBackPoints = new Transform[points.childCount];
            for (int i = 0; i < hamburgBackPoints.Length; i++)
            {
                hamburgBackPoints[i] = points.GetChild(i);
            }
            plate = BaseView.FindObject("新字教学-第8课场景-盘子", transform).transform;
            hamburgOriParent = BaseView.FindObject("汉堡父物体", transform).transform;
            topOriParent = BaseView.FindObject("面包盖父物体", transform).transform;
            deskPoint = BaseView.FindObject("桌面点", transform).transform;
            besideBurgPoint = BaseView.FindObject("汉堡边缘点", transform).transform;
            pointer = BaseView.FindObject("提示", transform).transform;
            dog = BaseView.FindObject("吃汉堡/汉字新字教学@狗_NOani_0", transform);
            _dogAnimator = dog.GetComponent<Animator>();
            dogEatAdd = BaseView.FindObject("吃汉堡/汉字新字教学@狗_NOani_0/汉字新字教学@狗_汉字-三_吃汉堡_dj", transform);
            eatBurgAnim = points.GetComponent<Animator>();
        }
        #endregion
    }

}
