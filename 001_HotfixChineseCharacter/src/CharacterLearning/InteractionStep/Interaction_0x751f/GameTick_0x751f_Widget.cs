/*
 * Runs a tapping mini-game with four hen lairs: hens take turns hurting, a tap on a hurting hen
 * makes it lay an egg, and each egg flies from the 3D scene into a progress bar icon. Init sets up
 * the bar, the shared character effect and the hen widgets, then reveals only lair 1. The first
 * egg that lands starts ShowHenCor, which reveals the other lairs and starts IeDoPain, and
 * IeDoPain calls ChooseHen on a timer. _canUseHenList holds the hens that may be picked: ChooseHen
 * takes a hen out and the egg flight puts it back. AddCount counts taps and _pullCcount counts
 * landed eggs, and eight landed eggs run GameFinish and then the finish callback.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using System;
using CoroutineID = ILRuntime.Redstone.ILRSCoroutine.CoroutineID;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x751f
{
    public class GameTick_0x751f_Widget : BaseWidgetWithSObject
    {
        /// <summary>
        /// Template egg under this widget; InstanceEggToUI clones it for every egg that flies to
        /// the bar.
        /// </summary>
        public GameObject EggObj { get; private set; }
        protected GameTick_0x751f_Widget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            EggObj = BaseView.FindObject("Egg", transform);
        }

        #region API

        /// <summary>
        ///     初始化
        /// </summary>
        public async void Init(
            Interaction_0x751f_Widget view,
            string character,
            Camera mainCamera,
            System.Action finishCallBack)
        {
            // Init is async void, so the caller gets control back at the first await, and the hens
            // are only set up after the progress bar has finished initialising.
            _mainCamera = mainCamera;
            AppCore.UI.Show(UIs.WndNormalBar);
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar_reaction_effect",
                                            ProgressBarReactionEffectType.通用UI拖尾反馈01,
                                            120F,
                                            new Vector3(-1.5F, -3F, 0F),
                                            new Vector3(0F, 0F, 90F));
            // The bar is sized with _targetCount (8). The proxy fetched next is needed later by
            // InstanceEggToUI to find the bar icon that eggs fly to.
            await AppCore.Facade.SendNotificationAsync("interactionstepcmds_init_progress_bar",
                                                       new Vector3(0,
                                                                   300,
                                                                   0),
                                                       "z_0x751f.seg/texture/baricon.png",
                                                       _targetCount);
            _barProxy = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy");
            _finishCallBack = finishCallBack;
            // One character effect is created here and shared by all hens, each of which moves and
            // shows it while laying.
            LoadCharacterEffect(character);
            // Only lair index 1 appears at first; the others wait for ShowHenCor, which runs after
            // the first egg lands.
            RegisterHenCtrlWidget(view.Mu_ji_chao_men.transform);
            ShowHen(1);
        }

        #endregion

        #region private

        private int _eggId = -1;
        /// <summary>
        /// True until the first ChooseHen call, which starts pain through the Animator trigger and
        /// starts guidance with no delay.
        /// </summary>
        private bool _isFirstStart = true;
        /// <summary>
        /// Successful taps on a hurting hen, raised by AddCount; at 3 or more, IeDoPain switches to
        /// high speed.
        /// </summary>
        private int _count;
        private int _targetCount = 8;
        /// <summary>
        /// Eggs that have reached the bar. Unlike _count it rises only when a flight finishes, and
        /// reaching _targetCount ends the game.
        /// </summary>
        private int _pullCcount;
        private Transform[] _henLair;
        private HenController_0x751f_Widget[] _henCtrls;
        private HenController_0x751f_Widget _currentHenCtrl;
        /// <summary>
        /// Hens that ChooseHen may pick. MatchHen toggles membership, so a chosen hen is absent
        /// until its egg flight finishes and re-adds it.
        /// </summary>
        private List<HenController_0x751f_Widget> _canUseHenList     = new();
        private CoroutineID                       _doPainCor;
        private CoroutineID                       _waitToGuidanceCor;
        private GameObject                        _characterEffect;
        private System.Action                     _finishCallBack;
        private bool                              _isHighSpeedState;
        /// <summary>
        /// Animator "offset" values indexed by lair. It has four entries, so RegisterHenCtrlWidget
        /// expects at most four lairs.
        /// </summary>
        private float[]                           _cycleOffsetValue      = new float[] { 0.8F, 0.3F, 0.5F, 0F };
        private CoroutineID                       _waitToShowHenCor;
        private ProgressBarProxy                  _barProxy;
        private Camera                            _mainCamera;
        /// <summary>
        /// Seconds an egg takes to fly to the bar; IeDoPain lowers this to 0.38 once the game
        /// speeds up.
        /// </summary>
        private float                             _eggToUiUseTime        = 0.5F;

        private void LoadCharacterEffect(string character)
        {
            var res = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
            _characterEffect = UnityEngine.Object.Instantiate(res, transform);

            var ctrl = AddWidget<CharacterEffectWidget>(_characterEffect.transform);

            ctrl.GetCharacterEffect(character, CharacterEffectType.少位移字);
            ctrl.SetFaceColor(ColorType.蓝色);
            ctrl.SetOutLineColor(Color.white);
            // Kept hidden until a hen's laying sequence moves it above that hen and activates it.
            _characterEffect.SetActive(false);
        }

        private void RegisterHenCtrlWidget(Transform henLairParent)
        {
            // Each direct child of the parent is one lair, and that lair's first child holds the
            // hen. Array index i is also the id passed to the hen's Init.
            var henLairCount   = henLairParent.childCount;

            _henLair = new Transform[henLairCount];
            _henCtrls = new HenController_0x751f_Widget[henLairCount];

            for (int i = 0; i < henLairCount; i++)
            {
                var temp = henLairParent.GetChild(i);
                _henLair[i] = temp;

                var ctrl = AddWidget<HenController_0x751f_Widget>(temp.GetChild(0));
                ctrl.OffsetAni(_cycleOffsetValue[i]);
                // Colliders stay off until a hen's intro voice ends in ShowHen, so hens cannot be
                // tapped during the intro.
                ctrl.BoxCollider.enabled = false;
                _henCtrls[i] = ctrl;
            }
        }

        /// <summary>
        /// Reveals lairs 0, 2 and 3, 0.14 s apart, after lair 1 is already in play, then starts the
        /// pain loop.
        /// </summary>
        private IEnumerator ShowHenCor()
        {
            yield return Coro.Wait(0.14F);
            ShowHen(0);
            yield return Coro.Wait(0.14F);
            ShowHen(2);
            yield return Coro.Wait(0.14F);
            ShowHen(3);
            _doPainCor = ChineseCharacterUtility.StartCor(RefSObject, IeDoPain());
            ChineseCharacterUtility.RemoveCor(_waitToShowHenCor);
        }

        /// <summary>
        /// Scales the lair up over 0.2 s. When that finishes, the hen gets its callbacks, joins the
        /// pick list and speaks. After the voice plus 0.5 s, all colliders are enabled, the bar is
        /// shown and ChooseHen is called, so each ShowHen adds one ChooseHen call besides the
        /// IeDoPain timer.
        /// </summary>
        private void ShowHen(int index)
        {
            _henLair[index].DOScale(Vector3.one, 0.2F)
                           .SetEase(Ease.OutBack)
                           .SetLink(_henLair[index].gameObject)
                           .SetAutoKill()
                           .OnComplete(() =>
                            {
                                // Init arguments are a guidance restart 5 s after laying, the egg
                                // flight, the lair index as id, the shared effect and the tap
                                // counter.
                                _henCtrls[index]
                                   .Init(() => { StartGuidance(5F); },
                                         InstanceEggToUI,
                                         index,
                                         _characterEffect,
                                         AddCount);
                                _canUseHenList.Add(_henCtrls[index]);
                                _henCtrls[index].Animator.SetTrigger("母鸡_汉字-生_说话");
                                DOTween.Sequence()
                                       .AppendInterval(Audio.Voice
                                                            .Play("z_0x751f.seg/audio/voice/vxzsheng001.ogg")
                                                            .Length
                                                     + 0.5F)
                                       .AppendCallback(() =>
                                        {
                                            for (var i = 0; i < _henCtrls.Length; i++)
                                                _henCtrls[i].BoxCollider.enabled = true;
                                            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
                                            ChooseHen();
                                        })
                                       .SetLink(gameObject);
                            });
        }

        /// <summary>
        /// Waits, then loops while the hen captured at start has not been tapped: it points at a
        /// hen and replays the hint voice, repeating every clip length plus 5 s.
        /// </summary>
        private IEnumerator WaitToGuidance(float waitTime, HenController_0x751f_Widget henCtrl)
        {
            yield return Coro.Wait(waitTime);

            while (!henCtrl.IsChoose)
            {
                FingerGuidance();
                yield return Coro.Wait(Audio.Voice
                                            .Play("z_0x751f.seg/audio/voice/vxzsheng004.ogg")
                                            .Length
                                     + 5);
            }
        }

        private void StartGuidance(float waitTime)
        {
            // Stopping first keeps only one guidance coroutine alive and hides any visible finger.
            StopGuidance();
            // _currentHenCtrl is read now, so a later ChooseHen does not change which hen ends
            // this loop.
            _waitToGuidanceCor = ChineseCharacterUtility.StartCor(RefSObject, WaitToGuidance(waitTime, _currentHenCtrl));
        }

        private void StopGuidance()
        {
            if (_waitToGuidanceCor != null)
                ChineseCharacterUtility.RemoveCor(_waitToGuidanceCor);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        private void AddCount()
        {
            // A tap cancels the pending hint.
            StopGuidance();
            _count++;

            // With _targetCount at 8, the eighth tap freezes every hen: idle animation, no pain
            // effect, IsChoose set to end their loops, and clicks off. The pain loop is removed as
            // well, but the game ends only when the eighth egg lands.
            if (_count >= _targetCount)
            {
                for (int i = 0; i < _henCtrls.Length; i++)
                {
                    var itemCtrl = _henCtrls[i];
                    itemCtrl.PlayAni("母鸡_生_待机");
                    itemCtrl.DoPainEffect(false);
                    itemCtrl.IsChoose = true;
                    itemCtrl.IsCanClick = false;
                }

                ChineseCharacterUtility.RemoveCor(_doPainCor);
            }
        }

        /// <summary>
        /// Picks a random free hen, starts its pain and takes it out of the pick list through
        /// MatchHen. With an empty list nothing is picked and _currentHenCtrl keeps its old value.
        /// </summary>
        private void ChooseHen()
        {
            if (_canUseHenList.Count > 0)
            {
                var index = UnityEngine.Random.Range(0, _canUseHenList.Count);
                _currentHenCtrl = _canUseHenList[index];
                _currentHenCtrl.BeginPain(_isFirstStart);
                MatchHen(_currentHenCtrl);
            }

            // Only the first call starts guidance at once; after that, each hen restarts guidance
            // 5 s after it lays.
            if (_isFirstStart)
            {
                _isFirstStart = false;
                StartGuidance(0);
            }
        }

        /// <summary>
        /// Endless loop calling ChooseHen every 2 s while there are fewer than 3 taps, then every
        /// 2.5 s. It stops only when AddCount removes it at the target count.
        /// </summary>
        private IEnumerator IeDoPain()
        {
            while (true)
            {
                switch (_count)
                {
                    case < 3:
                        yield return Coro.Wait(2F);

                        break;
                    default:
                        // The speed-up is applied once: Animator speed 1.5, each laying interval
                        // 0.3 s shorter, and egg flights of 0.38 s.
                        if (!_isHighSpeedState)
                        {
                            _isHighSpeedState = true;
                            for (int i = 0; i < _henCtrls.Length; i++)
                            {
                                _henCtrls[i].Animator.speed = 1.5F;
                                _henCtrls[i].DoTweenSpeed = -0.3F;
                            }

                            _eggToUiUseTime = 0.38F;
                        }

                        yield return Coro.Wait(2.5F);

                        break;
                }

                ChooseHen();
            }
        }

        /// <summary>
        /// Toggles the hen in the pick list, adding it if absent and removing it if present.
        /// ChooseHen calls it to take a hen out, and the egg flight calls it again to return the
        /// same hen.
        /// </summary>
        private void MatchHen(HenController_0x751f_Widget item)
        {
            int index = _canUseHenList.IndexOf(item);

            if (index == -1)
            {
                _canUseHenList.Add(item);
                return;
            }

            _canUseHenList.Remove(item);
        }

        private void FingerGuidance()
        {
            AppCore.Facade.SendNotification("guidecmds_show_click_guide", GetGuideHenWidget().transform.position);
        }

        /// <summary>
        /// Prefers a random hen that is currently hurting and falls back to the last chosen hen.
        /// </summary>
        private HenController_0x751f_Widget GetGuideHenWidget()
        {
            HenController_0x751f_Widget result = GetReadyHen();

            if (result != null)
                return result;

            return _currentHenCtrl;
        }

        /// <summary>
        /// Returns a random hen with IsReady set, or null if there is none.
        /// </summary>
        private HenController_0x751f_Widget GetReadyHen()
        {
            var result = new List<HenController_0x751f_Widget>();

            for (int i = 0; i < _henCtrls.Length; i++)
            {
                if (_henCtrls[i].IsReady) result.Add(_henCtrls[i]);
            }

            if (result.Count > 0)
            {
                var index = UnityEngine.Random.Range(0, result.Count);
                return result[index];
            }

            return null;
        }

        /// <summary>
        /// Clones the egg at the hen's position mapped into UI space and flies it to a fixed local
        /// point under the bar icon. On arrival it advances the bar and the landed count, and 1 s
        /// later it returns the hen to the pick list and destroys the clone.
        /// </summary>
        private void InstanceEggToUI(Vector3 insPos, int eggId)
        {
            var insObj = UnityEngine.Object.Instantiate(EggObj);
            insObj.SetActive(false);
            var insTf = insObj.transform;
            // Converts main-camera world position to screen position, then UI-camera screen
            // position to world position, so the clone appears over the hen on the UI layer.
            var worldPos = AppCore.UI.UICamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(insPos));
            insTf.position = worldPos;
            // Position is set before SetParent, which keeps world position by default, so the
            // clone starts over the hen.
            insTf.SetParent(_barProxy.GetBarIconTf());
            insObj.SetActive(true);
            Audio.Sound.Play("z_0x751f.seg/audio/sound/sfxcgxzsheng15805.ogg");

            DOTween.Sequence()
                   .SetLink(insObj)
                   .Append(insObj.transform.DOLocalMove(new Vector3(-0.138F, 0.01F, 0F), _eggToUiUseTime)
                                 .SetEase(Ease.Linear)
                                 .SetLink(insObj)
                                 .OnComplete(() =>
                                  {
                                      insObj.SetActive(false);
                                      AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
                                      AppCore.Facade.SendNotification(
                                          "interactionstepcmds_show_progress_bar_reaction_effect",
                                          ProgressBarReactionEffectType.通用UI拖尾反馈01);

                                      // The first landed egg starts ShowHenCor. _waitToShowHenCor
                                      // is not reset to null here, so later eggs skip that start.
                                      if (_pullCcount < _targetCount)
                                      {
                                          _pullCcount++;

                                          if (_waitToShowHenCor == null)
                                              _waitToShowHenCor
                                                  = ChineseCharacterUtility.StartCor(RefSObject, ShowHenCor());
                                      }

                                      // The eighth landed egg ends the game.
                                      if (_pullCcount >= _targetCount) GameFinish();

                                      Audio.Sound.Play("z_0x751f.seg/audio/sound/sfxcgxzsheng15805.ogg");
                                  }))
                   .Join(insObj.transform.GetChild(0)
                               .transform.DORotate(new Vector3(0F, 0F, -100F), _eggToUiUseTime - 0.2F)
                               .SetEase(Ease.Linear)
                               .SetLink(insObj.transform.GetChild(0).gameObject))
                   .Join(insObj.transform.DOScale(240F, 0.01F).SetEase(Ease.Linear).SetLink(insObj))
                   .AppendInterval(1F)
                   .AppendCallback(() =>
                    {
                        // eggId is the lair index, so the hen that laid this egg rejoins the pick
                        // list after the flight time plus 1 s.
                        MatchHen(_henCtrls[eggId]);
                        UnityEngine.Object.Destroy(insObj);
                    });
        }

        /// <summary>
        /// Hides the bar and waits for the closing voice. It then plays the finish effect, disables
        /// taps, shrinks every lair, moves the camera back and closes the bar window, and 1 s later
        /// calls Back.
        /// </summary>
        private void GameFinish()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");

            DOTween.Sequence()
                   .AppendInterval(Audio.Voice.Play("z_0x751f.seg/audio/voice/vxzsheng002.ogg").Length)
                   .AppendCallback(() =>
                    {
                        AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");

                        for (int i = 0; i < _henCtrls.Length; i++)
                        {
                            _henCtrls[i].BoxCollider.enabled = false;
                        }

                        for (int i = 0; i < _henLair.Length; i++)
                        {
                            _henLair[i].DOScale(Vector3.zero, 0.2F).SetLink(_henLair[i].gameObject);
                        }

                        AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point", 0.7F);
                        AppCore.UI.Close(UIs.WndNormalBar);
                    })
                   .AppendInterval(1F)
                   .AppendCallback(() =>
                    {
                        // 发送流程完成通知
                        Back();
                    })
                   .SetLink(gameObject);
        }

        private void Back()
        {
            // KillAll stops every DOTween tween, not only this widget's, before the finish
            // callback runs.
            DOTween.KillAll();
            _finishCallBack?.Invoke();
        }

        /// <summary>
        /// Hides guidance, resets the camera and closes the bar window, matching GameFinish,
        /// whenever the widget is disposed.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            StopGuidance();
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point", 0.7F);
            AppCore.UI.Close(UIs.WndNormalBar);
        }

        #endregion

        #region screen

        /// <summary>
        /// Screen-level tap sent to a random hurting hen, if there is one; OnPointerDown still
        /// checks IsCanClick and the Animator state.
        /// </summary>
        public void DownScreen()
        {
            var ctrl = GetReadyHen();
            ctrl?.OnPointerDown();
        }

        #endregion
    }
}
