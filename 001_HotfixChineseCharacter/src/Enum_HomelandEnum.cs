/*
 * Item enums for the homeland bath area and the park barbecue zone, each pinned to explicit
 * values.
 */
namespace Hotfix.ChineseCharacter
{
    public enum BathCabinetToolType
    {
        洗澡区_沐浴用品_企鹅沐浴露 = 0,

        洗澡区_沐浴用品_奶牛肥皂 = 1,

        洗澡区_沐浴用品_小兔肥皂 = 2,

        洗澡区_沐浴用品_小狗肥皂 = 3,

        洗澡区_沐浴用品_小鱼肥皂 = 4,

        洗澡区_沐浴用品_小鸭肥皂 = 5,

        洗澡区_沐浴用品_新版小猪沐浴露 = 6,

        洗澡区_沐浴用品_河马肥皂 = 7,
        
        洗澡区_沐浴用品_海豹沐浴露 = 8,
        
        洗澡区_沐浴用品_狐狸肥皂 = 9,
        
        洗澡区_沐浴用品_章鱼沐浴露 = 10,
        
        洗澡区_沐浴用品_长颈鹿肥皂 = 11,
        
        洗澡区_沐浴用品_青蛙肥皂 = 12,
        
        洗澡区_沐浴用品_鸭子沐浴露 = 13,
    }
    /// <summary>
    /// Values 0 to 2 are feedback props and 3 to 5 are bath tools, following the prefix in each
    /// name.
    /// </summary>
    public enum BathLittleToolType//道具_种类
    {
        洗澡区_反馈道具_飞机 = 0,
        洗澡区_反馈道具_大象 = 1,
        洗澡区_反馈道具_鲸鱼 = 2,
        
        洗澡区_洗澡道具_吹风机 = 3,
        洗澡区_洗澡道具_毛刷 = 4,
        洗澡区_洗澡道具_毛巾 = 5,

    }
    public enum BbqAreaType
    {
        节点1 = 0,
        节点2 = 1,
        节点3 = 2,
        节点4 = 3,
        节点5 = 4,
        /// <summary>
        /// 节点1五位 takes 5, after the five plain nodes valued 0 to 4.
        /// </summary>
        节点1五位 = 5,
    }
    public enum BbqSeasoningType // 烧烤区调味料类型
    {
        公园_烧烤区_蜂蜜 = 0,
        公园_烧烤区_黑胡椒粉 = 1,
    }
    public enum BbqType//烧烤区_食材
    {
        公园_烧烤区_香肠串 = 0,
        公园_烧烤区_牛肉串 = 1,
        公园_烧烤区_鸡翅串 = 2,
        公园_烧烤区_鱿鱼串 = 3,
        公园_烧烤区_玉米串 = 4,
        公园_烧烤区_土豆串 = 5,
        公园_烧烤区_青椒串 = 6,
        公园_烧烤区_香菇串 = 7,
        公园_烧烤区_黄瓜串 = 8,
        /// <summary>
        /// Fish start at 20, leaving a gap after the skewers at 0 to 8, so fish and skewers fall in
        /// separate value ranges.
        /// </summary>
        公园_烧烤区_黄鱼 = 20,
        公园_烧烤区_红鱼 = 21,
        公园_烧烤区_紫鱼 = 22,
        公园_烧烤区_超大鱼 = 23,

    }
}
