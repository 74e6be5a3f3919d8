/*
 * Holds the message keys for one interaction: showing the frame, showing its effect, showing the
 * ending frame, and fading the created model out. The keys are plain constants, and listeners tell
 * the commands apart only by their string values.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e86
{
    public static class Interaction_0x4e86Cmds
    {
        /// <summary>
        /// 显示钟表
        /// </summary>
        public const string SHOW_FRAME = "interaction_0x4e86cmds_show_frame";
        /// <summary>
        /// 显示钟表效果
        /// </summary>
        public const string SHOW_EFFECT = "interaction_0x4e86cmds_show_effect";
        /// <summary>
        /// 创建结尾指定
        /// </summary>
        public const string SHOW_FRAME_END = "interaction_0x4e86cmds_show_frame_end";
        /// <summary>
        /// 让创建出来的模型淡出
        /// </summary>
        public const string FRAME_FADE_OFF = "interaction_0x4e86cmds_frame_fade_off";
    }
}
