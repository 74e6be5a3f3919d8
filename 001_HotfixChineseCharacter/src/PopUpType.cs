namespace Hotfix.ChineseCharacter 
{
    /// <summary>
    /// 点击弹窗类型
    /// </summary>
    public enum PopUpType
    {

        /// <summary>
        /// 去学习
        /// </summary>     
        去学习,
        /// <summary>
        /// 首充付费
        /// </summary>
        首充付费,
        /// <summary>
        /// 第一关返回弹窗
        /// </summary>
        第一关返回弹窗,
        /// <summary>
        /// 课外拓展
        /// </summary>
        课外拓展,
        /// <summary>
        /// 汉字复习
        /// </summary>
        汉字复习,
        /// <summary>
        /// 新字学习跳过
        /// </summary>
        新字学习跳过,
        /// <summary>
        /// 续费
        /// </summary>
        续费,
        /// <summary>
        /// 专属练习VIP弹窗
        /// </summary>
        专属练习VIP弹窗,
        /// <summary>
        /// 跳字VIP弹窗
        /// </summary>
        跳字VIP弹窗,
        /// <summary>
        /// 打印字卡VIP弹窗
        /// </summary>
        打印字卡VIP弹窗,
        /// <summary>
        /// 识字表VIP弹窗
        /// </summary>
        识字表VIP弹窗,
        /// <summary>
        /// 家长中心_学习设置VIP弹窗
        /// </summary>
        家长中心_学习设置VIP弹窗,
        /// <summary>
        /// 家长中心_二宝VIP弹窗
        /// </summary>
        家长中心_二宝VIP弹窗,
        /// <summary>
        /// 首充小朋友
        /// </summary>
        首充小朋友,
        /// <summary>
        /// 首充家长
        /// </summary>
        首充家长,
        /// <summary>
        /// 分龄阅读
        /// </summary>
        分龄阅读,
        /// <summary>
        /// 幼小衔接
        /// </summary>
        幼小衔接,
        /// <summary>
        /// 自选字词 -> 自选复习
        /// </summary>
        汉字复习_自选复习,
        /// <summary>
        /// 汉字复习 -> 专题练习
        /// </summary>
        汉字复习_专题练习,
        /// <summary>
        /// 识字表 -> 错字复习
        /// </summary>
        识字表_错字复习,
        /// <summary>
        /// 识字表 -> 自选复习
        /// </summary>
        识字表_自选复习,
    }
}
