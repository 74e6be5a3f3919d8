/*
 * Six const string identifiers prefixed opengiftsplicecardcmds_: three for a grid progress
 * display, one for the finished image and two for painting. Constants are inlined, so editing any
 * value means rebuilding the code that references it.
 */
using XPI;

namespace Hotfix
{
    /// <summary>
    /// INIT_PAINT and PAINT are distinct values, and nothing in this class enforces an order
    /// between them.
    /// </summary>
    public static class OpenGiftSpliceCardCmds
    {
        /// <summary>
        /// 显示进度条
        /// </summary>
        public const string SHOW_GRID_PROGRASS = "opengiftsplicecardcmds_show_grid_prograss";

        /// <summary>
        /// 隐藏进度条
        /// </summary>
        public const string HIDE_GRID_PROGRASS = "opengiftsplicecardcmds_hide_grid_prograss";

        /// <summary>
        /// 进度条递增
        /// </summary>
        public const string ADD_PERCENT_TO_PROGRASS = "opengiftsplicecardcmds_add_percent_to_prograss";

        /// <summary>
        /// 展示完成的图片
        /// </summary>
        public const string SHOW_COMPLETE_IMAGE = "opengiftsplicecardcmds_show_complete_image";
        
        /// <summary>
        /// 初始化画笔
        /// </summary>
        public const string INIT_PAINT = "opengiftsplicecardcmds_init_paint";
        
        /// <summary>
        /// 使用画笔
        /// </summary>
        public const string PAINT = "opengiftsplicecardcmds_paint";
    }
}
