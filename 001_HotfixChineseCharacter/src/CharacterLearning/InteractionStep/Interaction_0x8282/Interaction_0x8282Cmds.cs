/*
 * The same pipe shapes as Interaction_0x6c34, but without Stop; ItemInfo and PipeType here are
 * separate types in this namespace.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8282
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

        ThreeWay
    }

    public static class Z_0x8282Cmds
    {
        public const string DOWN_OPTION = "z_0x8282cmds_down_option";
    }
}
