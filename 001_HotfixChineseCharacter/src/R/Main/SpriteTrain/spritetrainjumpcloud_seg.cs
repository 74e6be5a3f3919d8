/*
 * Lists the relative paths of the spritetrainjumpcloud.seg assets: a scene at the segment root,
 * two prefabs and two sound clips. Each folder is a nested static class with an `all` array of its
 * constants in declaration order. The scene path belongs to no `all` array, since the outer class
 * has none.
 */
namespace Hotfix.ChineseCharacter.R.Main.SpriteTrain
{
    public static class spritetrainjumpcloud_seg
    {
        /// <remarks>
        /// *.unity
        /// </remarks>
        public const string spritetrainjumpcloud_unity = "spritetrainjumpcloud.seg/spritetrainjumpcloud.unity";

        public static class prefab
        {
            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string cloud_prefab = "spritetrainjumpcloud.seg/prefab/cloud.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string ui_frm_jumpcloud_prefab = "spritetrainjumpcloud.seg/prefab/ui_frm_jumpcloud.prefab";

            public static readonly string[] all = new[] {
                spritetrainjumpcloud_seg.prefab.cloud_prefab,
                spritetrainjumpcloud_seg.prefab.ui_frm_jumpcloud_prefab,
            };
        }

        public static class audio
        {
            /// <summary>
            /// Holds two .ogg paths. The audio class above it declares nothing else, so sound.all
            /// is the only list of audio for this segment.
            /// </summary>
            public static class sound
            {
                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01036_ogg = "spritetrainjumpcloud.seg/audio/sound/sfxcgszb01036.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01037_ogg = "spritetrainjumpcloud.seg/audio/sound/sfxcgszb01037.ogg";

                public static readonly string[] all = new[] {
                    spritetrainjumpcloud_seg.audio.sound.sfxcgszb01036_ogg,
                    spritetrainjumpcloud_seg.audio.sound.sfxcgszb01037_ogg,
                };
            }
        }
    }
}
