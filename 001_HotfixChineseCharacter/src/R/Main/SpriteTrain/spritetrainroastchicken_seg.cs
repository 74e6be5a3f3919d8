/*
 * Holds the path strings for the spritetrainroastchicken.seg folder: its scene, its UI frame
 * prefab and two sound effects, which are also gathered in an all array.
 */
namespace Hotfix.ChineseCharacter.R.Main.SpriteTrain
{
    public static class spritetrainroastchicken_seg
    {
        public const string spritetrainroastchicken_unity = "spritetrainroastchicken.seg/spritetrainroastchicken.unity";

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgszb01010_ogg = "spritetrainroastchicken.seg/audio/sound/sfxcgszb01010.ogg";
                public const string sfxcgszb01011_ogg = "spritetrainroastchicken.seg/audio/sound/sfxcgszb01011.ogg";

                /// <summary>
                /// Literal copies of the two sound paths, 01010 then 01011, that must change along
                /// with the constants.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "spritetrainroastchicken.seg/audio/sound/sfxcgszb01010.ogg",
                    "spritetrainroastchicken.seg/audio/sound/sfxcgszb01011.ogg",
                };
            }
        }

        public static class prefab
        {
            public const string ui_frm_roastchicken_prefab = "spritetrainroastchicken.seg/prefab/ui_frm_roastchicken.prefab";
        }
    }
}
