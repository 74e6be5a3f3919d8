/*
 * Pipe data for this interaction: ItemInfo pairs a position with an angle, PipeType lists the pipe
 * shapes plus Stop, and there are two option command keys.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c34
{
    public struct ItemInfo
    {
        public Vector3 pos;

        public Vector3 angle;
    }

    public enum PipeType
    {
        Straight,

        RightAngled,

        ThreeWay,

        Stop
    }

    public static class Z_0x6c34Cmds
    {
        public const string DOWN_OPTION = "z_0x6c34cmds_down_option";
        public const string UP_OPTION = "z_0x6c34cmds_up_option";
    }
}
