/*
 * Read-step interactions; TugOfWar is set to 0 and the rest count up from it, so MagicMirror is
 * 11.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.ReadStep
{
    public enum ReadInteractionType
    {
        TugOfWar = 0,
        OpenFlower,
        LayEggs,
        MakeJuice,
        Firework,
        PlayJet,
        EggTwistingMachine,
        CottonCandyMachine,
        Balloon,
        Fishing,
        Camera,
        MagicMirror,
        
    }
}
