/*
 * Holds the path strings for the spritetraindigtreasures.seg folder: its scene, its UI frame
 * prefab and two sound effects, which are also gathered in an all array.
 */
namespace Hotfix.ChineseCharacter.R.Main.SpriteTrain
{
    public static class spritetraindigtreasures_seg
    {
        public const string spritetraindigtreasures_unity = "spritetraindigtreasures.seg/spritetraindigtreasures.unity";

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgszb01034_ogg = "spritetraindigtreasures.seg/audio/sound/sfxcgszb01034.ogg";
                public const string sfxcgszb01035_ogg = "spritetraindigtreasures.seg/audio/sound/sfxcgszb01035.ogg";

                /// <summary>
                /// Both sound paths again as literals in declaration order; they are not tied to
                /// the constants and must be kept in step by hand.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "spritetraindigtreasures.seg/audio/sound/sfxcgszb01034.ogg",
                    "spritetraindigtreasures.seg/audio/sound/sfxcgszb01035.ogg",
                };
            }
        }

        public static class prefab
        {
            public const string ui_frm_digtreasures_prefab = "spritetraindigtreasures.seg/prefab/ui_frm_digtreasures.prefab";
        }
    }
}
