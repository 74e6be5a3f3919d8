/*
 * Runs one round of a word-choice hopping game in a Unity scene, where three option blocks carry
 * one right word and two wrong ones and the character hops onto whichever the player clicks.
 * Initialize finds the scene objects, instantiates a map whose plot count follows the proxy's
 * target count, and starts an async load of block prefabs that are shuffled onto the plots.
 * SetInfo then places the options at the current plot and hooks their click handlers, which start
 * a right-answer or wrong-answer coroutine registered under _refSObject. OpenGiftProxy is the
 * shared state for the current plot count, answer streak and results, and Init must supply the
 * camera and callbacks before the first click.
 */
using System.Collections.Generic;
using System.Linq;
using App.Main;
using Babybus.Evo.DrawMask;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using ILRSTunnel = ILRuntime.Redstone.ILRSTunnel;
using ISObject = ILRuntime.Redstone.ISObject;
using Coro = ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.OpenGift
{
    /// <summary>
    /// Initialize reads objects that InitFinder finds, such as StartPlot and BrokenPlot, so
    /// InitFinder must run first.
    /// </summary>
    public class PlotCtrlWidget : BaseWidget
    {
        private GameObject[] _optionPlots;
        private Transform _duoBaoTf;
        private Transform _birdTf;
        private Material _brokenPlotMaterial;
        /// <summary>
        /// World position the character flies back to after a wrong answer. It starts 1.5 above the
        /// start plot and becomes the landed plot's position after each right answer.
        /// </summary>
        private Vector3 _lastPos;
        private OptionPlotItemWidget[] _optionPlotsItems;
        /// <summary>
        /// One plot widget per map plot, indexed by the proxy's current count.
        /// </summary>
        private GardenPlotItemWidget[] _gardenPlotItems;
        /// <summary>
        /// Number of garden plots, equal to the proxy's target count. A plot index i is the last
        /// one when i &gt;= _targetPlotIndex - 1.
        /// </summary>
        private int _targetPlotIndex;
        private System.Action _addCountCallback;
        private System.Action<bool, Vector3> _tipsBoxCallBack;
        private Animator _duoBaoAni;
        private Animator _duoBaoHeadAni;
        private Transform _duobaoShadow;

        private Camera _mainCamera;
        /// <summary>
        /// Option item that holds the right word for the current question, chosen in SetInfo.
        /// </summary>
        private OptionPlotItemWidget _rightPlotItem;
        private System.Action _showGuide;
        private System.Action _stopGuide;
        private System.Action<Vector3, float> _moveCamera;
        /// <summary>
        /// Layer indices that objects move between while they animate: _layerHeight while the
        /// character jumps, _layerProp at rest, and _default for the option blocks during the
        /// wrong-answer fall and for a garden plot once it settles.
        /// </summary>
        private int _layerProp;
        private int _layerHeight;
        private int _default;

        private string _rightWord;

        /// <summary>
        /// Shared generator for ShuffleList and GenerateAdditionalBridges.
        /// </summary>
        private System.Random _random = new();

        public GameObject Xuan_xiang_fang_kuai { get; private set; }
        public GameObject SpallingPlot { get; private set; }
        public GameObject BrokenPlot { get; private set; }
        public GameObject Gan_tan_hao_te_xiao { get; private set; }
        public GameObject StartPlot { get; private set; }
        public GameObject EndPlot { get; private set; }
        public GameObject Di_kuai_te_xiao { get; private set; }

        public Animator GiftBoxAni { get; set; }
        public Transform StartPlotTf { get; set; }
        public Transform EndPlotTf { get; set; }
        /// <summary>
        /// Set in Initialize to 0, 1 or 2 for 4, 6 or 8 targets.
        /// </summary>
        public int MapIndex { get; set; }

        /// <summary>
        /// Owner key under which both answer coroutines are added to the current scene's coroutine
        /// runner; OnDispose disposes it.
        /// </summary>
        private ISObject _refSObject;

        private OpenGiftProxy _proxy;
        /// <summary>
        /// Prefabs for each block type, filled by CreateSequareByRandom and read by LoadSequare.
        /// Both dictionaries stay null until their loads finish.
        /// </summary>
        private Dictionary<SequareTypes, GameObject> _bigSequarePres;
        private Dictionary<SequareTypes, GameObject> _smallSequarePres;

        protected PlotCtrlWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Finds the option, cracked, broken, effect and start/end objects by path under this
        /// transform, so the paths must match the scene hierarchy.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Xuan_xiang_fang_kuai = BaseView.FindObject("选项方块", transform);
            SpallingPlot = BaseView.FindObject("选项方块/裂开", transform);
            BrokenPlot = BaseView.FindObject("选项方块/汉字主版本-开礼物9-小方块-破碎", transform);
            Gan_tan_hao_te_xiao = BaseView.FindObject("选项方块/感叹号特效", transform);
            StartPlot = BaseView.FindObject("悬浮草地/汉字主版本-开礼物9-起点方块", transform);
            EndPlot = BaseView.FindObject("悬浮草地/汉字主版本-开礼物9-终点方块", transform);
            Di_kuai_te_xiao = BaseView.FindObject("地块特效", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();

            // The proxy holds the target and current plot counts, the answer streak and the
            // results that the answer handlers update.
            _proxy = AppCore.Facade.GetProxy<OpenGiftProxy>("OpenGiftProxy");
            _refSObject = new ILRuntime.Redstone.SObjectInternal();
            _layerProp = 13;
            _layerHeight = 12;
            _default = 0;
            // The characters are looked up under the parent transform, not under this widget.
            _birdTf = BaseView.FindObject("[角色]/汉字@飞鸟_NOani_0", transform.parent).transform;
            StartPlotTf = StartPlot.transform;
            EndPlotTf = EndPlot.transform;
            GiftBoxAni = BaseView.FindObject("[角色]/汉字@吞吞怪2.0_NOani_0", transform.parent)
                .GetComponent<Animator>();
            // Reading .material gives this renderer its own material instance, so the queue change
            // does not alter the shared asset.
            BaseView.FindObject("汉字主版本_通用_新吞吞怪", GiftBoxAni.transform).GetComponent<SkinnedMeshRenderer>()
                .material.renderQueue = 3000;
            _duoBaoTf = BaseView.FindObject("[角色]/汉字@新多宝_日常服_NOani_0", transform.parent).transform;
            _duoBaoAni = _duoBaoTf.GetComponent<Animator>();
            _duoBaoHeadAni = BaseView.FindObject("汉字@新多宝_NOani_0", _duoBaoTf).GetComponent<Animator>();
            // The shadow is taken to be the character's last child.
            _duobaoShadow = _duoBaoTf.GetChild(_duoBaoTf.childCount - 1);
            // Keeps the broken block's first material so its fade can be reset to opaque in ReSet
            // and after the wrong-answer animation.
            _brokenPlotMaterial = BrokenPlot.GetComponent<MeshRenderer>().materials[0];

            Transform xuan_xiang_fang_kuai_tf = Xuan_xiang_fang_kuai.transform;
            // There are exactly three option blocks, the first three children of the option root.
            // SetInfo relies on this count because it fills three slots.
            var optionCount = 3;
            _optionPlots = new GameObject[optionCount];
            _optionPlotsItems = new OptionPlotItemWidget[optionCount];
            for (int i = 0; i < optionCount; i++)
            {
                _optionPlots[i] = xuan_xiang_fang_kuai_tf.GetChild(i).gameObject;
                _optionPlotsItems[i] = AddWidget<OptionPlotItemWidget>(_optionPlots[i].transform);
            }

            string mapPath = null;
            // Target counts 4, 6 and 8 pick map prefabs p0, p1 and p2 with MapIndex 0, 1 and 2.
            // Any other count leaves mapPath null for the Load below.
            switch (_proxy.GetTargetCount())
            {
                case 4:
                    MapIndex = 0;
                    mapPath = "opengiftsquarejump.seg/prefab/p0.prefab";
                    break;
                case 6:
                    MapIndex = 1;
                    mapPath = "opengiftsquarejump.seg/prefab/p1.prefab";
                    break;
                case 8:
                    MapIndex = 2;
                    mapPath = "opengiftsquarejump.seg/prefab/p2.prefab";
                    break;
                default:
                    break;
            }

            // Reads Result to load the map synchronously, then instantiates it under this widget.
            GameObject game_tree = Object.Instantiate(AppCore.Res.Load<GameObject>(mapPath).Result, transform);
            game_tree.SetActive(true);
            _targetPlotIndex = _proxy.GetTargetCount();
            _gardenPlotItems = new GardenPlotItemWidget[_targetPlotIndex];
            Transform garden_tree_tf = game_tree.transform;
            // The map's last child holds the cloud groups, matched to plots by child index. The
            // plot widgets are its first _targetPlotIndex children.
            Transform cloundObjPlotParentTf = garden_tree_tf.GetChild(garden_tree_tf.childCount - 1);
            Transform effectPlotParentTf = Di_kuai_te_xiao.transform;
            optionCount = effectPlotParentTf.childCount;
            GameObject[] effectPlots = new GameObject[1];
            // Shows the block-change effect holder, then hides its first child. The same
            // one-element array is passed to every plot's Init.
            App.Main.EffectManager.ShowHolders("方块变身特效", effectPlotParentTf.gameObject);
            for (int i = 0; i < 1; i++)
            {
                effectPlots[i] = effectPlotParentTf.GetChild(i).gameObject;
                effectPlots[i].SetActive(false);
            }

            for (int i = 0; i < _targetPlotIndex; i++)
            {
                _gardenPlotItems[i] = AddWidget<GardenPlotItemWidget>(garden_tree_tf.GetChild(i));
                _gardenPlotItems[i].Init(effectPlots, cloundObjPlotParentTf.GetChild(i).gameObject);
            }
            
            // Before any right answer, the return point sits 1.5 above the start plot.
            _lastPos = StartPlotTf.position;
            _lastPos.y += 1.5f;
            // The async load finishes later, so the block meshes appear after Initialize returns.
            CreateSequareByRandom();
        }

        /// <summary>
        /// Takes the option buttons off the TV remote before disposing the coroutine owner.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            UnbindTVButton();
            ((System.IDisposable)_refSObject)?.Dispose();
        }

        /// <summary>
        /// Stores the camera and the callbacks that the answer coroutines call. The callbacks may
        /// be null because they are invoked with ?., but the camera is dereferenced in every
        /// right-answer animation.
        /// </summary>
        public void Init(System.Action addCountCallback, System.Action<bool, Vector3> tipsBoxCallBack,
            Camera camera, System.Action showGuide, System.Action stopGuide, System.Action<Vector3, float> moveCamera)
        {
            _mainCamera = camera;
            _addCountCallback = addCountCallback;
            _tipsBoxCallBack = tipsBoxCallBack;
            _showGuide = showGuide;
            _stopGuide = stopGuide;
            _moveCamera = moveCamera;
        }

        /// <summary>
        /// Loads the big prefabs for every SequareTypes value in parallel, then the small ones, and
        /// fills the two dictionaries before laying blocks on the plots. SuppressCancellationThrow
        /// turns a cancelled Token into a flag instead of an exception. The IsDisposed checks after
        /// each await stop the work when the widget is torn down mid-load. Result i matches
        /// types[i], which is how each prefab reaches its key.
        /// </summary>
        private async void CreateSequareByRandom()
        {
            SequareTypes[] types = (SequareTypes[])System.Enum.GetValues(typeof(SequareTypes));
            UniTask<XPI.Res.IRes<GameObject>>[] bigFetchTasks = new UniTask<XPI.Res.IRes<GameObject>>[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                bigFetchTasks[i] = AppCore.Res.LoadAsync<GameObject>(GetBigSequarePrefabPath(types[i]), Token)
                    .AsUniTask();
            }

            var bigRst = await UniTask.WhenAll(bigFetchTasks)
                .SuppressCancellationThrow();
            
            var bigFetchedObjects = bigRst.Item2;
            
            if (IsDisposed)
            {
                return;
            }

            _bigSequarePres = new Dictionary<SequareTypes, GameObject>();
            for (int i = 0; i < types.Length; i++)
            {
                _bigSequarePres[types[i]] = bigFetchedObjects[i].Result;
            }

            // Reuses the same task array for the small prefab loads; the big results were already
            // copied out above.
            for (int i = 0; i < types.Length; i++)
            {
                bigFetchTasks[i] = AppCore.Res.LoadAsync<GameObject>(GetSmallSequarePrefabPath(types[i]), Token)
                    .AsUniTask();
            }

            var smallRst = await UniTask.WhenAll(bigFetchTasks)
                .SuppressCancellationThrow();
            
            var smallFetchedObjects = smallRst.Item2;
            
            if (IsDisposed)
            {
                return;
            }
            
            _smallSequarePres = new Dictionary<SequareTypes, GameObject>();
            for (int i = 0; i < types.Length; i++)
            {
                _smallSequarePres[types[i]] = smallFetchedObjects[i].Result;
            }

            // Only at this point are both dictionaries complete, which LoadSequare needs.
            LoadSequare(GenerateSequares(_targetPlotIndex));
        }
        
         /// <summary>
         /// Maps a block type to its big prefab. Types with no case, including the default, get the
         /// path assigned before the switch.
         /// </summary>
         private string GetBigSequarePrefabPath(SequareTypes type)
        {
            string path = "opengiftsquarejump.seg/prefab/sequare/big/汉字主版本-开礼物9-悬浮吐司.prefab";
            switch (type)
            {
                case SequareTypes.FlowerSequare:
                    path = "opengiftsquarejump.seg/prefab/sequare/big/汉字主版本-开礼物9-悬浮草地.prefab";
                    break;
                case SequareTypes.MilkSequare:
                    path = "opengiftsquarejump.seg/prefab/sequare/big/汉字主版本-开礼物9-悬浮牛奶盒.prefab";
                    break;
                case SequareTypes.IceSequare:
                    path = "opengiftsquarejump.seg/prefab/sequare/big/汉字主版本-开礼物9-悬浮冰块.prefab";
                    break;
                default:
                    break;
            }
            return path;
        }
        
        /// <summary>
        /// Same mapping for the small prefabs, with the same fallback path rule.
        /// </summary>
        private string GetSmallSequarePrefabPath(SequareTypes type)
        {
            string path = "opengiftsquarejump.seg/prefab/sequare/small/吐司小方块.prefab";
            switch (type)
            {
                case SequareTypes.FlowerSequare:
                    path = "opengiftsquarejump.seg/prefab/sequare/small/草地小方块.prefab";
                    break;
                case SequareTypes.MilkSequare:
                    path = "opengiftsquarejump.seg/prefab/sequare/small/牛奶盒小方块.prefab";
                    break;
                case SequareTypes.IceSequare:
                    path = "opengiftsquarejump.seg/prefab/sequare/small/冰块小方块.prefab";
                    break;
                default:
                    break;
            }
            return path;
        }

        /// <summary>
        /// Returns every SequareTypes value once in random order. For 6 or 8 it then appends
        /// sequareCount - 4 more types, chosen so that no two neighbours match. Any other count
        /// logs an error and returns null, which LoadSequare treats as nothing to build.
        /// </summary>
        public List<SequareTypes> GenerateSequares(int sequareCount)
        {
            switch (sequareCount)
            {
                case 4:
                case 6:
                case 8:
                    List<SequareTypes> generatedArray = new List<SequareTypes>(new List<SequareTypes>((SequareTypes[])System.Enum.GetValues(typeof(SequareTypes))));
                    ShuffleList(generatedArray);

                    if (sequareCount > 4)
                    {
                        GenerateAdditionalBridges(generatedArray, sequareCount - 4);
                    }

                    return generatedArray;
                default:
                    XPI.Log.Error("Bridge count must be 4, 6 or 8!");
                    return null;
            }
        }

        /// <summary>
        /// Appends additionalCount types drawn from a shuffled pool copied from the sequence, never
        /// repeating the previous element. Each pick leaves the pool, and the pool refills with all
        /// types once it is empty, so types repeat as little as the pool allows. Example: the
        /// sequence ends in Ice and additionalCount is 2. The first pick excludes Ice, say it is
        /// Milk; the second pick excludes Milk, which is already gone from the pool.
        /// </summary>
        private void GenerateAdditionalBridges(List<SequareTypes> sequence, int additionalCount)
        {
            List<SequareTypes> buffer = new List<SequareTypes>(sequence);
            ShuffleList(buffer);
            SequareTypes lastElement = sequence[sequence.Count - 1];

            for (int i = 0; i < additionalCount; i++)
            {
                List<SequareTypes> availableTypes = new List<SequareTypes>();
                foreach (SequareTypes type in buffer)
                {
                    if (type != lastElement)
                    {
                        availableTypes.Add(type);
                    }
                }

                // This happens when the pool's only remaining entries equal the last element.
                if (availableTypes.Count == 0)
                {
                    // Falls back to every type except the last one; the pool itself is not
                    // refilled here.
                    availableTypes.AddRange((SequareTypes[])System.Enum.GetValues(typeof(SequareTypes)));
                    availableTypes.Remove(lastElement);
                }

                SequareTypes selectedType = availableTypes[_random.Next(availableTypes.Count)];
                sequence.Add(selectedType);
                buffer.Remove(selectedType);
                lastElement = selectedType;

                if (buffer.Count == 0)
                {
                    buffer.AddRange((SequareTypes[])System.Enum.GetValues(typeof(SequareTypes)));
                }
            }
        }

        /// <summary>
        /// In-place Fisher–Yates shuffle: going from the end, each slot n swaps with a random index
        /// from 0 to n inclusive. With 3 items, n=2 swaps with k in 0..2, then n=1 swaps with k in
        /// 0..1. Lists of 0 or 1 items stay as they are.
        /// </summary>
        private void ShuffleList(List<SequareTypes> list)
        {
            int n = list.Count;
            while (n > 1)
            {
                n--;
                int k = _random.Next(n + 1);
                SequareTypes value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }

        /// <summary>
        /// Entry i of the sequence gets one big and one small instance parented to garden plot i,
        /// and both are handed to that plot through ChangeSequare.
        /// </summary>
        private void LoadSequare(List<SequareTypes> sequares)
        {
            if (sequares == null)
            {
                return;
            }

            // Logs the chosen order as one warning line.
            string tmp = "Sequare Sequence: ";
            foreach (var sequare in sequares)
            {
                tmp += sequare.ToString() + " ";
            }

            XPI.Log.Warning(tmp);
            for (int i = 0; i < sequares.Count; i++)
            {
                // Both lookups expect CreateSequareByRandom to have filled every type.
                _bigSequarePres.TryGetValue(sequares[i], out var bigSequarePre);
                var bigSequare = Object.Instantiate(bigSequarePre, _gardenPlotItems[i].transform);
                _smallSequarePres.TryGetValue(sequares[i], out var smallSequarePre);
                var smallSequare = Object.Instantiate(smallSequarePre, _gardenPlotItems[i].transform);
                _gardenPlotItems[i].ChangeSequare(sequares[i], bigSequare, smallSequare);
            }
        }


        /// <summary>
        /// Gives the right word and two wrong ones to the three option items in an order from
        /// _proxy.OutOfOrder. It then moves the items onto the current plot's option anchors and
        /// binds them to the TV remote. wrongWords needs at least two entries.
        /// </summary>
        public void SetInfo(string rightWord, string[] wrongWords)
        {
            var length = _optionPlotsItems.Length;
            // Starts as 0,1,2. Whatever order OutOfOrder leaves decides which item gets the right
            // word (slot 0) and which get wrongWords[0] and wrongWords[1].
            var randomOrder = new int[length];
            for (int i = 0; i < length; i++)
            {
                randomOrder[i] = i;
            }

            _rightWord = rightWord;
            _proxy.OutOfOrder(randomOrder);
            _rightPlotItem = _optionPlotsItems[randomOrder[0]];
            _rightPlotItem.SetInfo(RightClick, rightWord);
            _optionPlotsItems[randomOrder[1]].SetInfo(ErrorClick, wrongWords[0]);
            _optionPlotsItems[randomOrder[2]].SetInfo(ErrorClick, wrongWords[1]);
            
            // Hides the cracked and broken blocks from an earlier wrong answer and restores the
            // broken block's opacity.
            ReSet();
            Transform itemTf = null;

            for (int i = 0; i < length; i++)
            {
                OptionPlotItemWidget item = _optionPlotsItems[i];
                item.ShowPlot();
                itemTf = item.transform;
                // Option i goes to the i-th option anchor of the plot at the proxy's current
                // count, so that count must be below the plot count.
                Transform pos = _gardenPlotItems[_proxy.GetCurrentCount()].OptionPosArray[i];
                itemTf.position = pos.position;
                itemTf.eulerAngles = pos.eulerAngles;
                // A zero-duration tween that sets local z to 5 after the anchor pose is copied.
                itemTf.DOLocalMoveZ(5f, 0f).SetLink(itemTf.gameObject);
            }

            BindTVButton();
        }
        
        public Vector3 GetRightPlotItemPos()
        {
            return _rightPlotItem.transform.position;
        }

        public void SetCanClick(bool canClick)
        {
            for (int i = 0; i < _optionPlotsItems.Length; i++)
            {
                _optionPlotsItems[i].SetCanClick(canClick);
            }
        }

        /// <summary>
        /// Starts the walk trigger on the body and head animators. After 0.25 s it turns the
        /// character about the Y axis toward the current plot's first option anchor while the
        /// shadow rotates to 90 degrees on X.
        /// </summary>
        public void LookPlot()
        {
            _duoBaoAni.SetTrigger("Walk");
            _duoBaoHeadAni.SetTrigger("Walk");
            _duoBaoTf.DOLookAt(_gardenPlotItems[_proxy.GetCurrentCount()].OptionPosArray[0].transform.position, 0.5f, AxisConstraint.Y)
                .SetDelay(0.25f).SetEase(Ease.Linear).SetLink(_duoBaoTf.gameObject);
            _duobaoShadow.DOLocalRotate(new Vector3(90, 0, 0), 0.3f).SetDelay(0.25f).SetEase(Ease.Linear)
                .SetLink(_duobaoShadow.gameObject);
        }

        private void DuoBaoEffectSwitch(bool active)
        {
        }

        /// <summary>
        /// Removes all TV bindings and hides the tip image, then hands the rest to
        /// PlayRightAnimation on the scene coroutine runner. If there is no current scene, the
        /// animation never starts.
        /// </summary>
        private void RightClick(OptionPlotItemWidget plotItem)
        {
            UnbindTVButton();
            _proxy.TipsImageSwitch(false);
            AppCore.Facade.SendNotification("opengiftsquarejumpcmds_show_finish_quest");

            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, PlayRightAnimation(plotItem));
        }

        /// <summary>
        /// Right-answer sequence: records the result, jumps the character onto the clicked option,
        /// snaps the garden plot there and clears the options. It then either steps on toward the
        /// next plot or jumps to the end plot. isLastPlot is read before AddCurrentCount, so with 4
        /// plots it is true while the count is 3.
        /// </summary>
        private System.Collections.IEnumerator PlayRightAnimation(OptionPlotItemWidget plotItem)
        {
            _proxy.StreakOfCorrectAnswers++;
            _proxy.OpenGiftAnswerData(AnswerResultType.答对);
            var isLastPlot = _proxy.GetCurrentCount() >= _targetPlotIndex - 1;
            _stopGuide?.Invoke();
            SetCanClick(false);
            _tipsBoxCallBack?.Invoke(false, Vector3.zero);
            Transform targetTf = plotItem.transform;
            Vector3 targetPos = targetTf.position;
            // The landing point is 0.43 above the option's pivot.
            targetPos.y += 0.43f;
            _ = _mainCamera.transform.parent;
            _duoBaoAni.Play("汉字多宝_开礼物9_翻跟斗跳方块");
            _duoBaoHeadAni.Play("汉字多宝_开礼物9_翻跟斗跳方块");
            yield return Coro.Wait(0.16f);
            
            // The character stays on _layerHeight from takeoff until 1.3 s after the plot appears.
            _duoBaoTf.gameObject.SetLayer(_layerHeight, true);
            DuoBaoEffectSwitch(true);
            _duoBaoTf.DOJump(targetPos, 2.5f, 1, 0.5f).SetLink(_duoBaoTf.gameObject);
            // The shadow shrinks to zero at takeoff and grows back 0.4 s in, just before the 0.5 s
            // jump ends.
            _duobaoShadow.DOScale(0, 0.03f).SetEase(Ease.Linear).SetLink(_duobaoShadow.gameObject);
            _duobaoShadow.DOScale(1, 0.1f).SetDelay(0.4f).SetEase(Ease.Linear).SetLink(_duobaoShadow.gameObject);
            GardenPlotItemWidget gardenPlotItem = _gardenPlotItems[_proxy.GetCurrentCount()];
            Transform plotTf = gardenPlotItem.gameObject.transform;
            var absPos = plotTf.position;
            // Moves the garden plot to 0.58 above the clicked option by parenting it to the
            // option, setting the local offset, then restoring the old parent. SetParent keeps
            // world position by default, so the new spot survives the reparent.
            Transform cachedTf = plotTf.parent;
            plotTf.SetParent(targetTf);
            var newPlotLocalPos = Vector3.zero;
            newPlotLocalPos.y = 0.58f;
            plotTf.localPosition = newPlotLocalPos;
            plotTf.SetParent(cachedTf);

            if (!isLastPlot)
            {
                // The camera heads to the midpoint between this plot's camera point and the next
                // plot's first option anchor.
                var mid = GetBetweenPoint(gardenPlotItem.CameraPoint.position,
                    _gardenPlotItems[_proxy.GetCurrentCount() + 1].OptionPosArray[0].position, 0.5f);
                _mainCamera.transform.DOMove(mid, 1.5f).SetLink(_mainCamera.gameObject);
            }
            
            yield return Coro.Wait(0.5f);
            AppCore.Facade.SendNotification("opengiftcommoncmds_up_progress_bar");
            DuoBaoEffectSwitch(false);
            AppCore.Facade.GetProxy<OpenGiftProxy>("OpenGiftProxy").PlayWordAudio(_rightWord);
            
            // The other options hide over 0.3 s; the clicked one uses HidePlot's default.
            for (int i = 0; i < _optionPlotsItems.Length; i++)
            {
                if (_optionPlotsItems[i] != plotItem)
                {
                    _optionPlotsItems[i].HidePlot(0.3f);
                }
            }

            plotItem.HidePlot();
            gardenPlotItem.SetEffect();
            gardenPlotItem.SetEffectLayer(_layerHeight);
            gardenPlotItem.gameObject.SetActive(true);
            Audio.Sound.Play("opengiftsquarejump.seg/audio/sound/sfxcggg01125.ogg");
            float cameraFloat = 0;
            // A 0.5 s tween used as a timer: on each update it keeps the character at the plot's
            // position.
            DOTween.To(()=> cameraFloat, x=> cameraFloat = cameraFloat, 10, 0.5f)
                .OnUpdate(() =>
                {
                    _duoBaoTf.position = plotTf.position;
                })
                .SetUpdate(false)
                .SetLink(_duoBaoTf.gameObject)
                .SetLink(plotTf.gameObject);
            yield return Coro.Wait(0.5f);
            // Scatters the clouds of this plot once the character has settled.
            CloundAnimation(gardenPlotItem.CloundObj.transform.GetComponentsInChildren<MeshRenderer>(), plotTf);

            // Every third correct answer in a row sends the likes notification with the streak,
            // and at 6 the streak restarts at 0. Example: six right answers send it at 3 and 6,
            // and the next one comes three answers later.
            if (_proxy.StreakOfCorrectAnswers > 0 && _proxy.StreakOfCorrectAnswers % 3 == 0)
            {
                AppCore.Facade.SendNotification("settlementcmds_show_continuous_likes", _proxy.StreakOfCorrectAnswers);
                if (_proxy.StreakOfCorrectAnswers >= 6)
                {
                    _proxy.StreakOfCorrectAnswers = 0;
                }
            }
            
            // Later wrong answers fly the character back here.
            _lastPos = plotTf.position;
            Audio.Sound.Play("opengiftsquarejump.seg/audio/sound/sfxcggg01126.ogg");
            yield return Coro.Wait(1.30f);
            
            gardenPlotItem.gameObject.SetLayer(_default, true);
            gardenPlotItem.SetEffectLayer(_layerProp);
            _duoBaoTf.gameObject.SetLayer(_layerProp, true);

            // For a non-final plot: face the next plot, then show the tip box at the plot just
            // finished, read before the count advances.
            if (!isLastPlot)
            {
                _duoBaoAni.SetTrigger("Walk");
                _duoBaoHeadAni.SetTrigger("Walk");
                yield return Coro.Wait(0.2f);
                _duoBaoTf.DOLookAt(
                        _gardenPlotItems[_proxy.GetCurrentCount() + 1].OptionPosArray[0].transform.position, 0.5f, AxisConstraint.Y)
                    .SetEase(Ease.Linear).SetLink(_duoBaoTf.gameObject);
                yield return Coro.Wait(0.5f);
                _duoBaoAni.SetTrigger("Idle");
                _duoBaoHeadAni.SetTrigger("Idle");
                var showPos = _gardenPlotItems[_proxy.GetCurrentCount()].TipsBoxPoint.position;
                _proxy.AddCurrentCount();
                _tipsBoxCallBack?.Invoke(true, showPos);
                _addCountCallback?.Invoke();
                _showGuide?.Invoke();
            }
            else
            {
                // For the final plot: raise every child skinned material of the character to
                // render queue 3030 and look at child 3 of the plot. The camera moves toward child
                // 2 of the end plot, and the character jumps to 1.7 above and 0.5 lower in x than
                // the end plot while the gift box plays Scare.
                Material[] materials = null;
                SkinnedMeshRenderer skinned = null;
                for (int i = 0; i < _duoBaoTf.childCount; i++)
                {
                    skinned = _duoBaoTf.GetChild(i).GetComponent<SkinnedMeshRenderer>();
                    if (skinned != null)
                    {
                        // skinned.materials returns per-renderer copies, so the queue change does
                        // not alter shared assets.
                        materials = skinned.materials;
                        for (int j = 0; j < materials.Length; j++)
                        {
                            materials[j].renderQueue = 3030;
                        }
                    }
                }

                _stopGuide?.Invoke();
                _duoBaoTf.DOLookAt(plotTf.GetChild(3).position, 0.5f, AxisConstraint.Y).SetEase(Ease.Linear)
                    .SetLink(_duoBaoTf.gameObject);
                _moveCamera?.Invoke(EndPlotTf.GetChild(2).position, 2.5f);
                targetPos = EndPlotTf.position;
                targetPos.y += 1.7f;
                targetPos.x -= 0.5f;
                _proxy.AddCurrentCount();
                Audio.Sound.Play("opengiftsquarejump.seg/audio/sound/sfxcggg01064.ogg");
                _duoBaoAni.SetTrigger("JumpBack2");
                _duoBaoHeadAni.SetTrigger("JumpBack2");
                yield return Coro.Wait(0.2f);
                _duoBaoTf.DOJump(targetPos, 1.5f, 1, 0.5f).SetLink(_duoBaoTf.gameObject);
                _duobaoShadow.DOScale(0, 0.03f).SetEase(Ease.Linear).SetLink(_duobaoShadow.gameObject);
                _duobaoShadow.DOScale(1, 0.1f).SetDelay(0.4f).SetEase(Ease.Linear)
                    .SetLink(_duobaoShadow.gameObject);
                GiftBoxAni.SetTrigger("Scare");
                yield return Coro.Wait(0.5f);
                _addCountCallback?.Invoke();
                _duoBaoTf.gameObject.SetLayer(_layerProp, true);
            }
        }

        /// <summary>
        /// Returns the point at percent of the way along the straight line from start to end; start
        /// (0,0,0), end (4,0,0) and 0.5 give (2,0,0). Equal points give start, since normalizing a
        /// zero vector yields zero.
        /// </summary>
        private Vector3 GetBetweenPoint(Vector3 start, Vector3 end, float percent = 0.5f)
        {
            Vector3 direction = (end - start).normalized;
            float distance = Vector3.Distance(start, end);
            return direction * (distance * percent) + start;
        }

        /// <summary>
        /// Each cloud renderer slides to local X of plus or minus 25 over 4 s and fades out in 1 s.
        /// The sign of the Y component of the cross product of the plot's forward and the offset to
        /// the cloud picks the side. In Unity's left-handed space a cloud on the plot's right gives
        /// y above zero and goes to +25, while one on the left goes to -25.
        /// </summary>
        private void CloundAnimation(MeshRenderer[] tfs, Transform plotTf)
        {
            Transform cloundTf = null;
            for (int i = 0; i < tfs.Length; i++)
            {
                cloundTf = tfs[i].transform;
                var cross = Vector3.Cross(plotTf.forward, cloundTf.position - plotTf.position);
                
                if (cross.y < 0)
                    cloundTf.DOLocalMoveX(-25, 4).SetEase(Ease.Linear).SetLink(cloundTf.gameObject);
                else
                    cloundTf.DOLocalMoveX(25, 4).SetEase(Ease.Linear).SetLink(cloundTf.gameObject);
                // .material gives each cloud its own material instance for the fade.
                tfs[i].material.DOFade(0, 1).SetEase(Ease.Linear).SetLink(cloundTf.gameObject);
            }

            Audio.Sound.Play("opengiftsquarejump.seg/audio/sound/sfxcggg01063.ogg");
        }

        public void DuoBaoTalk()
        {
            _duoBaoAni.SetTrigger("Talk");
            _duoBaoHeadAni.SetTrigger("Talk");
        }

        public void DuoBaoIdle()
        {
            _duoBaoAni.SetTrigger("Idle");
            _duoBaoHeadAni.SetTrigger("Idle");
        }

        /// <summary>
        /// Resets the streak, records a wrong answer, marks the round as not all right, shows the
        /// tip with the right word and stores the right word as a wrong word for the course. Only
        /// the clicked block leaves the TV remote, so the other two stay selectable.
        /// </summary>
        private void ErrorClick(OptionPlotItemWidget plotItem)
        {
            _proxy.StreakOfCorrectAnswers = 0;
            _proxy.OpenGiftAnswerData(AnswerResultType.答错);
            UnbindTVButton(plotItem.gameObject);
            _proxy.isAllRight = false;
            _proxy.TipsImageSwitch(true, _rightWord);
            AppCore.Facade.GetProxy<StorageLearningDataProxy>("StorageLearningDataProxy").SetCourseWrongWord(_rightWord);
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, PlayErrorAnimation(plotItem));
        }

        /// <summary>
        /// Wrong-answer sequence: the character jumps onto the clicked block, which cracks and
        /// breaks under it. A bird flies in below, carries the character back to _lastPos and
        /// leaves, and then clicks, TV focus and the guide return. The cracked and broken blocks
        /// are first moved to the clicked block's pose.
        /// </summary>
        private System.Collections.IEnumerator PlayErrorAnimation(OptionPlotItemWidget plotItem)
        {
            _stopGuide?.Invoke();
            SetCanClick(false);
            _tipsBoxCallBack?.Invoke(false, Vector3.zero);
            Transform targetTf = plotItem.transform;
            Vector3 targetPos = targetTf.position;
            Vector3 euler = targetTf.eulerAngles;
            SpallingPlot.transform.position = targetPos;
            SpallingPlot.transform.eulerAngles = euler;
            Transform brokenPlotTf = BrokenPlot.transform;
            brokenPlotTf.position = targetPos;
            brokenPlotTf.eulerAngles = euler;
            // The landing point is 0.4 above the block.
            targetPos.y += 0.4f;
            _duoBaoTf.gameObject.SetLayer(_layerHeight, true);
            _duoBaoAni.Play("汉字多宝_开礼物9_翻跟斗跳方块");
            _duoBaoHeadAni.Play("汉字多宝_开礼物9_翻跟斗跳方块");
            yield return Coro.Wait(0.16f);
            DuoBaoEffectSwitch(true);
            _duoBaoTf.DOJump(targetPos, 2.5f, 1, 0.53f).SetLink(_duoBaoTf.gameObject);
            _duobaoShadow.DOScale(0, 0.03f).SetEase(Ease.Linear).SetLink(_duobaoShadow.gameObject);
            _duobaoShadow.DOScale(1, 0.1f).SetDelay(0.4f).SetEase(Ease.Linear).SetLink(_duobaoShadow.gameObject);
            yield return Coro.Wait(0.53f);
            DuoBaoEffectSwitch(false);
            plotItem.HidePlot();
            SpallingPlot.SetActive(true);
            ShowRiskLabelEffect(targetPos);
            for (int i = 0; i < _optionPlots.Length; i++)
            {
                _optionPlots[i].SetLayer(_default, true);
            }

            // The bird stops 2.1 below the block's pivot (0.4 up, then 2.5 down) after starting 10
            // to the right and 2 above it.
            targetPos.y -= 2.5f;
            Vector3 birdShowPos = targetTf.position;
            birdShowPos.x += 10;
            birdShowPos.y += 2.0f;
            _birdTf.position = birdShowPos;
            _birdTf.gameObject.SetActive(true);
            _birdTf.DOMove(targetPos, 1f).SetEase(Ease.Linear).SetLink(_birdTf.gameObject);
            Audio.Sound.Play("opengiftsquarejump.seg/audio/sound/sfxcggg01060.ogg");
            // The bird's exit point is 15 left of and 3 below the block.
            birdShowPos.x -= 25;
            birdShowPos.y -= 5f;
            _duoBaoAni.SetTrigger("Shake");
            _duoBaoHeadAni.SetTrigger("Shake");
            Audio.Sound.Play("opengiftsquarejump.seg/audio/sound/sfxcggg01057.ogg");
            yield return Coro.Wait(0.5f);
            _duoBaoAni.SetTrigger("Down");
            _duoBaoHeadAni.SetTrigger("Down");
            Audio.Sound.Play("opengiftsquarejump.seg/audio/sound/sfxcggg01059.ogg");
            SpallingPlot.SetActive(false);
            BrokenPlot.SetActive(true);
            Audio.Sound.Play("opengiftsquarejump.seg/audio/sound/sfxcggg01058.ogg");
            _duobaoShadow.localScale = Vector3.zero;
            brokenPlotTf.DOLocalMoveY(brokenPlotTf.localPosition.y - 1, 0.3f).SetEase(Ease.Linear).SetLink(BrokenPlot);
            _brokenPlotMaterial.DOFade(0, 0.3f).SetEase(Ease.Linear).SetLink(BrokenPlot);
            // The character sinks to 1.4 below the block, 0.7 above the bird's stop point.
            targetPos.y += 0.7f;
            _duoBaoTf.DOMoveY(targetPos.y, 0.5f).SetEase(Ease.Linear).SetLink(_duoBaoTf.gameObject);
            yield return Coro.Wait(0.3f);
            _duoBaoAni.SetTrigger("Sit");
            _duoBaoHeadAni.SetTrigger("Sit");
            Audio.Sound.Play("opengiftsquarejump.seg/audio/sound/sfxcggg01061.ogg");
            yield return Coro.Wait(0.2f);
            BrokenPlot.SetActive(false);
            // Restores opacity at once, ready for the next break.
            _brokenPlotMaterial.DOFade(1, 0).SetLink(BrokenPlot);
            // Parenting to the bird lets the character ride it back to _lastPos; after the 0.5 s
            // flight the character moves to the bird's parent.
            _duoBaoTf.SetParent(_birdTf);
            _birdTf.DOMove(_lastPos, 0.5f).SetEase(Ease.Linear).SetLink(_birdTf.gameObject);
            _duoBaoAni.SetTrigger("JumpBack");
            _duoBaoHeadAni.SetTrigger("JumpBack");
            Audio.Sound.Play("opengiftsquarejump.seg/audio/sound/sfxcggg01062.ogg");
            yield return Coro.Wait(0.5f);
            _duoBaoTf.SetParent(_birdTf.parent);
            yield return Coro.Wait(0.01f);
            targetPos = _lastPos;
            // On the first plot the return point gets 0.6 more height.
            if (_proxy.GetCurrentCount() == 0)
            {
                targetPos.y += 0.6f;
            }

            _duoBaoTf.DOJump(targetPos, 1, 1, 0.5f).SetLink(_duoBaoTf.gameObject);
            _duobaoShadow.DOScale(1, 0.1f).SetDelay(0.4f).SetEase(Ease.Linear).SetLink(_duobaoShadow.gameObject);
            _birdTf.DOMove(birdShowPos, 0.75f).SetEase(Ease.Linear).SetLink(_birdTf.gameObject);
            yield return Coro.Wait(0.5f);
            _duoBaoTf.gameObject.SetLayer(_layerProp, true);
            yield return Coro.Wait(0.25f);
            _birdTf.gameObject.SetActive(false);
            // The tip box goes to the last finished plot's point, or to the zero vector before any
            // plot is done.
            if (_proxy.GetCurrentCount() > 0)
            {
                _tipsBoxCallBack?.Invoke(true, _gardenPlotItems[_proxy.GetCurrentCount() - 1].TipsBoxPoint.position);
            }
            else
            {
                _tipsBoxCallBack?.Invoke(true, Vector3.zero);
            }

            SetCanClick(true);
            SetDefaultButton();
            // The blocks return to _layerProp after spending the fall on _default.
            for (int i = 0; i < _optionPlots.Length; i++)
            {
                _optionPlots[i].SetLayer(_layerProp, true);
            }

            _showGuide?.Invoke();
        }

        /// <summary>
        /// Plays a sound, moves Gan_tan_hao_te_xiao to targetPos and hides then shows its effect
        /// holders.
        /// </summary>
        private void ShowRiskLabelEffect(Vector3 targetPos)
        {
            /*错误答案感叹号特效*/
            Audio.Sound.Play("opengiftsquarejump.seg/audio/sound/sfxcggg01124.ogg");
            Gan_tan_hao_te_xiao.transform.position = targetPos;
            
            App.Main.EffectManager.HideHolders("感叹号特效", Gan_tan_hao_te_xiao);
            App.Main.EffectManager.ShowHolders("感叹号特效", Gan_tan_hao_te_xiao);
        }

        /// <summary>
        /// Called from SetInfo before each question.
        /// </summary>
        private void ReSet()
        {
            SpallingPlot.SetActive(false);
            BrokenPlot.SetActive(false);
            _brokenPlotMaterial.DOFade(1, 0).SetLink(BrokenPlot);
        }

        /// <summary>
        /// Deactivates the character's GameObject through its body Animator.
        /// </summary>
        public void HideDuoBao()
        {
            _duoBaoAni.gameObject.SetActive(false);
        }

        #region TV RemoteControl

        /// <summary>
        /// On TV builds, unregisters every option item from the remote's default manifest and hides
        /// the cursor. The Unity null check on the first item's GameObject skips unregistering once
        /// that object is destroyed.
        /// </summary>
        private void UnbindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                if (_optionPlotsItems != null && null != _optionPlotsItems[0].gameObject)
                {
                    var count = _optionPlotsItems.Length;
                    for (int i = 0; i < count; i++)
                    {
                        UnbindTVButton(_optionPlotsItems[i].gameObject);
                    }
                }

                RemoteControlManager.IsShowCursor = false;
            }
        }

        /// <summary>
        /// Unregisters one object from the default manifest and hides the cursor; off TV it does
        /// nothing.
        /// </summary>
        private void UnbindTVButton(GameObject obj)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification(
                    "tvremotecontrollercmds_remove_button",
                    TVRemoteProxy.DefaultManifestName, obj);

                RemoteControlManager.IsShowCursor = false;
            }
        }

        /// <summary>
        /// Asks the remote to restore its default item, sent without an object argument, unlike the
        /// call in BindTVButton.
        /// </summary>
        private void SetDefaultButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification(
                    "tvremotecontrollercmds_set_default_item",
                    TVRemoteProxy.DefaultManifestName);
            }
        }

        /// <summary>
        /// On TV builds, registers the three option items and picks the one with the greatest world
        /// x as the focused default. It then sets explicit navigation with wrap-around and shows
        /// the cursor. Ties keep the earlier item, so x values 1, 3, 3 make item 1 the default.
        /// </summary>
        public void BindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                var count = _optionPlotsItems.Length;
                var bindButtons = new GameObject[count];
                GameObject defaultItem = _optionPlotsItems[0].gameObject;
                var maxX = defaultItem.transform.position.x;

                for (int i = 0; i < count; i++)
                {
                    bindButtons[i] = _optionPlotsItems[i].gameObject;
                    var x = bindButtons[i].transform.position.x;
                    if (x > maxX)
                    {
                        maxX = x;
                        defaultItem = bindButtons[i];
                    }
                }

                AppCore.Facade.SendNotification(
                    "tvremotecontrollercmds_add_buttons",
                    TVRemoteProxy.DefaultManifestName, bindButtons);
                AppCore.Facade.SendNotification(
                    "tvremotecontrollercmds_set_default_item",
                    TVRemoteProxy.DefaultManifestName, defaultItem);
                AppCore.Facade.SendNotification(
                    "tvremotecontrollercmds_set_navigation_mode",
                    TVRemoteProxy.DefaultManifestName, 0,
                    RemoteControlNavigation.Mode.Explicit);
                AppCore.Facade.SendNotification(
                    "tvremotecontrollercmds_set_warp_around",
                    TVRemoteProxy.DefaultManifestName, 0, true);
                RemoteControlManager.IsShowCursor = true;
            }
        }

        #endregion
    }
}
