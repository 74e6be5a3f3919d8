namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Layers a main-land sprite switches between while it is dragged; the holiday sprites use
    /// the same 4 and 0 for their drag state.
    /// </summary>
    public static class LayerEnum
    {
        public const int Default = 0;
        public const int HLDragItem = 4;
    }
}
