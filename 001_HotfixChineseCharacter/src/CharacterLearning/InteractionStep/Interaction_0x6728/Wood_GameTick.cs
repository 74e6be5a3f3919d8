/*
 * Runs the wood-chopping round. Init plays an intro voice and sets up the finger, house and boy
 * widgets. It starts building the three wood pools after 0.4 s. Once the voice ends, it shows the
 * progress bar, and GameBegin launches a single guided wood. Each cut calls CheckGameFinish
 * through the wood's hit callback, which raises _cutWoodNum. CheckStage then switches to the next
 * stage's data and restarts a looping DOTween sequence that spawns waves from random launch
 * points. At overPullCount cuts, spawning stops, the house animation plays, and GameFinish runs
 * after the final voice.
 */
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using System;
using Cysharp.Threading.Tasks;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6728
{
    /// <summary>
    /// 游戏逻辑控制部分
    /// </summary>
    public class Wood_GameTick : GameTickBase
    {
        /// <summary>
        /// Holds the cut counts at which the stage advances: 1, 5, 5. At 5 cuts the stage reaches
        /// 2, and the count is already past 5 when the last entry is checked, so stage 2 lasts for
        /// the rest of the round.
        /// </summary>
        public int[] stageNum;//有几个阶段

        #region 组件查找部分及初始化

        public Transform Grass { get; private set; }

        public Transform Juice { get; private set; }

        public MeshRenderer MeshRenderer { get; private set; }

        public GameObject GlassEffect { get; private set; }

        public Transform[] WoodParent { get; private set; }

        public GameObject[] WoodPoolObjs { get; private set; }

        public GameObject FingerCtrlObj { get; private set; }

        public GameObject HouseCtrlObj { get; private set; }

        public GameObject Boy { get; private set; }

        public float ForceOffsetVal { get; private set; }

        protected Wood_GameTick(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // Launch points are the children of this object in child order. The indices picked in
            // UpdateSequence and GameBegin refer to this array.
            Transform tempTrans = BaseView.FindObject("发射位置s", transform).transform;
            WoodParent = new Transform[tempTrans.childCount];

            for(int i = 0; i < WoodParent.Length; i++)
            {
                WoodParent[i] = tempTrans.GetChild(i);
            }
           
            // Three pools, indices 0 to 2. InitPool builds one ItemPoolWidget for each entry.
            WoodPoolObjs = new GameObject[]
            {
                BaseView.FindObject("木头种类0池子", transform),
                BaseView.FindObject("木头种类1池子", transform),
                BaseView.FindObject("木头种类2池子", transform),
            };

            FingerCtrlObj = BaseView.FindObject("手指碰撞体", transform);
            HouseCtrlObj = BaseView.FindObject("木屋", transform);
            Boy = BaseView.FindObject("人", transform);
        }

        public void FindOutside(Transform outParent)
        {

        }

        /// <summary>
        /// 屏幕外的三个位置修正
        /// </summary>
        public void SetScreenOut()
        {
            Camera camera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").PropCamera;
            GameObject pool0 = BaseView.FindObject("木头种类0池子", transform);
            GameObject pool2 = BaseView.FindObject("木头种类2池子", transform);
            GameObject pool1 = BaseView.FindObject("木头种类1池子", transform);
            GameObject downLine = BaseView.FindObject("DownLine", transform);
            //设置底部碰撞体
            float downLineHeight = downLine.GetComponent<BoxCollider>().size.y;
            float bottomPoolHeight = pool2.transform.GetChild(0).GetComponent<BoxCollider>().size.y;
            //摄像机截取的横屏最下方世界坐标
            Vector3 downCameraPoint = camera.ScreenToWorldPoint(new Vector3(0, 0, Vector3.Distance(pool2.transform.position, camera.transform.position)));
            pool2.transform.position = new Vector3(pool2.transform.position.x, downCameraPoint.y - bottomPoolHeight, pool2.transform.position.z);
            pool0.transform.position= pool2.transform.position;
            pool1.transform.position = pool2.transform.position;
            // DownLine is placed two pool heights plus its own height below the edge, so it sits
            // under the pools.
            downLine.transform.position = new Vector3(downLine.transform.position.x, downCameraPoint.y- bottomPoolHeight*2- downLineHeight, downLine.transform.position.z);
            //计算力度偏移值
            Camera myCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").PropCamera;
            Vector3 midCameraPoint = myCamera.ScreenToWorldPoint(new Vector3(0, Screen.height / 2, Vector3.Distance(myCamera.transform.position, transform.position)));
            // The offset is floored and clamped to whole numbers from 0 to 3. For example, a
            // mid-screen y of 9.6 minus a pool y of 1.2 minus 4 gives 4.4, which floors to 4 and
            // is clamped to 3.
            ForceOffsetVal = Mathf.Max(0, Mathf.Min(3, Mathf.Floor(midCameraPoint.y - pool2.transform.position.y - 4)));
        }
        #endregion

        #region 逻辑处理控件

        /// <summary>
        /// Setting this many cuts ends the round, and the same number is used as the progress bar's
        /// total.
        /// </summary>
        public int overPullCount = 15;
        /// <summary>
        /// While this is true, InstanceWood forces pool 1 and schedules Guidance. It is cleared
        /// inside that delayed call.
        /// </summary>
        private bool _isNeedGuidance = true;
        public float tempWaitAnimTime = 2f;
        public float firstGuianceTime = 1f;

        #endregion

        /// <summary>
        /// randomPercent holds cumulative thresholds checked against a draw from 0 to 9, which sets
        /// how many woods a wave spawns. intervalTime is the wait in seconds between drawing and
        /// spawning.
        /// </summary>
        public struct Data
        {
            public List<int> randomPercent;
            public float intervalTime;
        }

        public bool isGuide = false;

        private Data[] _datas;
        private Data _data;
        private LittleBoyControl _boyCtrl;
        private FingerController_017 _fingerCtrl;
        private HouseController_017 _houseCtrl;
        private List<WoodController_017> _woodList;

        private int _currentStage;
        private int _cutWoodNum;
        private Tween _instanceTween;
        private bool _isOver;
        private bool _isTv;

        private void InitData()
        {
            _datas = new Data[3];
            Data temp = new Data();
            // 出一块板
            {
                temp = new Data();
                var percent = new List<int>();
                // With a single threshold of 10, every draw is below it, so each wave has exactly
                // one wood.
                percent.Add(10);
                temp.randomPercent = percent;
                temp.intervalTime = 2.0f;
                _datas[0] = temp;
            }
           
            //出两块  5
            {
                temp = new Data();
                var percent = new List<int>();
                // Draws 0 to 3 give one wood and draws 4 to 9 give two.
                percent.Add(4);
                percent.Add(10);
                temp.randomPercent = percent;
                temp.intervalTime = 1.8f;
                _datas[1] = temp;
            }

            //出三块  5
            {
                temp = new Data();
                var percent = new List<int>();
                // No draw is below 0, so draws 0 to 3 give two woods, 4 to 7 give three, and 8 to
                // 9 give four. This needs at least four launch points, or the distinct-index loop
                // in UpdateSequence cannot finish.
                percent.Add(0);
                percent.Add(4);
                percent.Add(8);
                percent.Add(10);
                temp.randomPercent = percent;
                temp.intervalTime = 1.5f;
                _datas[2] = temp;
            }
            stageNum = new int[]{1,5,5 };
        }

        #region 生成木头一系列操作

        /// <summary>
        /// 生成木头类型预制体
        /// </summary>
        /// <param name="randomList"></param>
        private void InstanceWood(List<int> randomList)
        {
            for (var i = 0; i < randomList.Count; i++)
            {
                //生成木头
                int poolIndex = Random.Range(0, _woodPools.Length);
                if (_isNeedGuidance)
                    poolIndex = 1;

                WoodController_017 woodCtrl = _woodPools[poolIndex].GetItemByType<WoodController_017>();
                woodCtrl.SetPoint(WoodParent[randomList[i]]);

                //加入列表
                _woodList.Add(woodCtrl);

                if (_isNeedGuidance)
                {
                    // A zero-duration tween snaps the guided wood to world x 0.
                    woodCtrl.transform.DOMoveX(0, 0).SetLink(woodCtrl.gameObject);
                    ChineseCharacterUtility.Invoke(RefSObject, firstGuianceTime, () =>
                    {
                        _isNeedGuidance = false;
                        Guidance(woodCtrl);
                    });
                }

                //初始化木头
                woodCtrl.Init(ForceOffsetVal, CheckGameFinish);
                woodCtrl.MoveToScreenCenter();
            }
        }

        /// <summary>
        /// This is a linear search by transform, and it returns null when no listed wood matches.
        /// </summary>
        public WoodController_017 GetWoodControllerByTrans(Transform trans)
        {
            int num = _woodList.Count;

            for (int i = 0; i < num; i++)
            {
                if (_woodList[i].transform == trans)
                {
                    return _woodList[i];
                }
            }
            return null;
        }

        public void DelWoodControllerByTrans(Transform trans)
        {
            // Only the first match is removed, and the method returns right away instead of
            // continuing over the shortened list.
            int num = _woodList.Count;

            for (int i = 0; i < num; i++)
            {
                if (_woodList[i].transform == trans)
                {
                    WoodController_017 woodCtrl = _woodList[i];
                    _woodList.Remove(woodCtrl);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns null when the list is empty. Otherwise it returns any listed wood with equal
        /// chance.
        /// </summary>
        public WoodController_017 RandomChooseWood()
        {
            if (_woodList.Count <= 0)
            {
                return null;
            }

            int index = Random.Range(0, _woodList.Count);
            return _woodList[index];
        }

        /// <summary>
        /// Killing the previous sequence first means only one spawn loop runs at a time. Each pass
        /// draws a wave size, picks distinct launch points, waits intervalTime, then spawns.
        /// SetLoops(-1) repeats until the sequence is killed.
        /// </summary>
        private void UpdateSequence()
        {
            if (_instanceTween != null)
            {
                _instanceTween.Kill();
            }

            // Both callbacks capture this variable. The first replaces it with a new list, and the
            // second reads that new list when it fires.
            List<int> currentStageRandomList = new List<int>();
            _instanceTween =
            DOTween
                .Sequence()
                .SetLink(gameObject)
                .AppendCallback(() =>
                {
                    // The draw is an integer from 0 to 9. The wave size is one more than the index
                    // of the first threshold the draw is below.
                    var percent = Random.Range(0, 10);
                    var index = 0;
                    for (var i = 0; i < _data.randomPercent.Count; i++)
                    {
                        if (percent - _data.randomPercent[i] < 0)
                        {
                            index = i + 1;
                            break;
                        }
                    }
                    // The HashSet keeps launch indices distinct, so two woods in one wave never
                    // share a point.
                    HashSet<int> randomIndexSet = new HashSet<int>();
                    while (randomIndexSet.Count < index)
                    {
                        var tempIndex = Random.Range(0, WoodParent.Length);
                        randomIndexSet.Add(tempIndex);
                    }

                    currentStageRandomList.Clear();
                    currentStageRandomList = new List<int>(randomIndexSet);
                })
                .AppendInterval(_data.intervalTime).AppendCallback(() =>
                 {
                     //生成一块木头
                     InstanceWood(currentStageRandomList);
                 })
                .SetLoops(-1);
            _tweenList.Add(_instanceTween);
        }

        public void SetAudioHint(AudioHintManagerWidget audioHintMange)
        {
            _audioHintManage = audioHintMange;
        }

        /// <summary>
        /// The wood is frozen with Sleep. On TV, a click guide is shown on the wood. Otherwise a
        /// drag guide runs from 1 unit left of the wood to 0.4 units right of it, each with its own
        /// voice line and repeating hint.
        /// </summary>
        private void Guidance(WoodController_017 wood)
        {
            var transCacheWood = wood.transform;
            wood.ContinuePauseMove(false);
            if (_isTv)
            {
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", transCacheWood.position);
                Audio.Voice.Play("z_0x6728.seg/audio/voice/vtvmu001.ogg");
                _audioHintManage.StartHint("z_0x6728.seg/audio/voice/vtvmu001.ogg");
            }
            else
            {
                Audio.Voice.Play("z_0x6728.seg/audio/voice/vxzmu002.ogg");
                _audioHintManage.StartHint("z_0x6728.seg/audio/voice/vxzmu002.ogg");
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", transCacheWood.position + new Vector3(-1, 0, 0), transCacheWood.position + new Vector3(0.4f, 0, 0));
            }
        }

        /// <summary>
        /// Runs on every cut before the last one. It hides the guide, stops the hint, and installs
        /// a hint callback that shows a guide at most once, latched by isGuide.
        /// </summary>
        private void StopGuidance()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHintManage.StopHint();
            _audioHintManage.StartHint(null);
            Vector3 startPos = new Vector3(-100, 100, 0);
            Vector3 endPos = new Vector3(100, 100, 0);
            _audioHintManage.SetHintCallback(() =>
            {
                if (isGuide)
                {
                    return;
                }

                isGuide = true;
                if (_isTv)
                {
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide", new Vector3(0f, 100f, 0f), true);
                }
                else
                {
                    AppCore.Facade.SendNotification("guidecmds_show_drag_guide", startPos, endPos, true);
                }
            }, false);
            // A cut resumes the launch sequence; the opening log's cut comes before CheckStage
            // has made one.
            _instanceTween?.PlayForward();
        }

        /// <summary>
        /// Runs as each wood's cut callback. The _isOver latch makes the ending run only once, even
        /// if more woods are cut after the limit.
        /// </summary>
        private void CheckGameFinish()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
            this._cutWoodNum++;
            if (this._cutWoodNum < overPullCount)
            {
                StopGuidance();
            }

            CheckStage();

            if (this._cutWoodNum >= overPullCount && !_isOver)
            {
                _fingerCtrl.Dis();
                _audioHintManage.StopHint();
                _isOver = true;
                AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
                // The first cut already made CheckStage build this sequence, so it exists by the
                // time the limit is reached.
                _instanceTween.Kill();
                ChineseCharacterUtility.Invoke(RefSObject, tempWaitAnimTime, () =>
                {
                    _houseCtrl.ShowCreating(() =>
                    {
                        // The delay equals the length of the clip returned by Play, so GameFinish
                        // runs as the voice ends.
                        ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x6728.seg/audio/voice/vxzmu003.ogg").Length, GameFinish);
                    });
                });
            }
        }

        /// <summary>
        /// Cut 1 moves to stage 1, which has a 1.8 s interval. Cut 5 moves to stage 2, which has
        /// 1.5 s. Once the stage index reaches _datas.Length, nothing changes and the running
        /// sequence continues.
        /// </summary>
        private void CheckStage()
        {
            if (_currentStage == _datas.Length)
            {
                return;
            }

            if (this._cutWoodNum == stageNum[_currentStage])
            {
                this._currentStage++;
                if (_currentStage == _datas.Length)
                {
                    return;
                }
                _data = _datas[_currentStage];
                UpdateSequence();
            }
        }

        #endregion
        /// <summary>
        /// This stays null until InitPool fills it 0.4 s after Init.
        /// </summary>
        ItemPoolWidget[] _woodPools;
        private AudioHintManagerWidget _audioHintManage;

        /// <summary>
        /// Must be called before Init, which passes _character to the finger widget.
        /// </summary>
        public void SetCharacter(string character)
        {
            this._character = character;
        }

        public override void Init(Action finishCallBack)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            InitData();

            //初始化一开始的手指
            this._fingerCtrl = this.AddWidget<FingerController_017>(FingerCtrlObj.transform);
            this._fingerCtrl.FindOutside(transform.parent);
            this._fingerCtrl.SetCharacter(_character);
            this._houseCtrl = this.AddWidget<HouseController_017>(HouseCtrlObj.transform);

            this._boyCtrl = this.AddWidget<LittleBoyControl>(Boy.transform);
            this._boyCtrl.Init();
            this._boyCtrl.PlayHeadTalk();
            ShowBoy();

            // The delay is the intro clip length plus 0.8 s, which is never less than 0.8 s. That
            // is normally after InitPool has built the pools GameBegin needs.
            ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x6728.seg/audio/voice/vxzmu001.ogg").Length + 0.8f, () =>
            {
                AppCore.UI.Show(UIs.WndNormalBar);
                AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar", new Vector3(-717f, 54f, 0f),
                    "z_0x6728.seg/texture/icon.png", this.overPullCount, false,0.8f);
                AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");

                this._fingerCtrl.Init(this);
                this._boyCtrl.PlayHealthyIdle();
                this._boyCtrl.Hide();
                // The wood list is created here, so lookups on _woodList before this point would
                // fail.
                this._data = _datas[0];
                this._woodList = new List<WoodController_017>();
                GameBegin();
                base.Init(finishCallBack);
            });

            InitPool();
        }

        /// <summary>
        /// If the step is disposed during the 0.4 s wait, no pool widgets are added.
        /// </summary>
        private async void InitPool()
        {
            await UniTask.DelaySeconds(0.4f);
            if (IsDisposed)
            {
                return;
            }
            _woodPools = new ItemPoolWidget[WoodPoolObjs.Length];
            
            for (int i = 0; i < _woodPools.Length; i++)
            {
                _woodPools[i] = AddWidget<ItemPoolWidget>(WoodPoolObjs[i].transform);
            }
        }

        private void ShowBoy()
        {
            // Scales the boy to full size over 0.5 s with an overshoot ease.
            this._boyCtrl.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack).SetLink(this._boyCtrl.gameObject);
        }

        private string _character;

        /// <summary>
        /// Launches one wood from launch index 1. It is the guided wood because _isNeedGuidance is
        /// still true, and this needs at least two launch points.
        /// </summary>
        private void GameBegin()
        {
            List<int> temp = new List<int>();
            temp.Add(1);
            InstanceWood(temp);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Closes the bar shown in Init's delayed callback.
            AppCore.UI.Close(UIs.WndNormalBar);
        }
    }
}
