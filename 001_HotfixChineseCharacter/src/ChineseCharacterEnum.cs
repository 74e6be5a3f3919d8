namespace Hotfix.ChineseCharacter
{
    #region 识字游戏用到的枚举

    /// <summary>
    /// 识字课中，课的类型（枚举为每一课的名称，请勿改变顺序）
    /// </summary>
    public enum CheckpointGameType
    {
        /// <summary>
        /// Starts at 0 and counts up. The summary above says not to change the order. New lessons
        /// go before None.
        /// </summary>
        开礼物1 = 0,
        开礼物2,
        开礼物3,
        开礼物4,
        开礼物5,
        开礼物6,
        开礼物9,
        打精灵_草原,
        打精灵_沙漠,
        打精灵_雪地,
        粘纸片精灵,
        None,
    }

    #endregion

    //精灵之家道具类型
    public enum GiftToolType
    {
        /// <summary>
        /// Null is 0, so a value that was never set reads as Null.
        /// </summary>
        Null = 0,

        /// <summary>
        /// 小红花
        /// </summary>
        小红花,

        /// <summary>
        /// 精灵之家道具
        /// </summary>
        精灵之家道具,

        /// <summary>
        /// 蛋糕店
        /// </summary>
        蛋糕店道具,

        /// <summary>
        /// 糖果屋
        /// </summary>
        糖果屋道具,

        /// <summary>
        /// 公园道具
        /// </summary>
        公园道具,
        
        /// <summary>
        /// 超市道具
        /// </summary>
        超市道具,

        /// <summary>
        /// 大红花卡，与小红花同为花朵类
        /// </summary>
        大红花卡,

    }
}
