/*
 * Lists the asset paths of the recoversprite.seg folder as string constants: a scene, thirteen
 * prefabs, two textures, and audio split into a background track, sound effects and voice lines,
 * with each nested class standing for a subfolder. The prefab, texture, sound and voice classes
 * also hold an all array of their own constants in ordinal file name order, while the scene and
 * background track appear in no array. Each array is built by its class's type initializer on
 * first use and is then shared by all callers.
 */
namespace Hotfix.ChineseCharacter.R.Main.RecoverSprite
{
    public static class recoversprite_seg
    {
        /// <summary>
        /// Declared on the segment class rather than a subgroup, so no all array includes the
        /// scene.
        /// </summary>
        public const string recoversprite_unity =  "recoversprite.seg/recoversprite.unity";
        public static class prefab
        {
            /// <summary>
            /// As consts, these strings are built into each calling assembly when it is compiled,
            /// so changing one needs those callers rebuilt.
            /// </summary>
            public const string brushglue_prefab =  "recoversprite.seg/prefab/brushglue.prefab";
            public const string carpet_prefab =  "recoversprite.seg/prefab/carpet.prefab";
            public const string createspriteandwordtexture_prefab =  "recoversprite.seg/prefab/createspriteandwordtexture.prefab";
            public const string defaultsprite_prefab =  "recoversprite.seg/prefab/defaultsprite.prefab";
            public const string papersprite_prefab =  "recoversprite.seg/prefab/papersprite.prefab";
            public const string pasteglue_prefab =  "recoversprite.seg/prefab/pasteglue.prefab";
            public const string paster_prefab =  "recoversprite.seg/prefab/paster.prefab";
            public const string rotarytable_prefab =  "recoversprite.seg/prefab/rotarytable.prefab";
            public const string showflower_prefab =  "recoversprite.seg/prefab/showflower.prefab";
            public const string squeezeglue_prefab =  "recoversprite.seg/prefab/squeezeglue.prefab";
            public const string turntable_papersprite_prefab =  "recoversprite.seg/prefab/turntable_papersprite.prefab";
            public const string ui_frm_recoversprite_prefab =  "recoversprite.seg/prefab/ui_frm_recoversprite.prefab";
            public const string ui_wnd_recoverspriteanswerpanel_prefab =  "recoversprite.seg/prefab/ui_wnd_recoverspriteanswerpanel.prefab";

            /// <summary>
            /// Thirteen paths compared character by character: papersprite sorts before pasteglue
            /// at the third letter ('p' &lt; 's'), and pasteglue sorts before paster at the sixth
            /// ('g' &lt; 'r'), so indexes 4, 5 and 6 hold those three.
            /// </summary>
            public static readonly string[] all = new string[] {
                brushglue_prefab,
                carpet_prefab,
                createspriteandwordtexture_prefab,
                defaultsprite_prefab,
                papersprite_prefab,
                pasteglue_prefab,
                paster_prefab,
                rotarytable_prefab,
                showflower_prefab,
                squeezeglue_prefab,
                turntable_papersprite_prefab,
                ui_frm_recoversprite_prefab,
                ui_wnd_recoverspriteanswerpanel_prefab,
            };
        }
        public static class texture
        {
            public const string s01_png =  "recoversprite.seg/texture/s01.png";
            /// <summary>
            /// Its identifier opens with an underscore and renders the file name in Latin letters,
            /// so search by the string value, not the identifier, to find the file.
            /// </summary>
            public const string _ying_zi_rendertexture =  "recoversprite.seg/texture/影子.rendertexture";

