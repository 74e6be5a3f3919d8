namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8f66
{
    /// <summary>
    /// The kind of a vehicle to park; it picks the row of parking points.
    /// </summary>
    public enum EVehicleType
    {
        Car,
        Bike,
    }
}
