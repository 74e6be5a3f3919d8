/*
 * Holds the asset path of the candyspace prefab inside the learnstepbumpercarcandy.seg folder as a
 * compile-time constant.
 */
#pragma warning disable CS0109
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.LearnStep
{
    public static class learnstepbumpercarcandy_seg
    {
        public static class prefab
        {
            public const string candyspace_prefab = "learnstepbumpercarcandy.seg/prefab/candyspace.prefab";
        }
    }
}
