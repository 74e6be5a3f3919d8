/*
 * Runs a candy-matching interaction step on a grid of 5 columns and 6 rows.
 * Interaction_0x4e5d_Block is the mediator: it registers Interaction_0x4e5d_Proxy, passes a set of
 * notices on to Interaction_0x4e5d_Widget, and scripts an intro and an outro with a talking girl,
 * camera moves and the nine-grid window. The proxy keeps the board as parallel lists,
 * candyVec2List for positions and candyTypeList for colours, plus a map from position to candy
 * widget. It answers questions about matches, neighbours, rows and columns. IsConnect reads
 * candyTypeList, so it sees the scene only as of the last SetCandyType or RefreshCandyTypeList
 * call.
 */
using DG.Tweening;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e5d;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e5d.z_0x4e5d_seg;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e5d
{
    public class Interaction_0x4e5d_Block : InteractionBaseBlock
    {
        /// <summary>
        /// Hides the base NAME so this block is known by its own name.
        /// </summary>
        public new const string NAME = "Interaction_0x4e5d_Block";

        /// <summary>
        /// Typed handle on the widget. InitWidget also stores it in the base _interactionWidget, so
        /// base-class code drives the same instance.
        /// </summary>
        private Interaction_0x4e5d_Widget _interaction_0X4E5DWidget;
        /// <summary>
        /// Both proxies are fetched from the facade in InitWidget and stay null until then.
        /// </summary>
        private SceneCameraProxy _cameraProxy;
        private Interaction_0x4e5d_Proxy _interactionProxy;

        public Interaction_0x4e5d_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x4e5d_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// Adds the candy proxy to the list filled by the base call and returns that same list, so
        /// the base entries are kept.
        /// </summary>
        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            base.RegisterProxies();
            _registerProxies.Add(new Interaction_0x4e5d_Proxy());
            return _registerProxies;
        }

        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add(Interaction_0x4e5dCmds.RESET_CANDY_BOX_COLLECT);
            _listenNotices.Add(Interaction_0x4e5dCmds.FLY_TO_CANDY_BOX);
            _listenNotices.Add(Interaction_0x4e5dCmds.VOICE_TIP_INVOKE_REPEATING);
            _listenNotices.Add(Interaction_0x4e5dCmds.CANCEL_VOICE_TIP_INVOKE_REPEATING);
            _listenNotices.Add(Interaction_0x4e5dCmds.CANDY_TIP_INVOKE);
            _listenNotices.Add(Interaction_0x4e5dCmds.CANCEL_CANDY_TIP_INVOKE);
            _listenNotices.Add(Interaction_0x4e5dCmds.INSTANTITE_CANDY_MODEL);
            return _listenNotices;
        }

        /// <summary>
        /// Each case casts args by position, so a sender must box values of exactly the listed
        /// types. Unboxing a boxed double or int as float throws InvalidCastException.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case Interaction_0x4e5dCmds.RESET_CANDY_BOX_COLLECT:
                    _interaction_0X4E5DWidget.GetCurBoxCandyListPos();
                    break;
                case Interaction_0x4e5dCmds.FLY_TO_CANDY_BOX:
                    // FLY_TO_CANDY_BOX expects the candy widget array, a duration, a close flag
                    // and a completion callback, in that order. The array and the callback go
                    // through "as", so a wrong type reaches the widget as null instead of
                    // throwing.
                    var target1 = args[0] as CandyAI_Widget[];
                    var time1 = (float)args[1];
                    var closeEvent = (bool)args[2];
                    var completeEvent = args[3] as System.Action;
                    _interaction_0X4E5DWidget.StartFilledCandyBox(target1, time1, closeEvent, completeEvent);
                    break;
                case Interaction_0x4e5dCmds.VOICE_TIP_INVOKE_REPEATING:
                    // With one argument the second interval defaults to 5 seconds. Any other
                    // argument count is ignored and no voice tip is scheduled.
                    if (args.Length == 1)
                    {
                        _interaction_0X4E5DWidget.InvokePlayVoiceTip((float)args[0], 5f);
                    }
                    else if (args.Length == 2)
                    {
                        _interaction_0X4E5DWidget.InvokePlayVoiceTip((float)args[0], (float)args[1]);
                    }
                    break;
                case Interaction_0x4e5dCmds.CANCEL_VOICE_TIP_INVOKE_REPEATING:
                    _interaction_0X4E5DWidget.CancelVoiceTip();
                    break;
                case Interaction_0x4e5dCmds.CANDY_TIP_INVOKE:
                    _interaction_0X4E5DWidget.InvokeTip((float)args[0]);
                    break;
                case Interaction_0x4e5dCmds.CANCEL_CANDY_TIP_INVOKE:
                    _interaction_0X4E5DWidget.HideNoOperateGuideTip();
                    break;
                case Interaction_0x4e5dCmds.INSTANTITE_CANDY_MODEL:
                    // args[1] goes through "as", so anything that is not a Transform arrives as
                    // null.
                    var type = (CandyType)args[0];
                    _interaction_0X4E5DWidget.InstantiteCandyModel(type, args[1] as Transform);
                    break;
                default:
                    break;
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = z_0x4e5d_seg.prefab.interaction_0x4e5d_prefab;
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interaction_0X4E5DWidget = AddWidget<Interaction_0x4e5d_Widget>(_interactionTrans);
            // _interactionWidget must be set before Init and before InitPageItem, which reads _interactionWidget.PageItems.
            _interactionWidget = _interaction_0X4E5DWidget;
            // CompleteGame is the widget's callback for the end of play, and it starts EndTalk.
            _interactionWidget.Init(CompleteGame);
            _cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>(SceneCameraProxy.NAME);
            _interactionProxy = AppCore.Facade.GetProxy<Interaction_0x4e5d_Proxy>(Interaction_0x4e5d_Proxy.NAME);
            // InitGame needs the scene camera and the candy proxy, so both facade lookups must
            // come first.
            _interaction_0X4E5DWidget.InitGame(_character, _cameraProxy.SceneCamera, _interactionProxy);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE,
                new PageItemInfo_0x4e5d().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Set before the base call so that the base code sees this step's audio type.
            _audioType = typeof(z_0x4e5d_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Cleared after the base call, so it overrides whatever the base sets for this step.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            // StartTalk runs on RefSObject's coroutine runner. Play can only begin once ShowGridUI
            // at its end opens the grid window.
            RefSObject.StartCor(StartTalk());
        }

        /// <summary>
        /// Intro timeline in which each wait matches the tween or clip before it. The voice wait
        /// uses the clip's Length, so the Idle trigger fires as the line ends. The time before the
        /// grid opens is 0.7 + 0.3 + clip length + 0.3 + 0.5 seconds.
        /// </summary>
        private IEnumerator StartTalk()
        {
            _interaction_0X4E5DWidget.ShowCandyBox();
            yield return Coro.Wait(0.7f);
            // SetLink ties the tween to the Girl object, so the tween is killed if that object is
            // destroyed mid-animation.
            _interaction_0X4E5DWidget.Girl_Animator.transform.DOScale(1.8f * Vector3.one, 0.3f).SetLink(_interaction_0X4E5DWidget.Girl);
            yield return Coro.Wait(0.3f);
            _interaction_0X4E5DWidget.Girl_Animator.SetTrigger("Speak");
            yield return Coro.Wait(Audio.Voice.Play(z_0x4e5d_seg.audio.voice.vxzjiu001_ogg).Length);
            _interaction_0X4E5DWidget.Girl_Animator.SetTrigger("Idle");
            _interaction_0X4E5DWidget.Girl_Animator.transform.DOScale(0, 0.3f).SetLink(_interaction_0X4E5DWidget.Girl);
            yield return Coro.Wait(0.3f);
            // The camera moves over 0.5 s, and the equal wait after it holds ENABLE_PROP_CAMERA
            // back until the move ends.
            SendNotification(SceneCameraCmds.MOVE_TO_POINT, _interaction_0X4E5DWidget.CameraPos.transform, 0.5f);
            yield return Coro.Wait(0.5f);
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            // ShowGridUI is async void, so StartTalk ends without waiting for the window to open.
            ShowGridUI();
        }

        private void CompleteGame()
        {
            RefSObject.StartCor(EndTalk());
        }

        /// <summary>
        /// Outro sequence. It closes the grid window and sends the camera to CameraPoint over 0.6
        /// s, but waits only 0.5 s, so the boxes appear during the last 0.1 s of the move. The girl
        /// then plays the second line, the finish effect is shown, and Finish follows 0.8 s later.
        /// </summary>
        private IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.5f);
            AppCore.UI.Close(UIs.WndNineGrid);
            SendNotification(SceneCameraCmds.MOVE_TO_POINT, _interaction_0X4E5DWidget.CameraPoint.transform, 0.6f);
            yield return Coro.Wait(.5f);
            _interaction_0X4E5DWidget.ShowAllBox();
            _interaction_0X4E5DWidget.Girl_Animator.transform.DOScale(1.8f * Vector3.one, 0.3f).SetLink(_interaction_0X4E5DWidget.Girl);
            yield return Coro.Wait(0.3f);
            _interaction_0X4E5DWidget.Girl_Animator.SetTrigger("Speak");
            yield return Coro.Wait(Audio.Voice.Play(z_0x4e5d_seg.audio.voice.vxzjiu002_ogg).Length);
            _interaction_0X4E5DWidget.Girl_Animator.SetTrigger("Idle");
            AppCore.Facade.SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
            yield return Coro.Wait(0.8f);
            Finish();
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            // Repeats the window close from EndTalk and turns off the prop camera that StartTalk
            // enabled at its end.
            base.CommonFinish();
            AppCore.UI.Close(UIs.WndNineGrid);
            SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
        }

        public async void ShowGridUI()
        {
            await AppCore.UI.ShowAsync(UIs.WndNineGrid);
        }
    }

    /// <summary>
    /// A colour and the exact number of cells SetCandyType gives it. The counts of one level add up
    /// to 30, the grid size.
    /// </summary>
    public class CandyProbability
    {
        public CandyType candyType;
        public int candyNum;
    }

    /// <summary>
    /// Board state for this step. The block gets this instance from the facade and hands it to the
    /// widget through InitGame.
    /// </summary>
    public class Interaction_0x4e5d_Proxy : BaseProxy
    {
        public new const string NAME = "Interaction_0x4e5d_Proxy";

        public bool isCandyFilled = true; // 是否糖果已装填完毕
        public bool isGuide = true; // 是否引导过
        public bool isBoxReady;
        public bool isNoOperaterTip;
        public LevelType levelType;
        public List<Vector2> guideVec2List = new List<Vector2>(); // 引导需要交换的糖果位置
        public int rowNum = 6; // 几行（y轴）
        public int columnNum = 5; // 几列（x轴）
        public int totalCandyNum = 30; // 糖果总数量
        public Vector2[] direction = new Vector2[8]; // 矩阵点四面八方
        /// <summary>
        /// Every cell position, in column-major order from SetPreCandyList, so the list index is x
        /// * rowNum + y; for example, (2,2) is index 14. candyTypeList and each candyPosList
        /// argument are indexed the same way.
        /// </summary>
        public List<Vector2> candyVec2List = new List<Vector2>();
        /// <summary>
        /// Maps a position to its candy widget; RefreshCandyV2AIDic fills it. A missing key makes
        /// the indexer lookups below throw KeyNotFoundException.
        /// </summary>
        public Dictionary<Vector2, CandyAI_Widget> candyVec2AIDic = new Dictionary<Vector2, CandyAI_Widget>();
        /// <summary>
        /// Colour per cell, parallel to candyVec2List. None marks an empty or unmatched cell.
        /// </summary>
        public List<CandyType> candyTypeList = new List<CandyType>();
        public CandyType canTipCandyType = CandyType.None; // 匹配到目标糖果类型（恒成立时）

        private List<CandyProbability> _levelOneTpyeNumList = new List<CandyProbability>(); // 第一关糖果概率
        private List<CandyProbability> _levelTwoTpyeNumList = new List<CandyProbability>(); // 第二关糖果概率

        public Interaction_0x4e5d_Proxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            // Recomputed from the grid size, giving 30 for 6 x 5. Each level list below sums to
            // this total (15 + 15 and 10 + 10 + 10), and SetCandyType relies on that.
            totalCandyNum = rowNum * columnNum;
            _levelOneTpyeNumList.Add(new CandyProbability() { candyType = CandyType.Red, candyNum = 15 }); // 15块红颜色糖果
            _levelOneTpyeNumList.Add(new CandyProbability() { candyType = CandyType.Green, candyNum = 15 }); // 15块绿颜色糖果
            _levelTwoTpyeNumList.Add(new CandyProbability() { candyType = CandyType.Red, candyNum = 10 });
            _levelTwoTpyeNumList.Add(new CandyProbability() { candyType = CandyType.Orange, candyNum = 10 });
            _levelTwoTpyeNumList.Add(new CandyProbability() { candyType = CandyType.Blue, candyNum = 10 });
            // SetPreCandyList reads rowNum and columnNum. Each call appends another full set of
            // positions and None entries.
            SetDirection();
            SetPreCandyList();
            // The guide pair (1,2) and (2,2) sits at list indices 8 and 14, the cells that
            // SetGuideCandyType forces to one colour.
            guideVec2List.Add(new Vector2(1, 2));
            guideVec2List.Add(new Vector2(2, 2));
        }

        /// <summary>
        /// Offsets in (x, y): first the four straight neighbours, then the four diagonals.
        /// IsConnect and GetConnetList walk all eight.
        /// </summary>
        private void SetDirection()
        {
            direction[0] = new Vector2(0, -1);
            direction[1] = new Vector2(0, 1);
            direction[2] = new Vector2(-1, 0);
            direction[3] = new Vector2(1, 0);
            direction[4] = new Vector2(-1, -1);
            direction[5] = new Vector2(-1, 1);
            direction[6] = new Vector2(1, -1);
            direction[7] = new Vector2(1, 1);
        }

        /// <summary>
        /// Builds positions column by column, with x as the outer loop and y as the inner one, and
        /// adds one None per cell, so both lists start at length totalCandyNum.
        /// </summary>
        private void SetPreCandyList()
        {
            // 第一阶段，假定初始化
            for (int i = 0; i < columnNum; i++)
            {
                for (int j = 0; j < rowNum; j++)
                {
                    candyVec2List.Add(new Vector2(i, j));
                }
            }
            for (int i = 0; i < totalCandyNum; i++)
            {
                candyTypeList.Add(CandyType.None);
            }
        }

        /// <summary>
        /// Returns the proxy's own list rather than a copy, so a caller that edits it changes that
        /// level's counts. A levelType other than LevelOne or LevelTwo gets a new empty list.
        /// </summary>
        public List<CandyProbability> GetLevelTypeNumList()
        {
            List<CandyProbability> tempList = new List<CandyProbability>();
            switch (levelType)
            {
                case LevelType.LevelOne:
                    tempList = _levelOneTpyeNumList;
                    break;

                case LevelType.LevelTwo:
                    tempList = _levelTwoTpyeNumList;
                    break;

                default:
                    break;
            }
            return tempList;
        }

        /// <summary>
        /// 消除判定，从左下角开始
        /// </summary>
        /// <returns></returns>
        public bool IsConnect(GameObject obj)
        {
            // Scans cells in list order starting at (0,0). A centre cell matches when it and at
            // least two same-colour cells among its eight neighbours make three, in any directions
            // and not only in a straight line. Example: red at (2,2), (1,2) and (2,3) returns
            // true. The two lists must be the same length, or the dictionary is empty and the
            // first lookup throws.
            var dic = GetCandyPosTypeDic();
            for (int i = 0; i < candyVec2List.Count; i++)
            {
                List<Vector2> tempList = new List<Vector2>();
                tempList.Clear();
                tempList.Add(candyVec2List[i]);
                var tempType = dic[candyVec2List[i]];
                // None cells are skipped as a centre. As neighbours they never equal a non-None
                // centre.
                if (tempType == CandyType.None)
                {
                    Log.Info("类型为空，重置类型");
                    continue;
                }
                for (int j = 0; j < direction.Length; j++)
                {
                    int tempI = (int)candyVec2List[i].x + (int)direction[j].x;
                    int tempJ = (int)candyVec2List[i].y + (int)direction[j].y;
                    // The bounds check keeps edge cells inside the 5 x 6 grid. For example, (0,0)
                    // tests only (0,1), (1,0) and (1,1).
                    if (tempI >= 0 && tempJ >= 0 && tempI < columnNum && tempJ < rowNum)
                    {
                        if (dic.ContainsValue(dic[new Vector2(tempI, tempJ)]))
                        {
                            if (dic[new Vector2(tempI, tempJ)] == tempType)
                            {
                                tempList.Add(new Vector2(tempI, tempJ));
                                if (tempList.Count == 3)
                                {
                                    canTipCandyType = tempType;
                                    // A one-second dummy tween works as a delay: when it
                                    // completes, isCandyFilled is set and
                                    // SELECT_CANDY_TO_MOVE_ON_TV is sent. SetLink(obj) drops both
                                    // if obj is destroyed first. The method returns at the first
                                    // match, so only that colour lands in canTipCandyType.
                                    DOTween.To(() => 0, x => { }, 0.3f, 1).OnComplete(() => { isCandyFilled = true; AppCore.Facade.SendNotification(Interaction_0x4e5dCmds.SELECT_CANDY_TO_MOVE_ON_TV); }).SetLink(obj);
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            // A false result leaves canTipCandyType at its previous value.
            return false;
        }

        private Dictionary<Vector2, CandyType> GetCandyPosTypeDic()
        {
            Dictionary<Vector2, CandyType> tempDic = new Dictionary<Vector2, CandyType>();
            tempDic.Clear();
            // The dictionary is keyed by position and stays empty when the two lists differ in
            // length.
            if (candyVec2List.Count == candyTypeList.Count)
            {
                for (int i = 0; i < candyVec2List.Count; i++)
                {
                    tempDic.Add(candyVec2List[i], candyTypeList[i]);
                }
            }
            return tempDic;
        }

        /// <summary>
        /// 初始化规定的数量的糖果颜色
        /// </summary>
        public void SetCandyType()
        {
            // Shuffled indices are handed out in turn, so under LevelOne 15 random cells become
            // Red and the other 15 Green. If a level's counts summed to more than totalCandyNum,
            // index[0] on the emptied list would throw ArgumentOutOfRangeException.
            var index = GetRandomIndex();
            var levelList = GetLevelTypeNumList();
            for (int i = 0; i < levelList.Count; i++)
            {
                for (int j = 0; j < levelList[i].candyNum; j++)
                {
                    candyTypeList[index[0]] = levelList[i].candyType;
                    // Removes the head of the list. The values are distinct, so Remove finds the
                    // first element.
                    index.Remove(index[0]);
                }
            }
        }

        /// <summary>
        /// Builds a random permutation of 0 to totalCandyNum - 1 by moving one uniformly chosen
        /// remaining value to the result at each step. Random.Range with int arguments excludes its
        /// upper bound, so every remaining value can be picked.
        /// </summary>
        private List<int> GetRandomIndex()
        {
            List<int> integers = new List<int>();
            List<int> randomIndex = new List<int>();
            for (int i = 0; i < totalCandyNum; i++)
            {
                integers.Add(i);
            }
            while (integers.Count > 0)
            {
                int random = UnityEngine.Random.Range(0, integers.Count);
                randomIndex.Add(integers[random]);
                integers.Remove(integers[random]);
            }
            return randomIndex;
        }

        /// <summary>
        /// 固定引导坐标上的糖果类型
        /// </summary>
        public void SetGuideCandyType()
        {
            // Index 14 is (2,2) and index 8 is (1,2), the guide pair. Indices 20, 2 and 26 are
            // (3,2), (0,2) and (4,2), the rest of row y = 2. Afterwards the pair share a colour
            // that none of those three cells has. It reads colours set earlier, so SetCandyType
            // should run first.
            var type = candyTypeList[14];
            //遍历后替换
            ChangeGuideType(type, 8);
            ReplaceType(type, 20);
            ReplaceType(type, 2);
            ReplaceType(type, 26);
        }

        private void ChangeGuideType(CandyType ct, int index)
        {
            if (candyTypeList[index] != ct)
            {
                candyTypeList[index] = ct;
            }
        }

        /// <summary>
        /// Only changes a cell that already holds ct. It rerolls between the first two CandyType
        /// values, since Random.Range(0, 2) yields 0 or 1, until the result differs from ct.
        /// </summary>
        private void ReplaceType(CandyType ct, int index)
        {
            if (candyTypeList[index] == ct)
            {
                var tempCT = ct;
                do
                {
                    tempCT = (CandyType)Random.Range(0, 2);
                } while (tempCT == ct);
                candyTypeList[index] = tempCT;
            }
        }

        /// <summary>
        /// 获取一个Candy相邻的所有Candy
        /// </summary>
        /// <returns></returns>
        public List<CandyAI_Widget> Around2CandyEvent(CandyAI_Widget itemW)
        {
            // Returns every cell within two steps on both axes, a 5 x 5 square minus the centre,
            // so up to 24 candies. From (0,0), only x and y in 0 to 2 qualify, which is 8 cells.
            // Each in-range position must have an entry in candyVec2AIDic or the lookup throws,
            // and null entries are skipped.
            var index = itemW.Index;
            List<CandyAI_Widget> items = new List<CandyAI_Widget>();
            for (int i = 0; i < candyVec2List.Count; i++)
            {
                if (index == candyVec2List[i])
                    continue;
                var distanceX = (int)index.x - (int)candyVec2List[i].x;
                var distanceY = (int)index.y - (int)candyVec2List[i].y;
                if (Mathf.Abs(distanceX) <= 2 && Mathf.Abs(distanceY) <= 2 && candyVec2AIDic[candyVec2List[i]] != null)
                {
                    items.Add(candyVec2AIDic[candyVec2List[i]]);
                }
            }
            return items;
        }

        public List<CandyAI_Widget> GetVerItemList(CandyAI_Widget itemTF, List<Transform> candyPosList)
        {
            List<CandyAI_Widget> items = new List<CandyAI_Widget>();
            // candyPosList must follow candyVec2List order, because candyPosList[i] is read for
            // position i. Collects the column of itemTF.parent: cells with the same x whose slot
            // has a child and a registered widget.
            var key = GetCandyPosVec2DicKey(itemTF.parent, candyPosList);
            for (int i = 0; i < candyVec2List.Count; i++)
            {
                Vector2 tempV2 = candyVec2List[i];
                if (tempV2.x == key.x)
                {
                    if (candyPosList[i].childCount > 0)
                    {
                        if (candyVec2AIDic.ContainsKey(tempV2))
                        {
                            items.Add(candyVec2AIDic[tempV2]);
                        }
                    }
                }
            }
            return items;
        }

        public List<CandyAI_Widget> GetHorItemList(CandyAI_Widget itemTF, List<Transform> candyPosList)
        {
            List<CandyAI_Widget> items = new List<CandyAI_Widget>();
            // Same as GetVerItemList but for the row, matching on equal y instead of equal x.
            var key = GetCandyPosVec2DicKey(itemTF.parent, candyPosList);
            for (int i = 0; i < candyVec2List.Count; i++)
            {
                //y值（行值）相同
                Vector2 tempV2 = candyVec2List[i];
                if (tempV2.y == key.y)
                {
                    if (candyPosList[i].childCount > 0)
                    {
                        if (candyVec2AIDic.ContainsKey(tempV2))
                        {
                            items.Add(candyVec2AIDic[tempV2]);
                        }
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// 获取CanyPosition的Vector2坐标
        /// </summary>
        /// <returns></returns>
        public Vector2 GetCandyPosVec2DicKey(Transform tf, List<Transform> candyPosList)
        {
            // Falls back to (0,0) when tf is not in the list. If tf appeared twice, the later
            // match would win.
            Vector2 vec2 = Vector2.zero;
            for (int i = 0; i < candyPosList.Count; i++)
            {
                if (candyPosList[i] == tf)
                {
                    vec2 = candyVec2List[i];
                }
            }
            return vec2;
        }

        public CandyType GetCandyType()
        {
            // LevelOne picks one of the first two CandyType values by index. Any other level picks
            // index 0, 1 or 2 with equal odds and maps them to Red, Blue and Orange.
            var type = CandyType.Red;
            if (levelType == LevelType.LevelOne)
            {
                // 最多1,2
                type = (CandyType)Random.Range(0, _levelOneTpyeNumList.Count);
            }
            else
            {
                var index = Random.Range(0, _levelTwoTpyeNumList.Count);
                if (index == 1)
                {
                    type = CandyType.Blue;
                }
                else if (index == 2)
                {
                    type = CandyType.Orange;
                }
            }
            return type;
        }

        /// <summary>
        /// Inserts or overwrites, so each position points at the widget most recently stored for
        /// it.
        /// </summary>
        public void RefreshCandyV2AIDic(Vector2 indexPos, CandyAI_Widget aI_Widget)
        {
            if (candyVec2AIDic.ContainsKey(indexPos))
            {
                candyVec2AIDic[indexPos] = aI_Widget;
            }
            else
            {
                candyVec2AIDic.Add(indexPos, aI_Widget);
            }
        }

        public void RefreshCandyTypeList(List<Transform> candyPosList)
        {
            // candyPosList must follow candyVec2List order and hold at most totalCandyNum slots.
            for (int i = 0; i < candyPosList.Count; i++)
            {
                // An empty slot, or one with no registered widget, is marked None. IsConnect then
                // logs it and does not start a match from it.
                if (candyPosList[i].childCount != 0)
                {
                    if (candyVec2AIDic.ContainsKey(candyVec2List[i]))
                    {
                        // The colour comes from the widget, so a widget moved to another slot
                        // carries its colour once candyVec2AIDic has been updated for that slot.
                        candyTypeList[i] = candyVec2AIDic[candyVec2List[i]].candyType;
                    }
                    else
                    {
                        candyTypeList[i] = CandyType.None;
                    }
                }
                else
                {
                    candyTypeList[i] = CandyType.None;
                }
            }
        }

        /// <summary>
        /// 获取前两个需要交换糖果
        ///
        /// </summary>
        /// <returns></returns>
        public List<CandyAI_Widget> GetGuideWList()
        {
            // Returns the widgets at (1,2) and (2,2) in guideVec2List order. Both must be
            // registered in candyVec2AIDic, or the lookup throws.
            List<CandyAI_Widget> ws = new List<CandyAI_Widget>();
            /***获取两个需要交换的糖果***/
            for (int i = 0; i < guideVec2List.Count; i++)
            {
                ws.Add(candyVec2AIDic[guideVec2List[i]]);
            }
            return ws;
        }

        public List<Vector2> GetTipCandyTypePosList()
        {
            // Returns positions whose colour equals canTipCandyType from the last successful
            // IsConnect. While that is still None, this returns the empty cells instead.
            List<Vector2> posList = new List<Vector2>();
            var typePosDic = GetCandyPosTypeDic();
            for (int i = 0; i < candyVec2List.Count; i++)
            {
                if (typePosDic[candyVec2List[i]] == canTipCandyType)
                {
                    posList.Add(candyVec2List[i]);
                }
            }
            return posList;
        }

        public List<Vector2> GetConnetList(Vector2 pos, List<Vector2> sameTypePosList)
        {
            // Collects the in-bounds eight-way neighbours of pos that appear in sameTypePosList.
            // Passing GetTipCandyTypePosList's result gives the neighbours that share
            // canTipCandyType. For example, pos (0,0) with (1,1) in the list yields [(1,1)].
            List<Vector2> tempList = new List<Vector2>();
            for (int i = 0; i < direction.Length; i++)
            {
                int tempI = (int)pos.x + (int)direction[i].x;
                int tempJ = (int)pos.y + (int)direction[i].y;
                if (tempI >= 0 && tempJ >= 0 && tempI < columnNum && tempJ < rowNum)
                {
                    Vector2 temp = new Vector2(tempI, tempJ);
                    if (sameTypePosList.Contains(temp))
                    {
                        tempList.Add(temp);
                    }
                }
            }
            return tempList;
        }

        public List<CandyAI_Widget> GetCandyPos2Widget(List<Vector2> candyPosVecList)
        {
            // Output order follows candyPosVecList. A position without a registered widget throws
            // KeyNotFoundException.
            List<CandyAI_Widget> widgetList = new List<CandyAI_Widget>();
            for (int i = 0; i < candyPosVecList.Count; i++)
            {
                widgetList.Add(candyVec2AIDic[candyPosVecList[i]]);
            }
            return widgetList;
        }

        protected override void OnRemoved()
        {
        }
    }
}