            /// <summary>
            /// Two entries of different kinds, a PNG then a render texture, so a caller walking
            /// this array meets more than one asset type.
            /// </summary>
            public static readonly string[] all = new string[] {
                s01_png,
                _ying_zi_rendertexture,
            };
        }
        public static class audio
        {
            /// <summary>
            /// The background track sits in audio itself, outside sound.all and voice.all.
            /// </summary>
            public const string bgmcggg01004_ogg =  "recoversprite.seg/audio/bgmcggg01004.ogg";
            public static class sound
            {
                public const string sfxcggg01005_ogg =  "recoversprite.seg/audio/sound/sfxcggg01005.ogg";
                public const string sfxcggg01006_ogg =  "recoversprite.seg/audio/sound/sfxcggg01006.ogg";
                public const string sfxcggg01007_ogg =  "recoversprite.seg/audio/sound/sfxcggg01007.ogg";
                public const string sfxcggg01008_ogg =  "recoversprite.seg/audio/sound/sfxcggg01008.ogg";
                public const string sfxcggg01009_ogg =  "recoversprite.seg/audio/sound/sfxcggg01009.ogg";
                public const string sfxcggg01010_ogg =  "recoversprite.seg/audio/sound/sfxcggg01010.ogg";
                public const string sfxcggg01011_ogg =  "recoversprite.seg/audio/sound/sfxcggg01011.ogg";
                public const string sfxcggg01012_ogg =  "recoversprite.seg/audio/sound/sfxcggg01012.ogg";
                public const string sfxcggg01013_ogg =  "recoversprite.seg/audio/sound/sfxcggg01013.ogg";
                public const string sfxcggg01014_ogg =  "recoversprite.seg/audio/sound/sfxcggg01014.ogg";
                /// <summary>
                /// These share file names with two constants in opengiftcommon_seg.audio.sound, but
                /// the recoversprite.seg prefix makes them separate paths.
                /// </summary>
                public const string sfxcggg01029_1_ogg =  "recoversprite.seg/audio/sound/sfxcggg01029_1.ogg";
                public const string sfxcggg01029_2_ogg =  "recoversprite.seg/audio/sound/sfxcggg01029_2.ogg";
                public const string sfxcggg01093_ogg =  "recoversprite.seg/audio/sound/sfxcggg01093.ogg";
                public const string sfxcggg01095_ogg =  "recoversprite.seg/audio/sound/sfxcggg01095.ogg";
                public const string sfxcggg01096_ogg =  "recoversprite.seg/audio/sound/sfxcggg01096.ogg";
                /// <summary>
                /// This variant follows sfxcggg01096_ogg in sound.all because '.' sorts before '_'.
                /// </summary>
                public const string sfxcggg01096_1_ogg =  "recoversprite.seg/audio/sound/sfxcggg01096_1.ogg";
                public const string sfxcggg01097_ogg =  "recoversprite.seg/audio/sound/sfxcggg01097.ogg";
                public const string sfxcggg01098_ogg =  "recoversprite.seg/audio/sound/sfxcggg01098.ogg";
                public const string sfxcggg01099_ogg =  "recoversprite.seg/audio/sound/sfxcggg01099.ogg";

                /// <summary>
                /// Nineteen entries: index 10 is sfxcggg01029_1_ogg, index 14 is sfxcggg01096_ogg,
                /// index 15 is sfxcggg01096_1_ogg and index 18 is sfxcggg01099_ogg.
                /// </summary>
                public static readonly string[] all = new string[] {
                    sfxcggg01005_ogg,
                    sfxcggg01006_ogg,
                    sfxcggg01007_ogg,
                    sfxcggg01008_ogg,
                    sfxcggg01009_ogg,
                    sfxcggg01010_ogg,
                    sfxcggg01011_ogg,
                    sfxcggg01012_ogg,
                    sfxcggg01013_ogg,
                    sfxcggg01014_ogg,
                    sfxcggg01029_1_ogg,
                    sfxcggg01029_2_ogg,
                    sfxcggg01093_ogg,
                    sfxcggg01095_ogg,
                    sfxcggg01096_ogg,
                    sfxcggg01096_1_ogg,
                    sfxcggg01097_ogg,
                    sfxcggg01098_ogg,
                    sfxcggg01099_ogg,
                };
            }
            public static class voice
            {
                public const string vgg02001_ogg =  "recoversprite.seg/audio/voice/vgg02001.ogg";
                public const string vgg02002_ogg =  "recoversprite.seg/audio/voice/vgg02002.ogg";
                public const string vgg02003_ogg =  "recoversprite.seg/audio/voice/vgg02003.ogg";
                public const string vgg02004_ogg =  "recoversprite.seg/audio/voice/vgg02004.ogg";
                public const string vgg02005_ogg =  "recoversprite.seg/audio/voice/vgg02005.ogg";
                public const string vgg02006_ogg =  "recoversprite.seg/audio/voice/vgg02006.ogg";

                /// <summary>
                /// Six paths, with index i holding vgg0200(i + 1); for example, index 5 is
                /// vgg02006_ogg.
                /// </summary>
                public static readonly string[] all = new string[] {
                    vgg02001_ogg,
                    vgg02002_ogg,
                    vgg02003_ogg,
                    vgg02004_ogg,
                    vgg02005_ogg,
                    vgg02006_ogg,
                };
            }
        }
    }
}
