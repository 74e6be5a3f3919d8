namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Option counts of the simple question panel layouts (HlSimpleQuestionPanelWidget.InitPanel);
    /// each layout needs that many "选项N" children. Four, as on the homeland question panel.
    /// </summary>
    public static class SimplePanelType
    {
        public const int Gameighteen = 4;
    }
}
