/*
 * Runs a press-and-release jumping game. A randomly chosen level supplies the gaps between holes,
 * and holes are taken from a pool onto a scrolling parent as they come within range. While the
 * player holds, a parabola from the elf to the next hole is sampled into points, and on release
 * those points become the elf's flight path. After a landing, JudgeSpawnHole computes the scroll
 * target and spawns holes that will come into view, and AllObjMove then scrolls holes, scenery and
 * the ground texture to it, so JudgeSpawnHole must run first. curElfHoldIndex indexes the gap
 * list, and isCanClick gates input while a jump or scroll runs.
 */
using App.Main;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using static XPI.Aud;
using DG.Tweening;
using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x592a
{
    public class Interaction_0x592a_Widget : InteractionBaseWidget
    {
        /// <summary>
        /// Asset path of the prefab for this step.
        /// </summary>
        public const string AB = "z_0x592a.seg/prefab/interaction_0x592a.prefab";

        /// <summary>
        /// Does no setup itself; path lookups live in InitFinder and widget wiring in Initialize.
        /// </summary>
        protected Interaction_0x592a_Widget(Transform transform) : base(transform)
        {
        }
        
        /// <summary>
        /// At -1, GetRandomGameType picks a level at random; 0, 1 or 2 forces that level's gap
        /// list.
        /// </summary>
        [Header("测试关卡：数值只能填：0、1、2")]
        private int _testIndex = -1;

        /// <summary>
        /// Rebuilt on every InitGame with the three level lists, so index n selects level n.
        /// </summary>
        private List<List<float>> _allHoleDisList = new List<List<float>>();

        /// <summary>
        /// The chosen level's gaps with a leading 0, so entry i is the gap from hole i-1 to hole i;
        /// for the first level it is 0, 2, 3, 3.5, 4, 3.
        /// </summary>
        private List<float> _curHoleDisList = new List<float>();

        /// <summary>
        /// Local X of each hole under MoveObjTF: _firstPosX plus the running sum of the gaps.
        /// </summary>
        private List<float> _curHoleXList = new List<float>();

        //写死 第一个坑的位置
        private float _firstPosX = -2.7f;

        /// <summary>
        /// Index into _curHoleDisList for the hole the elf stands on; this class only reads it.
        /// </summary>
        [Header("当前精灵所在的坑编号")] public int curElfHoldIndex = -1;

        [Header("当前显示在屏幕上的坑")] public List<TaiHoldItem_Widget> showHoleItemW = new List<TaiHoldItem_Widget>();

        [Header("曲线池 ")] private ItemPoolWidget _lineItemPoolW;

        [Header("曲线父物体 ")]
        private Transform _linePosParent;

        [Header("点的初始位置 ")]
        private Transform _oriLinePosTF;

        /// <summary>
        /// Pooled line markers taken in UpdateLine, one per sampled point, and recycled in
        /// HideLine.
        /// </summary>
        private List<ItemInPoolBaseWidget> _lineList = new List<ItemInPoolBaseWidget>();

        /// <summary>
        /// Sampled arc points; HideLine leaves them in place so UpEvent can still turn them into
        /// the jump path.
        /// </summary>
        private List<Vector3> _linePosList = new List<Vector3>();

        /// <summary>
        /// Reused buffer for the path handed to the elf.
        /// </summary>
        private List<Vector3> _moveVec3Path = new List<Vector3>();

        /// <summary>
        /// UpdateLine overwrites this with 0.15 before every sampling pass, so the initial value is
        /// not used for sampling.
        /// </summary>
        [Header("点的初始分布距离")]
        private float _xLineDis = 0.005f;

        /// <summary>
        /// Sampling stops once a point's world Y is at or below this.
        /// </summary>
        [Header("绘制抛物线最低点限制")]
        private float _limitY = 0.2f;

        public Renderer MoveGroundRender { get; private set; }

        public GameObject CameraPoint { get; private set; }

        public GameObject CameraPos { get; private set; }

        public GameObject LinePool { get; private set; }

        public GameObject BigElfOriPos { get; private set; }

        public GameObject BigElf { get; private set; }

        public GameObject HolePool { get; private set; }

        public Transform MoveObjTF { get; private set; }

        public Transform[] chineseEffects;

        public GameObject ChineseEffectParent { get; private set; }

        /// <summary>
        /// In guide mode the first jump's arc peaks lower and gesture tips return after 1 second
        /// instead of 7.
        /// </summary>
        public bool isGuide = true;


        /// <summary>
        /// Initialize reads BigElf, HolePool, LinePool and ChineseEffectParent, so these lookups
        /// must have run before it.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            MoveGroundRender = BaseView.FindObject("PageItems/底座/新汉字-新字教学-场景-汉字太03—书面", transform)
                .GetComponent<Renderer>();
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            CameraPos = BaseView.FindObject("太_小游戏/CameraPos", transform);
            LinePool = BaseView.FindObject("太_小游戏/曲线池", transform);
            BigElfOriPos = BaseView.FindObject("太_小游戏/BigElfOriPos", transform);
            BigElf = BaseView.FindObject("太_小游戏/大精灵", transform);
            HolePool = BaseView.FindObject("太_小游戏/土坑池", transform);
            MoveObjTF = BaseView.FindObject("太_小游戏/移动物体", transform).transform;
            ChineseEffectParent = BaseView.FindObject("太_小游戏/ChineseEffect", transform);
        }

        [Header("山、草丛")] private PassThroughItemControl_Widget[] _passItems;

        [Header("草皮")] private MovingWaterAndShore_Widget[] _moveSod;

        [Header("土坑池")] private ItemPoolWidget _holePoolW;

        [Header("关卡坑之间的距离:1.75以上")]
        public List<float> firTypeHoleDis;

        private List<float> _secTypeHoleDis;
        private List<float> _thirTypeHoleDis;

        /// <summary>
        /// Count of _curHoleXList entries that already have a hole; GenerateHole resumes from here
        /// so no hole is spawned twice.
        /// </summary>
        private int _curGenerateNum;
        [Header("大精灵")] public TaiBigElf_Widget bigElfW;


        private float _time = 0;
        /// <summary>
        /// True between an accepted press and its release, so repeated DownEvent calls don't
        /// restart the sound and effect, and UpEvent acts only after a press.
        /// </summary>
        private bool _isDowm = false;

        //禁止交互
        public bool isCanClick = false;



        protected override void Initialize()
        {
            base.Initialize();

            // Twenty slots are filled from PageItems children: 6–13 into slots 0–7, the second
            // child of child 8 into slot 8, 14–16 into slots 9–11, and 18 onward into slot 12 and
            // up, with child 17 skipped. Every slot is filled only when PageItems has exactly 26
            // children, and StartMoveObj calls Init on every slot.
            _passItems = new PassThroughItemControl_Widget[20];
            for (int i = 6; i < 14; i++)
            {
                _passItems[i - 6] = AddWidget<PassThroughItemControl_Widget>(PageItems.transform.GetChild(i));
            }

            _passItems[8] = AddWidget<PassThroughItemControl_Widget>(PageItems.transform.GetChild(8).GetChild(1));

            for (int i = 14; i < 17; i++)
            {
                _passItems[i - 5] = AddWidget<PassThroughItemControl_Widget>(PageItems.transform.GetChild(i));
            }

            for (int i = 18; i < PageItems.transform.childCount; i++)
            {
                _passItems[i - 6] = AddWidget<PassThroughItemControl_Widget>(PageItems.transform.GetChild(i));
            }

            // The two ground strips under PageItems child 5; StartMoveObj passes each one the
            // other's transform.
            _moveSod = new MovingWaterAndShore_Widget[2];
            for (int i = 0; i < _moveSod.Length; i++)
            {
                _moveSod[i] = AddWidget<MovingWaterAndShore_Widget>(PageItems.transform.GetChild(5).GetChild(i));
            }

            _holePoolW = AddWidget<ItemPoolWidget>(HolePool.transform);
            bigElfW = AddWidget<TaiBigElf_Widget>(BigElf.transform);
            _lineItemPoolW = AddWidget<ItemPoolWidget>(LinePool.transform);
            _linePosParent = BaseView.FindObject("太_小游戏/曲线父物体", transform).transform;
            _oriLinePosTF = BaseView.FindObject("OriLinePos", BigElf.transform).transform;

            chineseEffects = new Transform[]
            {
                ChineseEffectParent.transform.GetChild(0),
                ChineseEffectParent.transform.GetChild(1),
                ChineseEffectParent.transform.GetChild(2),
                ChineseEffectParent.transform.GetChild(3)
            };

            // Each level has five gaps, matching GetCount.
            firTypeHoleDis = new List<float> { 2f, 3f, 3.5f, 4f, 3f };
            _secTypeHoleDis = new List<float> { 3f, 2.5f, 4f, 3f, 3.5f };
            _thirTypeHoleDis = new List<float> { 2f, 3f, 2.5f, 4f, 3.5f };
        }

        /// <summary>
        /// Runs the base Init with the finish callback, then gives the elf its outside references,
        /// the character and this widget.
        /// </summary>
        public void Init(string character, Camera camera, Action finish)
        {
            Init(finish);
            bigElfW.FindOutside(transform);
            bigElfW.InitBigElf(character, finish, this);
        }

        /// <summary>
        /// Equals the number of gaps in each level list.
        /// </summary>
        public int GetCount()
        {
            return 5;
        }

        #region 初始化 游戏刷新

        public void InitGame()
        {
            // The order matters: gaps, then X positions, then colour indices sized holes + 1 (7
            // for six holes), then the first batch spawned against MoveObjTF's current world X.
            GetRandomGameType();
            GetCurHoleX();
            _mushTypeIndexList = NoRepeatSelectEvent((bigElfW.bigElfColorTexs.Length), _curHoleDisList.Count + 1);
            showHoleItemW.Clear();

            //生成第一个坑
            GenerateHole(MoveObjTF.position.x);
            // After the delayed invoke (time argument 1), the elf moves to Y 1.46 over 0.5 s and
            // then falls into showHoleItemW[0], the first hole.
            ChineseCharacterUtility.Invoke(RefSObject,
                () => { bigElfW.transform.DOMoveY(1.46f, 0.5f).SetEase(Ease.Linear).SetLink(BigElf).OnComplete(
                    () =>
                    {
                        bigElfW.ElfFallDown(showHoleItemW[0]);

                    }); }, 1);
        }

        /// <summary>
        /// Enables input, parents the scenery to the scrolling object, shows the tip at once and
        /// draws the first arc.
        /// </summary>
        public void StartGame()
        {
            isCanClick = true;
            StartMoveObj();
            InvokeGestureTip(startTime: 0);
            UpdateLine();
        }

        //随机出一种关卡，并返回本关坑之间的距离
        private void GetRandomGameType()
        {
            // Rebuilds the level table on each call, so changes to firTypeHoleDis take effect on
            // the next game.
            _allHoleDisList.Clear();
            _allHoleDisList.Add(firTypeHoleDis);
            _allHoleDisList.Add(_secTypeHoleDis);
            _allHoleDisList.Add(_thirTypeHoleDis);

            _curHoleDisList.Clear();
            int n = UnityEngine.Random.Range(0, _allHoleDisList.Count);

            if (_testIndex >= 0)
            {
                n = _testIndex;
            }

            // The leading 0 puts hole 0 exactly at _firstPosX.
            _curHoleDisList.Add(0);
            _curHoleDisList.AddRange(_allHoleDisList[n]);
        }

        //获取本关中 每个坑的X坐标位置
        private void GetCurHoleX()
        {
            // For the first level this yields -2.7, -0.7, 2.3, 5.8, 9.8, 12.8.
            _curHoleXList.Clear();
            for (int i = 0; i < _curHoleDisList.Count; i++)
            {
                float holeDis = 0;
                for (int j = 0; j <= i; j++)
                {
                    holeDis += _curHoleDisList[j];
                }

                float linePoxX = _firstPosX + holeDis;
                _curHoleXList.Add(linePoxX);
            }
        }

        //生成坑
        private void GenerateHole(float preMoveObjX)
        {
            // Counts holes from the last generated one until X plus the offset reaches 5. With
            // offset 0 on the first level, -2.7, -0.7 and 2.3 pass and 5.8 stops, so holes 0–2
            // spawn and _curGenerateNum becomes 3.
            int preGenerateNum = _curGenerateNum;
            for (int i = preGenerateNum; i < _curHoleXList.Count; i++)
            {
                if (_curHoleXList[i] + preMoveObjX >= 5)
                {
                    break;
                }
                else
                {
                    _curGenerateNum++;
                }
            }

            for (int i = preGenerateNum; i < _curGenerateNum; i++)
            {
                bool isBigType = false;
                // isBigType depends on the batch, not on i: when this call brings _curGenerateNum
                // to the end of the list, every hole created in this call receives true.
                if (_curGenerateNum == _curHoleXList.Count)
                {
                    isBigType = true;
                }

                GeneratorOneHole(isBigType, _curHoleXList[i], i);
            }
        }

        /// <summary>
        /// Hole 0 gets the left flag, hole 1 the right flag, and later holes neither. The colour
        /// index comes from _mushTypeIndexList, which has one more entry than there are holes.
        /// </summary>
        private void GeneratorOneHole(bool isBigType, float posX, int curNum)
        {
            bool isLeft = false;
            bool isRight = false;
            if (curNum <= 1)
            {
                if (curNum == 1)
                {
                    isRight = true;
                }
                else
                {
                    isLeft = true;
                }
            }

            TaiHoldItem_Widget t_item = _holePoolW.GetItemByType<TaiHoldItem_Widget>();
            // Parenting under MoveObjTF makes the hole scroll with it; only X is set, and the
            // pooled item keeps its own Y and Z.
            t_item.transform.SetParent(MoveObjTF);
            t_item.transform.localPosition = new Vector3(posX, t_item.transform.localPosition.y,
                t_item.transform.localPosition.z);
            t_item.InitHole(isBigType, isLeft, isRight, _mushTypeIndexList[curNum]);
            showHoleItemW.Add(t_item);
        }
        #endregion


        #region 按下 抬起 移动
        public void DownEvent()
        {
            if (!isCanClick)
            {
                return;
            }

            if (!_isDowm)
            {
                CancelGestureTip();
                _isDowm = true;
                bigElfW.SetElfAnim("ReadyJump");
                Audio.Sound.Play("z_0x592a.seg/audio/sound/sfxcgxztai09503.ogg", true);

                // Hiding before showing restarts the long-press effect on every accepted press.
                App.Main.EffectManager.HideHolders("长按屏幕特效", bigElfW.LongClickEF);
                App.Main.EffectManager.ShowHolders("长按屏幕特效", bigElfW.LongClickEF);
            }
        }

        public void UpEvent()
        {
            if (!isCanClick)
            {
                return;
            }

            if (_isDowm)
            {
                _isDowm = false;
                StopSound("z_0x592a.seg/audio/sound/sfxcgxztai09503.ogg");
                // HideLine recycles the markers but leaves _linePosList, which GetMovePathLine
                // reads next.
                HideLine();
                GetMovePathLine();
                App.Main.EffectManager.StopHolders("长按屏幕特效", bigElfW.LongClickEF);
                App.Main.EffectManager.HideHolders("长按屏幕特效", bigElfW.LongClickEF);
            }
        }

        public void StopSound(string audioName)
        {
            // Does nothing when no playback info exists for that name.
            IAudioPlaybackInfo obj = Audio.Sound.GetInfo(audioName);
            if (obj != null)
            {
                obj.Stop(false, true);
            }
        }

        private void UpdateLine(float time = 0)
        {
            // The arc runs through three points: the elf's OriLinePos, a peak halfway across
            // raised 1.5 (or 1 for the guided first jump), and an end one gap minus 0.5 ahead at
            // the start height. For a gap of 3 the span is 2.5 and the peak sits 1.25 ahead.
            // Sampling in 0.15 steps continues past the end until Y falls to 0.2.
            _lineList.Clear();
            _linePosList.Clear();

            _xLineDis = 0.15f;
            // On the last hole there is no next gap, so both lists stay empty and a release does
            // nothing.
            if ((curElfHoldIndex + 1) >= _curHoleDisList.Count)
            {
                return;
            }

            float nextHoleDis = (_curHoleDisList[curElfHoldIndex + 1] - 0.5f);
            float y = 1.5f;
            if (isGuide && curElfHoldIndex == 0)
            {
                y = 1f;
            }

            Vector2 curPos2 = new Vector2(_oriLinePosTF.position.x + nextHoleDis / 2, _oriLinePosTF.position.y + y);
            Vector2 curPos3 = new Vector2(nextHoleDis + _oriLinePosTF.position.x, _oriLinePosTF.position.y);
            int index = 0;
            _linePosList.Clear();
            _linePosList.Add(_oriLinePosTF.position);
            ;
            // If the start is already at or below 0.2, the list holds only the start point.
            while (_linePosList[_linePosList.Count - 1].y > _limitY)
            {
                index++;
                Vector3 points =
                    GetThrowPathLine(_oriLinePosTF.position, curPos2, curPos3,
                        _oriLinePosTF.position.x + index * _xLineDis);
                _linePosList.Add(points + new Vector3(0, 0, _oriLinePosTF.position.z));
            }

            // _lineList was cleared above, so every call takes a fresh pooled item for each point.
            while (_linePosList.Count > _lineList.Count)
            {
                ItemInPoolBaseWidget item = _lineItemPoolW.GetItem();
                item.transform.SetParent(_linePosParent);
                _lineList.Add(item);
            }
        }

        public void GetMovePathLine()
        {
            if (_linePosList.Count == 0)
            {
                return;
            }

            // Input stays off until the elf's move callback runs, which re-enables it, redraws the
            // arc and schedules the next tip.
            isCanClick = false;
            _moveVec3Path.Clear();
            for (int i = 0; i < _linePosList.Count; i++)
            {
                Vector3 curVec = _linePosList[i];
                // The path keeps the arc's X and Y but takes the elf's own depth.
                curVec.z = BigElf.transform.position.z;
                _moveVec3Path.Add(curVec);
            }

            bigElfW.MoveToNextPos(_moveVec3Path.ToArray(), () =>
            {
                isCanClick = true;
                UpdateLine();
                if (isGuide)
                {
                    InvokeGestureTip(startTime: 1);
                }
                else
                {
                    InvokeGestureTip();
                }
            });
        }


        private void HideLine()
        {
            for (int i = 0; i < _lineList.Count; i++)
            {
                _lineList[i].Recycle();
                // Parks each recycled marker at Y -100 after returning it to the pool.
                _lineList[i].transform.localPosition = new Vector3(0, -100, 0);
            }
        }

        public void AllObjMove()
        {
            // Both the duration and the ground scroll scale with the landed gap: a gap of 3 gives
            // 0.6 s and adds 3 / 8.22 ≈ 0.365 to the texture offset. _preMoveObjX comes from
            // JudgeSpawnHole, which must run first for this landing.
            SetMoveGround(_curHoleDisList[curElfHoldIndex], _curHoleDisList[curElfHoldIndex] * 0.2f);
            MoveObjTF.DOLocalMoveX(_preMoveObjX, _curHoleDisList[curElfHoldIndex] * 0.2f).OnComplete(() =>
            {
                isCanClick = true;
                UpdateLine();
                if (isGuide)
                {
                    InvokeGestureTip(startTime: 1);
                }
                else
                {
                    InvokeGestureTip();
                }
            }).SetLink(MoveObjTF.gameObject);
        }

        private float _preMoveObjX;
        private float _preOffsetX;
        private float _oriOffextX;
        #endregion


        //生成精灵移动后生成坑
        public void JudgeSpawnHole()
        {
            // Target X is MoveObjTF's world X minus the landed gap, for example 0 - 2 = -2 after
            // landing on hole 1 of the first level, which then spawns hole 3 at 5.8 - 2 = 3.8. It
            // returns early when the result is exactly 0, as on hole 0 with MoveObjTF at 0.
            float moveObjPosX = MoveObjTF.transform.position.x;
            _preMoveObjX = moveObjPosX - _curHoleDisList[curElfHoldIndex];
            if (_preMoveObjX == 0)
            {
                return;
            }

            GenerateHole(_preMoveObjX);
        }

        public void StartMoveObj()
        {
            // Parenting every scenery item and both ground strips to MoveObjTF makes them scroll
            // with the holes.
            for (int i = 0; i < _passItems.Length; i++)
            {
                _passItems[i].Init();
                _passItems[i].moveTrans.SetParent(MoveObjTF);
                _passItems[i].isShowing = true;
                _passItems[i].isUpdate = true;
            }

            _moveSod[0].Init(_moveSod[1].transform, 1, true, new Vector3(-7.7842421f, 0.0140001811f, 1.78942788f),
                7.7887001f);
            _moveSod[0].moveTrans.SetParent(MoveObjTF);
            _moveSod[1].Init(_moveSod[0].transform, 1, true, new Vector3(-7.7842421f, 0.0140001811f, 1.78942788f),
                7.7887001f);
            _moveSod[1].moveTrans.SetParent(MoveObjTF);
        }

        //移动背景
        private void SetMoveGround(float moveDis, float time)
        {
            // The target offset accumulates across jumps; each tween starts from the last
            // completed offset, which the completion callback stores.
            _preOffsetX += Mathf.Abs(moveDis) / 8.22f;
            DOTween.To(() => _oriOffextX, x => { MoveGroundRender.material.SetTextureOffset("_MainTex", new Vector2(x, 0)); },
                _preOffsetX, time).OnComplete(() => { _oriOffextX = _preOffsetX; }).SetLink(gameObject);
        }

        //获取抛物线上中间的点
        public Vector2 GetThrowPathLine(Vector2 pos1, Vector2 pos2, Vector2 pos3, float posX)
        {
            // Lagrange interpolation: evaluates the quadratic through the three points at posX.
            // The three X values must differ, which in UpdateLine means any gap other than 0.5.
            float yPos = 0;
            yPos = pos1.y * (posX - pos2.x) * (posX - pos3.x) / ((pos1.x - pos2.x) * (pos1.x - pos3.x)) +
                   pos2.y * (posX - pos1.x) * (posX - pos3.x) / ((pos2.x - pos1.x) * (pos2.x - pos3.x)) +
                   pos3.y * (posX - pos1.x) * (posX - pos2.x) / ((pos3.x - pos1.x) * (pos3.x - pos2.x));
            return new Vector2(posX, yPos);
        }

        #region 精灵指引

        /// <summary>
        /// Kept so CancelGestureTip can stop the pending tip and the repeating voice.
        /// </summary>
        private ILRuntime.Redstone.ITimeHandler _gestureHandler;
        private List<ILRuntime.Redstone.ITimeHandler> _voiceTipHandler;

        public void InvokeGestureTip(float startTime = 7, float intervalTime = 7)
        {
            // Cancels first, so at most one tip and one voice schedule are active.
            CancelGestureTip();
            _gestureHandler = ChineseCharacterUtility.Invoke(RefSObject, ShowGestureTip, startTime);
            _voiceTipHandler =
                ChineseCharacterUtility.InvokeRepeating(RefSObject, PlaySoundTip, startTime, intervalTime, 0f);
        }

        public void CancelGestureTip()
        {
            HideGestureTip();
            ChineseCharacterUtility.CancelInvoke(_gestureHandler);
            ChineseCharacterUtility.CancelInvokeRepeating(_voiceTipHandler);
            // Only the vxztai003 voice is stopped here.
            StopVoice("z_0x592a.seg/audio/voice/vxztai003.ogg");
        }

        public void ShowGestureTip()
        {
            // Points the click guide 0.25 left of the elf.
            AppCore.Facade.SendNotification("guidecmds_show_click_guide",
                bigElfW.transform.position - new Vector3(0.25f, 0, 0));
        }

        public void HideGestureTip()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        private void PlaySoundTip()
        {
            // With six gap entries, holes 0–3 play vxztai003 and holes 4 and 5 play vxztai002.
            if ((curElfHoldIndex) < _curHoleDisList.Count - 2)
            {
                Audio.Voice.Play("z_0x592a.seg/audio/voice/vxztai003.ogg", false);
            }
            else
            {
                Audio.Voice.Play("z_0x592a.seg/audio/voice/vxztai002.ogg", false);
            }
        }

        public void StopVoice(string audioName)
        {
            IAudioPlaybackInfo obj = Audio.Voice.GetInfo(audioName);
            if (obj != null)
            {
                obj.Stop(false, true);
            }
        }

        #endregion
        //生成不重复的随机数列表
        List<int> _mushTypeIndexList = new List<int>();

        /// <summary>
        /// Returns num indices from 0 to maxNum - 1. When num ≤ maxNum they are all distinct.
        /// Otherwise whole shuffles come first and distinct values fill the remainder: maxNum 3,
        /// num 7 gives itermNum 2 and n 1, so two shuffles of 0–2 plus one value make 7. Returns
        /// null when maxNum is 0.
        /// </summary>
        public List<int> NoRepeatSelectEvent(int maxNum, int num)
        {
            //当传入的最大值 为0
            if (maxNum == 0)
            {
                return null;
            }

            //初始值最大置为maxNum-1 
            List<int> valueList = new List<int>();

            //最大不重复的值
            for (int i = 0; i < maxNum; i++)
            {
                valueList.Add(i);
            }

            //无规则数列
            List<int> values = new List<int>();
            //有规则数列
            List<int> newValues = new List<int>();

            int n;

            if (num <= valueList.Count)
            {
                n = num;
            }
            else
            {
                //计算所需的数量
                int itermNum = num / valueList.Count;
                n = num - valueList.Count * itermNum;
                for (int j = 0; j < itermNum; j++)
                {
                    List<int> curValues = new List<int>();
                    curValues.Clear();
                    for (int i = 0; i < valueList.Count; i++)
                    {
                        curValues.Add(i);
                    }

                    // Draws a random remaining value and removes it, so each shuffle holds every
                    // index once.
                    while (curValues.Count > 0)
                    {
                        int curIndex = curValues[(UnityEngine.Random.Range(0, curValues.Count))];
                        newValues.Add(curIndex);
                        curValues.Remove(curIndex);
                    }
                }
            }

            // Terminates because n never exceeds maxNum, so enough distinct values always exist.
            while (values.Count < n)
            {
                int value = UnityEngine.Random.Range(0, valueList.Count);
                if (values.Count == 0)
                {
                    values.Add(value);
                }
                else
                {
                    if (!values.Contains(value))
                    {
                        values.Add(value);
                    }
                }
            }
            newValues.AddRange(values);

            return newValues;
        }
    }
}
