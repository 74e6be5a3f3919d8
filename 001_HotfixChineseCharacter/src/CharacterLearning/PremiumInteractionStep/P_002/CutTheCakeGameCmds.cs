/*
 * Command keys to show character cards, start cutting and start the guide; the value of
 * START_CUT_THE_CAKE leaves out the word start.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    public static class CutTheCakeGameCmds
    {
        public const string SHOW_CHARACTER_CARDS = "cutthecakegamecmds_show_character_cards";
        public const string START_CUT_THE_CAKE = "cutthecakegamecmds_cut_the_cake";

        public const string START_GUIDE = "cutthecakegamecmds_start_guide";
        
    }
}
