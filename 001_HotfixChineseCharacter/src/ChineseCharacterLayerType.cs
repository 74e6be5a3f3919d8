using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 汉字项目用到的层 (the layer index of each of the project's named layers)
    /// </summary>
    public static class ChineseCharacterLayerType
    {
        public static readonly int Default = LayerMask.NameToLayer("Default");
        public static readonly int InteractionTop = LayerMask.NameToLayer("InteractionTop");
        public static readonly int Magic_DotObjectFall = LayerMask.NameToLayer("Magic_DotObjectFall");
    }
}
