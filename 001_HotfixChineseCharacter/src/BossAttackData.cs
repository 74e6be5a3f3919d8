/*
 * Counts calendar days from a stored reference time and decides whether a boss attack should
 * start. CheckIsBossAttack turns enterTime into a day count, maps that count to a target enemy
 * count, and compares it with kills reported through UpdateKillEnemy. Once isInBossAttack is set,
 * later checks return true at once. Only ResetData, via CompleteBossAttack, UpdateEnterTime or the
 * locked-guide branch, or a backwards clock clears it.
 */
using System;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter
{
    [Serializable]
    public class BossAttackData
    {
        //进入时间
        public long enterTime;

        //产生敌人数量
        public int bornEnemy;

        //击杀敌人数量
        public int killEnemy;

        //是否处于boss进攻中
        public bool isInBossAttack;

        //是否完成了boss进攻
        public bool hasCompletedBoosAttack;

        //累计击杀敌人数量足够时间
        public long killEnoughEnemyTime;


        //临时数据，在这次进攻中的天数
        public int _attackDay;

        /// <summary>
        /// Label of the rule that last started an attack; set to "其他" by ResetData and left null by
        /// the constructor.
        /// </summary>
        public string _attackCondition;

        public BossAttackData()
        {
            enterTime = ChineseCharacterUtility.GetMachineCurrentLongTime();
            bornEnemy = 0;
            killEnemy = 0;
            isInBossAttack = false;
            hasCompletedBoosAttack = false;
        }

        /// <summary>
        /// 主要用于第一次打开游戏更新一下时间。不然首次会误判跨天
        /// </summary>
        public void UpdateEnterTime()
        {
            ResetData();
        }

        public bool CheckIsBossAttack()
        {
            // While the guide building is locked, every check resets the record, so days only
            // start counting after it unlocks.
            if (!AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCheckDefaultGuideBuildingUnlock())
            {
                Log.Info("默认进行引导的建筑还没有解锁 跳出 重置boss进攻数据", Color.green);
                ResetData();
                return false;
            }


            // Only date parts are compared, so any time on the next calendar day counts as one day
            // later.
            var nowTime = ChineseCharacterUtility.GetMachineCurrentTime().Date;
            var oldTime = ChineseCharacterUtility.ConvertTimeStampToDataTime(enterTime).Date;
            var compareToResult = DateTime.Compare(nowTime, oldTime);
            //now早于old 出现时间校对错误 更新old时间为now 
            if (compareToResult < 0)
            {
                Log.Info($"now：{nowTime} --- old：{oldTime} --- result：{compareToResult} now早于old 出现时间校对错误 更新old时间为now", Color.green);
                // If the clock has gone backwards, the count restarts at today and any running
                // attack ends, instead of giving a negative span.
                enterTime = ChineseCharacterUtility.GetMachineCurrentLongTime();
                oldTime = nowTime;
                isInBossAttack = false;
            }

            // Example: enterTime yesterday with no attack completed gives Days 1, then _attackDay
            // 2, which maps to one enemy.
            var subtractResult = (nowTime - oldTime).Duration();
            _attackDay = subtractResult.Days;

            // hasCompletedBoosAttack survives ResetData, so after the first completed attack every
            // count runs one day lower.
            if (!hasCompletedBoosAttack)
            {
                _attackDay++;
            }

            Log.Info($"now：{nowTime} --- old：{oldTime} --- 计算差值：{ _attackDay}", Color.green);

            //进攻中 直接返回true
            if (isInBossAttack)
            {
                Log.Info($"isInBossAttack为true处于boss进攻中 ", Color.green);
                return true;
            }

            //判断累计消灭敌人数量是否触发了boss进攻
            if (killEnemy >= 3 && !ChineseCharacterUtility.IsMachineToday(killEnoughEnemyTime))
            {
                // UpdateKillEnemy stamps killEnoughEnemyTime when kills first reach 3. This rule
                // fires on a later check whose day IsMachineToday does not match.
                _attackCondition = "累计消灭小熊3只";
                Log.Info($"killEnemy大于3 且第二天 处于boss进攻中 ", Color.green);
                isInBossAttack = true;
                return true;
            }

            // bornEnemy is recomputed from the day count on each check, not accumulated. It is 0
            // below day 2, then rises by one every two days up to 4, and is 5 from day 10.
            // isSecondDay marks days 3, 5, 7 and 9.
            var isSecondDay = false;
            if ( _attackDay < 2)
            {
                Log.Info($"小于2天 不触发防御", Color.green);
                bornEnemy = 0;
            }
            else if ( _attackDay < 3)
            {
                Log.Info($"大于等2天 小于3天 触发1只防御", Color.green);
                bornEnemy = 1;
            }
            else if ( _attackDay < 4)
            {
                Log.Info($"大于等3天 小于4天 触发1只防御", Color.green);
                bornEnemy = 1;
                isSecondDay = true;
            }
            else if ( _attackDay < 5)
            {
                Log.Info($"大于等于4天 小于5天 触发2只防御", Color.green);
                bornEnemy = 2;
            }
            else if ( _attackDay < 6)
            {
                Log.Info($"大于等于5天 小于6天 触发2只防御", Color.green);
                bornEnemy = 2;
                isSecondDay = true;
            }
            else if ( _attackDay < 7)
            {
                Log.Info($"大于等于6天 小于7天 触发3只防御", Color.green);
                bornEnemy = 3;
            }
            else if ( _attackDay < 8)
            {
                Log.Info($"大于等于7天 小于8天 触发3只防御", Color.green);
                bornEnemy = 3;
                isSecondDay = true;
            }
            else if ( _attackDay < 9)
            {
                Log.Info($"大于等于8天 小于9天 触发4只防御", Color.green);
                bornEnemy = 4;
            }
            else if ( _attackDay < 10)
            {
                Log.Info($"大于等于9天 小于10天 触发4只防御", Color.green);
                bornEnemy = 4;
                isSecondDay = true;
            }
            else
            {
                Log.Info($"大于10天  触发5只防御", Color.green);
                bornEnemy = 5;
            }

            // An unkilled count above 2 starts an attack at once; exactly 2 starts one only on an
            // isSecondDay. Example with no kills: day 4 gives 2 and waits, day 5 gives 2 and
            // starts.
            if (bornEnemy - killEnemy > 2)
            {
                _attackCondition = "场上有2只小熊";
                Log.Info($"生成数量：{bornEnemy} 消灭数量：{killEnemy} 相差大于2 触发boss进攻", Color.green);
                isInBossAttack = true;
            }
            else if (bornEnemy - killEnemy == 2)
            {
                Log.Info($"生成数量：{bornEnemy} 消灭数量：{killEnemy} 相差等于2 检测是不是第二天", Color.green);
                //第二天
                if (isSecondDay)
                {
                    _attackCondition = "场上有2只小熊";
                    Log.Info($"已经是第二天 触发boss进攻", Color.green);
                    isInBossAttack = true;
                }
                //不是第二天
                else
                {
                    Log.Info($"不是第二天 等待第二天再判断", Color.green);
                }
            }
            else
            {
                Log.Info($"生成数量：{bornEnemy} 消灭数量：{killEnemy}  生成数量小于2 ", Color.green);
            }

            return isInBossAttack;
        }

        public string GetAttackCondition()
        {
            return _attackCondition;
        }

        public int GetAttackDay()
        {
            return _attackDay;
        }
        
        
        /// <summary>
        /// Returns the last computed target minus kills since the last reset, not the stored
        /// bornEnemy.
        /// </summary>
        public int GetBornEnemy()
        {
            return bornEnemy - killEnemy;
        }

        public void UpdateKillEnemy(int killCount)
        {
            killEnemy += killCount;
            // The stamp is written only when kills first reach 3 and stays until ResetData zeroes
            // it.
            if (killEnemy >= 3 && killEnoughEnemyTime == 0)
            {
                killEnoughEnemyTime = ChineseCharacterUtility.GetMachineCurrentLongTime();
                Log.Info($"更新保存 消灭足够敌人时间：{killEnoughEnemyTime}", Color.green);
            }
        }

        /// <summary>
        /// The completed flag is set before the reset and outlives it; the next count starts from
        /// now.
        /// </summary>
        public void CompleteBossAttack()
        {
            hasCompletedBoosAttack = true;
            ResetData();
        }

        private void ResetData()
        {
            isInBossAttack = false;
            enterTime = ChineseCharacterUtility.GetMachineCurrentLongTime();
            bornEnemy = 0;
            killEnemy = 0;
            _attackCondition = "其他";
            killEnoughEnemyTime = 0;
        }
    }
}
