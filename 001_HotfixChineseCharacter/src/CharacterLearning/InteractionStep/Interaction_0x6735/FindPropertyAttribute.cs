using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6735
{
    /// <summary>
    /// Marks a widget property that InitFinder fills from the prefab by its path.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class FindPropertyAttribute : Attribute
    {
    }
}
