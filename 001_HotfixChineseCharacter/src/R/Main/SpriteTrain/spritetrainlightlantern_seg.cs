/*
 * Holds the path strings for the spritetrainlightlantern.seg folder: its scene, its UI frame
 * prefab and two sound effects, which are also gathered in an all array.
 */
namespace Hotfix.ChineseCharacter.R.Main.SpriteTrain
{
    public static class spritetrainlightlantern_seg
    {
        public const string spritetrainlightlantern_unity = "spritetrainlightlantern.seg/spritetrainlightlantern.unity";

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgszb01026_ogg = "spritetrainlightlantern.seg/audio/sound/sfxcgszb01026.ogg";
                public const string sfxcgszb01027_ogg = "spritetrainlightlantern.seg/audio/sound/sfxcgszb01027.ogg";

                /// <summary>
                /// Two literal paths in the same order as the constants, 01026 then 01027; a rename
                /// has to be made here as well.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "spritetrainlightlantern.seg/audio/sound/sfxcgszb01026.ogg",
                    "spritetrainlightlantern.seg/audio/sound/sfxcgszb01027.ogg",
                };
            }
        }

        public static class prefab
        {
            public const string ui_frm_lightlantern_prefab = "spritetrainlightlantern.seg/prefab/ui_frm_lightlantern.prefab";
        }
    }
}
