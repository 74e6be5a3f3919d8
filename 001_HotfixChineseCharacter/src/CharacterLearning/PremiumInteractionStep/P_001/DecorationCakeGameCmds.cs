/*
 * Sugar sizes 大 = 0 and 小 = 1, plus the start-game key, whose value is prefixed
 * decorationcakegameblock.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public enum GetSugarSizeType
    {
        大,  // 取的糖 大
        小, // 取的糖 小
    }

	public static class DecorationCakeGameCmds
	{
		public const string START_GAME = "decorationcakegameblock_start_game"; 
	}
}
