namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Paths of the project's own shared resources, in the _com segment.
    /// </summary>
    public static class ProjectRes
    {
        /// <summary>
        /// The clip ResourceUtilityProxy.LoadAudioClip loads. No caller or asset list names it;
        /// the path follows the _com/audio/sound pattern.
        /// </summary>
        public const string PLV_CLIP = "_com/audio/sound/plv.ogg";
    }
}
