/*
 * Holds the path strings for the spritetrainscarecrowhit.seg folder: its scene, its UI frame
 * prefab and two sound effects, which are also gathered in an all array.
 */
namespace Hotfix.ChineseCharacter.R.Main.SpriteTrain
{
    public static class spritetrainscarecrowhit_seg
    {
        public const string spritetrainscarecrowhit_unity = "spritetrainscarecrowhit.seg/spritetrainscarecrowhit.unity";

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgszb01001_ogg = "spritetrainscarecrowhit.seg/audio/sound/sfxcgszb01001.ogg";
                public const string sfxcgszb01002_ogg = "spritetrainscarecrowhit.seg/audio/sound/sfxcgszb01002.ogg";

                /// <summary>
                /// Literal copies of the two sound paths, 01001 then 01002, that must change along
                /// with the constants.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "spritetrainscarecrowhit.seg/audio/sound/sfxcgszb01001.ogg",
                    "spritetrainscarecrowhit.seg/audio/sound/sfxcgszb01002.ogg",
                };
            }
        }

        public static class prefab
        {
            public const string ui_frm_scarecrowhit_prefab = "spritetrainscarecrowhit.seg/prefab/ui_frm_scarecrowhit.prefab";
        }
    }
}
