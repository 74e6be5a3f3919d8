/*
 * Defines three string keys for the holiday system, each prefixed homelandholidaycmds_: a general
 * key for scene objects, and a pair for checking whether to open or close all settlement.
 */
namespace Hotfix
{
    public static class HomelandHolidayCmds
    {
        /// <summary>
        /// 全节日系统(用于场景中对象直接发送消息)
        /// </summary>
        public const string HOMELAND_HOLIDAY = "homelandholidaycmds_homeland_holiday";
        /// <summary>
        /// 检查是否打开全部结算系统
        /// </summary>
        public const string OPEN_ALL_SETTLEMENT_CHECK = "homelandholidaycmds_open_all_settlement_check";
        /// <summary>
        /// 检查是否关闭全部结算系统
        /// </summary>
        public const string CLOSE_ALL_SETTLEMENT_CHECK = "homelandholidaycmds_close_all_settlement_check";
    }
}
