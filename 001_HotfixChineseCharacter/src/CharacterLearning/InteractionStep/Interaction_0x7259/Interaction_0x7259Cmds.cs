/*
 * A put-on-tooth command key, plus four tooth states implicitly numbered 正常 = 0 through 蛀牙带牙根 = 3.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7259
{
    public static class Interaction_0x7259Cmds
    {
        public const string PUT_ON_TOOTH   =  "interaction_0x7259cmds_put_on_tooth";
    }

    public enum ToothState
    {
        正常,

        蛀牙,

        正常带牙根,

        蛀牙带牙根
    }
}
