/*
 * Relative asset paths of one interaction step, grouped into prefab, texture and audio classes.
 * Each constant joins the step folder, the kind's subfolder and the file name. Each class has an
 * all array listing the same strings in the same order as its constants.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x866b
{
/// <summary>
/// Asset paths for this step, all under "z_0x866b.seg/", as the step's own files name them.
/// </summary>
public static class z_0x866b_seg
{
    public static class prefab
    {
        public const string interaction_0x866b_prefab = "z_0x866b.seg/prefab/interaction_0x866b.prefab";

        public static readonly string[] all = new string[] {
            "z_0x866b.seg/prefab/interaction_0x866b.prefab",
        };
    }

    public static class texture
    {
        public const string bookpage_png = "z_0x866b.seg/texture/bookpage.png";

        public static readonly string[] all = new string[] {
            "z_0x866b.seg/texture/bookpage.png",
        };
    }

    public static class audio
    {
        /// <summary>
        /// Four effects, 02501 to 02504; sound.all has four entries, index 3 being 02504.
        /// </summary>
        public static class sound
        {
            public const string sfxcgxzchong02501_ogg = "z_0x866b.seg/audio/sound/sfxcgxzchong02501.ogg";

            public const string sfxcgxzchong02502_ogg = "z_0x866b.seg/audio/sound/sfxcgxzchong02502.ogg";

            public const string sfxcgxzchong02503_ogg = "z_0x866b.seg/audio/sound/sfxcgxzchong02503.ogg";

            public const string sfxcgxzchong02504_ogg = "z_0x866b.seg/audio/sound/sfxcgxzchong02504.ogg";

            public static readonly string[] all = new string[] {
                "z_0x866b.seg/audio/sound/sfxcgxzchong02501.ogg",
                "z_0x866b.seg/audio/sound/sfxcgxzchong02502.ogg",
                "z_0x866b.seg/audio/sound/sfxcgxzchong02503.ogg",
                "z_0x866b.seg/audio/sound/sfxcgxzchong02504.ogg",
            };
        }

        /// <summary>
        /// Two voice lines; voice.all pairs one for one with the two constants.
        /// </summary>
        public static class voice
        {
            public const string vxzchong001_ogg = "z_0x866b.seg/audio/voice/vxzchong001.ogg";

            public const string vxzchong002_ogg = "z_0x866b.seg/audio/voice/vxzchong002.ogg";

            public static readonly string[] all = new string[] {
                "z_0x866b.seg/audio/voice/vxzchong001.ogg",
                "z_0x866b.seg/audio/voice/vxzchong002.ogg",
            };
        }
    }
}
}
