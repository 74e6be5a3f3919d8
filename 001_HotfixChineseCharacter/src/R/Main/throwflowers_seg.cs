/*
 * Holds the throwflowers.seg paths. The two prefabs are collected in prefab.all. One sound clip
 * and one voice clip each sit alone in their class with no all array, so they can only be used
 * through their constants.
 */
namespace Hotfix.ChineseCharacter.R.Main {
    public static class throwflowers_seg {
        public static class prefab {
            public const string flower_prefab = "throwflowers.seg/prefab/flower.prefab";
            public const string ui_wnd_throwflowers_prefab = "throwflowers.seg/prefab/ui_wnd_throwflowers.prefab";
            public static readonly string[] all = new string[] {
                throwflowers_seg.prefab.flower_prefab,
                throwflowers_seg.prefab.ui_wnd_throwflowers_prefab,
            };
        }
        public static class audio {
            public static class sound {
                public const string sfxcgty01023_ogg = "throwflowers.seg/audio/sound/sfxcgty01023.ogg";
            }
            public static class voice {
                public const string vfx02001_ogg = "throwflowers.seg/audio/voice/vfx02001.ogg";
            }
        }
    }
}
