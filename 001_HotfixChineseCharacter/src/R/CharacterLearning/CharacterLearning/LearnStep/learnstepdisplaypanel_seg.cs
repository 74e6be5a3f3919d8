/*
 * Names one sound clip and one window prefab under learnstepdisplaypanel.seg, with each nested
 * class standing for one folder of the path.
 */
#pragma warning disable CS0109
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.LearnStep
{
    public static class learnstepdisplaypanel_seg
    {
        public static class audio
        {
            public static class sound
            {
                public const string sfxxzxue005_ogg = "learnstepdisplaypanel.seg/audio/sound/sfxxzxue005.ogg";
            }
        }
        public static class prefab
        {
            /// <summary>
            /// The member name is the file name with its dot written as an underscore, since a dot
            /// is not allowed in a C# identifier.
            /// </summary>
            public const string ui_wnd_learnstepdisplaypanel_prefab = "learnstepdisplaypanel.seg/prefab/ui_wnd_learnstepdisplaypanel.prefab";
        }
    }
}
