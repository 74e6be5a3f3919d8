/*
 * Holds the asset paths of the opengiftcommon.seg folder as string constants, grouped into nested
 * static classes whose nesting mirrors the subfolders after that prefix, so audio.sound maps to
 * opengiftcommon.seg/audio/sound/. Every group except audio also exposes an all array that repeats
 * its constants in declaration order, so a caller can walk a whole folder without naming each
 * file. The classes keep no other state and need no call order. Each array is built by its class's
 * type initializer the first time that class is used, then shared by every reader.
 */
namespace Hotfix.ChineseCharacter.R.Main.OpenGift
{
    public static class opengiftcommon_seg
    {
        public static class animator
        {
            /// <summary>
            /// Because this is a const, each assembly that uses the path gets its own copy when
            /// that assembly is compiled, so an edited string reaches callers only after they are
            /// rebuilt.
            /// </summary>
            public const string dida_controller =  "opengiftcommon.seg/animator/dida.controller";
            public const string duobao_controller =  "opengiftcommon.seg/animator/duobao.controller";

            /// <summary>
            /// Two entries, dida_controller at index 0 and duobao_controller at index 1; readonly
            /// stops the field from being reassigned but not its elements from being written.
            /// </summary>
            public static readonly string[] all = new string[] {
                dida_controller,
                duobao_controller,
            };
        }
        public static class prefab
        {
            public const string propcard_prefab =  "opengiftcommon.seg/prefab/propcard.prefab";
            public const string ui_frm_opengift_prefab =  "opengiftcommon.seg/prefab/ui_frm_opengift.prefab";
            public const string ui_wnd_bbprogressbar_prefab =  "opengiftcommon.seg/prefab/ui_wnd_bbprogressbar.prefab";

            public static readonly string[] all = new string[] {
                propcard_prefab,
                ui_frm_opengift_prefab,
                ui_wnd_bbprogressbar_prefab,
            };
        }
        public static class audio
        {
            /// <summary>
            /// The background track sits directly in audio, so it appears in neither sound.all nor
            /// voice.all.
            /// </summary>
            public const string bgmcgty01041_ogg =  "opengiftcommon.seg/audio/bgmcgty01041.ogg";
            public static class sound
            {
                public const string sfxcggg01029_ogg =  "opengiftcommon.seg/audio/sound/sfxcggg01029.ogg";
                /// <summary>
                /// Each numbered variant is its own file and follows its base file in sound.all,
                /// because '.' sorts before '_' in the file names.
                /// </summary>
                public const string sfxcggg01029_1_ogg =  "opengiftcommon.seg/audio/sound/sfxcggg01029_1.ogg";
                public const string sfxcggg01029_2_ogg =  "opengiftcommon.seg/audio/sound/sfxcggg01029_2.ogg";
                public const string sfxcggg01030_ogg =  "opengiftcommon.seg/audio/sound/sfxcggg01030.ogg";
                public const string sfxcggg01139_ogg =  "opengiftcommon.seg/audio/sound/sfxcggg01139.ogg";
                public const string sfxcggg01140_ogg =  "opengiftcommon.seg/audio/sound/sfxcggg01140.ogg";
                public const string sfxcggg01141_ogg =  "opengiftcommon.seg/audio/sound/sfxcggg01141.ogg";

                public static readonly string[] all = new string[] {
                    sfxcggg01029_ogg,
                    sfxcggg01029_1_ogg,
                    sfxcggg01029_2_ogg,
                    sfxcggg01030_ogg,
                    sfxcggg01139_ogg,
                    sfxcggg01140_ogg,
                    sfxcggg01141_ogg,
                };
            }
            public static class voice
            {
                public const string vgg00001_ogg =  "opengiftcommon.seg/audio/voice/vgg00001.ogg";
                public const string vgg01015_ogg =  "opengiftcommon.seg/audio/voice/vgg01015.ogg";
                public const string vgg04006_ogg =  "opengiftcommon.seg/audio/voice/vgg04006.ogg";
                public const string vgg06003_ogg =  "opengiftcommon.seg/audio/voice/vgg06003.ogg";
                public const string vgg06005_ogg =  "opengiftcommon.seg/audio/voice/vgg06005.ogg";
                public const string vhzty00023_ogg =  "opengiftcommon.seg/audio/voice/vhzty00023.ogg";

                /// <summary>
                /// Six paths; vhzty00023_ogg comes last because 'h' sorts after 'g'.
                /// </summary>
                public static readonly string[] all = new string[] {
                    vgg00001_ogg,
                    vgg01015_ogg,
                    vgg04006_ogg,
                    vgg06003_ogg,
                    vgg06005_ogg,
                    vhzty00023_ogg,
                };
            }
        }
        public static class ui
        {
            public static class card
            {
                /// <summary>
                /// Identifiers for these non-ASCII file names begin with an underscore and are
                /// written in Latin letters, so the identifier does not spell the path; the string
                /// holds the real file name.
                /// </summary>
                public const string _ci_ka_zi_ka_png =  "opengiftcommon.seg/ui/card/词卡字卡.png";
                public const string _ci_ka_di_ban_png =  "opengiftcommon.seg/ui/card/词卡底板.png";
                public const string _ci_ka_di_wen_png =  "opengiftcommon.seg/ui/card/词卡底纹.png";
                public const string _ci_ka_di_wen_di_ban_png =  "opengiftcommon.seg/ui/card/词卡底纹底板.png";

                public static readonly string[] all = new string[] {
                    _ci_ka_zi_ka_png,
                    _ci_ka_di_ban_png,
                    _ci_ka_di_wen_png,
                    _ci_ka_di_wen_di_ban_png,
                };
            }
        }
    }
}
