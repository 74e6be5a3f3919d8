using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ee4
{
    /// <summary>
    /// The layer a prefab-bound widget is placed under.
    /// </summary>
    public enum EUI_ParentID
    {
        Widget
    }

    /// <summary>
    /// Records which prefab a widget class is bound to and where it is placed; isSingle marks a
    /// widget built once on its own node (the pooled items leave it false).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class UI_PrefabAttribute : Attribute
    {
        public string PrefabPath { get; }
        public EUI_ParentID ParentID { get; }
        public bool IsSingle { get; }

        public UI_PrefabAttribute(string prefabPath, EUI_ParentID parentID, bool isSingle = false)
        {
            PrefabPath = prefabPath;
            ParentID = parentID;
            IsSingle = isSingle;
        }
    }
}
