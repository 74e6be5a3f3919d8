/*
 * Runs a star-collecting mini-game: it builds the player, NPC and star pool from a scene widget,
 * spawns stars at a fixed set of positions and counts collections against a progress bar until a
 * target is reached. The star positions form a shared free-position list; a star takes a position
 * when spawned, and the position comes back when that star is collected. The expected order is
 * InitWidgets, then InitGame, then StartGame; Initialize sets up the progress bar independently.
 * After game over, GameOverMethod, SpeakShowEnd and HideGameOverShow drive the ending, and
 * finishAction fires once the player has turned away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x591a
{
    public class DuoGameManager : BaseWidgetWithSObject
    {
        //完成动作
        public Action finishAction;

        //玩家交互
        public DuoPlayerControl duoPlayerControl;

        //npc交互
        public DuoNpcController duoNpcControl;

        //星星部分
        public ItemPoolWidget starPool;

        /// <summary>
        /// Filled from the children of StarPosParent in InitWidgets, in hierarchy order; InitGame
        /// copies them into the free-position list.
        /// </summary>
        public Transform[] starGeneratePos;

        //完成第一次引导提示
        public bool isGuideOver = false;

        //当前已经生成星星顺序
        private int _index = 1;

        //星星的提示
        public DragShakeTipHint_Widget curStar;

        //是否首次生成星星
        bool _isGuideSpawn = false;

        //符合星星个数
        private int _curCollectNum = 0;

        //生成起始数
        private int _generateStarNum = 0;

        //当前游戏字符
        private string _character;

        //游戏是否完成
        public bool isGameOver = false;

        //目标星星数字
        public int targetStarNum = 5;

        //进度条
        private ProgressBarProxy _barProxy;

        //游戏调度
        private CoroutineID _startCor;

        //星星提示调度
        List<ITimeHandler> _starShakeInvoke;

        //可用生成的坐标
        List<Transform> _curUnUseGPosList = new List<Transform>();
        /// <summary>
        /// Found under this widget's own transform in InitFinder; StartGame moves the scene camera
        /// here.
        /// </summary>
        public Transform CameraPosTF { get; private set; }

        //当前生成的星星集合
        public List<DuoStarItem> duoStarItems = new List<DuoStarItem>();

        //当前出现星星集合
        public List<DragShakeTipHint_Widget> curStarList = new List<DragShakeTipHint_Widget>();

        protected override void Initialize()
        {
            base.Initialize();
            // Runs without awaiting, so Initialize returns before the bar is ready.
            InitBar();
        }

        /// <summary>
        /// 初始化进度条
        /// </summary>
        async void InitBar()
        {
            AppCore.UI.Show(UIs.WndNormalBar);
            // The bar's maximum is targetStarNum as it is at this moment, so the target has to be
            // set before Initialize runs.
            await AppCore.Facade.SendNotificationAsync("interactionstepcmds_init_progress_bar", new Vector3(-815, 56, 0), "",
                targetStarNum, false);
            // Runs only after the bar notification completes, because LoadStar reads the bar proxy
            // that this notification sets up.
            LoadStar();
        }

        /// <summary>
        /// 初始化游戏物体
        /// </summary>
        /// <param name="widget"></param>
        public void InitWidgets(Interaction_0x591a_Widget widget)
        {
            duoPlayerControl = AddWidget<DuoPlayerControl>(widget.DragonPlayer.transform);
            duoPlayerControl.FindOutside(widget.transform);
            // The player gets a reference back to this manager, which it uses to report
            // collections and hits.
            duoPlayerControl.InitList(widget, this);
            duoNpcControl = AddWidget<DuoNpcController>(widget.Tomato.transform);
            // The NPC looks up its origin, path and effect under the root widget, not under its
            // own transform.
            duoNpcControl.FindOutside(widget.transform);
            starPool = AddWidget<ItemPoolWidget>(widget.StarPool.transform);
            Transform starPosParent = widget.StarPosParent.transform;
            // Rebuilt on each call, so calling this again replaces the position set.
            starGeneratePos = new Transform[starPosParent.childCount];
            for (int i = 0; i < starPosParent.childCount; i++)
            {
                starGeneratePos[i] = starPosParent.GetChild(i);
            }
        }

        /// <summary>
        /// 初始化位置和星星数量
        /// </summary>
        /// <param name="character"></param>
        public void InitGame(string character)
        {
            duoPlayerControl.InitPlay();
            // Adds positions without clearing, so each position appears once only if InitGame runs
            // once.
            _curUnUseGPosList.AddRange(starGeneratePos);
            _character = character;
            for (int i = 0; i < 3; i++)
            {
                // Three stars start on the field; the first takes the first free position as the
                // guide star, and the other two use GetSpawnPos.
                GenerateStar(character);
            }
        }

        /// <summary>
        /// 加载星星
        /// </summary>
        async void LoadStar()
        {
            _barProxy = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy");
            Transform barIconTf = _barProxy.GetBarIconTf();
            var icon = await AppCore.Res.LoadAsync<GameObject>("z_0x591a.seg/prefab/staricon.prefab", Token);
            // The load is asynchronous, so the widget may have been disposed while waiting;
            // instantiating then would leave an orphan icon.
            if (IsDisposed)
            {
                return;
            }

            GameObject.Instantiate(icon.Result, barIconTf);
        }

        /// <summary>
        /// 调度开始游戏
        /// </summary>
        public void StartGame()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPosTF, 0.5f);
            _startCor = RefSObject.StartCor(StartCor());
        }

        /// <summary>
        /// 调度开始游戏流程
        /// </summary>
        /// <returns></returns>
        IEnumerator StartCor()
        {
            // Matches the 0.5-second camera move, so the bar appears only once the camera has
            // arrived.
            yield return Coro.Wait(0.5f);
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
            yield return Coro.Wait(0.3f);
            duoPlayerControl.StartInitDrag();
        }

        /// <summary>
        /// 完成第一次引导触发
        /// </summary>
        public void OverFirstGuideTip()
        {
            if (!isGuideOver)
            {
                // The flag makes this one-shot, so the NPC is started only on the first guide
                // completion.
                isGuideOver = true;
                duoNpcControl.InitNpc();
            }
        }

        /// <summary>
        /// 判断当前星星收集的状态
        /// </summary>
        /// <param name="starTF"></param>
        public void JudgeSpawnOrGameOver(Transform starTF)
        {
            // One collection: the count rises, and at targetStarNum the NPC is hidden and
            // isGameOver stops further spawning.
            _curCollectNum++;
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
            if (_curCollectNum >= targetStarNum)
            {
                duoNpcControl.GameOverHideNPC();
                isGameOver = true;
            }
            else
            {
                // The transform passed in goes back into the free-position pool, with no
                // duplicates, so later spawns can use it.
                if (!_curUnUseGPosList.Contains(starTF.transform))
                {
                    _curUnUseGPosList.Add(starTF.transform);
                }

                for (int i = 0; i < curStarList.Count; i++)
                {
                    // Hints are matched by GameObject name, which relies on the unique "星星" +
                    // index names given in GenerateStar.
                    if (curStarList[i].transform.name.Equals(starTF.name))
                    {
                        curStarList.Remove(curStarList[i]);
                        break;
                    }
                }

                // Caps the total stars spawned. With target 5: three spawn at start, the first
                // collection spawns a fourth and the second a fifth, and later collections spawn
                // none.
                if (_generateStarNum < targetStarNum)
                {
                    GenerateStar(_character);
                }
            }
        }

        /// <summary>
        /// 游戏完成隐藏物体
        /// </summary>
        public void GameOverMethod()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
            duoPlayerControl.TurnToScreenDisappear(() => { finishAction?.Invoke(); });
        }

        /// <summary>
        /// 游戏完成界面
        /// </summary>
        /// <param name="time"></param>
        public void SpeakShowEnd(float time = 0.2f)
        {
            AppCore.UI.Show(UIs.WndMask);
            // Passes the player transform and its followStar list to the end window.
            AppCore.UI.Show(UIs.WndEndShow, duoPlayerControl.transform, duoPlayerControl.followStar);
        }

        public void PlayHappyFinalEf()
        {
            duoPlayerControl.PlayHappyFinalEf();
        }

        public void HideGameOverShow(float time = 0.8f)
        {
            // The mask that SpeakShowEnd opened is closed only after the player's hide animation
            // completes.
            duoPlayerControl.HideGameOverShow(time, () => { AppCore.UI.Close(UIs.WndMask); });
        }

        /// <summary>
        /// 生成冲突判断找位置
        /// </summary>
        public void GenerateStar(string character)
        {
            // Once the target is met, no more pool items are taken.
            if (isGameOver)
            {
                return;
            }

            var duoStar = starPool.GetItemByType<DuoStarItem>();
            duoStar.transform.name = "星星" + _index;
            _index += 1;
            duoStarItems.Add(duoStar);
            int curIndex = 0;
            // The free-position list must not be empty here, because index 0 is read first.
            var tf = _curUnUseGPosList[curIndex];
            if (_isGuideSpawn)
            {
                tf = GetSpawnPos();
                
            }
            else
            {
                // Only the very first star uses the first free position directly; every later star
                // goes through the distance search.
                _isGuideSpawn = true;
            }
            _generateStarNum++;
            duoStar.InitStar(tf, character);
            curStarList.Add(duoStar.shakeTipHint);
            // Taking the position out stops two live stars from sharing it, until
            // JudgeSpawnOrGameOver returns it.
            _curUnUseGPosList.Remove(tf);
        }

        /// <summary>
        /// 找到最优位置
        /// </summary>
        /// <returns></returns>
        public Transform GetSpawnPos()
        {
            // Returns the first free position at least 0.8 units from both the player and the NPC.
            // If none qualifies, it returns the one with the largest summed distance to both.
            // Example: A sums 0.5 + 0.6 = 1.1 and B sums 0.7 + 3.0 = 3.7, so B wins; a later C at
            // 0.9 and 0.9 would be taken at once. Starting curCom at float.MinValue makes the
            // first candidate a fallback.
            var tf = _curUnUseGPosList[0];
            var curCom = float.MinValue;
            for (int i = 0; i < _curUnUseGPosList.Count; i++)
            {
                var candidate = _curUnUseGPosList[i];
                var distance = Vector3.Distance(candidate.position, duoPlayerControl.transform.position);
                var distanceT = Vector3.Distance(candidate.position, duoNpcControl.transform.position);
                if ((distance > 0.8f) && (distanceT > 0.8f))
                {
                    tf = _curUnUseGPosList[i];
                    break;
                }

                if (distance + distanceT > curCom)
                {
                    tf = _curUnUseGPosList[i];
                    curCom = distance + distanceT;
                }
            }

            return tf;
        }

        /// <summary>
        /// 被碰撞的星星减少
        /// </summary>
        public void HitReduceStar()
        {
            // Keeps the collected count from going below zero. Only the counter changes here; no
            // progress-bar notification is sent.
            if (_curCollectNum > 0)
            {
                _curCollectNum--;
            }
        }

        /// <summary>
        /// 启用星星提示
        /// </summary>
        public void InvokeStarTip()
        {
            // Hints the oldest live star after 3 seconds, then every 5 seconds, until
            // CancleStarTip.
            _starShakeInvoke = RefSObject.InvokeRepeating(StarShakeTip, 3f, 5f);
        }

        /// <summary>
        /// 取消星星提示
        /// </summary>
        public void CancleStarTip()
        {
            ChineseCharacterUtility.CancelInvokeRepeating(_starShakeInvoke);
            if (curStar != null)
            {
                // Stops the hint that is currently playing, so cancelling does not leave a star
                // shaking.
                curStar.StopHint();
                curStar = null;
            }
        }

        void StarShakeTip()
        {
            if (curStarList.Count > 0)
            {
                // Index 0 is the oldest star still on the field, because collected stars are
                // removed from curStarList.
                curStar = curStarList[0];
                curStar.HintOnce();
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The repeating hint exists only if InvokeStarTip was called.
            if (_starShakeInvoke != default)
            {
                ChineseCharacterUtility.CancelInvokeRepeating(_starShakeInvoke);
            }
        }

        protected DuoGameManager(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPosTF = BaseView.FindObject("CameraPos", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
