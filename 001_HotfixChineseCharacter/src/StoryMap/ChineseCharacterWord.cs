namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// The app's own scenes a link can name in its "InternalAppScene" field; the entry button
    /// compares the name with these members (nameof) to open the map, the training room, the
    /// word library or the parent centre.
    /// </summary>
    public enum ChineseCharacterWord
    {
        mapscene,
        training,
        wordlibrary,
        parentcenter,
    }
}
