/*
 * Prefab identifiers for P_002, implicitly numbered Timeline_01 = 0 through Timeline_09 = 15;
 * inserting a member renumbers all later ones.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    
    public enum P002PrefabType //会影响prefabs的读取
    {
        Timeline_01, CakeStackingGame, Timeline_02, Timeline_03,PlaceCandlesGame, Timeline_04,
        CutTheCakeGame,EatCakeGame, Timeline_05,TimelineOpenGiftInteraction,Timeline_06,
        AssembleRailGame,Timeline_07,Timeline_08,AssembleTrainGame
        ,Timeline_09
    }
}
