namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 家具类型
    /// </summary>
    public enum FurnitureType
    {
        /// <summary>
        /// 30312 厨房家具—锅
        /// </summary>
        厨房_家具_锅,

        /// <summary>
        /// 30313 厨房家具—榨汁机
        /// </summary>
        厨房_家具_榨汁机,

        /// <summary>
        /// 30314 厨房家具—冰箱
        /// </summary>
        厨房_家具_冰箱,

        /// <summary>
        /// 30332 客厅家具—电视机
        /// </summary>
        客厅_家具_电视机,

        /// <summary>
        /// 30333 客厅家具—茶几
        /// </summary>
        客厅_家具_茶几,

        /// <summary>
        /// 30334 客厅反馈道具—音乐机
        /// </summary>
        客厅_反馈道具_音乐机,

        /// <summary>
        /// 30336 客厅家具—双人沙发
        /// </summary>
        客厅_家具_双人沙发,

        /// <summary>
        /// 30352 厕所家具—马桶
        /// </summary>
        厕所_家具_厕所,

        /// <summary>
        /// 30372 洗澡区家具—浴缸
        /// </summary>
        洗澡区_家具_浴缸,

        /// <summary>
        /// 30382 卧室家具—床
        /// </summary>
        卧室_家具_床,

        /// <summary>
        /// 30383 卧室家具—蜡烛
        /// </summary>
        卧室_反馈道具_蜡烛,

        /// <summary>
        /// 30384 卧室家具—电话手柄
        /// </summary>
        卧室_反馈道具_手机,
        
        /// <summary>
        /// 30385 卧室反馈道具—香薰机
        /// </summary>
        卧室_反馈道具_香薰机,

        /// <summary>
        /// 30387 卧室家具—气球机
        /// </summary>
        卧室_家具_气球机,

        /// <summary>
        /// 30388 卧室家具—衣柜
        /// </summary>
        卧室_家具_衣柜,
        
        /// <summary>
        /// 30393 种植区家具—小车1（新版种子车）
        /// </summary>
        种植区_新家具_种子车,
        
        /// <summary>
        /// 30411 玩耍区家具—滑滑梯
        /// </summary>
        玩耍区_家具_滑滑梯,
        
        /// <summary>
        /// 30412 玩耍区玩耍道具—拳击沙袋
        /// </summary>
        玩耍区_玩耍道具_拳击沙袋,
        
        /// <summary>
        /// 30413 玩耍区玩耍道具—球
        /// </summary>
        玩耍区_玩耍道具_球,
        
        /// <summary>
        /// 30421 种植区种植道具—剪刀
        /// </summary>
        种植区_种植道具_剪刀,
        
        /// <summary>
        /// 30423 种植区种植道具—肥料
        /// </summary>
        种植区_种植道具_肥料,
    }
}
