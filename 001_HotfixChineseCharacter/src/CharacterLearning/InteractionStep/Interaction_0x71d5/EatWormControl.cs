/*
 * Runs a tap-to-feed round in which worms pop out of eight slots, a tap sends the swallow to eat
 * that worm, and each eat advances a progress bar until targetCount is reached. Init wires the
 * swallow's eat callbacks, builds two pacing rules and the worm widgets. StartInteraction then
 * shows the progress bar and a first worm that never auto-hides. The first eat starts the Generate
 * coroutine, and OnEatWorm switches rules as eats add up. _isEating blocks further taps until the
 * swallow reports the eat finished, and on the final eat all worms retract and GetReadyToFinish
 * flies the swallow home before calling the finish action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x71d5
{
    public class EatWormControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Pacing rules used in order, wrapping back to the first after the last; Init appends the
        /// two defaults.
        /// </summary>
        public List<GenerateSheepHairRule> rules = new List<GenerateSheepHairRule>();
        /// <summary>
        /// One entry per worm slot, built from the first eight children in Init; GetWorm reorders
        /// this list in place, so an index does not stay tied to sibling order.
        /// </summary>
        public List<WormControl> wormList = new List<WormControl>();
        public bool isNeedGuide;
        /// <summary>
        /// Total eats that end the round; also passed to the progress bar setup.
        /// </summary>
        public int targetCount = 8;

        /// <summary>
        /// Swallow position captured in Init; GetReadyToFinish flies the swallow back here.
        /// </summary>
        private Vector3 _oriSwallowPos;
        private int _currentCount;
        /// <summary>
        /// Eats since the current rule started; compared with that rule's targetCount to move on to
        /// the next rule.
        /// </summary>
        private int _thisRoundCount;
        /// <summary>
        /// Most recently shown worm; GetWorm avoids picking it again while another slot is free.
        /// </summary>
        private WormControl _lastWorm;

        /// <summary>
        /// Worm the guide points at; its auto-hide is paused while the guide is up and restarted by
        /// HideGuide.
        /// </summary>
        private WormControl _hintWorm;
        private int _currentRuleIndex;
        private SwallowControl _swallow;
        private Action _finish;
        private bool _isShowGuide;

        private CoroutineID _coroutine;

        // 提示音
        private AudioHintManagerWidget _audioHintManager;
        /// <summary>
        /// Set on a tap and cleared only by OnEatWormFinish, so taps during the fly-and-eat
        /// sequence are ignored.
        /// </summary>
        private bool _isEating;

        // TV
        private bool _isTV;

        public void Init(SwallowControl s, Action finish)
        {
            _swallow = s;

            // Callbacks must be set before any tap, because OnEatWorm does the counting and
            // OnEatWormFinish re-enables taps.
            _swallow.SetEatCallback(OnEatWorm, OnEatWormFinish);
            _finish = finish;

            _oriSwallowPos = _swallow.SwallowTrans.position;

            // Rule one shows one worm per cycle, visible 2.5 s, with a new cycle every 2 s, and
            // lasts for three eats.
            GenerateSheepHairRule rule1 = new GenerateSheepHairRule()
            {
                targetCount = 3,
                interval = 2,
                showDuration = 2.5f,
                showCount = 1,
                showInterval = 0,
            };
            rules.Add(rule1);

            // Rule two shows two worms 0.5 s apart, each visible 2 s, then pauses 1 s, and lasts
            // for five eats.
            GenerateSheepHairRule rule2 = new GenerateSheepHairRule()
            {
                targetCount = 5,
                interval = 1,
                showDuration = 2f,
                showCount = 2,
                showInterval = 0.5f,
            };
            rules.Add(rule2);

            // Needs at least eight children; each slot finds its shared effect object under this
            // widget's parent and reports taps to OnDownWorm.
            for (int i = 0; i < 8; i++)
            {
                wormList.Add(AddWidget<WormControl>(transform.GetChild(i)));
                wormList[i].FindOutside(transform.parent);
                wormList[i].InitWorm(OnDownWorm, OnHideWorm);
            }

            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
            LoadCharacterEffect();

            _isTV = ChineseCharacterUtility.IsTV();
        }

        public async void StartInteraction()
        {
            ChineseCharacterUtility.ChangeLayer(_swallow.transform, 12);
            // Waits for the progress bar window; cancellation is swallowed, and the IsDisposed
            // check stops work if the widget was disposed during the await.
            await InitProgress().SuppressCancellationThrow();
            if (IsDisposed) return;
            GenerateOne();
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
        }

        public async UniTask InitProgress()
        {
            await AppCore.UI.ShowAsync(UIs.WndNormalBar);
            if (IsDisposed) return;
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar", new Vector3(-717, 54, 0),
                "z_0x71d5.seg/ui/mark.png", targetCount, false);
        }

        /// <summary>
        /// Shows the first slot with a negative duration, so it gets no auto-hide timer and stays
        /// out until tapped; timed generation starts only after the first eat.
        /// </summary>
        private void GenerateOne()
        {
            _lastWorm = wormList[0];
            _lastWorm.ShowWorm(-1);
            if (isNeedGuide)
            {
                // The guide appears after 1 s, and only if no tap has cleared isNeedGuide by then.
                RefSObject.StartCor(WaitToShowGuide(_lastWorm.Worm.position + new Vector3(-0.23f, 0.15f, 0)));
            }

            AddRemoteControlButtonListen();
        }

        private IEnumerator WaitToShowGuide(Vector3 pos)
        {
            yield return Coro.Wait(1f);
            if (isNeedGuide)
            {
                Audio.Voice.Play("z_0x71d5.seg/audio/voice/vxzyan001.ogg");
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", pos);
            }
        }

        /// <summary>
        /// Restarts the generator for the current rule, stopping the old one first so only one
        /// Generate coroutine runs.
        /// </summary>
        private void StartGenerate()
        {
            _thisRoundCount = 0;
            StopGenerate();
            _coroutine = RefSObject.StartCor(Generate());
        }

        private void StopGenerate()
        {
            ChineseCharacterUtility.RemoveCor(_coroutine);
        }

        private IEnumerator Generate()
        {
            while (true)
            {
                // Each cycle shows showCount worms, waiting showInterval after each one shown,
                // then waits interval. When GetWorm finds no free slot, nothing is shown and that
                // per-worm wait is skipped.
                for (int i = 0; i < rules[_currentRuleIndex].showCount; i++)
                {
                    _lastWorm = GetWorm();
                    if (_lastWorm != null)
                    {
                        _lastWorm.ShowWorm(rules[_currentRuleIndex].showDuration);
                        yield return Coro.Wait(rules[_currentRuleIndex].showInterval);
                    }
                }

                yield return Coro.Wait(rules[_currentRuleIndex].interval);
            }
        }

        /// <summary>
        /// Picks the first free slot in the reordered list other than _lastWorm. It falls back to
        /// _lastWorm when that is the only free slot, and returns null when every slot is showing.
        /// </summary>
        private WormControl GetWorm()
        {
            wormList.OutOfOrder();
            for (int i = 0; i < wormList.Count; i++)
            {
                if (!wormList[i].isShowing && _lastWorm != wormList[i])
                {
                    return wormList[i];
                }
            }

            if (_lastWorm != null && !_lastWorm.isShowing)
            {
                return _lastWorm;
            }

            return null;
        }

        /// <summary>
        /// 虫子被点击时的反应
        /// </summary>
        private void OnDownWorm(WormControl w)
        {
            if (_isEating) return; // 当前如果有虫子需要吞的时候，不接受新的虫子
            _isEating = true;
            
            // Removing the guide also restarts the auto-hide of the worm it was pausing.
            HideGuide();
            // The tapped worm must not retract while the swallow flies to it.
            w.StopAutoHide();
            _swallow.FlyToEat(w);

            // The first tap ends the initial guide, and ShowGuide is then registered as the hint
            // manager's callback.
            if (isNeedGuide)
            {
                isNeedGuide = false;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                _audioHintManager.SetHintCallback(ShowGuide, false);
            }

            _audioHintManager.StopHint(false);
            _audioHintManager.StartHint();
        }

        private void OnHideWorm(WormControl w)
        {
        }

        /// <summary>
        /// 发送引导指令，显示引导
        /// </summary>
        private void ShowGuide()
        {
            // Only one guide is shown at a time. It points at the first worm still out and pauses
            // that worm's auto-hide so the target stays under the guide. If no worm is out,
            // nothing is shown and a later call can try again.
            if (_isShowGuide) return;
            for (int i = 0; i < wormList.Count; i++)
            {
                if (wormList[i].isShowingAndNotGoingIn)
                {
                    _hintWorm = wormList[i];
                    wormList[i].StopAutoHide();
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide", wormList[i].Worm.position + new Vector3(-0.23f, 0.15f, 0));
                    Audio.Voice.Play("z_0x71d5.seg/audio/voice/vxzyan001.ogg");
                    _isShowGuide = true;
                    return;
                }
            }
        }

        /// <summary>
        /// 发送隐藏引导指令
        /// </summary>
        private void HideGuide()
        {
            _isShowGuide = false;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            if (_hintWorm != null)
            {
                // Uses the current rule's full showDuration, not the time that was left before the
                // pause.
                _hintWorm.StartAutoHide(rules[_currentRuleIndex].showDuration);
                _hintWorm = null;
            }
        }

        /// <summary>
        /// Called by the swallow as each eat lands. With targetCount 8, the first eat starts
        /// generation under rule one, and eats two to four fill its targetCount of 3 and switch to
        /// rule two. The eighth eat ends the round. Moving past the last rule wraps the index back
        /// to zero.
        /// </summary>
        private void OnEatWorm()
        {
            _currentCount++;
            _thisRoundCount++;
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
            if (_currentCount >= targetCount)
            {
                // On the final eat, generation stops, every worm retracts, hints stop and the
                // remote listener is removed before the flight home.
                StopGenerate();
                for (int i = 0; i < wormList.Count; i++)
                {
                    wormList[i].HideWorm();
                }

                RefSObject.StartCor(GetReadyToFinish());
                _audioHintManager.StopHint(false);
                RemoveRemoteControlButtonListen();
                return;
            }

            // The first worm came from GenerateOne, so this eat starts timed generation instead of
            // counting toward a rule.
            if (_currentCount == 1)
            {
                _thisRoundCount = 0;
                StartGenerate();
                return;
            }

            if (_thisRoundCount >= rules[_currentRuleIndex].targetCount)
            {
                StopGenerate();
                _currentRuleIndex++;
                if (_currentRuleIndex >= rules.Count)
                {
                    _currentRuleIndex = 0;
                }

                StartGenerate();
            }
        }

        private void OnEatWormFinish()
        {
            _isEating = false; // 允许新的虫子被吞
        }
        private IEnumerator GetReadyToFinish()
        {
            yield return Coro.Wait(1f);
            AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
            // Flight time for a speed of 2.5 units per second, so 5 units away gives 2 s. The wait
            // below uses the same value, so the turn starts on arrival.
            var d = Vector3.Distance(_oriSwallowPos, _swallow.SwallowTrans.position) / 2.5f;
            _swallow.FlyToPoint(_oriSwallowPos, d);
            yield return Coro.Wait(d);
            _swallow.TurnLookAtCamera();
            // Matches the 0.3 s rotation tween before handing control to the finish action.
            yield return Coro.Wait(0.3f);
            _finish?.Invoke();
        }


        /// <summary>
        /// 加载燕字的特效
        /// </summary>
        private void LoadCharacterEffect()
        {
            // Loads the effect prefab, instantiates it under the child looked up by name, and sets
            // its character and colours. That child is then deactivated so the effect stays
            // hidden.
            var assetRequest = AppCore.Res.Load<GameObject>(
                "_segment#interaction/prefab/charactereffect.prefab", default(ReleasePolicy));
            var effectGo = UnityEngine.Object.Instantiate(assetRequest.Result, transform.Find("字特效").transform);
            var effectWindget = AddWidget<CharacterEffectWidget>(effectGo.transform);
            effectWindget.GetCharacterEffect("燕", CharacterEffectType.少位移字);
            effectWindget.SetFaceColor(ColorType.红色);
            effectWindget.SetOutLineColor(Color.white);
            transform.Find("字特效").gameObject.SetActive(false);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Removes the listener also when the widget goes away before the round ends; on non-TV
            // devices the call does nothing.
            RemoveRemoteControlButtonListen();
        }

        #region 遥控器按键处理

        /// <summary>
        /// Runs only on TV. The listener is added in GenerateOne and removed on the final eat or on
        /// dispose.
        /// </summary>
        private void AddRemoteControlButtonListen()
        {
            if (!_isTV)
            {
                return;
            }

            Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
        }

        private void RemoveRemoteControlButtonListen()
        {
            if (!_isTV)
            {
                return;
            }

            Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
        }

        /// <summary>
        /// 处理按键事件
        /// </summary>
        private void OnPressTVButton(object buttonObject)
        {
            // Ignores presses unless the default manifest is active.
            if (Babybus.Evo.RemoteControl.RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            if ((Babybus.Evo.RemoteControl.RemoteControlButton)buttonObject ==
                Babybus.Evo.RemoteControl.RemoteControlButton.A)
            {
                // Button A taps the first worm in current list order that is out and has its
                // collider enabled. The collider check skips the worm the swallow is already
                // flying to, and OnPointerDown still applies the worm's own gating.
                if (wormList.Count <= 0) return;
                for (int i = 0; i < wormList.Count; i++)
                {
                    if (wormList[i].isShowing && wormList[i].Coll.enabled)
                    {
                        wormList[i].OnPointerDown();
                        return;
                    }
                }
            }
        }

        #endregion

        protected EatWormControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
