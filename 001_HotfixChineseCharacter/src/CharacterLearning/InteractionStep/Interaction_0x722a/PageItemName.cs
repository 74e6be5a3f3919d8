namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x722a
{
    /// <summary>
    /// The page's items in their sibling order under PageItems; the value is the key the book
    /// matches to the child of that index.
    /// </summary>
    public enum PageItemName
    {
        Tex_0x722a_dijian,
        Tex_0x722a_buwendai,
        Tex_0x722a_xiaolantao,
        Tex_0x722a_xiaowanzitiao,
        Tex_0x722a_luketaotao,
        Tex_0x722a_zhumaodai,
        Btn_PageItem_32,
        Btn_PageItem_33,
        Btn_PageItem_34,
    }
}
