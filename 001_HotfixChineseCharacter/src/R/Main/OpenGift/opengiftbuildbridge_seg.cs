/*
 * Maps the asset files of the opengiftbuildbridge.seg folder to path strings, with nested static
 * classes that follow its folders: audio with sound and voice, prefab with bridge, and texture.
 * Sound, voice and bridge each pair their constants with an all array that lists the same paths in
 * the same order. Nothing here loads files or checks that they exist.
 */
namespace Hotfix.ChineseCharacter.R.Main.OpenGift
{
    public static class opengiftbuildbridge_seg
    {
        /// <summary>
        /// Scene file path at the top level of the segment folder.
        /// </summary>
        public const string opengiftbuildbridge_unity = "opengiftbuildbridge.seg/opengiftbuildbridge.unity";

        public static class audio
        {
            /// <summary>
            /// Music track kept directly in audio/, so it is in neither all array.
            /// </summary>
            public const string bgmcggg01037_ogg = "opengiftbuildbridge.seg/audio/bgmcggg01037.ogg";

            /// <summary>
            /// Effect paths for audio/sound; 01043 is absent, the numbers jump from 01044 to 01111,
            /// and the last four use a six-digit number, so the set has to be listed, not counted.
            /// </summary>
            public static class sound
            {
                public const string sfxcggg01037_ogg = "opengiftbuildbridge.seg/audio/sound/sfxcggg01037.ogg";
                public const string sfxcggg01038_ogg = "opengiftbuildbridge.seg/audio/sound/sfxcggg01038.ogg";
                public const string sfxcggg01039_ogg = "opengiftbuildbridge.seg/audio/sound/sfxcggg01039.ogg";
                public const string sfxcggg01040_ogg = "opengiftbuildbridge.seg/audio/sound/sfxcggg01040.ogg";
                public const string sfxcggg01041_ogg = "opengiftbuildbridge.seg/audio/sound/sfxcggg01041.ogg";
                public const string sfxcggg01042_ogg = "opengiftbuildbridge.seg/audio/sound/sfxcggg01042.ogg";
                public const string sfxcggg01044_ogg = "opengiftbuildbridge.seg/audio/sound/sfxcggg01044.ogg";
                public const string sfxcggg01111_ogg = "opengiftbuildbridge.seg/audio/sound/sfxcggg01111.ogg";
                public const string sfxcggg01112_ogg = "opengiftbuildbridge.seg/audio/sound/sfxcggg01112.ogg";
                public const string sfxcggg01113_ogg = "opengiftbuildbridge.seg/audio/sound/sfxcggg01113.ogg";
                public const string sfxcggg012001_ogg = "opengiftbuildbridge.seg/audio/sound/sfxcggg012001.ogg";
                public const string sfxcggg012002_ogg = "opengiftbuildbridge.seg/audio/sound/sfxcggg012002.ogg";
                public const string sfxcggg012003_ogg = "opengiftbuildbridge.seg/audio/sound/sfxcggg012003.ogg";
                public const string sfxcggg012004_ogg = "opengiftbuildbridge.seg/audio/sound/sfxcggg012004.ogg";

                /// <summary>
                /// Fourteen literal copies of the constants above, in order; they don't refer to
                /// the constants, so a path change has to be made in both places.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "opengiftbuildbridge.seg/audio/sound/sfxcggg01037.ogg",
                    "opengiftbuildbridge.seg/audio/sound/sfxcggg01038.ogg",
                    "opengiftbuildbridge.seg/audio/sound/sfxcggg01039.ogg",
                    "opengiftbuildbridge.seg/audio/sound/sfxcggg01040.ogg",
                    "opengiftbuildbridge.seg/audio/sound/sfxcggg01041.ogg",
                    "opengiftbuildbridge.seg/audio/sound/sfxcggg01042.ogg",
                    "opengiftbuildbridge.seg/audio/sound/sfxcggg01044.ogg",
                    "opengiftbuildbridge.seg/audio/sound/sfxcggg01111.ogg",
                    "opengiftbuildbridge.seg/audio/sound/sfxcggg01112.ogg",
                    "opengiftbuildbridge.seg/audio/sound/sfxcggg01113.ogg",
                    "opengiftbuildbridge.seg/audio/sound/sfxcggg012001.ogg",
                    "opengiftbuildbridge.seg/audio/sound/sfxcggg012002.ogg",
                    "opengiftbuildbridge.seg/audio/sound/sfxcggg012003.ogg",
                    "opengiftbuildbridge.seg/audio/sound/sfxcggg012004.ogg",
                };
            }

