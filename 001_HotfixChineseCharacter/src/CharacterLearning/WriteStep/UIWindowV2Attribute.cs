using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// Marks a window view with the bundle path of its prefab (the same path its UIProfile's
    /// assetName holds).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class UIWindowV2Attribute : Attribute
    {
        public string bundleName;
    }
}
