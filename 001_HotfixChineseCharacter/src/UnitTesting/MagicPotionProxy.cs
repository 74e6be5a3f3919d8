/*
 * Holds the stage tuning and progress counters for a monster-shooting quiz game, plus a plain
 * holder for one monster's movement path. StageInit sets stage 1 and loads that stage's table
 * through UpdateSpawnMonsterInfo. BulletHitMonster then advances _currentIntervalIndex as hits
 * reach each goal, and the interval, speed and spawn-count getters read their arrays at that
 * index, falling back to the last entry. Answers counted by AddCount are checked against the
 * UnitTestingProxy test count (after SetAnswerState) and against the stage's AnswerCount in
 * CheckCurStageCount, which moves to the next stage and resets hit progress.
 */
using System;
using App.Main;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// 怪物移动状态数据类
    /// </summary>
    public class PotionMonsterMoveData
    {
        /// <summary>
        /// 炼炉出生点Y轴坐标
        /// </summary>
        public float InitY_Axis { get; set; }

        /// <summary>
        /// 炼炉出生点Z轴坐标
        /// </summary>
        public float InitZ_Axis { get; set; }

        /// <summary>
        /// 炼炉移动动作开始点Y轴坐标
        /// </summary>
        public float BeginY_Axis { get; set; }

        /// <summary>
        /// 炼炉移动动作开始点Z轴坐标
        /// </summary>
        public float BeginZ_Axis { get; set; }
        
        /// <summary>
        /// 炼炉移动结束点Y轴坐标
        /// </summary>
        public float EndY_Axis { get; set; }
        
        /// <summary>
        /// 移动时间
        /// </summary>
        public float MoveTime { get; set; }
        
        /// <summary>
        /// 移动开始时间
        /// </summary>
        public float BeginTime { get; set; }
        
        /// <summary>
        /// 移动结束点三维坐标
        /// </summary>
        public Vector3 EndPos_Axis { get; set; }

        /// <summary>
        /// 最终炼炉x轴旋度
        /// </summary>
        public float EndX_Rot { get; set; }

        /// <summary>
        /// 是否为高速移动状态
        /// </summary>
        public bool IsHighSpeed { get; set; }

        /// <summary>
        /// 字典键值
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Overload for a path that ends at a Y value only; EndPos_Axis keeps whatever an earlier
        /// call set, and BeginTime is reset to -1 on every call.
        /// </summary>
        public void SetMoveData(float initY_Axis, float initZ_Axis,float beginY_Axis, float beginZ_Axis, float endY_Axis,
            float endX_Rot, float moveTime)
        {
            InitY_Axis = initY_Axis;
            InitZ_Axis = initZ_Axis;
            BeginY_Axis = beginY_Axis;
            BeginZ_Axis = beginZ_Axis;
            EndY_Axis = endY_Axis;
            EndX_Rot = endX_Rot;
            MoveTime = moveTime;
            BeginTime = -1;
        }

        /// <summary>
        /// Overload for a path that ends at a full position; EndY_Axis keeps whatever an earlier
        /// call set, and BeginTime is reset to -1 as in the other overload.
        /// </summary>
        public void SetMoveData(float initY_Axis, float initZ_Axis,float beginY_Axis, float beginZ_Axis, Vector3 endPos_Axis,
            float endX_Rot, float moveTime)
        {
            InitY_Axis = initY_Axis;
            InitZ_Axis = initZ_Axis;
            BeginY_Axis = beginY_Axis;
            BeginZ_Axis = beginZ_Axis;
            EndPos_Axis = endPos_Axis;
            EndX_Rot = endX_Rot;
            MoveTime = moveTime;
            BeginTime = -1;
        }
    }

    /// <summary>
    /// Tuning for one stage, filled by UpdateSpawnMonsterInfo; each array is indexed by the proxy's
    /// _currentIntervalIndex, and the SpawnCounts default only applies until the first update
    /// replaces it.
    /// </summary>
    public class PotionMonsterStageInfo
    {
        public int AnswerCount { get; set; }
        
        public float[] Intervals { get; set; }
        
        public float LowSpeed { get; set; }
        
        public float HighSpeed { get; set; }
        
        public int[] SpawnCounts { get; set; } = new[] { 1, 1, 1 };
        
        public float[] HighSpeedRates { get; set; }
        
        public float[] GoalCounts { get; set; }
        
        public int CurMonsterLength { get; set; }
    }
    

    public class MagicPotionProxy : BaseProxy{

        /// <summary>
        /// `new` hides the base class NAME so the facade registers and looks this proxy up under
        /// its own key.
        /// </summary>
        public new const string NAME = "MagicPotionProxy";
        public MagicPotionProxy() : base(NAME){
        }

        /// <summary>
        /// 题目类型状态
        /// </summary>
        public bool IsNoInjuryState { get; set; }

        /// <summary>
        /// After Init, x holds -2 and y holds 2; CrossHairLimitY likewise holds 0.9 and 3.
        /// </summary>
        public Vector2 CrossHairLimitX { get; set; }

        public Vector2 CrossHairLimitY { get; set; }

        public float CrossHairNeedAxisZ { get; set; }

        public Camera MoveCrossCam { get; set; }

        /// <summary>
        /// 怪物被击中数量
        /// </summary>
        public int HitMonsterCount { get; set; }

        /// <summary>
        /// 引导标记
        /// </summary>
        public bool IsHasMagicPotionGuided {
            // The flag is not stored here; both get and set go through StorageGuideDataProxy, so
            // that proxy must be registered whenever this property is used.
            get => AppCore.Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME).IsHasMagicPotionGuided;
            set => AppCore.Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME)
                .IsHasMagicPotionGuided = value;
        }
        
        /// <summary>
        /// 当前关卡
        /// </summary>
        public int CurStageCount { get; set; }

        /// <summary>
        /// 当前场景类型
        /// </summary>
        public SceneType CurrentSceneType { get; set; }
        
        /// <summary>
        /// _curAnswerCount only grows through AddCount and is not reset here, so the per-stage
        /// AnswerCount values act as running totals (1, 2, 3 without review).
        /// </summary>
        private int _curAnswerCount;
        private int _targetAnswerCount;

        //当前情况下的情况信息
        private PotionMonsterStageInfo _curStageInfo;

        /// <summary>
        /// Index into the current stage's arrays; raised by BulletHitMonster and set back to 0 by
        /// CheckCurStageCount.
        /// </summary>
        private int _currentIntervalIndex;

        private UnitTestingProxy _proxy;

        protected override void OnRegistered()
        {
            Init();
        }

        protected override void OnRemoved()
        {
        }
    
        /// <summary>
        /// Falls back to the ocean scene when UnitTestingCommonProxy is not registered; _proxy is
        /// read once here, so SetAnswerState and UpdateSpawnMonsterInfo rely on UnitTestingProxy
        /// being registered before this proxy.
        /// </summary>
        private void Init()
        {
            
            UnitTestingCommonProxy proxy = AppCore.Facade.GetProxy<UnitTestingCommonProxy>(UnitTestingCommonProxy.NAME);
            if (proxy != null)
            {
                CurrentSceneType = proxy.CurrentSceneType;   
            }
            else
            {
                CurrentSceneType = SceneType.MagicPotion_ocean;
            }
            _curStageInfo = new PotionMonsterStageInfo();
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>(UnitTestingProxy.NAME);
    
            CrossHairLimitX = new Vector2()
            {
                x = -2f,
                y = 2f
            };
            
            CrossHairLimitY = new Vector2()
            {
                x = 0.9f,
                y = 3f
            };
            CrossHairNeedAxisZ = 1.329f;

        }

        public void SetHasGuide()
        {
            IsHasMagicPotionGuided = true;
        }
    
        
        /// <summary>
        /// Must run before CheckCount and before stage 4 is loaded, since both read
        /// _targetAnswerCount, which is 0 until then.
        /// </summary>
        public void SetAnswerState()
        {
            _targetAnswerCount = _proxy.TestCount;
        
        }

        public void AddCount()
        {
            _curAnswerCount++;
        }

        /// <summary>
        /// Exact equality: with a target of 5, a count of 6 returns false.
        /// </summary>
        public bool CheckCount()
        {
            return _curAnswerCount == _targetAnswerCount;
        }

        /// <summary>
        /// Must be called before BulletHitMonster or any getter, because the stage arrays are null
        /// until UpdateSpawnMonsterInfo fills them.
        /// </summary>
        public void StageInit()
        {
            CurStageCount = 1;
            UpdateSpawnMonsterInfo();
        }
        
        /// <summary>
        /// HitMonsterCount is not reset when the index advances, so goals are cumulative: in stage
        /// 1 (GoalCounts {2, 3}) the index moves to 1 at the 2nd hit and to 2 at the 3rd, after
        /// which hits stop being counted.
        /// </summary>
        public void BulletHitMonster()
        {
            if (_currentIntervalIndex < _curStageInfo.GoalCounts.Length)
            {
                HitMonsterCount++;
                if (HitMonsterCount >= _curStageInfo.GoalCounts[_currentIntervalIndex])
                {
                    ++_currentIntervalIndex;
                }
            }
        }

        public float GetCurrentStageInfoGoalCount()
        {
            // Always the final goal, e.g. 4 in stage 3, whatever the current index.
            return _curStageInfo.GoalCounts[_curStageInfo.GoalCounts.Length - 1];
        }
        /// <summary>
        /// 获取当前怪物生成间隔 
        /// </summary>
        
        public float GetCurrentStageInfoInterval(bool isCrazyMode = false)
        {
            if (isCrazyMode)
            {
                return 0.7f;
            }
            // Past the end the last interval is reused: in stage 1 at index 2 this returns
            // Intervals[1] = 1.7.
            if(_currentIntervalIndex < _curStageInfo.Intervals.Length)
                return _curStageInfo.Intervals[_currentIntervalIndex];
            return _curStageInfo.Intervals[_curStageInfo.Intervals.Length - 1];
        }
        /// <summary>
        /// 获取当前怪物移动速率
        /// </summary>
        public float GetCurrentStageInfoSpeed(bool isInCrazyMode = false)
        {
            
            // The high-speed chance is picked with the same last-entry fallback as the interval.
            float highSpeedRate;
            if(_currentIntervalIndex < _curStageInfo.HighSpeedRates.Length)
                highSpeedRate = _curStageInfo.HighSpeedRates[_currentIntervalIndex];
            else
                highSpeedRate = _curStageInfo.HighSpeedRates[_curStageInfo.HighSpeedRates.Length - 1];
            

            if (isInCrazyMode == true)
            {
                return _curStageInfo.LowSpeed;
            }
            // Random.Range with floats is inclusive of both ends; a roll above the rate gives low
            // speed, so a rate of 0.2 yields high speed about one time in five and a rate of 0
            // almost never does.
            if (UnityEngine.Random.Range(0f, 1f) >
                highSpeedRate)
            {
                return _curStageInfo.LowSpeed;

            }
            else
                return _curStageInfo.HighSpeed + 100;
        }
        /// <summary>
        /// 获取当前速度 参数为true时获得高速速度
        /// </summary>
        public float GetCurrentSpeed(bool  isHighSpeed)
        {
            if (isHighSpeed == false)
            {
                return _curStageInfo.LowSpeed;
            }
            else
                return _curStageInfo.HighSpeed;
        }

        /// <summary>
        /// 获取当前的怪物
        /// </summary>
        public int GetSpawnCounts()
        {
            // Same fallback: in stage 4 any index past 2 returns SpawnCounts[2] = 2.
            if(_currentIntervalIndex < _curStageInfo.SpawnCounts.Length)
                return _curStageInfo.SpawnCounts[_currentIntervalIndex];
            return _curStageInfo.SpawnCounts[_curStageInfo.SpawnCounts.Length - 1];
        }

        public int GetCurMonster()
        {
            // Reloads the table for CurStageCount first, so a stage change from CheckCurStageCount
            // takes effect here; the interval index is not reset by the reload.
            UpdateSpawnMonsterInfo();
            return _curStageInfo.CurMonsterLength;
        }
    
        public void UpdateSpawnMonsterInfo()
        {
            // A review entrance doubles the answer count for stages 1 to 3.
            bool isReview = _proxy.EntranceType == EntranceType.阶段复习;
            // Stages 1 to 4 map to cases 0 to 3; any other stage number leaves the previous table
            // in place.
            switch (CurStageCount - 1)
            {
                case 0:
                    _curStageInfo.AnswerCount = isReview ? 2 : 1;
                    _curStageInfo.Intervals = new[] { 2.2f, 1.7f };
                    _curStageInfo.LowSpeed = 14f;
                    _curStageInfo.HighSpeed = 14f;
                    _curStageInfo.HighSpeedRates = new[] { 0f, 0f };
                    _curStageInfo.GoalCounts = new[] { 2f, 3f };
                    _curStageInfo.SpawnCounts = new[] { 1, 1 };
                    _curStageInfo.CurMonsterLength = 2;
                
                    break;
                case 1:
                    _curStageInfo.AnswerCount = isReview ? 4 : 2;
                    _curStageInfo.Intervals = new[] { 2f, 1.5f };
                    _curStageInfo.LowSpeed = 13f;
                    _curStageInfo.HighSpeed = 8f;
                    _curStageInfo.HighSpeedRates = new[] { 0.1f, 0.1f};
                    _curStageInfo.GoalCounts = new[] { 3f, 3f };
                    _curStageInfo.SpawnCounts = new[] { 1, 1 };
                    _curStageInfo.CurMonsterLength = 2;
                    break;
                case 2:
                    _curStageInfo.AnswerCount = isReview ? 6 : 3;
                    _curStageInfo.Intervals = new[] { 1.7f, 1.5f };
                    _curStageInfo.LowSpeed = 13f;
                    _curStageInfo.HighSpeed = 8;
                    _curStageInfo.HighSpeedRates = new[] { 0.2f, 0.2f };
                    _curStageInfo.GoalCounts = new[] { 2f, 4f };
                    _curStageInfo.SpawnCounts = new[] { 1, 2 };
                    _curStageInfo.CurMonsterLength = 3;
                    break;
                case 3:
                    // Stage 4 ends on the full test count, so SetAnswerState must have run or this
                    // is 0.
                    _curStageInfo.AnswerCount = _targetAnswerCount;
                    _curStageInfo.Intervals = new[] { 2.2f, 1.7f, 1.5f };
                    _curStageInfo.LowSpeed = 13f;
                    _curStageInfo.HighSpeed =8f;
                    _curStageInfo.HighSpeedRates = new[] { 0.3f, 0.3f, 0.3f };
                    _curStageInfo.GoalCounts = new[] { 2f, 4f, 3f };
                    _curStageInfo.SpawnCounts = new[] { 2, 2, 2 };
                    _curStageInfo.CurMonsterLength = 5;
                    break;
            }
        }

        /// <summary>
        /// Does not reload the table; the new stage's values apply only after
        /// UpdateSpawnMonsterInfo or GetCurMonster. Example: stage 2 in review needs AnswerCount 4,
        /// so with _curAnswerCount at 4 the stage becomes 3 and hit progress resets.
        /// </summary>
        public void CheckCurStageCount()
        {
            if (_curAnswerCount >= _curStageInfo.AnswerCount)
            {
                ++CurStageCount;
                
                // True when the stage has just moved from 4 to 5; index and hit count are then
                // left as they were.
                if (CurStageCount - 1 == 4)
                {
                    //疯狂模式结束
                }
                else
                {
                    _currentIntervalIndex = 0;
                    HitMonsterCount = 0;
                }
            }
            else
            {
                // When the answer total is not yet reached the stage stays the same but hit
                // progress still starts over.
                _currentIntervalIndex = 0;
                HitMonsterCount = 0;
            }
        }
    }
}
