/*
 * Six const string identifiers for the shooting polo mini game, all prefixed
 * opengiftshootingpolocmds_. Member names match those in OpenGiftSquareJumpCmds one for one, but
 * every value differs by prefix, so the two games' identifiers never compare equal.
 */
using XPI;

namespace Hotfix
{
    /// <summary>
    /// The class is static with only const fields, so it holds no state and needs no setup or call
    /// order.
    /// </summary>
    public static class OpenGiftShootingPoloCmds
    {        
        /// <summary>
        /// 进入小游戏
        /// </summary>
        public const string OPEN_GIFT_SHOOTING_POLO = "opengiftshootingpolocmds_open_gift_shooting_polo";

        /// <summary>
        /// 显示题目面板
        /// </summary>
        public const string SHOW_QUEST_BOARD = "opengiftshootingpolocmds_show_quest_board";

        /// <summary>
        /// 隐藏题目面板
        /// </summary>
        public const string HIDE_QUEST_BOARD = "opengiftshootingpolocmds_hide_quest_board";

        /// <summary>
        /// 播放题目音频
        /// </summary>
        public const string PLAY_CURRENT_QUEST_VOICE = "opengiftshootingpolocmds_play_current_quest_voice";

        /// <summary>
        /// 显示答对题目的表现
        /// </summary>
        public const string SHOW_FINISH_QUEST = "opengiftshootingpolocmds_show_finish_quest";

        /// <summary>
        /// 设置题目版面位置 停在中间和切换停靠位置
        /// </summary>
        public const string SET_QUEST_BOARD_POS = "opengiftshootingpolocmds_set_quest_board_pos";
    }
}
