namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
    /// <summary>
    /// The four cuttable flowers by their slot index under "花Cut".
    /// </summary>
    public enum FlowerCutType
    {
        Flower1,
        Flower11,
        Flower2,
        Flower22,
    }

    /// <summary>
    /// Child index of each piece under a flower's cuttable part.
    /// </summary>
    public enum FlowerCutPartType
    {
        DragFlower,
        CharacterEffect,
        CutPath,
        FlowerPart,
    }

    /// <summary>
    /// Child index of the first two cut points under the cut path; the path's points follow them.
    /// </summary>
    public enum FlowerCutPathType
    {
        Part1,
        Part2,
    }
}
