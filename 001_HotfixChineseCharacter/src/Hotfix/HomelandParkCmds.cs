/*
 * Defines string keys for the park system: a general key for scene objects, showing and hiding a
 * click mask, stopping or reopening furniture interaction, setting up rubbish data, and finishing
 * the rubbish mission.
 */
namespace Hotfix
{
    /// <summary>
    /// HlSuperMarketSpriteCmds also has FINISH_MISSION, with the value
    /// hlsupermarketspritecmds_finish_mission, so the park and supermarket mission keys differ only
    /// through their class.
    /// </summary>
    public static class HomelandParkCmds
    {

        /// <summary>
        /// 公园系统(用于场景中对象直接发送消息)
        /// </summary>
        public const string HOMELAND_PARK = "homelandparkcmds_homeland_park";
        /// <summary>
        /// 展示阻挡强制隐藏花牌
        /// </summary>
        public const string SHOW_CLICK_MASK = "homelandparkcmds_show_click_mask";
        /// <summary>
        /// 隐藏挡强制隐藏花牌
        /// </summary>
        public const string HIDE_CLICK_MASK = "homelandparkcmds_hide_click_mask";

        /// <summary>
        /// 强行停止家具互动
        /// </summary>
        public const string FORCE_STOP_FURNITURE_INTERACTIVE = "homelandparkcmds_force_stop_furniture_interactive";
        /// <summary>
        /// 开放家具互动
        /// </summary>
        public const string OPEN_FURNITURE_INTERACTIVE = "homelandparkcmds_open_furniture_interactive";

        /// <summary>
        /// 初始化垃圾生成数据
        /// </summary>
        public const string INIT_RUBBISH_DATA = "homelandparkcmds_init_rubbish_data";
        /// <summary>
        /// 垃圾完成
        /// </summary>
        public const string FINISH_MISSION = "homelandparkcmds_finish_mission";
    }
}
