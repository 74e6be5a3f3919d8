namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 游戏入口类型
    /// </summary>
    public enum EntranceType
    {
        /// <summary>
        /// None is 0 and the members count up from 1. 幼小衔接 is pinned to 14 and sits right after
        /// 挑战塔, which falls on 13 by counting, so any insert above it makes 挑战塔 also 14.
        /// </summary>
        None = 0,

        /// <summary>
        /// 大地图
        /// </summary>
        大地图 = 1,

        /// <summary>
        /// 训练大厅
        /// </summary>
        训练大厅,

        /// <summary>
        /// 阶段复习
        /// </summary>
        阶段复习,
        
        /// <summary>
        /// 旧字复习
        /// </summary>
        旧字复习,

        /// <summary>
        /// AR字卡
        /// </summary>
        AR字卡,
        
        /// <summary>
        /// 新字教学
        /// </summary>
        新字教学,
        
        /// <summary>
        /// 新字教学
        /// </summary>
        新字教学_学环节,
        
        /// <summary>
        /// 新字教学
        /// </summary>
        新字教学_剧情版,
        
        /// <summary>
        /// 学习限制
        /// </summary>
        学习限制,
        
        /// <summary>
        /// 公众号推送
        /// </summary>
        精灵岛推送,
        
        /// <summary>
        /// 11
        /// </summary>
        精灵之家,
        
        /// <summary>
        /// 12
        /// </summary>
        精灵之家_衣柜,
        
        /// <summary>
        /// 13
        /// </summary>
        挑战塔,
        /// <summary>
        /// 幼小衔接测试结束关闭3个界面用到
        /// </summary>
        幼小衔接 = 14,
    }
}
