/*
 * Runs a shooting round in which pooled character and fruit targets appear at free spawn points.
 * Taps on a target fire the bow, and hits on character targets advance a progress bar and a list
 * of generation rules. GenerateGuideTarget builds the bow, pools, horses and a first target, and
 * Init wires the tap blocker and camera. StartInteraction then either waits for that target to be
 * hit as a guided first shot or starts the generation loop. Reaching a rule's hit count stops
 * generation; it then either plays the horse parade before resuming under the next rule, or, after
 * the last rule, hides the bow and remaining targets, and Finish is called once the last listed
 * target is recycled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Product;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using UnityEngine.Events;
using static XPI.Aud;
using Babybus.Evo.Gestures;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5341
{
    public class ShootCharacterTargetControl : BaseWidgetWithSObject
    {
        public GameObject ClickBlock { get; private set; }
        public GameObject Bow { get; private set; }
        public GameObject TargetPool { get; private set; }
        public GameObject FruitPool { get; private set; }
        public GameObject Pony { get; private set; }
        public Transform[] TargetGeneratPointArr { get; private set; }
        public GameObject TargetPrefab { get; private set; }
        public GameObject FruitPrefab { get; private set; }
        
        /// <summary>
        /// 三种气球的特效池子--红/蓝/黄
        /// </summary>
        public GameObject BalloonEffectRed { get; private set; }
        public GameObject BalloonEffectBlue { get; private set; }
        public GameObject BalloonEffectYellow { get; private set; }
        
        /// <summary>
        /// While true, only the first spawn point is used, taps on empty space are disabled, and
        /// the first target hit ends the guided phase.
        /// </summary>
        public bool isNeedGuide = true;
        /// <summary>
        /// Filled by InitRules; _currentRuleIndex selects the rule in effect.
        /// </summary>
        public List<TargetGenerateRule> rules;
        public ItemPoolWidget[] targetPools;
        public HorseCarryTargetControl[] horsees;
        public float horseMoveDis = 6.5f;
        public float horseMoveDur = 2.2f;
        /// <summary>
        /// Count of fruit targets generated in a row; after three, the next target is forced to be
        /// a character target.
        /// </summary>
        private int _fruitCount;
        private Camera _cam;
        private int _currentRuleIndex;
        /// <summary>
        /// Never reset between rules, so targetCount values are cumulative totals: 3 hits finish
        /// the first rule and 8 hits in all finish the second.
        /// </summary>
        private int _currentHitTargetCount;
        private Action _finish;
        /// <summary>
        /// Live targets that are not on horses; horse targets are never added, so they never delay
        /// Finish.
        /// </summary>
        private List<ShootTargetBase> _targetList = new List<ShootTargetBase>();
        /// <summary>
        /// Target the click guide points at, picked again by ShowGuide.
        /// </summary>
        private ShootTargetBase _hintTarget;
        private bool _isShowGuide;
        private ShootBowControl _bow;
        /// <summary>
        /// Handle of the running GenerateTarget loop; null while it is stopped.
        /// </summary>
        private CoroutineID _generateTargetId;
        private Babybus.Evo.Gestures.DownEvent _downEvt;
        private string _character;
        private ItemPoolWidget[] _balloonEffPoolArr;
        private Sequence _guide;
        /// <summary>
        /// When true, the hint loop runs without voice.
        /// </summary>
        private bool _isReuseInteraction;
        private bool _isTV;
        /// <summary>
        /// True while the horses enter; during that time the TV OK button only aims at horse
        /// targets.
        /// </summary>
        private bool _isPlayHorse;

        protected ShootCharacterTargetControl(Transform transform) : base(transform)
        {
        }
        protected override void Initialize()
        {
            base.Initialize();
            InitRules();
            _isTV = ChineseCharacterUtility.IsTV();
        }

        public int GetTargetCount()
        {
            // The last rule's targetCount is the total number of hits needed, 8 with the current
            // rules.
            return rules[rules.Count - 1].targetCount;
        }

        public void GenerateGuideTarget(string character)
        {
            _character = character;
            _isReuseInteraction = AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy").CheckIsReuseInteraction(_character);
            //弓箭
            _bow = AddWidget<ShootBowControl>(Bow.transform);
            _bow.Init();
            //气球池子
            _balloonEffPoolArr = new ItemPoolWidget[3];
            _balloonEffPoolArr[0] = AddWidget<ItemPoolWidget>(BalloonEffectRed.transform);
            _balloonEffPoolArr[1] = AddWidget<ItemPoolWidget>(BalloonEffectBlue.transform);
            _balloonEffPoolArr[2] = AddWidget<ItemPoolWidget>(BalloonEffectYellow.transform);
            for (int i = 0; i < _balloonEffPoolArr.Length; i++)
            {
                // Each effect pool clones its own first child.
                _balloonEffPoolArr[i].InitPool(_balloonEffPoolArr[i].transform.GetChild(0).gameObject);
            }
            //靶池子
            targetPools = new ItemPoolWidget[2];
            targetPools[0] = AddWidget<ItemPoolWidget>(TargetPool.transform);
            targetPools[1] = AddWidget<ItemPoolWidget>(FruitPool.transform);
            targetPools[0].InitPool(TargetPrefab);
            targetPools[1].InitPool(FruitPrefab);
            //小马
            int poneCount = Pony.transform.childCount;
            horsees = new HorseCarryTargetControl[poneCount];
            for (int i = 0; i < poneCount; i++)
            {
                horsees[i] = AddWidget<HorseCarryTargetControl>(Pony.transform.GetChild(i));
                horsees[i].Init();
            }
            // The guide target sits at the first spawn point and gets -1 as its show time, as
            // horse targets do.
            GenerateOneTarget(0, GetTaretPoint(), -1f);
        }

        public void Init(Action finish, Camera cam)
        {
            _cam = cam;
            _finish = finish;
            // Taps on the blocker that reach no target are handled as misses.
            ClickBlock.OnDown(OnDownNothing);
            _downEvt = ClickBlock.GetComponent<Babybus.Evo.Gestures.DownEvent>();
        }

        public void StartInteraction()
        {
            ChineseCharacterUtility.StartCor(RefSObject,GetReady());
        }

        IEnumerator GetReady()
        {
            // InitBow must come before ApplyArrow, since it records the hide position and the hit
            // callback.
            _bow.InitBow(OnArrowShootTarget);
            _bow.Show();
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar_reaction_effect", ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            // Matches the 0.3-second bow slide-in before the first arrow is loaded.
            yield return Coro.Wait(0.3f);
            _bow.ApplyArrow();
            if (isNeedGuide)
            {
                // Blocks miss shots, so the only way forward is hitting the guide target.
                _downEvt.enabled = false;
                yield return Coro.Wait(0.5f);
                // Checked again because the guide target may already have been hit during the
                // wait, as the bow is ready 0.1 seconds after loading.
                if (isNeedGuide)
                {
                    // _targetList[0] is the guide target created by GenerateGuideTarget.
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide", _targetList[0].ArrowPoint.position);
                    if (_isReuseInteraction)
                    {
                        StartHint(null);
                    }
                    else
                    {
                        StartHint("z_0x5341.seg/audio/voice/vxzshi001.ogg");
                    }
                    Audio.Voice.Play("z_0x5341.seg/audio/voice/vxzshi003.ogg");
                    if (_isTV)
                    {
                        // On TV the OK button stands in for taps and is handled by OnPress.
                        Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandlePress", OnPress);
                    }
                }
            }
            else
            {
                _generateTargetId = ChineseCharacterUtility.StartCor(RefSObject,GenerateTarget());
            }
        }

        IEnumerator GenerateTarget()
        {
            while (true)
            {
                // Unity's integer Random.Range excludes the upper bound and returns the lower one
                // when both are equal, so Vector2.one yields exactly one target per batch.
                int count = UnityEngine.Random.Range((int)rules[_currentRuleIndex].generateCountRange.x,
                    (int)rules[_currentRuleIndex].generateCountRange.y);
                for (int i = 0; i < count; i++)
                {
                    Transform point = GetTaretPoint();
                    // When every spawn point is occupied, the loop waits 0.5 seconds and gives up
                    // that slot of the batch, because continue still advances i.
                    if (point == null)
                    {
                        yield return Coro.Wait(0.5f);
                        continue;
                    }
                    if (_fruitCount >= 3)
                    {
                        GenerateOneTarget(0, point, rules[_currentRuleIndex].showDuration);
                        _fruitCount = 0;
                    }
                    else
                    {
                        // Random.Range(0, 1f) returns a value from 0 to 1, so with fruitRate 0.15
                        // about 15% of targets are fruit, and with 0 none are.
                        int type = UnityEngine.Random.Range(0, 1f) < rules[_currentRuleIndex].fruitRate
                            ? 1
                            : 0;
                        GenerateOneTarget(type, point, rules[_currentRuleIndex].showDuration);
                        if (type == 0)
                        {
                            _fruitCount = 0;
                        }
                        else
                        {
                            _fruitCount++;
                        }
                    }
                }
                // Batches are spaced by the current rule's interval, 1 or 0.7 seconds.
                yield return Coro.Wait(rules[_currentRuleIndex].interval);
            }
        }

        private void GenerateOneTarget(int type, Transform point, float showTime)
        {
            ShootTargetBase target;
            if (type == 0)
            {
                // Character targets get the balloon effect pools, and the current character is
                // written to all three of their text fields.
                target = targetPools[type].GetItemByType<CharacterTarget>();
                (target as CharacterTarget).popEffectPools = _balloonEffPoolArr;
                (target as CharacterTarget).CheckArrow();
                (target as CharacterTarget).TargetCharacterArr[0].text = _character;
                (target as CharacterTarget).TargetCharacterArr[1].text = _character;
                (target as CharacterTarget).TargetCharacterArr[2].text = _character;
            }
            else
            {
                target = targetPools[type].GetItemByType<FruitTarget>();
            }
            target.OnAwake(transform.parent);
            target.InitTarget(_cam, OnShowTarget, OnDownTarget, OnTargetStartHide, OnTargetRecycle);
            target.SetPoint(point);
            target.Hide(true);
            target.Show(showTime);
            _targetList.Add(target);
        }

        private Transform GetTaretPoint()
        {
            // During the guide the first point is returned even if it is occupied.
            if (isNeedGuide)
            {
                return TargetGeneratPointArr[0];
            }
            // Shuffles the stored array, then returns the first point with no children; a point
            // with a child counts as occupied, and null means all points are taken.
            TargetGeneratPointArr = ChineseCharacterUtility.OutOfOrder(TargetGeneratPointArr);
            for (int i = 0; i < TargetGeneratPointArr.Length; i++)
            {
                if (TargetGeneratPointArr[i].childCount == 0)
                {
                    return TargetGeneratPointArr[i];
                }
            }

            return null;
        }

        void ShowGuide()
        {
            // The flag stops the guide from being reissued on every hint loop until HideGuide
            // resets it.
            if (!_isShowGuide)
            {
                _hintTarget = null;
                for (int i = 0; i < _targetList.Count; i++)
                {
                    // Picks the first listed target with shootType 0 and an enabled collider, and
                    // stops its auto-hide so it stays while the guide points at it.
                    if (_targetList[i].shootType == 0 && _targetList[i].Coll.enabled)
                    {
                        _hintTarget = _targetList[i];
                        break;
                    }
                }

                if (_hintTarget != null)
                {
                    _hintTarget.StopAutoHideCor();
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide",_hintTarget.ArrowPoint.position);
                    _isShowGuide = true;
                }
            }
        }

        private void HideGuide()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _isShowGuide = false;
        }

        private void OnDownNothing(Babybus.Evo.Gestures.DownEvent ed)
        {
            // Raycasts up to 100 units from the tap; if the ray hits nothing, nothing is fired.
            if (_bow.isReady && Physics.Raycast(_cam.ScreenPointToRay(ed.PointerEventData.position), out RaycastHit hit, 100f))
            {
                _bow.ShootNothing(hit.point);
            }
        }

        private void OnShowTarget(ShootTargetBase target)
        {
        }

        private void OnDownTarget(ShootTargetBase target)
        {
            // Taps while the bow is loading are ignored entirely.
            if (_bow.isReady)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                StopHint();
                // The first hit ends the guided phase: generation starts, miss taps are
                // re-enabled, and the hint loop gains ShowGuide as its callback.
                if (isNeedGuide)
                {
                    isNeedGuide = false;
                    _generateTargetId = ChineseCharacterUtility.StartCor(RefSObject,GenerateTarget());
                    _downEvt.enabled = true;
                    if (_isReuseInteraction)
                    {
                        StartHint(null, ShowGuide);
                    }
                    else
                    {
                        StartHint("z_0x5341.seg/audio/voice/vxzshi001.ogg", ShowGuide);
                    }
                }
                else
                {
                    // Every later hit resets the guide flag and restarts the hint timer, so the
                    // guide returns only after 5 idle seconds.
                    HideGuide();
                    if (_isReuseInteraction)
                    {
                        StartHint(null, ShowGuide);
                    }
                    else
                    {
                        StartHint("z_0x5341.seg/audio/voice/vxzshi001.ogg", ShowGuide);
                    }
                }
                _bow.ShootTarget(target);
                if (target.shootType == 0)
                {
                    // Hits on horse targets stop the hint loop and count toward nothing.
                    if (target.isOnHorse)
                    {
                        StopHint();
                    }
                    else
                    {
                        // If the player hits a target other than the one the guide pointed at, the
                        // pointed-at target is hidden.
                        if (_hintTarget != null && !ReferenceEquals(_hintTarget, target))
                        {
                            _hintTarget.Hide(false);
                        }
                        _currentHitTargetCount++;
                        ChineseCharacterUtility.StartCor(RefSObject,PlayProgress());
                        // Example: at 3 hits rule 0 is met, the index moves to 1 and the horses
                        // appear; at 8 hits rule 1 is met and the index reaches 2, which ends the
                        // round.
                        if (_currentRuleIndex < rules.Count && _currentHitTargetCount >= rules[_currentRuleIndex].targetCount)
                        {
                            if (_generateTargetId != null)
                            {
                                ChineseCharacterUtility.RemoveCor(_generateTargetId);
                                _generateTargetId = null;
                            }
                            _currentRuleIndex++;
                            if (_currentRuleIndex >= rules.Count)
                            {
                                // After the last rule, miss taps are disabled, there is no reload,
                                // the bow is hidden and every other target is hidden, so recycling
                                // empties the list and triggers Finish.
                                _downEvt.enabled = false;
                                _bow.isAutoApply = false;
                                _bow.Hide();
                                if (_targetList.Count > 0)
                                {
                                    for (int i = 0; i < _targetList.Count; i++)
                                    {
                                        if (!ReferenceEquals(target, _targetList[i]))
                                        {
                                            _targetList[i].StopAutoHideCor();
                                            _targetList[i].Hide(false);
                                        }
                                    }
                                    if (_isTV)
                                    {
                                        Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", OnPress);
                                    }
                                }
                            }
                            else
                            {
                                StopHint();
                                // Hints stay stopped until ShowHorse restarts them together with
                                // generation.
                                ChineseCharacterUtility.StartCor(RefSObject,ShowHorse());
                            }
                        }
                    }
                }
            }
        }
        
        IEnumerator PlayProgress()
        {
            // Delay before the progress bar reacts to the hit.
            yield return Coro.Wait(0.3f);
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar_reaction_effect", ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
        }

        private void OnArrowShootTarget(ShootTargetBase target)
        {
        }

        private void OnTargetStartHide(ShootTargetBase target)
        {
            // Any arrow stuck in a hiding target is handed back to the bow.
            if (target.ArrowPoint.childCount > 0)
            {
                _bow.ReturnArrow(target.ArrowPoint.GetChild(0));
            }
        }

        private void OnTargetRecycle(ShootTargetBase target)
        {
            // Horse targets were never in the list, so they are skipped.
            if (!target.isOnHorse)
            {
                _targetList.Remove(target);
                // Finish runs once the list empties after the last rule; while rules are still
                // pending, an empty list triggers nothing.
                if (_targetList.Count == 0 && _currentRuleIndex >= rules.Count)
                {
                    StopHint();
                    Finish();
                }
            }
        }

        IEnumerator ShowHorse()
        {
            // The horses start after 1.3 seconds; each gets a pooled character target marked
            // isOnHorse, shown with -1 and attached to the horse's TargetParent.
            yield return Coro.Wait(1.3f);
            Audio.Sound.Play("z_0x5341.seg/audio/sound/sfxcgxzshi03104.ogg");
            _isPlayHorse = true;
            for (int i = 0; i < horsees.Length; i++)
            {
                CharacterTarget target = targetPools[0].GetItemByType<CharacterTarget>();
                target.popEffectPools = _balloonEffPoolArr;
                target.OnAwake(transform.parent);
                target.BlackCharacterTex.text = _character;
                target.RedCharacterTex.text = _character;
                target.isOnHorse = true;
                target.InitTarget(_cam, OnShowTarget, OnDownTarget, OnTargetStartHide, OnTargetRecycle);
                target.SetPoint(horsees[i].TargetParent);
                target.Hide(true);
                target.Show(-1f);
                target.gameObject.name = "horse" + i;
                horsees[i].target = target;
                horsees[i].Show();
                // Each horse takes 0.45 seconds: 0.3 after Show before it moves, then 0.15 before
                // the next horse.
                yield return Coro.Wait(0.3f);
                horsees[i].StartMove(horseMoveDis, horseMoveDur);
                yield return Coro.Wait(0.15f);
            }
            // Waits horseMoveDur minus the 0.15 already spent, so _isPlayHorse clears 2.2 seconds
            // after the last horse starts moving, and generation resumes 0.65 seconds after that.
            yield return Coro.Wait(horseMoveDur - 0.15f);
            _isPlayHorse = false;
            yield return Coro.Wait(0.65f);
            _generateTargetId = ChineseCharacterUtility.StartCor(RefSObject,GenerateTarget());
            
            if (_isReuseInteraction)
            {
                StartHint(null, ShowGuide);
            }
            else
            {
                StartHint("z_0x5341.seg/audio/voice/vxzshi001.ogg", ShowGuide);
            }
        }

        private void OnPress(object buttonObject)
        {
            // Presses are handled only while the default remote manifest is active.
            if (Babybus.Evo.RemoteControl.RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;
            if ((Babybus.Evo.RemoteControl.RemoteControlButton)buttonObject == Babybus.Evo.RemoteControl.RemoteControlButton.OK)
            {
                // During the horse phase, OK hits the first showing horse whose target is unhit
                // and has an enabled collider; if there is none, it does nothing.
                if (_isPlayHorse)
                {
                    for (int i = 0; i < horsees.Length; i++)
                    {
                        if (horsees[i] != null)
                        {
                            if (horsees[i].isShowing)
                            {
                                if (horsees[i].target != null)
                                {
                                    if (!horsees[i].target.isMarkHit)
                                    {
                                        if (horsees[i].target.Coll.enabled)
                                        {
                                            horsees[i].target.OnDown();
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    return;
                }

                // Otherwise OK hits the first listed target with an enabled collider, through the
                // same OnDown path as a tap.
                if (_targetList.Count > 0)
                {
                    for (int i = 0; i < _targetList.Count; i++)
                    {
                        if (_targetList[i].Coll.enabled)
                        {
                            _targetList[i].OnDown();
                            return;
                        }
                    }
                }
            }
        }

        #region Others

        protected override void InitFinder()
        {
            base.InitFinder();
            ClickBlock = BaseView.FindObject("空白碰撞", transform);
            Bow = BaseView.FindObject("弓箭", transform);
            TargetPool = BaseView.FindObject("十字靶子池", transform);
            FruitPool = BaseView.FindObject("水果靶子池", transform);
            Pony = BaseView.FindObject("小马们", transform);
            TargetPrefab = BaseView.FindObject("十字靶子池/十字靶子", transform);
            FruitPrefab = BaseView.FindObject("水果靶子池/水果靶子", transform);
            BalloonEffectRed = BaseView.FindObject("气球特效池子-红",transform);
            BalloonEffectBlue = BaseView.FindObject("气球特效池子-蓝",transform);
            BalloonEffectYellow = BaseView.FindObject("气球特效池子-黄",transform);
            // The spawn points are the children of this node, in sibling order.
            GameObject pointParent = BaseView.FindObject("出现点", transform);
            int pointCount = pointParent.transform.childCount;
            TargetGeneratPointArr = new Transform[pointCount];
            for (int i = 0; i < pointCount; i++)
            {
                TargetGeneratPointArr[i] = pointParent.transform.GetChild(i);
            }
        }

        public void FindOutside(Transform outParent)
        {

        }

        public void Finish()
        {
            // _finish is cleared after the call, so repeated Finish calls invoke it at most once.
            _finish?.Invoke();
            _finish = null;
        }

        private void InitRules()
        {
            // Two rules. The first gives character-only targets shown for 2 seconds, 1 second
            // apart, up to 3 hits. The second adds 15% fruit, a 1.5-second show and a 0.7-second
            // interval, up to 8 hits in total.
            rules = new List<TargetGenerateRule>()
            {
                new TargetGenerateRule()
                {
                    generateCountRange = Vector2.one,
                    interval = 1f,
                    showDuration = 2f,
                    targetCount = 3,
                    fruitRate = 0f
                },
                new TargetGenerateRule()
                {
                    generateCountRange = Vector2.one,
                    interval = 0.7f,
                    showDuration = 1.5f,
                    targetCount = 8,
                    fruitRate = 0.15f
                },
            };
        }

        public void StartHint(string key, Action callBack = null)
        {
            StopHint();
            // Without a key the loop period is 5 seconds plus 5; with a key, the voice is played
            // and stopped at once only to read its length.
            float time = 5f;
            if (key != null)
            {
                var eff = Audio.Voice.Play(key);
                time = eff.Length;
                eff.Stop(stopEvents: true);
            }
            // Loops forever: wait 5 seconds, replay the voice and run callBack, then wait the
            // voice length, so a 3-second voice repeats every 8 seconds.
            _guide = DOTween.Sequence()
                .AppendInterval(5)
                .AppendCallback(() =>
                {
                    if (key != null)
                    {
                        Audio.Voice.Play(key);
                    }

                    callBack?.Invoke();
                })
                .AppendInterval(time)
                .SetLoops(-1)
                .SetLink(gameObject);
        }

        public void StopHint()
        {
            if (_guide != null)
            {
                _guide.Kill();
                _guide = null;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Removes the TV remote listener that GetReady added.
            if (_isTV)
            {
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", OnPress);
            }
        }

        #endregion
    }

    /// <summary>
    /// Parameters for one stage of target generation.
    /// </summary>
    public class TargetGenerateRule
    {
        /// <summary>
        /// x and y are truncated to ints for Random.Range; y is exclusive unless it equals x.
        /// </summary>
        public Vector2 generateCountRange;
        public float interval;
        public float showDuration;
        /// <summary>
        /// Cumulative hit total at which this stage ends, not a per-stage count.
        /// </summary>
        public int targetCount;
        /// <summary>
        /// Chance, from 0 to 1, that a generated target is fruit; it is overridden after three
        /// fruit in a row.
        /// </summary>
        public float fruitRate;
    }
}
