/*
 * Seven const string identifiers for the build bridge game. Five use the opengiftbuildbridgecmds_
 * prefix. CURRENT_PHARSE_TIPS_VOICE uses opengiftcommoncmds_ and SHOW_FINISH_CONTENT uses
 * storycombatcmds_, so their text does not name this class.
 */
using XPI;

namespace Hotfix
{
    /// <summary>
    /// The class is static with only const fields, so it cannot be instantiated and keeps no state.
    /// </summary>
    public static class OpenGiftBuildBridgeCmds
    {
        public const string SET_SHOW_THINK_BOX = "opengiftbuildbridgecmds_set_show_think_box";
        
        /// <summary>
        /// 隐藏思考框
        /// </summary>
        public const string HIDE_THINK_BOX = "opengiftbuildbridgecmds_hide_think_box";
        
        /// <summary>
        /// The value is the member name in lower case with its class prefix, keeping the split b_g.
        /// </summary>
        public const string CHANGE_FRONT_B_G = "opengiftbuildbridgecmds_change_front_b_g";

        /// <summary>
        /// 用到的挑战播放
        /// </summary>
        public const string PLAY_WORD_VOICE = "opengiftbuildbridgecmds_play_word_voice";
        
        /// <summary>
        /// 正确后改变阴影父节点
        /// </summary>
        public const string CHANGE_SHADOWREF_PARENT = "opengiftbuildbridgecmds_change_shadowref_parent";
        
        /// <summary>
        /// 播放当前短语提示音
        /// </summary>
        public const string CURRENT_PHARSE_TIPS_VOICE = "opengiftcommoncmds_current_pharse_tips_voice";

        /// <summary>
        /// 显示完成之后的内容
        /// </summary>
        public const string SHOW_FINISH_CONTENT = "storycombatcmds_show_finish_content";
    }
}
