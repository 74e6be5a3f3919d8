/*
 * Defines three string keys for the supermarket wheelbarrow, each prefixed
 * hlsupermarketwheelbarrowcmds_: a general key for its messages, one for setting it up in the
 * scene, and one named for finishing the questions.
 */
namespace Hotfix
{
    public static class HlSuperMarketWheelBarrowCmds
    {

        /// <summary>
        /// wheelBarrow消息
        /// </summary>
        public const string HL_SUPER_MARKET_WHEEL_BARROW = "hlsupermarketwheelbarrowcmds_hl_super_market_wheel_barrow";
        /// <summary>
        /// 初始化场景中sprite
        /// </summary>
        public const string INIT_SCENE_WHEEL_BARROW = "hlsupermarketwheelbarrowcmds_init_scene_wheel_barrow";
        /// <summary>
        /// 完成问答.隐藏小推车
        /// </summary>
        public const string FINISH_QUESTION_SCENE_WHEEL_BARROW = "hlsupermarketwheelbarrowcmds_finish_question_scene_wheel_barrow";
    }
}
