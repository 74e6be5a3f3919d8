/*
 * Runs the hat-throwing round. It finds the scene parts by path, builds one item pool per child of
 * the pool container, and hands hat spawning and input to an OperaterThrowControl_Widget on the
 * same transform. Targets come from the pools listed in _preTargetIndex, a queue that gains a
 * batch of indices 0–4, in the order OutOfOrder returns, whenever it runs out. InitGame places one
 * guide target. When that target is hit, ChangeWearNum ends the guide through the throw control,
 * which calls InvokeGenerate to put a target at every start position. When all targets are gone
 * after that level, RemoveTargetList sends the finish notification, spawns the end show and runs
 * the finish callback.
 */
using Babybus.Evo.ScriptEngine;
using ILRuntime.Redstone;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using DG.Tweening;
using App.Main;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5343
{
    /// <summary> Interaction_0x5343_Widget </summary>
    public class Interaction_0x5343_Widget : InteractionBaseWidget
    {
        public GameObject CameraPos { get; private set; }
        public GameObject Hats { get; private set; }
        public GameObject Pools { get; private set; }
        public GameObject PointLeft { get; private set; }
        public GameObject PointRight { get; private set; }
        public GameObject HatPrefabs { get; private set; }
        public GameObject GuidePos { get; private set; }
        public GameObject StartShowPos { get; private set; }
        public GameObject EndShowPos { get; private set; }
        public GameObject MoveFarDis { get; private set; }
        protected Interaction_0x5343_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPos = BaseView.FindObject("千_小游戏/CameraPos", transform);
            Hats = BaseView.FindObject("千_小游戏/Hats", transform);
            Pools = BaseView.FindObject("千_小游戏/池子", transform);
            PointLeft = BaseView.FindObject("千_小游戏/PointLeft", transform);
            PointRight = BaseView.FindObject("千_小游戏/PointRight", transform);
            HatPrefabs = BaseView.FindObject("千_小游戏/帽子们", transform);
            GuidePos = BaseView.FindObject("千_小游戏/GuidePos", transform);
            StartShowPos = BaseView.FindObject("千_小游戏/StartShowPos", transform);
            EndShowPos = BaseView.FindObject("千_小游戏/EndShowPos", transform);
            MoveFarDis = BaseView.FindObject("千_小游戏/MoveFarDis", transform);
        }

        private float _levelMoveTime = 9;
        /// <summary>
        /// Only the length is read: with one entry, the hat desk is lowered as soon as _level
        /// reaches 1.
        /// </summary>
        private int[] _levelTargetNum = new int[] {5};
        private float _levelIntervalTime = 3;
        private Transform[] _oneLevelPosTFs;
        private Transform[] _broderTF;
        private Transform[] _endShowPosTFs;
        public OperaterThrowControl_Widget operaterThrowControl_Widget;
        private ItemPoolWidget[] _targetPools;
        /// <summary>
        /// Every target still on screen, end-show targets included; RemoveTargetList shrinks it and
        /// ends the round once it is empty.
        /// </summary>
        public List<ShootTargetWidget> curShowTargetList = new List<ShootTargetWidget>();
        /// <summary>
        /// Targets that can still take a hat. It is the source of the auto-throw aim and of the
        /// guide arrow, and ChangeWearNum empties it.
        /// </summary>
        public List<ShootTargetWidget> canShootTargetList = new List<ShootTargetWidget>();
        private int _level;
        private ShootTargetWidget _guideTarget;
        /// <summary>
        /// Queue of pool indices; _spawnNum is the read position in it.
        /// </summary>
        private List<int> _preTargetIndex = new List<int>();
        private int _spawnNum = 0;
        private ISObject _refSObject;
        private string _character;
        /// <summary>
        /// True for 0.5 s after InvokeGenerate; during that time the throw control's auto-throw
        /// does nothing.
        /// </summary>
        public bool isShootReady = false;
        private int[] _types;
        public const string AB = "z_0x5343.seg/prefab/interaction_0x5343.prefab";

        protected override void Initialize()
        {
            base.Initialize();
            _refSObject = new SObjectInternal();
            _oneLevelPosTFs = new Transform[StartShowPos.transform.childCount];
            for (int i = 0;i < _oneLevelPosTFs.Length; i++)
            {
                _oneLevelPosTFs[i] = StartShowPos.transform.GetChild(i);
            }

            _broderTF = new Transform[2];
            _broderTF[0] = PointLeft.transform;
            _broderTF[1] = PointRight.transform;

            _endShowPosTFs = new Transform[EndShowPos.transform.childCount];
            for (int i =0;i< _endShowPosTFs.Length; i++)
            {
                _endShowPosTFs[i] = EndShowPos.transform.GetChild(i);
            }

            // Pool i serves target type i, and queued indices run from 0 to 4, so the pool
            // container needs at least five children.
            _targetPools = new ItemPoolWidget[Pools.transform.childCount];
            for (int i = 0;i< _targetPools.Length; i++)
            {
                ItemPoolWidget ipw = this.AddWidget<ItemPoolWidget>(Pools.transform.GetChild(i));
                _targetPools[i] = ipw;
            }
            operaterThrowControl_Widget = this.AddWidget<OperaterThrowControl_Widget>(transform);
            // Hat prefabs, the desk parent and the far-limit marker go to the throw control, which
            // spawns and throws the hats.
            operaterThrowControl_Widget.InitOperateThrow(this, HatPrefabs, Hats.transform,MoveFarDis.transform);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _refSObject?.Dispose();
        }

        public void Init(string character, System.Action finish)
        {
            base.Init(finish);
            _character = character;
        }

        /// <summary>
        /// Order matters: hats are prepared first, then ResetGenerate refills the target queue,
        /// which GeneratorGuideOne reads at index 0.
        /// </summary>
        public void InitGame()
        {
            operaterThrowControl_Widget.InitHats();
            ResetGenerate();
            GeneratorGuideOne();
        }

        /// <summary>
        /// Lowering _level to 0 here is what later lets the guide target's removal pass without
        /// ending the game. Raising the desk starts input once its tween ends.
        /// </summary>
        public void StartGame()
        {
            _level = 0;
            operaterThrowControl_Widget.IsShowHatsDesk(true);
        }

        public void InvokeGenerate()
        {
            isShootReady = true;
            for (int i = 0; i < _oneLevelPosTFs.Length; i++)
            {
                GeneratorOneLevel(_oneLevelPosTFs[i]);
            }
            // An empty tween used as a 0.5 s timer that ends the shoot-ready window; SetLink stops
            // it with the object.
            DOTween.To(() => 0, x => { }, 1, 0.5f).OnComplete(() => {
                isShootReady = false;
            }).SetLink(gameObject);
        }

        private void ResetGenerate()
        {
            isShootReady = false;
            curShowTargetList.Clear();
            canShootTargetList.Clear();
            _preTargetIndex.Clear();
            // Once _spawnNum is 0 it equals the count of the cleared queue, so GetRandomTargetType
            // refills it.
            _spawnNum = 0;
            GetRandomTargetType();
        }

        public void StopSpeak()
        {
            _guideTarget.SetAnim("Idle");
        }

        private void GetRandomTargetType()
        {
            // Adds a batch only when every queued index has been used. For example, after five
            // spawns _spawnNum 5 equals Count 5, so five more are appended, and each run of five
            // spawns draws from each pool once.
            if (_spawnNum == _preTargetIndex.Count)
            {
                _types = new int[] { 0, 1, 2, 3, 4 };
                var randoms = _types.OutOfOrder<int>();
                _preTargetIndex.AddRange(randoms);
            }
        }

        private void GeneratorGuideOne()
        {
            ShootTargetWidget spawn = _targetPools[_preTargetIndex[_spawnNum]].GetItemByType<ShootTargetWidget>();
            // The guide target is kept so StopSpeak can set it back to Idle.
            _guideTarget = spawn;
            spawn.InitFixedPosTarget(GuidePos.transform,RemoveTargetList,true);
            spawn.LoadCharacterEffect(_character, _preTargetIndex[_spawnNum]);
            curShowTargetList.Add(spawn);
            canShootTargetList.Add(spawn);
            _spawnNum++;
            GetRandomTargetType();
        }

        private void GeneratorOneLevel(Transform posTf)
        {
            ShootTargetWidget spawn = _targetPools[_preTargetIndex[_spawnNum]].GetItemByType<ShootTargetWidget>();
            // The flag passed here is true only for the guide target.
            spawn.InitFixedPosTarget(posTf, RemoveTargetList, false);
            spawn.LoadCharacterEffect(_character, _preTargetIndex[_spawnNum]);
            curShowTargetList.Add(spawn);
            canShootTargetList.Add(spawn);
            _spawnNum++;
            GetRandomTargetType();
        }

        private void GeneratorEndShowOne(Transform originTf, Qian_HatsType type)
        {
            // Does not refill the queue or add to canShootTargetList, so end-show targets cannot
            // be aimed at. The five entries queued by EndGameShow cover up to five end positions.
            ShootTargetWidget spawn = _targetPools[_preTargetIndex[_spawnNum]].GetItemByType<ShootTargetWidget>();
            _guideTarget = spawn;
            spawn.InitEndTarget(originTf, type);
            spawn.LoadCharacterEffect(_character, _preTargetIndex[_spawnNum]);
            curShowTargetList.Add(spawn);
            _spawnNum++;
        }

        private void RemoveTargetList(ShootTargetWidget shootTarget)
        {
            curShowTargetList.Remove(shootTarget);
            // The _level check keeps the guide target's removal, which happens at level 0, from
            // ending the game.
            if (curShowTargetList.Count == 0 &&_level >= 1)
            {
                AppCore.Facade.SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
                EndGameShow();
                _finishCallBack?.Invoke();
            }
        }

        public void ChangeWearNum(ShootTargetWidget sw)
        {
            if (canShootTargetList.Contains(sw))
            {
                canShootTargetList.Remove(sw);
            }
            // Only the first call does anything, because it generates the level targets before the
            // count test. So the list emptied by the guide hit is refilled and _level stays at 0.
            // Later, the hit that empties the list raises _level to 1 and the desk goes down.
            operaterThrowControl_Widget.EndOverGuide();
            if (_level < 1 && canShootTargetList.Count == 0)
            {
                _level++;
                if (_level >= _levelTargetNum.Length)
                {
                    operaterThrowControl_Widget.IsShowHatsDesk(false);
                }
            }
        }

        public void StopAllTargetSpeak()
        {
            // Walks backwards over the list, so the loop stays valid if a call removes an entry.
            for (int i = curShowTargetList.Count - 1; i >= 0; i--)
            {
                curShowTargetList[i].SetAnim("Idle");
            }
        }

        public void HideEndFiveTarget()
        {
            for (int i = curShowTargetList.Count - 1; i >= 0; i--)
            {
                // Walks backwards so that hiding a target may remove it from curShowTargetList
                // without skipping any.
                curShowTargetList[i].NoWearHideMethod();
            }
        }
        private void EndGameShow()
        {
            // Restarts the queue so the end show draws a fresh batch of five indices.
            _spawnNum = 0;
            _preTargetIndex.Clear();
            GetRandomTargetType();
            for (int i = 0;i<_endShowPosTFs.Length; i++)
            {
                // Positions 0–2 get hat types 0, 1 and 2 in order. Later positions get
                // Random.Range(0, 3), an int from 0 to 2 because the integer upper bound is
                // exclusive.
                Qian_HatsType type = Qian_HatsType.Blue;
                if (i >= 3)
                {
                    type = (Qian_HatsType)Random.Range(0, 3);
                }
                else
                {
                    type = (Qian_HatsType)i;
                }
                GeneratorEndShowOne(_endShowPosTFs[i], type);
            }
        }

        /// <summary>
        /// A linear search over the shown targets; returns null when the transform belongs to none
        /// of them.
        /// </summary>
        public ShootTargetWidget GetShootItemWidget(Transform tf)
        {
            ShootTargetWidget sw = null;
            for (int i=0;i<curShowTargetList.Count; i++)
            {
                if (tf == curShowTargetList[i].transform)
                {
                    sw = curShowTargetList[i];
                    return sw;
                }
            }
            return sw;
        }
    }
}
