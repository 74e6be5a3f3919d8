/*
 * Runs monster spawning for a stage. A coroutine started in Init ticks every 0.01 s, and while
 * spawning is allowed MonsterSpawn chooses between timed batches of normal monsters, paired
 * carnival-mode monsters and a single boss, using counts and intervals read from MagicPotionProxy.
 * Normal monsters take a spawn point and a monster kind from two shuffled index queues refilled
 * through GetRandomList, with checks that stop consecutive picks from repeating. Monster and heart
 * widgets are recycled through pools: each monster receives RemoveTargetMonster as its removal
 * callback, which unregisters it and pools it for GetMonsterWidget to reuse. Outside callers drive
 * the phases through SetCanSpawnNormalMonster, EnterCarnivalState, ExitCarnivalState and
 * StopSpawnMonster, and InitCallBack supplies the callbacks handed on to every monster.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// 怪物房
    /// </summary>
    public class MonsterHouseWidget : BaseWidget
    {
        /// <summary> 怪物生成长度 </summary>
        private int _monsterSpawnLength;

        /// <summary> 全部怪物素材 </summary>
        private GameObject[] _allMonsters;
        /// <summary> 生成点 </summary>
        private Transform[] _spawnPosArray;
        /// <summary> 结束点 </summary>
        private Transform[] _endPosArray;

        /// <summary>
        /// Parent whose children are the spawn points; child i of Path is paired with child i of
        /// EndPath as one monster's start and end, so both parents need at least as many children
        /// as Path.
        /// </summary>
        public GameObject Path
        {
            get;
            private set;
        }

        public GameObject EndPath
        {
            get;
            private set;
        }

        public GameObject MonsterParent
        {
            get;
            private set;
        }

        /// <summary>
        /// Scene object that is wrapped into _bossWidget the first time GenerateBossMonster runs.
        /// </summary>
        public GameObject Boss
        {
            get;
            private set;
        }

        /// <summary>
        /// Template that Init hides and GetHeartStarWidget clones whenever the heart pool is empty.
        /// </summary>
        public GameObject HeartPrefab 
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// 是否处在狂欢阶段
        /// </summary>
        private bool _isEnterCarnivalMode;

        /// <summary>
        /// 怪兽移动数据结构
        /// </summary>
        private PotionMonsterMoveData _moveData;

        /// <summary>
        /// Boss怪兽移动数据结构
        /// </summary>
        private PotionMonsterMoveData _bossMoveData;

        /// <summary>
        /// 第一次初始化boss
        /// </summary>
        bool _isFirstInitBossMonster = true;

        /// <summary>
        /// 是否是第一次生成怪物
        /// </summary>
        private bool _isFirstSpawnMonster;

        //上一次生成的怪兽序列号
        private int _lastMonsterIndex;
        //生成怪兽计数
        private int _spawnCount;
        
        //上一次的生成位置
        private int _lastPosIndex = -1;

        /// <summary>
        /// Last element of the most recent shuffled position list, fed back into GetRandomList so
        /// the next shuffle does not start with it; this is separate from _lastPosIndex, which is
        /// the point the last normal spawn actually used.
        /// </summary>
        private int _lastMonsterPosIndex = -1;
        //是否开始生成普通怪兽
        private bool _isSpawnNormalMonster;
        //BOSS怪兽
        private MonsterWidget _bossWidget;
        //显示题目的回调
        private Action _showQuestionCallBack;
        // 终止守护
        private Action _endGuidStateCallBack;

        //生成怪物Timer
        private float _spawnTimer;
        //是否生成了boss怪
        private bool _isHaveBoss;

        //全部怪物
        private List<MonsterWidget> _allMonsterWidgetList;

        //怪兽池
        private List<MonsterWidget> _monsterWidgetPool;

        /// <summary>
        /// Hearts come back here through the HeartStarWidgetPoolAdd callback each heart receives in
        /// its Init.
        /// </summary>
        private List<HeartWidget> _heartWidgetPool;
        //位置列表
        private List<int> _spawnPosIndexList;
        //使用的怪物列表
        private List<int> _spawnMonsterIndexList;

        /// <summary>
        /// Monsters currently registered per spawn point, keyed by the spawn point object's name;
        /// filled with empty lists by GetAllSpawnEndPath, changed by AddTargetMonster and
        /// RemoveTargetMonster, and read by OnJudgeSpeed.
        /// </summary>
        private Dictionary<string,List<MonsterWidget>> _monsterBornDic;

        public MonsterWidget GuideMonsterWidget { get; set; }

        /// <summary>
        /// 是否允许生成
        /// </summary>
        private bool _isCanSpawn;

        /// <summary>
        /// Set once a heart slot has been drawn for the current cycle of five spawns; cleared when
        /// the cycle ends or when SpawnHeartStarSwitch changes the setting.
        /// </summary>
        private bool _isGetHeartStarIndex;

        private bool _isCanSpawnHeartStar;

        //boss的中间左右初始生成位置
        private int _bossMidIndex, _bossLeftIndex, _bossRightIndex;
        //上升趋势速度的计数
        private int _highSpeedCount, _lowSpeedCount;

        //移除射击点怪物
        private Action<GameObject> _removeShootPointMonster;
        //魔术药水数据
        MagicPotionProxy _magicPotionProxy;

        /// <summary>
        /// Kept so StopSpawnMonster can remove the spawning coroutine from the scene.
        /// </summary>
        ILRSCoroutine.CoroutineID _spawnMonsterCor;

        /// <summary>
        /// Owner passed when the coroutine is added; it is disposed in OnDispose.
        /// </summary>
        protected ISObject _refSObject;

        /// <summary>
        /// Position, from 0 to 4, within the current cycle of five spawns at which a heart is
        /// attached.
        /// </summary>
        private int _spawnHeartStarIndex;

        protected MonsterHouseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Path = BaseView.FindObject("ShowEndPoint/Path", transform);
            EndPath = BaseView.FindObject("ShowEndPoint/EndPath", transform);
            MonsterParent = BaseView.FindObject("MonsterParent", transform);
            Boss = BaseView.FindObject("题目怪", transform);
            HeartPrefab = BaseView.FindObject("Heart", transform);
        }

        protected override void Initialize()
        {
            _refSObject = new SObjectInternal();

            //获取数据表代理类
            _magicPotionProxy = AppCore.Facade.GetProxy<MagicPotionProxy>("MagicPotionProxy");
            //怪物移动数据
            _moveData = new PotionMonsterMoveData();
            //Boss怪物移动数据
            _bossMoveData = new PotionMonsterMoveData();
            
            // All collections must exist before Init runs, because GetAllSpawnEndPath writes into
            // _monsterBornDic.
            _monsterBornDic = new Dictionary<string, List<MonsterWidget>>();
            //初始化全部怪物列表
            _allMonsterWidgetList = new List<MonsterWidget>();
            //初始化怪物池
            _monsterWidgetPool = new List<MonsterWidget>();
            _heartWidgetPool = new List<HeartWidget>();
            //初始化怪物列表
            _spawnMonsterIndexList = new List<int>();
            //初始化位置列表
            _spawnPosIndexList = new List<int>();
            // -1 marks no previous pick; the GetRandomList overload with an endIndex skips its
            // reorder step when endIndex is -1.
            _lastMonsterIndex = -1;
            _lastMonsterPosIndex = -1;
            Init();
        }

        protected override void OnDispose()
        {
            _refSObject?.Dispose();
        }

        public void InitCallBack(Action showQuestionCallBack, Action endGuidStateCallBack, Action<GameObject> removeShootPointMonster)
        {
            _removeShootPointMonster = removeShootPointMonster;
            _endGuidStateCallBack = endGuidStateCallBack;
            _showQuestionCallBack = showQuestionCallBack;
        }

        public void Init()
        {
            HeartPrefab.SetActive(false);
            // Three monster kinds are used until SetCanSpawnNormalMonster or ExitCarnivalState
            // read the count from the proxy.
            _monsterSpawnLength = 3;
            GetAllMonster();
            GetAllSpawnEndPath();
            _magicPotionProxy.StageInit();
            //初始化第一次生成怪物的开关
            _isFirstSpawnMonster = true;
            // With no current scene the null-conditional call starts nothing and _spawnMonsterCor
            // keeps its default value.
            _spawnMonsterCor= ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, SpawnMonsterCor());
        }

        /// <summary>
        /// 获取全部的怪物
        /// </summary>
        private void GetAllMonster()
        {
            Transform monsterRoot = MonsterParent.transform;
            int num= monsterRoot.childCount;
            // Array order follows child order under MonsterParent, and NewMonster indexes into it
            // by position.
            _allMonsters = new GameObject[num];
            for (int i = 0;i< num;i++)
            {
                _allMonsters[i] = monsterRoot.GetChild(i).gameObject;
            }
        }

        /// <summary>
        /// 获取全部的 生成点和结束点
        /// </summary>
        private void GetAllSpawnEndPath()
        {
            Transform spawnParent = Path.transform;
            Transform endParent = EndPath.transform;
            int num = spawnParent.childCount;
            _spawnPosArray = new Transform[num];
            // With five spawn points, mid is 2, left is 1 and right is 3; the boss starts at the
            // middle point.
            _bossMidIndex = num / 2;
            _bossLeftIndex = _bossMidIndex - 1;
            _bossRightIndex = _bossMidIndex + 1;
            _endPosArray = new Transform[num];
            for (int i = 0; i < num; i++)
            {
                Transform spawnChild = spawnParent.GetChild(i);
                _spawnPosArray[i] = spawnChild;
                _endPosArray[i] = endParent.GetChild(i);
                // Keys are object names, so spawn points that share a name also share one list.
                _monsterBornDic[spawnChild.name] = new List<MonsterWidget>();
            }
        }

        /// <summary>
        /// 设置怪物是否可以生成
        /// </summary>
        public void SetCanSpawnNormalMonster()
        {
            // The number of monster kinds in use is refreshed from the proxy here, and it bounds
            // the indices GetSpawnMonsterIndex produces.
            _monsterSpawnLength = _magicPotionProxy.GetCurMonster();
            _isCanSpawn = true;
            _isSpawnNormalMonster = true;
        }

        /// <summary>
        /// 暂停生成开关
        /// </summary>
        /// <param name="isPause"></param>
        public void PauseSpawnSwitch(bool isPause)
        {
            // Only gates MonsterSpawn; the coroutine keeps ticking while paused.
            _isCanSpawn = !isPause;
        }

        /// <summary>
        /// 停止生成怪物
        /// </summary>
        public void StopSpawnMonster()
        {
            _isCanSpawn = false;
            _isSpawnNormalMonster = false;
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_spawnMonsterCor);
            // After the coroutine is removed, the whole house object is destroyed, so this widget
            // cannot spawn again.
            UnityEngine.Object.Destroy(gameObject);
        }

        private IEnumerator SpawnMonsterCor()
        {
            //初始化怪物生成间隔
            Coro.CoroWaiter waitTime = Coro.Wait(0.01f);
            while (true)
            {
                //生成怪物
                if (_isCanSpawn)
                {
                    // Timers inside MonsterSpawn only advance while this flag is set, so a pause
                    // freezes the spawn intervals.
                    MonsterSpawn();
                }
                yield return waitTime;
            }
        }

        /// <summary>
        /// 怪兽生产
        /// </summary>
        private void MonsterSpawn()
        {
            // The carnival branch runs before the stage checks below and does not depend on them;
            // it shares _spawnTimer with the normal branch.
            if (_isEnterCarnivalMode && !_isSpawnNormalMonster)
            {
                _spawnTimer += Time.deltaTime;
                if (_spawnTimer > _magicPotionProxy.GetCurrentStageInfoInterval(true))
                {
                    GenerateCarnivalModePotionMonster(true);
                    _spawnTimer = 0;
                }
            }

            // Past stage 4 neither normal monsters nor the boss spawn, though the carnival branch
            // above still runs.
            if (_magicPotionProxy.CurStageCount > 4)
            {
                return;
            }

            if (_magicPotionProxy.HitMonsterCount < _magicPotionProxy.GetCurrentStageInfoGoalCount())
            {
                if (!_isSpawnNormalMonster)
                {
                    return;
                }
                // The first batch spawns at once without waiting for an interval; later batches
                // wait until _spawnTimer exceeds the stage interval, and each batch spawns
                // GetSpawnCounts monsters.
                if (_isFirstSpawnMonster)
                {
                    _isFirstSpawnMonster = false;
                    for (int i = 0; i < _magicPotionProxy.GetSpawnCounts(); i++)
                    {
                        GenerateNormalMonster();
                    }
                }
                else
                {
                    _spawnTimer += Time.deltaTime;
                    if (_spawnTimer > _magicPotionProxy.GetCurrentStageInfoInterval(false))
                    {
                        for (int i = 0; i < _magicPotionProxy.GetSpawnCounts(); i++)
                        {
                            GenerateNormalMonster();
                        }
                        _spawnTimer = 0;
                    }
                }
            }
            else
            {
                // Once the goal count is reached the boss is generated only once, until
                // ExitCarnivalState clears _isHaveBoss.
                if (_isHaveBoss)
                {
                    return;
                }
                // GenerateBossMonster also clears _isSpawnNormalMonster, so normal batches stop
                // until ExitCarnivalState turns them back on.
                GenerateBossMonster();
                _spawnTimer = 0;
                _isHaveBoss = true;
            }
        }

        #region 随机相关
        /// <summary>
        /// 速度判断
        /// </summary>
        /// <returns></returns>
        private bool OnJudgeSpeed(bool isHigh,string bornPointName)
        {
            // Returns whether the next monster should be fast and keeps two run counters, where
            // each result resets the other counter. For a low request, five low results in a row
            // make _lowSpeedCount 5, and the sixth call may return high; for a high request, three
            // highs in a row force a low.
            if (isHigh)
            {
                //产生超出上限的怪物
                if (_highSpeedCount >= 3)
                {
                    _highSpeedCount = 0;
                    _lowSpeedCount++;
                    return false;
                }

                // Any monster at the same spawn point that is not high speed forces a low result,
                // so a fast monster is only placed where every monster already there is fast or
                // where there are none.
                if (_monsterBornDic.ContainsKey(bornPointName))
                {
                    for (int i = 0; i < _monsterBornDic[bornPointName].Count; i++)
                    {
                        if (_monsterBornDic[bornPointName][i].IsHighSpeed == false)
                        {
                            _highSpeedCount = 0;
                            _lowSpeedCount++;
                            return false;
                        }
                    }
                }
                

                _lowSpeedCount = 0;
                _highSpeedCount++;

                return true;
            }
            else
            {

                //达到持续数量，取反
                if (_lowSpeedCount >= 5)
                {
                    if (_monsterBornDic.ContainsKey(bornPointName))
                    {
                        for (int i = 0; i < _monsterBornDic[bornPointName].Count; i++)
                        {
                            if (_monsterBornDic[bornPointName][i].IsHighSpeed == false)
                            {
                                _highSpeedCount = 0;
                                _lowSpeedCount++;
                                return false;
                            }
                        }
                    }
                    
                    _lowSpeedCount = 0;
                    _highSpeedCount++;

                    return true;
                }
                else
                {
                    // Below five, a low request stays low and extends the low run.
                    _highSpeedCount = 0;
                    _lowSpeedCount++;

                    return false;
                }
            }
        }
        #endregion

        #region 怪物行为
        /// <summary>
        /// 全怪物暂停
        /// </summary>
        public void PauseAllMonster()
        {
            for (int i = 0; i < _allMonsterWidgetList.Count; i++)
            {
                _allMonsterWidgetList[i].PauseMove();
            }
        }

        /// <summary>
        /// 全怪物解除暂停
        /// </summary>
        public void UnPauseAllMonster()
        {
            for (int i = 0; i < _allMonsterWidgetList.Count; i++)
            {
                _allMonsterWidgetList[i].UnPauseMove();
            }
        }

        public void PauseBossAttackSwitch(bool isPause)
        {
            // _bossWidget stays null until GenerateBossMonster has run once.
            _bossWidget.PauseAttackSwitch(isPause);
        }

        /// <summary>
        /// 移除怪物
        /// </summary>
        /// <param name="monster"></param>
        public void RemoveTargetMonster(MonsterWidget monster)
        {
            // Carnival and guide monsters are created with an empty born point name, so they skip
            // this lookup unless a spawn point has an empty name.
            if (_monsterBornDic.ContainsKey(monster.BornPointName))
            {
                _monsterBornDic[monster.BornPointName].Remove(monster);
            }
            
            if (_allMonsterWidgetList.Contains(monster))
            {
                _allMonsterWidgetList.Remove(monster);
            }

            // The shoot point callback runs before the monster is pooled, so the caller can
            // release it while the object still belongs to this monster.
            _removeShootPointMonster?.Invoke(monster.gameObject);
            MonsterPoolAdd(monster);
        }

        public void RemoveGuideMonster()
        {
            //移除怪物
            if (_allMonsterWidgetList.Contains(GuideMonsterWidget))
            {
                _allMonsterWidgetList.Remove(GuideMonsterWidget);
            }

            _removeShootPointMonster?.Invoke(GuideMonsterWidget.gameObject);
            // The guide monster is destroyed instead of being pooled, so GetMonsterWidget cannot
            // hand it out again.
            UnityEngine.Object.Destroy(GuideMonsterWidget.gameObject);
        }

        /// <summary>
        /// 添加怪物
        /// </summary>
        /// <param name="monster"></param>
        public void AddTargetMonster(MonsterWidget monster)
        {
            // The dictionary indexer throws KeyNotFoundException when BornPointName is not a spawn
            // point name, so only monsters created at a spawn point may be added here.
            _monsterBornDic[monster.BornPointName].Add(monster);
            if (!(_allMonsterWidgetList.Contains(monster)))
            {
                _allMonsterWidgetList.Add(monster);
            }
        }
        #endregion

        #region 怪物生成

        /// <summary>
        /// 怪物池添加怪物
        /// </summary>
        /// <param name="monster"></param>
        private void MonsterPoolAdd(MonsterWidget monster)
        {
            // The Contains guard stops a monster from being pooled twice when removal is reported
            // more than once.
            if (!(_monsterWidgetPool.Contains(monster)))
            {
                _monsterWidgetPool.Add(monster);
            }   
        }

        /// <summary>
        /// 获取生成点的序列号
        /// </summary>
        /// <returns></returns>
        private int GetSpawnPosIndex()
        {
            // When the queue is empty it is refilled with every point index and shuffled, avoiding
            // the last element of the previous shuffle at the front.
            if (_spawnPosIndexList.Count == 0)
            {
                for (int i = 0; i < _spawnPosArray.Length; i++)
                {
                    _spawnPosIndexList.Add(i);
                }
                //随机并乱序
                _spawnPosIndexList = GetRandomList(_spawnPosIndexList, _spawnPosIndexList.Count, _lastMonsterPosIndex, out _lastMonsterPosIndex);
            }
            int index = _spawnPosIndexList[0];
            // Skips entries equal to the point the last normal spawn used. Example: last point 3
            // and queue [3, 1, 4] drop 3 and return 1; GenerateNormalMonster removes that head
            // only after the monster is placed.
            while (index == _lastPosIndex)
            {
                _spawnPosIndexList.RemoveAt(0);
                if (_spawnPosIndexList.Count == 0)
                {
                    for (int i = 0; i < _spawnPosArray.Length; i++)
                    {
                        _spawnPosIndexList.Add(i);
                    }
                    //随机并乱序
                    _spawnPosIndexList = GetRandomList(_spawnPosIndexList, _spawnPosIndexList.Count, _lastMonsterPosIndex, out _lastMonsterPosIndex);
                }
                index = _spawnPosIndexList[0];
            }
            return index;
        }

        /// <summary>
        /// 获取所需怪物的序列号
        /// </summary>
        /// <returns></returns>
        private int GetSpawnMonsterIndex()
        {
            // Refilled with 0 to _monsterSpawnLength - 1 and shuffled once empty; the head is only
            // read here, and GenerateNormalMonster removes it after use, so every kind appears
            // once per round.
            if (_spawnMonsterIndexList.Count == 0)
            {
                //将全部序列号加入
                for (int i = 0; i < _monsterSpawnLength; i++)
                {
                    _spawnMonsterIndexList.Add(i);
                }
                //随机并乱序
                _spawnMonsterIndexList = GetRandomList(_spawnMonsterIndexList, _spawnMonsterIndexList.Count, _lastMonsterIndex, out _lastMonsterIndex);
            }
            return _spawnMonsterIndexList[0];
        }

        /// <summary>
        /// 生产常规怪物
        /// </summary>
        public void GenerateNormalMonster(bool isStarAniSpawn = false)
        {   
            // The chosen point is recorded at once, so the speed check below and the next call to
            // GetSpawnPosIndex both use it.
            int posIndex = GetSpawnPosIndex();
            _lastPosIndex = posIndex;

            int monsterIndex = GetSpawnMonsterIndex();
            // The name is both the pool key in GetMonsterWidget and the case label NewMonster
            // switches on.
            string monsterName = "monster" + monsterIndex.ToString();

            bool isHighSpeed = false;
            float moveSpeed = 5;
            HeartWidget spawnHeartStar = null;
            // A spawn triggered by the star animation keeps the defaults: slow, speed 5 and no
            // heart.
            if (isStarAniSpawn == false)
            {
                //速度判断,保证不会生成过多相同速度的怪
                isHighSpeed = OnJudgeSpeed(isHighSpeed, _spawnPosArray[_lastPosIndex].name);

                //获取速度
                moveSpeed = _magicPotionProxy.GetCurrentSpeed(isHighSpeed);

                //检查是否要生成星星
                spawnHeartStar = CheckSpawnHeartStar();
            }            

            _moveData.Key = monsterName;
            //设定怪物的移动数据
            _moveData.SetMoveData(
            0,//boss型,0为全路程
            -0.3f,//水平波动
            1,
            1.08f,//生成速度
            _endPosArray[posIndex].position,
            20,
            moveSpeed
            );
            //存储数据
            _moveData.IsHighSpeed = isHighSpeed;

            // The monster is placed at the spawn point and heads for the end point with the same
            // index.
            Transform monsterSpawnPos = _spawnPosArray[posIndex];

            //获取怪物对象
            MonsterWidget monster = GetMonsterWidget(monsterName);
            //初始化怪物
            monster.Init(monsterName, monsterSpawnPos, monsterSpawnPos.name, RemoveTargetMonster, _showQuestionCallBack, _endGuidStateCallBack, spawnHeartStar);
            //设置怪物移动数据
            monster.SetMonsterMoveContent(_moveData);
            //将怪物添加到怪物列表
            AddTargetMonster(monster);

            //位置列表移除使用过的位置
            _spawnPosIndexList.RemoveAt(0);

            //怪物列表移除使用过的怪物
            _spawnMonsterIndexList.RemoveAt(0);
        }

        /// <summary>
        /// 生成嘉年华模式的怪兽(生成两只怪物)
        /// </summary>
        /// <param name="isEnterCarnivalMode"></param>
        private void GenerateCarnivalModePotionMonster(bool isEnterCarnivalMode = false)
        {
            //清空，避免生成的怪物位置和种类容易相同
            _spawnPosIndexList.Clear();
            // Both queues are cleared, so every carnival pair is drawn fresh and the normal queues
            // restart on their next use.
            _spawnMonsterIndexList.Clear();

            if (_spawnPosIndexList.Count == 0)
            {
                for (int i = 0; i < _spawnPosArray.Length; i++)
                {
                    _spawnPosIndexList.Add(i);
                }
                //乱序
                _spawnPosIndexList = GetRandomList(_spawnPosIndexList, 3);
            }
            //获取所需怪物序列
            if (_spawnMonsterIndexList.Count == 0)
            {
                //将全部序列号加入
                for (int i = 0; i < _monsterSpawnLength; i++)
                {
                    _spawnMonsterIndexList.Add(i);
                }
                //随机并乱序,如果怪物长度小于3，则取前两个
                if (_spawnMonsterIndexList.Count < 3)
                {
                    // With fewer than three kinds only two are drawn, which still covers the two
                    // monsters spawned below.
                    _spawnMonsterIndexList = GetRandomList(_spawnMonsterIndexList, 2);
                }
                else
                {
                    _spawnMonsterIndexList = GetRandomList(_spawnMonsterIndexList, 3);
                }

            }
            //狂欢模式下的移动速度
            float moveSpeed = _magicPotionProxy.GetCurrentStageInfoSpeed(isEnterCarnivalMode);

            //生成两只怪物
            for (int i = 0; i < 2; i++)
            {
                // The two monsters take the first two shuffled points, which are different
                // indices, so a pair never shares a point.
                int posIndex = _spawnPosIndexList[i];
                _moveData.SetMoveData(
                0,//boss型,0为全路程
                -0.3f,//水平波动
                1,
                1.08f,//生成速度
                _endPosArray[posIndex].position,
                20,
                moveSpeed
            );
                int monsterIndex;
                //i=2时，判断怪物数量。如果怪物数量小于3，则复制同一个怪物
                if (i == 2 && _spawnMonsterIndexList.Count < 3)
                {
                    monsterIndex = 0;
                }
                else
                {
                    monsterIndex = _spawnMonsterIndexList[i];
                }
                string monsterName = "monster" + monsterIndex.ToString();
                _moveData.Key = monsterName;
                //获取怪物对象
                MonsterWidget monster = GetMonsterWidget(monsterName);
                //初始化怪物
                monster.Init(monsterName, _spawnPosArray[posIndex], string.Empty, RemoveTargetMonster, _showQuestionCallBack, _endGuidStateCallBack, CheckSpawnHeartStar());

                //设置怪物移动数据
                monster.SetMonsterMoveContent(_moveData);

                // Carnival monsters are flagged here and added only to _allMonsterWidgetList, not
                // to _monsterBornDic, so they do not affect OnJudgeSpeed.
                monster.EnterCarnivalModeSwitch(true);

                //将怪物添加到怪物列表
                if (!(_allMonsterWidgetList.Contains(monster)))
                {
                    _allMonsterWidgetList.Add(monster);
                }
            }
        }

        /// <summary>
        /// 获得引导怪
        /// </summary>
        public void GetGuideMonster()
        {
            // The guide monster is always kind 2, which NewMonster maps to the third child of
            // MonsterParent.
            string  monsterName = "monster2";

            _moveData.Key = monsterName;

            //获取怪物对象
            MonsterWidget monster = GetMonsterWidget(monsterName);
            //初始化怪物
            monster.Init(monsterName, transform, string.Empty, RemoveTargetMonster, _showQuestionCallBack, _endGuidStateCallBack, CheckSpawnHeartStar());
            // The guide monster is placed at a fixed world position instead of at a spawn point,
            // and it receives no move data here.
            monster.transform.position = new Vector3(0,1.748f,0.8f);

            if (!(_allMonsterWidgetList.Contains(monster)))
            {
                _allMonsterWidgetList.Add(monster);
            }

            // Kept so RemoveGuideMonster can find and destroy this monster later.
            GuideMonsterWidget = monster;
        }


        /// <summary>
        /// 生产BossMonster
        /// </summary>
        private void GenerateBossMonster()
        {
            // The boss widget is created only on the first call; later calls only reapply
            // _bossMoveData and register it again.
            if (_isFirstInitBossMonster)
            {
                // 播放Boss出现语音
                Audio.Voice.Play("unittestingmagicpotionbase.seg/audio/voice/vcs01001.ogg", false);
                _isFirstInitBossMonster = false;

                //设定Boss的移动数据
                _bossMoveData.SetMoveData(
                0,//boss型,0为全路程
                -0.3f,//水平波动
                1.04f,
                1.08f,//生成速度
                0.44f,
                5,
                2
                );

                string monsterName = "boss";
                //存储数据
                _bossMoveData.Key = monsterName;

                //生成boss路径
                _bossWidget = AddWidget<MonsterWidget>(Boss.transform);
                //初始化boss
                _bossWidget.Init(monsterName, _spawnPosArray[_bossMidIndex], string.Empty, RemoveTargetMonster, _showQuestionCallBack, _endGuidStateCallBack, null);
                // Attack and screen effect objects are found by name under this widget and handed
                // to the boss.
                _bossWidget.SetBossAttackEffect(BaseView.FindObject("题目怪攻击",this.transform), BaseView.FindObject("题目怪污渍屏幕", this.transform));
            }
            //设置Boss怪物移动数据
            _bossWidget.SetMonsterMoveContent(_bossMoveData);
            //将怪物添加到怪物列表
            if (!(_allMonsterWidgetList.Contains(_bossWidget)))
            {
                // Even when the boss is already listed, normal spawning is turned off below.
                _allMonsterWidgetList.Add(_bossWidget);
            }
            //关闭普通怪物生成
            _isSpawnNormalMonster = false;
        }
        #endregion

        #region 从对象池获取

        /// <summary>
        /// 获取一个怪物组件
        /// </summary>
        private MonsterWidget GetMonsterWidget(string key)
        {
            // Linear search by object name. Example: with pool [monster1, monster0] and key
            // "monster0", the second entry is taken out and returned.
            for (int i = 0; i < _monsterWidgetPool.Count; i++)
            {
                var monster = _monsterWidgetPool[i];

                if (monster.gameObject.name.Equals(key))
                {
                    _monsterWidgetPool.Remove(monster);
                    return monster;
                }
            }
            // No pooled match, so a new clone is made and wrapped in a new widget.
            GameObject newMonster = NewMonster(key);

            return AddWidget<MonsterWidget>(newMonster.transform);
        }

        /// <summary>
        /// 星星对象回收
        /// </summary>
        /// <param name="widget"></param>
        private void HeartStarWidgetPoolAdd(HeartWidget widget)
        {
            // The Contains guard keeps a heart from being pooled twice.
            if (!_heartWidgetPool.Contains(widget))
            {
                _heartWidgetPool.Add(widget);
            }
        }

        private HeartWidget GetHeartStarWidget()
        {
            // Reuses the oldest pooled heart first.
            if (_heartWidgetPool.Count > 0)
            {
                HeartWidget widget = _heartWidgetPool[0];
                _heartWidgetPool.Remove(widget);
                return widget;
            }

            HeartWidget newHeart = AddWidget<HeartWidget>(UnityEngine.Object.Instantiate(HeartPrefab).transform);
            // The pool-return callback is registered on creation, so the heart can return itself
            // to _heartWidgetPool later.
            newHeart.Init(HeartStarWidgetPoolAdd, false);
            return newHeart;
        }

        /// <summary> 检查是否生成星星 </summary>
        private HeartWidget CheckSpawnHeartStar()
        {
            HeartWidget heart = null;
            if (_isCanSpawnHeartStar)
            {
                // Spawns are counted in cycles of five. Example: if the index drawn is 2, the
                // third spawn of the cycle gets a heart, and the sixth spawn starts a new cycle
                // with a new draw.
                if (_spawnCount >= 5)
                {
                    _spawnCount = 0;
                    _isGetHeartStarIndex = false;
                }

                if (!_isGetHeartStarIndex)
                {
                    _isGetHeartStarIndex = true;
                    // The integer Random.Range excludes its maximum, so the slot is between 0 and
                    // 4.
                    _spawnHeartStarIndex = UnityEngine.Random.Range(0, 5);
                }

                if (_spawnCount == _spawnHeartStarIndex)
                {
                    heart = GetHeartStarWidget();
                }

                _spawnCount++;
            }
            return heart;
        }

        /// <summary> 生成星星的开关 </summary>
        public void SpawnHeartStarSwitch(bool isSpawn)
        {
            // The cycle resets only when the setting actually changes, so repeated calls with the
            // same value keep the current count.
            if (_isCanSpawnHeartStar != isSpawn)
            {
                _isCanSpawnHeartStar = isSpawn;
                _isGetHeartStarIndex = false;
                _spawnCount = 0;
            }
        }

        public Vector3 GetBossPos()
        {
            // Needs the boss to exist; _bossWidget is null before the first boss spawn.
            return _bossWidget.transform.position;
        }

        #endregion

        /// <summary>
        /// 怪物被射吸走
        /// </summary>
        /// <param name="monster"></param>
        public void HitMonster(Transform monster)
        {
            // Every registered monster with this transform is hit; the loop does not stop at the
            // first match.
            for (int i = 0; i < _allMonsterWidgetList.Count; i++)
            {
                MonsterWidget temp = _allMonsterWidgetList[i];
                if (monster == temp.transform)
                {
                    temp.DoHit(true);
                }
            }
        }

        /// <summary>
        /// 全怪物隐藏
        /// </summary>
        public void HideAllMonster()
        {
            for (int i = 0; i < _allMonsterWidgetList.Count; i++)
            {
                // Only deactivates the objects; they stay in _allMonsterWidgetList and are not
                // pooled.
                _allMonsterWidgetList[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 进入狂欢阶段
        /// </summary>
        public void EnterCarnivalState()
        {
            // Besides flagging existing monsters, this lets the carnival branch of MonsterSpawn
            // start as soon as normal spawning is off.
            _isEnterCarnivalMode = true;
            for (int i = 0; i < _allMonsterWidgetList.Count; i++)
            {
                _allMonsterWidgetList[i].EnterCarnivalModeSwitch(true);
            }
        }

        public void ExitCarnivalState()
        {
            // Clearing _isHaveBoss allows the next goal completion to bring the boss back.
            _isHaveBoss = false;
            _isEnterCarnivalMode = false;
            _isSpawnNormalMonster = true;

            // 循环取消每个怪物的狂欢状态
            for (int i = 0; i < _allMonsterWidgetList.Count; i++)
            {
                _allMonsterWidgetList[i].EnterCarnivalModeSwitch(false);
            }
            // The kind count is refreshed, so the next refill of the monster queue uses the
            // proxy's current value.
            _monsterSpawnLength = _magicPotionProxy.GetCurMonster();
        }

        /// <summary>
        /// 怪物播放动画
        /// </summary>
        public void BossPlayAnimator(bool isSuccess, Action callback)
        {
            // Carnival mode starts before the boss animation plays, so existing monsters switch
            // over at once.
            EnterCarnivalState();
            _bossWidget.PlayAnimator(isSuccess, callback);
        }

        public void HideBossMonster(bool isSuccess, Action action = null)
        {
            // Spawning is stopped before either outcome.
            _isCanSpawn = false;
            DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
            {
            }).SetLink(gameObject);

            if (isSuccess)
            {
                // On success the action runs after the boss animation; on failure it runs at once.
                _bossWidget.PlayAnimator(true, () => action?.Invoke());
                return;
            }

            action?.Invoke();
        }

        /// <summary>
        /// 检测boss攻击范围内的怪物是否全部从最上面的位置往下走了
        /// </summary>
        private bool CheckBossSpawnArea()
        {
            int hitTop = 0, totalNum = 0;
            for (int i = _bossLeftIndex; i <= _bossRightIndex; i++)
            {
                Transform g = _spawnPosArray[i];
                int num = g.childCount;
                if (num > 0)
                {
                    for (int j = 0; j < num; j++)
                    {
                        totalNum++;
                        Transform temp = g.GetChild(j);
                        float waze = temp.localPosition.y;

                        if (waze < 1)
                        {
                            if (Mathf.Abs(waze - 1) >= 0.55f)
                            {
                                hitTop++;
                            }
                        }
                    }
                }
            }

            return totalNum == hitTop;
        }

        /// <summary>
        /// 创建一只新的怪物
        /// </summary>
        private GameObject NewMonster(string key)
        {
            // Keys other than monster0 to monster4 leave go null, and Instantiate then throws an
            // ArgumentException.
            GameObject go = null;
            switch (key)
            {
                case "monster0":
                    go = _allMonsters[0];
                    break;
                case "monster1":
                    go = _allMonsters[1];
                    break;
                case "monster2":
                    go = _allMonsters[2];
                    break;
                case "monster3":
                    go = _allMonsters[3];
                    break;
                case "monster4":
                    go = _allMonsters[4];
                    break;
            }
            GameObject obj = UnityEngine.Object.Instantiate(go);
            // The clone takes the template's name without the "(Clone)" suffix; GetMonsterWidget
            // compares object names with the key, so pooled reuse only works when the templates
            // are named like the keys.
            obj.name = go.name;
            return obj;
        }

        /// <summary>
        /// 获取一个怪兽移动的位置
        /// </summary>
        public Vector3 GetOneMonsterPos()
        {
            // Start at height 3, so only monsters below that height can be chosen; with none, (0,
            // 3, 0) is returned.
            Vector3 pos = Vector3.zero;
            pos.y = 3;
            for (int i = 0; i < _allMonsterWidgetList.Count; i++)
            {
                Vector3 curPos = _allMonsterWidgetList[i].transform.position;
                // Picks the lowest monster that is still above 0.5. Example: heights 0.3, 1.2 and
                // 2.0 give the monster at 1.2.
                if (curPos.y>0.5f && (curPos.y < pos.y))
                {
                    pos = curPos;
                }
            }
            return pos;
        }

        /// <summary> 打乱 </summary>
        public List<T> GetRandomList<T>(List<T> curList, int randomCount)
        {
            // Returns null when more elements are asked for than the list holds.
            if (randomCount > curList.Count)
            {
                return null;
            }
            // 存放结果集合
            List<T> list = new List<T>();

            // 存放下标集合
            List<int> indexList = new List<int>();
            for (int i = 0; i < curList.Count; i++)
            {
                indexList.Add(i);
            }

            // 产生随机数
            while (indexList.Count > curList.Count - randomCount)
            {
                int number = UnityEngine.Random.Range(0, indexList.Count);

                // 添加到指定结果集合中
                list.Add(curList[indexList[number]]);

                // 移除已经添加的下标
                indexList.Remove(indexList[number]);
            }

            return list;
        }

        /// <summary> 打乱，并且控制相同元素不会出现两次 </summary>
        public List<T> GetRandomList<T>(List<T> curList, int randomCount, T endIndex, out T index)
        {
            // The out value is set to default as well, so callers that write it back to a field
            // lose their previous value.
            if (randomCount > curList.Count)
            {
                index = default;
                return null;
            }
            // 存放结果集合
            List<T> list = new List<T>();

            // 存放下标集合
            List<int> indexList = new List<int>();
            for (int i = 0; i < curList.Count; i++)
            {
                indexList.Add(i);
            }

            // 产生随机数
            while (indexList.Count > curList.Count - randomCount)
            {
                int number = UnityEngine.Random.Range(0, indexList.Count);

                // 添加到指定结果集合中
                list.Add(curList[indexList[number]]);

                // 移除已经添加的下标
                indexList.Remove(indexList[number]);
            }

            //当乱序后的第一位，自行跳换至同level的下一组，以保证不会相邻的出现同类的下标
            //当出现随机数为相同值时：a x x x 乱序为 a1 a2 a3,则a不变，所以需要按照如下操作改变
            if (list[0].Equals(endIndex) && !endIndex.Equals(-1))
            {
                //纪录
                T temp = list[0];
                // When the shuffle starts with the previous round's last element, that element is
                // moved to the end, so the next spawn does not repeat it. Example: endIndex 2 and
                // [2, 0, 1] become [0, 1, 2].
                list.RemoveAt(0);
                list.Add(temp);
            }
            // The last drawn element becomes the next endIndex; in the example above this is 2
            // again.
            index = list[randomCount - 1];
            return list;
        }
    }
}
