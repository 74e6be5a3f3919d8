/*
 * One command key whose value equals its own constant name.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e7
{
    public static class OldCmd
    {
        public const string SHOW_OLD_PANEL = "SHOW_OLD_PANEL";
    }
}
