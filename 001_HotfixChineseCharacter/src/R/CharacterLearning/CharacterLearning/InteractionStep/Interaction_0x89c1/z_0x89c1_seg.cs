/*
 * Stores fixed relative asset paths for one interaction step, each starting with "z_0x89c1.seg/",
 * in nested static classes named after the folders that hold the files. Constants are inlined into
 * calling code, and each group's all array repeats the literals in declaration order, so a path
 * edit must be made in both places and callers rebuilt.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x89c1
{

public static class z_0x89c1_seg
{
    /// <summary>
    /// The group follows the folder name, not the file type: one of its three paths is a .json
    /// file, so a caller treating every entry in all as a prefab would meet a non-prefab file.
    /// </summary>
    public static class prefab
    {
        public const string interaction_0x89c1_prefab = "z_0x89c1.seg/prefab/interaction_0x89c1.prefab";

        public const string scriptsninlistjson_json = "z_0x89c1.seg/prefab/scriptsninlistjson.json";

        public const string ui_wnd_guidefinger0x89c1_prefab = "z_0x89c1.seg/prefab/ui_wnd_guidefinger0x89c1.prefab";

        public static readonly string[] all = new string[] {
            "z_0x89c1.seg/prefab/interaction_0x89c1.prefab",
            "z_0x89c1.seg/prefab/scriptsninlistjson.json",
            "z_0x89c1.seg/prefab/ui_wnd_guidefinger0x89c1.prefab",
        };
    }
    /// <summary>
    /// Two texture paths, bookpage.png and bookpage0.png, which differ by one character and are
    /// separate files.
    /// </summary>
    public static class texture
    {
        public const string bookpage_png = "z_0x89c1.seg/texture/bookpage.png";

        public const string bookpage0_png = "z_0x89c1.seg/texture/bookpage0.png";

        public static readonly string[] all = new string[] {
            "z_0x89c1.seg/texture/bookpage.png",
            "z_0x89c1.seg/texture/bookpage0.png",
        };
    }
    public static class audio
    {
        /// <summary>
        /// Four sound paths: three numbered 16701 to 16703 from one stem, then one numbered 08701
        /// from another; all[3] is the 08701 file.
        /// </summary>
        public static class sound
        {
            public const string sfxcgxzjian16701_ogg = "z_0x89c1.seg/audio/sound/sfxcgxzjian16701.ogg";

            public const string sfxcgxzjian16702_ogg = "z_0x89c1.seg/audio/sound/sfxcgxzjian16702.ogg";

            public const string sfxcgxzjian16703_ogg = "z_0x89c1.seg/audio/sound/sfxcgxzjian16703.ogg";

            public const string sfxcgxznin08701_ogg = "z_0x89c1.seg/audio/sound/sfxcgxznin08701.ogg";

            public static readonly string[] all = new string[] {
                "z_0x89c1.seg/audio/sound/sfxcgxzjian16701.ogg",
                "z_0x89c1.seg/audio/sound/sfxcgxzjian16702.ogg",
                "z_0x89c1.seg/audio/sound/sfxcgxzjian16703.ogg",
                "z_0x89c1.seg/audio/sound/sfxcgxznin08701.ogg",
            };
        }

        /// <summary>
        /// Four voice paths numbered 001 to 004; in all, the file numbered n is at index n - 1.
        /// </summary>
        public static class voice
        {
            public const string vxzjian001_ogg = "z_0x89c1.seg/audio/voice/vxzjian001.ogg";

            public const string vxzjian002_ogg = "z_0x89c1.seg/audio/voice/vxzjian002.ogg";

            public const string vxzjian003_ogg = "z_0x89c1.seg/audio/voice/vxzjian003.ogg";

            public const string vxzjian004_ogg = "z_0x89c1.seg/audio/voice/vxzjian004.ogg";

            public static readonly string[] all = new string[] {
                "z_0x89c1.seg/audio/voice/vxzjian001.ogg",
                "z_0x89c1.seg/audio/voice/vxzjian002.ogg",
                "z_0x89c1.seg/audio/voice/vxzjian003.ogg",
                "z_0x89c1.seg/audio/voice/vxzjian004.ogg",
            };
        }
    }
}
}
