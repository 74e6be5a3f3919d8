/*
 * Holds a single const string identifier prefixed opengiftmoveblockscmds_; the class has no other
 * members.
 */
using XPI;

namespace Hotfix
{
    public static class OpenGiftMoveBlocksCmds
    {
        /// <summary>
        /// 进入小游戏
        /// </summary>
        public const string OPEN_GIFT_MOVE_BLOCKS = "opengiftmoveblockscmds_open_gift_move_blocks";
    }
}
