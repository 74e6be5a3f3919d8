namespace Hotfix.ChineseCharacter
{
    //任务类型
    public enum DailyTaskType
    {                      
        /// <summary>
        /// 无实际值，显示用
        /// </summary>
        None=-1,

        /// <summary>
        ///  旧字复习
        /// </summary>
        旧字复习 = 0,

        /// <summary>
        /// 新字学习
        /// </summary>
        新字学习 = 1,

        /// <summary>
        /// 新字巩固
        /// </summary>
        新字巩固 = 2,

        /// <summary>
        /// 移动端云南巩固环节枚举类型
        /// </summary>
        弃用的新字巩固 = 3,

        /// <summary>
        /// 新字测试
        /// </summary>
        新字测试 = 4,

        /// <summary>
        /// 古诗
        /// </summary>
        古诗 = 5,

        /// <summary>
        /// After 5 the values jump to 10, so 6 to 9 are unused.
        /// </summary>
        学习报告 = 10,

        /// <summary>
        /// 11
        /// </summary>
        每日一练 = 11,
        
        /// <summary>
        /// 12
        /// </summary>
        错字复习 = 12,
    }
}