            /// <summary>
            /// Five voice-line paths from audio/voice, numbered 03001 to 03005 with no gaps.
            /// </summary>
            public static class voice
            {
                public const string vgg03001_ogg = "opengiftbuildbridge.seg/audio/voice/vgg03001.ogg";
                public const string vgg03002_ogg = "opengiftbuildbridge.seg/audio/voice/vgg03002.ogg";
                public const string vgg03003_ogg = "opengiftbuildbridge.seg/audio/voice/vgg03003.ogg";
                public const string vgg03004_ogg = "opengiftbuildbridge.seg/audio/voice/vgg03004.ogg";
                public const string vgg03005_ogg = "opengiftbuildbridge.seg/audio/voice/vgg03005.ogg";

                /// <summary>
                /// Same five paths in order, so all[i] ends in 0300 followed by i + 1; for example,
                /// all[2] is vgg03003.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "opengiftbuildbridge.seg/audio/voice/vgg03001.ogg",
                    "opengiftbuildbridge.seg/audio/voice/vgg03002.ogg",
                    "opengiftbuildbridge.seg/audio/voice/vgg03003.ogg",
                    "opengiftbuildbridge.seg/audio/voice/vgg03004.ogg",
                    "opengiftbuildbridge.seg/audio/voice/vgg03005.ogg",
                };
            }
        }

        public static class prefab
        {
            /// <summary>
            /// UI prefab path kept at the top of prefab/, outside the bridge subfolder and
            /// therefore outside bridge.all.
            /// </summary>
            public const string ui_wnd_bbthinkbox_prefab = "opengiftbuildbridge.seg/prefab/ui_wnd_bbthinkbox.prefab";

            /// <summary>
            /// Bridge-piece prefabs whose file names are not ASCII; the identifiers differ from the
            /// file names and start with an underscore, so look up a file by its path string rather
            /// than by guessing the identifier.
            /// </summary>
            public static class bridge
            {
                public const string _mu_qiao_qiao_duan_prefab = "opengiftbuildbridge.seg/prefab/bridge/木桥桥段.prefab";
                public const string _tian_pin_qiao_qiao_duan_prefab = "opengiftbuildbridge.seg/prefab/bridge/甜品桥桥段.prefab";
                public const string _hua_qiao_qiao_duan_prefab = "opengiftbuildbridge.seg/prefab/bridge/花桥桥段.prefab";
                public const string _gang_qin_qiao_qiao_duan_prefab = "opengiftbuildbridge.seg/prefab/bridge/钢琴桥桥段.prefab";

                /// <summary>
                /// The four bridge prefabs in declaration order; any code that selects one by index
                /// depends on this order, so reordering changes which prefab an index picks.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "opengiftbuildbridge.seg/prefab/bridge/木桥桥段.prefab",
                    "opengiftbuildbridge.seg/prefab/bridge/甜品桥桥段.prefab",
                    "opengiftbuildbridge.seg/prefab/bridge/花桥桥段.prefab",
                    "opengiftbuildbridge.seg/prefab/bridge/钢琴桥桥段.prefab",
                };
            }
        }

        public static class texture
        {
            /// <summary>
            /// Render texture path, the only file under texture/ and not part of any all array.
            /// </summary>
            public const string bridgeshadow_rendertexture = "opengiftbuildbridge.seg/texture/bridgeshadow.rendertexture";
        }
    }
}
