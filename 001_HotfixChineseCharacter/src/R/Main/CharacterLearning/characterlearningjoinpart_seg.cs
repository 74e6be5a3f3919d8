/*
 * Holds the relative asset paths under the characterlearningjoinpart.seg root as string constants.
 * Each nested static class matches one folder of that path, and each has an all array that gathers
 * that folder's constants in declaration order. Callers can name one asset through its constant or
 * walk a whole folder through its all array. Nothing here loads assets or checks that the files
 * exist.
 */
using App.Main;

namespace Hotfix.ChineseCharacter.R.Main.CharacterLearning
{
    public static class characterlearningjoinpart_seg
    {
        /// <summary>
        /// Every path in this class begins with "characterlearningjoinpart.seg/prefab/", so if the
        /// class name or the folder changes, the other has to change with it.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// Because this is a const, its value is copied into each referencing assembly at
            /// compile time, so an edit to this string reaches callers only after they are rebuilt.
            /// </summary>
            public const string tuntunguai_prefab = "characterlearningjoinpart.seg/prefab/tuntunguai.prefab";
            public const string ui_frm_learningsetting_prefab = "characterlearningjoinpart.seg/prefab/ui_frm_learningsetting.prefab";
            public const string ui_wnd_characterlearningjoinpart_prefab = "characterlearningjoinpart.seg/prefab/ui_wnd_characterlearningjoinpart.prefab";
            /// <summary>
            /// The array is built from the three constants above when this class is first
            /// initialized, and reading a const alone does not trigger that initialization. A
            /// constant added later is missing from this list until it is also written in here.
            /// </summary>
            public static readonly string[] all = new[] { tuntunguai_prefab, ui_frm_learningsetting_prefab, ui_wnd_characterlearningjoinpart_prefab };
        }
        public static class audio
        {
            public static class sound
            {
                public const string sfxcgty01032_ogg = "characterlearningjoinpart.seg/audio/sound/sfxcgty01032.ogg";
                public const string sfxcgty01033_ogg = "characterlearningjoinpart.seg/audio/sound/sfxcgty01033.ogg";
                public const string sfxcgty01034_ogg = "characterlearningjoinpart.seg/audio/sound/sfxcgty01034.ogg";
                /// <summary>
                /// readonly fixes only which array the field points to. Its elements can still be
                /// assigned, and any such write is seen by every later reader of all.
                /// </summary>
                public static readonly string[] all = new[] { sfxcgty01032_ogg, sfxcgty01033_ogg, sfxcgty01034_ogg };
            }
            public static class voice
            {
                public const string vxzty005_ogg = "characterlearningjoinpart.seg/audio/voice/vxzty005.ogg";
                public const string vxzty006_ogg = "characterlearningjoinpart.seg/audio/voice/vxzty006.ogg";
                public const string vxzty007_ogg = "characterlearningjoinpart.seg/audio/voice/vxzty007.ogg";
                public const string vxzty008_ogg = "characterlearningjoinpart.seg/audio/voice/vxzty008.ogg";
                public const string vxzty009_ogg = "characterlearningjoinpart.seg/audio/voice/vxzty009.ogg";
                public const string vxzty010_ogg = "characterlearningjoinpart.seg/audio/voice/vxzty010.ogg";
                public const string vxzty011_ogg = "characterlearningjoinpart.seg/audio/voice/vxzty011.ogg";
                public const string vxzty012_ogg = "characterlearningjoinpart.seg/audio/voice/vxzty012.ogg";
                public const string vxzty013_ogg = "characterlearningjoinpart.seg/audio/voice/vxzty013.ogg";
                public const string vxzty014_ogg = "characterlearningjoinpart.seg/audio/voice/vxzty014.ogg";
                public const string vxzty015_ogg = "characterlearningjoinpart.seg/audio/voice/vxzty015.ogg";
                public const string vxzty017_ogg = "characterlearningjoinpart.seg/audio/voice/vxzty017.ogg";
                public const string vxzty018_ogg = "characterlearningjoinpart.seg/audio/voice/vxzty018.ogg";
                public const string vxzty019_ogg = "characterlearningjoinpart.seg/audio/voice/vxzty019.ogg";
                public const string vxzty020_ogg = "characterlearningjoinpart.seg/audio/voice/vxzty020.ogg";
                public const string vxzty021_ogg = "characterlearningjoinpart.seg/audio/voice/vxzty021.ogg";
                public const string vxzty022_ogg = "characterlearningjoinpart.seg/audio/voice/vxzty022.ogg";
                public const string vxzty023_ogg = "characterlearningjoinpart.seg/audio/voice/vxzty023.ogg";
                /// <summary>
                /// Holds the 18 voice constants in declaration order. The numbers jump from
                /// vxzty015 to vxzty017 exactly as the constants above do, so vxzty017 sits at
                /// index 10.
                /// </summary>
                public static readonly string[] all = new[] { vxzty005_ogg, vxzty006_ogg, vxzty007_ogg, vxzty008_ogg, vxzty009_ogg, vxzty010_ogg, vxzty011_ogg, vxzty012_ogg, vxzty013_ogg, vxzty014_ogg, vxzty015_ogg, vxzty017_ogg, vxzty018_ogg, vxzty019_ogg, vxzty020_ogg, vxzty021_ogg, vxzty022_ogg, vxzty023_ogg };
            }
        }
    }
}
