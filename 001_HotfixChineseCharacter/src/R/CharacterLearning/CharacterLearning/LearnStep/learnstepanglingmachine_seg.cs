/*
 * Lists the asset paths under learnstepanglingmachine.seg: animator controllers, prefabs, and
 * sound and voice clips. Each folder is a nested static class holding one const per file plus an
 * all array of the same strings. Because the members are const, their values are copied into
 * calling code when it is compiled, so a changed path takes effect only in code rebuilt against
 * this class.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.LearnStep
{
    public static class learnstepanglingmachine_seg
    {
        public static class animator
        {
            /// <summary>
            /// The path keeps the file's original non-ASCII name, but the identifier does not.
            /// Unlike the other constants, whose identifier is the file name with the dot turned
            /// into an underscore, this identifier cannot be turned back into the path, so match on
            /// the value.
            /// </summary>
            public const string _yu_controller = "learnstepanglingmachine.seg/animator/鱼.controller";
            public const string _yu_gan_controller = "learnstepanglingmachine.seg/animator/鱼竿.controller";
            public static readonly string[] all = {
                "learnstepanglingmachine.seg/animator/鱼.controller",
                "learnstepanglingmachine.seg/animator/鱼竿.controller"
            };
        }
        public static class prefab
        {
            public const string anglingmachine_prefab = "learnstepanglingmachine.seg/prefab/anglingmachine.prefab";
            public const string fishitem_prefab = "learnstepanglingmachine.seg/prefab/fishitem.prefab";
            public static readonly string[] all = {
                "learnstepanglingmachine.seg/prefab/anglingmachine.prefab",
                "learnstepanglingmachine.seg/prefab/fishitem.prefab"
            };
        }
        /// <summary>
        /// audio has no constants or all array of its own; its files are reachable only through
        /// sound.all and voice.all, or the individual constants.
        /// </summary>
        public static class audio
        {
            public static class sound
            {
                public const string sfxxzxue026_ogg = "learnstepanglingmachine.seg/audio/sound/sfxxzxue026.ogg";
                public const string sfxxzxue027_ogg = "learnstepanglingmachine.seg/audio/sound/sfxxzxue027.ogg";
                public const string sfxxzxue028_ogg = "learnstepanglingmachine.seg/audio/sound/sfxxzxue028.ogg";
                public const string sfxxzxue029_ogg = "learnstepanglingmachine.seg/audio/sound/sfxxzxue029.ogg";
                public const string sfxxzxue030_ogg = "learnstepanglingmachine.seg/audio/sound/sfxxzxue030.ogg";
                public static readonly string[] all = {
                    "learnstepanglingmachine.seg/audio/sound/sfxxzxue026.ogg",
                    "learnstepanglingmachine.seg/audio/sound/sfxxzxue027.ogg",
                    "learnstepanglingmachine.seg/audio/sound/sfxxzxue028.ogg",
                    "learnstepanglingmachine.seg/audio/sound/sfxxzxue029.ogg",
                    "learnstepanglingmachine.seg/audio/sound/sfxxzxue030.ogg"
                };
            }
            public static class voice
            {
                public const string vxzty1601_ogg = "learnstepanglingmachine.seg/audio/voice/vxzty1601.ogg";
                public const string vxzty1602_ogg = "learnstepanglingmachine.seg/audio/voice/vxzty1602.ogg";
                public static readonly string[] all = {
                    "learnstepanglingmachine.seg/audio/voice/vxzty1601.ogg",
                    "learnstepanglingmachine.seg/audio/voice/vxzty1602.ogg"
                };
            }
        }
    }
}
