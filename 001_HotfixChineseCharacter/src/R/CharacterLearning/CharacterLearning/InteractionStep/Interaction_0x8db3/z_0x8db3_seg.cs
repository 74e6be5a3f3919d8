/*
 * Lists the asset paths of one interaction step as compile-time string constants, grouped by
 * folder into prefab, texture and audio, with audio split into sound and voice. Beside its
 * constants, each group holds an all array of the same paths, sorted by file name, which lets code
 * handle a whole folder without naming each file.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8db3
{
/// <summary>
/// Asset paths for this step, all under "z_0x8db3.seg/", as the step's own files name them.
/// </summary>
public static class z_0x8db3_seg
{
    /// <summary>
    /// Four prefabs: the step's interaction prefab and three option items, numbered 1 to 3 in both
    /// their constant names and their file names.
    /// </summary>
    public static class prefab
    {
        public const string interaction_0x8db3_prefab = "z_0x8db3.seg/prefab/interaction_0x8db3.prefab";

        public const string optionitem_bandage1_prefab = "z_0x8db3.seg/prefab/optionitem_bandage1.prefab";

        public const string optionitem_bandage2_prefab = "z_0x8db3.seg/prefab/optionitem_bandage2.prefab";

        public const string optionitem_bandage3_prefab = "z_0x8db3.seg/prefab/optionitem_bandage3.prefab";

        /// <summary>
        /// Being static readonly fixes only the array reference. Its elements can still be
        /// overwritten, and a write through prefab.all would be seen by every later reader in the
        /// process.
        /// </summary>
        public static readonly string[] all = new string[] {
            "z_0x8db3.seg/prefab/interaction_0x8db3.prefab",
            "z_0x8db3.seg/prefab/optionitem_bandage1.prefab",
            "z_0x8db3.seg/prefab/optionitem_bandage2.prefab",
            "z_0x8db3.seg/prefab/optionitem_bandage3.prefab",
        };
    }

    public static class texture
    {
        public const string bookpage_png = "z_0x8db3.seg/texture/bookpage.png";

        public static readonly string[] all = new string[] {
            "z_0x8db3.seg/texture/bookpage.png",
        };
    }

    public static class audio
    {
        public static class sound
        {
            /// <summary>
            /// The single kou file sorts ahead of the five zu files, which is why it heads
            /// sound.all at index 0.
            /// </summary>
            public const string sfxcgxzkou00204_ogg = "z_0x8db3.seg/audio/sound/sfxcgxzkou00204.ogg";

            public const string sfxcgxzzu05901_ogg = "z_0x8db3.seg/audio/sound/sfxcgxzzu05901.ogg";

            public const string sfxcgxzzu05902_ogg = "z_0x8db3.seg/audio/sound/sfxcgxzzu05902.ogg";

            public const string sfxcgxzzu05903_ogg = "z_0x8db3.seg/audio/sound/sfxcgxzzu05903.ogg";

            public const string sfxcgxzzu05904_ogg = "z_0x8db3.seg/audio/sound/sfxcgxzzu05904.ogg";

            public const string sfxcgxzzu05905_ogg = "z_0x8db3.seg/audio/sound/sfxcgxzzu05905.ogg";

            public static readonly string[] all = new string[] {
                "z_0x8db3.seg/audio/sound/sfxcgxzkou00204.ogg",
                "z_0x8db3.seg/audio/sound/sfxcgxzzu05901.ogg",
                "z_0x8db3.seg/audio/sound/sfxcgxzzu05902.ogg",
                "z_0x8db3.seg/audio/sound/sfxcgxzzu05903.ogg",
                "z_0x8db3.seg/audio/sound/sfxcgxzzu05904.ogg",
                "z_0x8db3.seg/audio/sound/sfxcgxzzu05905.ogg",
            };
        }

        public static class voice
        {
            public const string vxzzu001_ogg = "z_0x8db3.seg/audio/voice/vxzzu001.ogg";

            public const string vxzzu002_ogg = "z_0x8db3.seg/audio/voice/vxzzu002.ogg";

            public const string vxzzu003_ogg = "z_0x8db3.seg/audio/voice/vxzzu003.ogg";

            public const string vxzzu004_ogg = "z_0x8db3.seg/audio/voice/vxzzu004.ogg";

            /// <summary>
            /// voice.all has four entries: index 0 is vxzzu001.ogg and index 3 is vxzzu004.ogg.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x8db3.seg/audio/voice/vxzzu001.ogg",
                "z_0x8db3.seg/audio/voice/vxzzu002.ogg",
                "z_0x8db3.seg/audio/voice/vxzzu003.ogg",
                "z_0x8db3.seg/audio/voice/vxzzu004.ogg",
            };
        }
    }
}
}
