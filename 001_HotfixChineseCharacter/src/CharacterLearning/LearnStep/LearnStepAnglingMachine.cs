/*
 * Runs the angling-machine learning step. The block mediator takes the machine widget from the
 * init notification and turns later notifications into calls on it: start, pause or resume
 * rotation for a catch, fly the fish to the bucket, and destroy. Start slides the machine in,
 * shows the rod card and launches two coroutines. Rot spins the turntable and the fish, and
 * SpawnFish raises free fish one at a time. Both coroutines read _isPauseRot, which RotSwitch
 * sets. Each completed catch goes through DoFlyToBucket and CheckFinish. After _targetCount
 * catches the interaction-over notification is sent; otherwise the rod card reappears and rotation
 * resumes.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.R;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.LearnStep;
using Hotfix.ChineseCharacter.Table;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using TMPro;
using UnityEngine;
using static XPI.Aud;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    /// <summary>
    /// Registers no proxies or commands of its own; it only listens for the notices below.
    /// </summary>
    public class LearnStepAnglingMachineBlock : BlockMediator
    {
        public const string NAME = "LearnStepAnglingMachineBlock";

        public LearnStepAnglingMachineBlock() : base(NAME)
        {
        }

        private AnglingMachineWidget _anglingMachineWidget;

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("learnstepdisplaycmds_display_panel_finish");
            list.Add("learnstepcmds_learn_interaction_init");
            list.Add("learnstepcmds_learn_interaction_start");
            list.Add("learnstepcmds_learn_step_over");
            list.Add("learnstepcmds_skip_learn_step");
            list.Add("learnstepanglingmachinecmds_rot_switch");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "learnstepanglingmachinecmds_rot_switch":
                    // The payload is [caught FishItemWidget, pause flag], as sent by
                    // FishingRodWidget on a match.
                    _anglingMachineWidget.SetCurrentFishItem((FishItemWidget)args[0]);
                    _anglingMachineWidget.RotSwitch((bool)args[1]);
                    break;
                case "learnstepdisplaycmds_display_panel_finish":
                    _anglingMachineWidget.DoFlyToBucket();
                    break;
                case "learnstepcmds_learn_interaction_init":
                    // Must arrive before the start notice, because every other case uses this
                    // field; only the destroy case checks it for null.
                    _anglingMachineWidget = (AnglingMachineWidget)args[0];
                    break;
                case "learnstepcmds_learn_interaction_start":
                    Start();
                    break;
                case "learnstepcmds_skip_learn_step":
                case "learnstepcmds_learn_step_over":
                    _anglingMachineWidget?.DoDestroy();
                    break;
            }
        }

        private void Start()
        {
            _anglingMachineWidget.Start();
        }
    }

    public class AnglingMachineWidget : BaseWidget
    {
        public GameObject Turntable { get; private set; }
        public GameObject Bucket { get; private set; }

        public GameObject BucketEffect { get; private set; }

        public GameObject FishingRod { get; private set; }

        /// <summary>
        /// Owner object for the two coroutines added in Start; it is disposed in OnDispose.
        /// </summary>
        private ISObject _refObj;

        protected AnglingMachineWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Initialize reads Turntable and FishingRod, so these lookups must already be done.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            Turntable = BaseView.FindObject("汉字主版本-学-钓鱼机-转盘", transform);
            Bucket = BaseView.FindObject("汉字主版本-学-钓鱼机-鱼桶", transform);
            BucketEffect = BaseView.FindObject("汉字主版本-学-钓鱼机-鱼桶/水桶水花特效", transform);
            FishingRod = BaseView.FindObject("汉字@鱼竿_学钓鱼机_NOani_0", transform);
        }

        protected override void Initialize()
        {
            _targetCount = 2; //目标答对个数
            _refObj = new SObjectInternal();
            //轮盘
            var trans = Turntable.transform;
            var count = trans.childCount;
            _fishItemWidgets = new FishItemWidget[count];
            //初始化鱼生成的顺序
            var sort = Random.Range(0, 3);
            switch (sort)
            {
                case 0:
                    _spawnIndexs = new[] { 0, 4, 2, 3, 1, 5 };
                    break;
                case 1:
                    _spawnIndexs = new[] { 4, 2, 0, 1, 5, 3 };
                    break;
                default:
                    _spawnIndexs = new[] { 2, 4, 0, 5, 1, 3 };
                    break;
            }

            for (var i = 0; i < count; i++)
            {
                var t = trans.GetChild(i);
                _fishItemWidgets[i] = AddWidget<FishItemWidget>(t);
            }

            //钓鱼机
            transform.localPosition = new Vector3(20, 0, 0);
            //鱼竿
            _fishingRodWidget = AddWidget<FishingRodWidget>(FishingRod.transform);
            // Term and sentence indices 0 and 1 in random order; GetTermIndex rotates through
            // them.
            _termIndexList = new List<int> { 0, 1 };
            _termIndexList.OutOfOrder();
        }

        protected override void OnDispose()
        {
            if (_refObj != null)
            {
                _refObj.Dispose();
                _refObj = null;
            }
        }

        private FishingRodWidget _fishingRodWidget;
        private FishItemWidget[] _fishItemWidgets;
        private FishItemWidget _currentFishItemWidget;
        private int[] _spawnIndexs;
        private bool _isFinish;

        /// <summary>
        /// Stored in the guide data proxy; while it is false, SpawnFish keeps a raised fish up
        /// until the first catch reaches the bucket.
        /// </summary>
        public bool IsLearnStepFirstAnglingMachineEd
        {
            get => AppCore.Facade.GetProxy<StorageGuideDataProxy>().IsLearnStepFirstAnglingMachineEd;
            set => AppCore.Facade.GetProxy<StorageGuideDataProxy>().IsLearnStepFirstAnglingMachineEd = value;
        }

        public const string AB = "learnstepanglingmachine.seg/prefab/anglingmachine.prefab";

        /// <summary>
        /// async void: callers cannot await it. It returns early if the widget was disposed during
        /// either audio load, so SetRegisteredLearn(true) runs only when both loads finished on a
        /// live widget.
        /// </summary>
        public async void Init(WordLibrary wordData)
        {
            _wordData = wordData;
            await AppCore.UI.ShowAsync(UIs.WndLearnStepDisplayPanel);
            // Hands the shared fish array to the rod, so Initialize must have filled
            // _fishItemWidgets first.
            _fishingRodWidget.Init(wordData.WORD, _fishItemWidgets);
            var proxy = AppCore.Facade.GetProxy<LearnStepProxy>();
            await proxy.LoadAllAudioClip(R.CharacterLearning.CharacterLearning.LearnStep.learnstepanglingmachine_seg.audio.voice.all).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            await proxy.LoadAllAudioClip(R.CharacterLearning.CharacterLearning.LearnStep.learnstepanglingmachine_seg.audio.sound.all).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            proxy.SetRegisteredLearn(true);
        }

        public void Start()
        {
            AppCore.Facade.GetProxy<LearnStepProxy>().CameraChangeToOrthographic(transform.parent.position);
            transform.DOLocalMoveX(0, 0.5f).OnComplete(() =>
            {
                _fishingRodWidget.SetOriPos();
                _fishingRodWidget.ShowCard();
                Audio.Voice.Play("learnstepanglingmachine.seg/audio/voice/vxzty1601.ogg", false);
                // The coroutines start only after the slide-in finishes, and they are skipped if
                // there is no current scene.
                ILRSTunnel.CurrentScene?.Coroutine.Add(_refObj, Rot());
                ILRSTunnel.CurrentScene?.Coroutine.Add(_refObj, SpawnFish());
            }).SetLink(gameObject);
        }

        public void SetCurrentFishItem(FishItemWidget item)
        {
            _currentFishItemWidget = item;
        }


        /// <summary>
        /// Pausing stops the fish, the turntable tween and, through _isPauseRot, the Rot counters
        /// and SpawnFish.
        /// </summary>
        public void RotSwitch(bool isPause)
        {
            _isPauseRot = isPause;
            for (var i = 0; i < _fishItemWidgets.Length; i++)
            {
                _fishItemWidgets[i].RotSwitch(isPause);
            }

            if (isPause)
            {
                _rotTween.Pause();
            }
            else
            {
                _rotTween.Play();
            }
        }

        /// <summary>
        /// Phase one spins the fish by -360 with 10s per turn for 20 unpaused ticks of 0.5s, which
        /// is at least 10s. Phase two reverses to +360 with 15s per turn for another 20 ticks.
        /// Phase three switches back to -360 at 15s and leaves that looping tween running.
        /// </summary>
        private System.Collections.IEnumerator Rot()
        {
            var waitTime = Coro.Wait(0.5f);
            float rotSpeed = 10;
            var rot = new Vector3(0, 0, -360);

            var addCount = 0;
            DoRot(rot, rotSpeed);
            while (addCount < 20)
            {
                yield return waitTime;
                if (!_isPauseRot)
                {
                    addCount++;
                }
            }

            addCount = 0;
            rotSpeed = 15;
            rot.z = 360;
            DoRot(rot, rotSpeed);
            while (addCount < 20)
            {
                yield return waitTime;
                if (!_isPauseRot)
                {
                    addCount++;
                }
            }
            
            rot.z = -360;
            DoRot(rot, rotSpeed);
        }

        private Tween _rotTween;

        private bool _isPauseRot;

        private void DoRot(Vector3 rot, float rotSpeed)
        {
            for (var i = 0; i < _fishItemWidgets.Length; i++)
            {
                _fishItemWidgets[i].DoRot(rot, rotSpeed);
            }

            // Vector3 is passed by value, so this negation affects only the turntable's rotation:
            // it turns opposite to the fish items and leaves the caller's rot unchanged.
            rot.z = -rot.z;

            var trans = Turntable.transform;
            if (_rotTween != null)
            {
                _rotTween.Kill();
            }

            // rotSpeed is the tween duration in seconds, so 15 turns more slowly than 10; the
            // previous tween is killed first so only one loop drives the turntable.
            _rotTween = trans.DOBlendableLocalRotateBy(rot, rotSpeed, RotateMode.FastBeyond360)
                .SetEase(Ease.Linear)
                .SetLoops(-1)
                .SetLink(gameObject);
        }

        private WordLibrary _wordData;
        private int _count;
        private int _targetCount;

        private System.Collections.IEnumerator SpawnFish()
        {
            var spawnCount = 0;
            // Last valid position in _spawnIndexs (5 for six entries); spawnCount wraps back to 0
            // after it.
            var maxCount = _spawnIndexs.Length - 1;
            var waitTime = Coro.Wait(2f);
            var waitPauseTime = Coro.Wait(0.5f);

            while (!_isFinish)
            {
                // While a catch is in progress, this only polls every 0.5s and raises nothing.
                if (_isPauseRot)
                {
                    yield return waitPauseTime;
                    continue;
                }

                var bl = false;
                FishItemWidget item = null;
                // Steps through the spawn order until it finds an item whose CheckUse is false,
                // and advances spawnCount past it either way. This loop does not yield, so at
                // least one free item is needed.
                while (!bl)
                {
                    item = _fishItemWidgets[_spawnIndexs[spawnCount]];
                    if (!item.CheckUse())
                    {
                        bl = true;
                    }

                    spawnCount = spawnCount + 1 > maxCount ? 0 : spawnCount + 1;
                }


                // The raised fish gets the word and the term and sentence at that index;
                // _lastTermIndex records it for CheckFinish.
                _lastTermIndex = GetTermIndex();
                item.SetText(_wordData.WORD, _wordData.Terms[_lastTermIndex], _wordData.Sentences[_lastTermIndex]);
                item.DoUp();
                yield return waitTime;


                // Before the first catch has ever reached the bucket, the raised fish stays up,
                // checked every 0.5s, until that flag is set.
                while (!IsLearnStepFirstAnglingMachineEd)
                {
                    yield return waitPauseTime;
                }

                item.DoDown();
                item = null;
            }
        }

        /// <summary>
        /// Sets the first-time flag, hides the display panel and runs: hook animation, then 0.4s
        /// later the rod returns and the fish flies to bucket child _count (child 0 on the first
        /// catch, child 1 on the second), then 0.5s later the splash sound and effect play and the
        /// catch is counted.
        /// </summary>
        public void DoFlyToBucket()
        {
            IsLearnStepFirstAnglingMachineEd = true;
            AppCore.Facade.SendNotification("learnstepdisplaycmds_hide_display_panel");
            DOTween.Sequence().AppendCallback(() => _fishingRodWidget.DoHooK())
                .AppendInterval(0.4f).AppendCallback(() =>
                {
                    _fishingRodWidget.MoveBack();
                    _currentFishItemWidget.DoFlay(Bucket.transform.GetChild(_count));
                }).AppendInterval(0.5f)
                .AppendCallback(() =>
                {
                    Audio.Sound.Play("learnstepanglingmachine.seg/audio/sound/sfxxzxue030.ogg", false);
                    //特效
                    App.Main.EffectManager.HideHolders(BucketEffect.name, BucketEffect);
                    App.Main.EffectManager.ShowHolders(BucketEffect.name, BucketEffect);
                    CheckFinish();
                })
                .SetLink(_fishingRodWidget.gameObject)
                .SetLink(_currentFishItemWidget.gameObject);
        }

        private List<int> _termIndexList;//换序字组

        private int _lastTermIndex;//最后使用的组

        /// <summary>
        /// Takes the front index and moves it to the back, for example [1,0] returns 1 and leaves
        /// [0,1]; once CheckFinish has removed an index, the single index left is returned every
        /// time.
        /// </summary>
        private int GetTermIndex()
        {
            var index = _termIndexList[0];
            _termIndexList.Remove(index);
            _termIndexList.Add(index);
            return index;
        }

        /// <summary>
        /// With _targetCount 2, the first call gives 1, which drops the last spawned term, shows
        /// the card after 0.1s and resumes rotation. The second call gives 2 and sends
        /// learn_interaction_over after 0.5s.
        /// </summary>
        public void CheckFinish()
        {
            _count++;
            if (_count >= _targetCount)
            {
                DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
                {
                    AppCore.Facade.SendNotification("learnstepcmds_learn_interaction_over");
                }).SetLink(gameObject);
            }
            else
            {
                _termIndexList.Remove(_lastTermIndex);
                DOTween.Sequence().AppendInterval(0.1f).AppendCallback(() =>
                {
                    _fishingRodWidget.ShowCard();
                    RotSwitch(false);
                }).SetLink(gameObject);
            }
        }

        public void DoDestroy()
        {
            // Guards against the GameObject already being destroyed. The display panel is hidden
            // either way.
            if (gameObject != null)
            {
                Object.Destroy(gameObject);
            }

            AppCore.Facade.SendNotification("learnstepdisplaycmds_hide_display_panel");
        }
    }
}
