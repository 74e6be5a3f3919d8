/*
 * Holds asset paths under commonsegaddition.seg as string constants, grouped by folder into nested
 * static classes. Most leaf classes also have an all array in declaration order. The audio group
 * splits into voice, bgm and sound, and only voice gets an array.
 */
namespace Hotfix.ChineseCharacter.R.Main
 
{
    public static  class commonsegaddition_seg 
    {

        /// <summary>
        /// Seven prefab paths: two term variants, three word variants, a base prefab and a listen
        /// button.
        /// </summary>
        public static class prefab
        {
            public const string commonquestion_term1_prefab = "commonsegaddition.seg/prefab/commonquestion_term1.prefab";
            public const string commonquestion_term2_prefab = "commonsegaddition.seg/prefab/commonquestion_term2.prefab";
            public const string commonquestion_word2_prefab = "commonsegaddition.seg/prefab/commonquestion_word2.prefab";
            public const string commonquestion_word3_prefab = "commonsegaddition.seg/prefab/commonquestion_word3.prefab";
            public const string commonquestion_word4_prefab = "commonsegaddition.seg/prefab/commonquestion_word4.prefab";
            public const string commonquestionbase_prefab = "commonsegaddition.seg/prefab/commonquestionbase.prefab";
            public const string listenbutton_prefab = "commonsegaddition.seg/prefab/listenbutton.prefab";

            /// <summary>
            /// Declaration order is kept, so all[5] is commonquestionbase_prefab and all[6] is
            /// listenbutton_prefab.
            /// </summary>
            public static readonly string[] all = new[]
            {
                commonquestion_term1_prefab,
                commonquestion_term2_prefab,
                commonquestion_word2_prefab,
                commonquestion_word3_prefab,
                commonquestion_word4_prefab,
                commonquestionbase_prefab,
                listenbutton_prefab,
            };

        }


        /// <summary>
        /// Two png paths whose file names are Chinese text, under the ui folder.
        /// </summary>
        public static class ui
        {
            public const string _tu_di_ban_png = "commonsegaddition.seg/ui/图底板.png";
            public const string _tu_pian_di_png = "commonsegaddition.seg/ui/图片底.png";

            public static readonly string[] all = new[]
            {
                _tu_di_ban_png,
                _tu_pian_di_png,
            };

        }


        /// <summary>
        /// audio has no all array of its own, so a caller wanting every audio path must read
        /// voice.all and also the bgm and sound constants directly.
        /// </summary>
        public static class audio
        {
            public static class voice
            {
                public const string vboss01028_ogg = "commonsegaddition.seg/audio/voice/vboss01028.ogg";
                public const string vboss01029_ogg = "commonsegaddition.seg/audio/voice/vboss01029.ogg";
                public const string vfx09006_ogg = "commonsegaddition.seg/audio/voice/vfx09006.ogg";

                /// <summary>
                /// Three entries: the two vboss clips, then vfx09006.
                /// </summary>
                public static readonly string[] all = new[]
                {
                    vboss01028_ogg,
                    vboss01029_ogg,
                    vfx09006_ogg,
                };

            }

            /// <summary>
            /// A single constant and no all array, so any loop over arrays will not see this path.
            /// </summary>
            public static class bgm
            {
                public const string bgmcgty01002_ogg = "commonsegaddition.seg/audio/bgm/bgmcgty01002.ogg";
            }

            /// <summary>
            /// A single sound path, also without an all array.
            /// </summary>
            public static class sound
            {
                public const string sfxcgszb00003_ogg = "commonsegaddition.seg/audio/sound/sfxcgszb00003.ogg";
            }


        }

    }
}
