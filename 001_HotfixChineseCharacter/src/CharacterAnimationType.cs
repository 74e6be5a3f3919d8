 /*
  * Animation clips for the lead character, each pinned to an explicit value from 0 to 12 with no
  * gaps; general clips and scene-specific clips are interleaved, so reordering lines leaves every
  * value unchanged.
  */
 namespace Hotfix.ChineseCharacter
{
    public enum CharacterAnimationType
    {
        /// <summary>
        /// 主角，通用站立播放动画
        /// </summary>
        主角_通用_说话 = 0,
        
        /// <summary>
        /// 主角，通用站立待机
        /// </summary>
        主角_通用_待机 = 1,
        
        多宝_大地图_打招呼单手挥 = 2,
        
        多宝_大地图_打招呼双手挥 = 3,
        
        多宝_大地图_打招呼向前探 = 4,
        
        /// <summary>
        /// 主角，通用跑步动画
        /// </summary>
        主角_通用_跑步 = 5,
        
        多宝_boss熊战斗_原地发射待机 = 6,
        
        多宝_救小嘀嗒_通用待机 = 7,
        
        多宝_剧情战斗_变身前动作 = 8,
        
        多宝_剧情战斗_倒地 = 9,
        
        多宝_boss熊战斗_普通受击 = 10,
        
        多宝_boss熊战斗_左发射 = 11,
        
        多宝_boss熊战斗_右发射 = 12,
    }
}
