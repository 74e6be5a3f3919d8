/*
 * Provides the asset paths under learnstep.seg as compile-time string constants. Nested static
 * classes mirror the folder layout, so learnstep_seg.audio.sound maps to
 * learnstep.seg/audio/sound/. Each leaf class also exposes an all array that repeats its constants
 * in the same ordinal order, for callers that need the whole group at once.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.LearnStep
{
    public static class learnstep_seg
    {
        public static class prefab
        {
            public const string cardanimation_prefab = "learnstep.seg/prefab/cardanimation.prefab";
            public const string compareanimation_prefab = "learnstep.seg/prefab/compareanimation.prefab";
            public const string comparecarditem_prefab = "learnstep.seg/prefab/comparecarditem.prefab";
            public const string staranimation_prefab = "learnstep.seg/prefab/staranimation.prefab";
            /// <summary>
            /// Written out literally rather than built from the constants above, so a path added or
            /// renamed there must also be changed here, or it drops out of the list.
            /// </summary>
            public static readonly string[] all = {
                "learnstep.seg/prefab/cardanimation.prefab",
                "learnstep.seg/prefab/compareanimation.prefab",
                "learnstep.seg/prefab/comparecarditem.prefab",
                "learnstep.seg/prefab/staranimation.prefab"
            };
        }
        public static class audio
        {
            public static class sound
            {
                public const string sfxcgty01010_ogg = "learnstep.seg/audio/sound/sfxcgty01010.ogg";
                public const string sfxcgxzty034_ogg = "learnstep.seg/audio/sound/sfxcgxzty034.ogg";
                public const string sfxcgxzty035_ogg = "learnstep.seg/audio/sound/sfxcgxzty035.ogg";
                public const string sfxcgxzty036_ogg = "learnstep.seg/audio/sound/sfxcgxzty036.ogg";
                public const string sfxcgxzty154_ogg = "learnstep.seg/audio/sound/sfxcgxzty154.ogg";
                public static readonly string[] all = {
                    "learnstep.seg/audio/sound/sfxcgty01010.ogg",
                    "learnstep.seg/audio/sound/sfxcgxzty034.ogg",
                    "learnstep.seg/audio/sound/sfxcgxzty035.ogg",
                    "learnstep.seg/audio/sound/sfxcgxzty036.ogg",
                    "learnstep.seg/audio/sound/sfxcgxzty154.ogg"
                };
            }
        }
    }
}
