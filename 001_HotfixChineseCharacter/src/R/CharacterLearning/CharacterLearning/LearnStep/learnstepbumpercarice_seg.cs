/*
 * Holds the icespace prefab path under learnstepbumpercarice.seg as a constant; the class name
 * writes the dot as an underscore.
 */
#pragma warning disable CS0109
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.LearnStep
{
    public static class learnstepbumpercarice_seg
    {
        public static class prefab
        {
            public const string icespace_prefab = "learnstepbumpercarice.seg/prefab/icespace.prefab";
        }
    }
}
