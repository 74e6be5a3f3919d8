namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7531
{
    /// <summary>
    /// Scene layers by index; None is layer 0, the default layer objects go back to.
    /// </summary>
    public enum SceneLayerMask
    {
        None = 0,
    }
}
