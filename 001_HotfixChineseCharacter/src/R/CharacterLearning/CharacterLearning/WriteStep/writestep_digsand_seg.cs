// WARNING: Do not modify! Generated file.

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep
{
    /// <summary>
    /// Path constants for the writestep_digsand.seg folder, one nested class per subfolder.
    /// </summary>
    public static class writestep_digsand_seg
    {
        /// <summary>
        /// Prefab paths; taiyi.prefab here has no s_ prefix, unlike s_taiyi in other segments.
        /// </summary>
        public static class prefab
        {
            /// writestep_digsand.seg/prefab/taiyi.prefab
            public const string taiyi_prefab = "writestep_digsand.seg/prefab/taiyi.prefab";
            /// writestep_digsand.seg/prefab/w_digsand.prefab
            public const string w_digsand_prefab = "writestep_digsand.seg/prefab/w_digsand.prefab";
            /// <summary>
            /// Both prefab paths in ordinal order, taiyi at index 0.
            /// </summary>
            public static readonly string[] all = {
                    "writestep_digsand.seg/prefab/taiyi.prefab",
                    "writestep_digsand.seg/prefab/w_digsand.prefab"};
        }

        /// <summary>
        /// UI image paths, including a separate start_free.png.
        /// </summary>
        public static class ui
        {
            /// writestep_digsand.seg/ui/end.png
            public const string end_png = "writestep_digsand.seg/ui/end.png";
            /// writestep_digsand.seg/ui/start.png
            public const string start_png = "writestep_digsand.seg/ui/start.png";
            /// writestep_digsand.seg/ui/start_free.png
            public const string start_free_png = "writestep_digsand.seg/ui/start_free.png";
            /// <summary>
            /// end, start and start_free at indices 0, 1 and 2.
            /// </summary>
            public static readonly string[] all = {
                    "writestep_digsand.seg/ui/end.png",
                    "writestep_digsand.seg/ui/start.png",
                    "writestep_digsand.seg/ui/start_free.png"};
        }

        /// <summary>
        /// Audio paths. Voice is declared before sound here, which does not change any path.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Voice clips 0901 and 0902.
            /// </summary>
            public static class voice
            {
                /// writestep_digsand.seg/audio/voice/vxzty0901.ogg
                public const string vxzty0901_ogg = "writestep_digsand.seg/audio/voice/vxzty0901.ogg";
                /// writestep_digsand.seg/audio/voice/vxzty0902.ogg
                public const string vxzty0902_ogg = "writestep_digsand.seg/audio/voice/vxzty0902.ogg";
                /// <summary>
                /// Both voice paths, vxzty0901 at index 0.
                /// </summary>
                public static readonly string[] all = {
                        "writestep_digsand.seg/audio/voice/vxzty0901.ogg",
                        "writestep_digsand.seg/audio/voice/vxzty0902.ogg"};
            }

            /// <summary>
            /// A single sound with no all array, reachable only through its constant; its name uses
            /// sfxcgxie, not sfxcgxzty.
            /// </summary>
            public static class sound
            {
                /// writestep_digsand.seg/audio/sound/sfxcgxie007.ogg
                public const string sfxcgxie007_ogg = "writestep_digsand.seg/audio/sound/sfxcgxie007.ogg";
            }
        }

        /// <summary>
        /// One texture path, again with no all array.
        /// </summary>
        public static class texture
        {
            /// writestep_digsand.seg/texture/bookpage.png
            public const string bookpage_png = "writestep_digsand.seg/texture/bookpage.png";
        }
    }
}
