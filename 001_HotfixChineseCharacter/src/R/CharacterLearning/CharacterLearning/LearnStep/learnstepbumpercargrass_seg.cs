/*
 * Maps two asset paths under learnstepbumpercargrass.seg to constants, a sound clip and a prefab,
 * with nested classes following the folders.
 */
#pragma warning disable CS0109
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.LearnStep
{
    public static class learnstepbumpercargrass_seg
    {
        public static class audio
        {
            /// <summary>
            /// The path's audio/sound folders appear here as the nested audio and sound classes, so
            /// the member is read as learnstepbumpercargrass_seg.audio.sound.sfxxzxue025_ogg.
            /// </summary>
            public static class sound
            {
                public const string sfxxzxue025_ogg = "learnstepbumpercargrass.seg/audio/sound/sfxxzxue025.ogg";
            }
        }
        public static class prefab
        {
            public const string grassspace_prefab = "learnstepbumpercargrass.seg/prefab/grassspace.prefab";
        }
    }
}
