/*
 * Holds two string keys that are sent as message commands: one switches state after a fade to
 * white, and one sets the color state of a mask.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public static class CommonCmds
    {
        /// <summary>
        /// 当处理redstone canvas的问题，需要调整完之后在设置时需要用
        /// </summary>
        public const string FADE_WHITE_TO_CHANGE_STATE = "commoncmds_fade_with_to_change_state";
        /// <summary>
        /// 更改颜色状态颜色
        /// </summary>
        public const string SET_MASK_COLOR_STATE = "commoncmds_set_mask_color";
    }
}
