/*
 * Holds the path strings for the spritetrainzither.seg folder: its scene, its UI frame prefab and
 * three sound effects numbered 01087 to 01089, which are also gathered in an all array.
 */
namespace Hotfix.ChineseCharacter.R.Main.SpriteTrain
{
    public static class spritetrainzither_seg
    {
        public const string spritetrainzither_unity = "spritetrainzither.seg/spritetrainzither.unity";

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgszb01087_ogg = "spritetrainzither.seg/audio/sound/sfxcgszb01087.ogg";
                public const string sfxcgszb01088_ogg = "spritetrainzither.seg/audio/sound/sfxcgszb01088.ogg";
                public const string sfxcgszb01089_ogg = "spritetrainzither.seg/audio/sound/sfxcgszb01089.ogg";

                /// <summary>
                /// The three sound paths in declaration order as literal copies; all[0] ends in
                /// 01087 and all[2] in 01089, and both lists need the same edits.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "spritetrainzither.seg/audio/sound/sfxcgszb01087.ogg",
                    "spritetrainzither.seg/audio/sound/sfxcgszb01088.ogg",
                    "spritetrainzither.seg/audio/sound/sfxcgszb01089.ogg",
                };
            }
        }

        public static class prefab
        {
            public const string ui_frm_zither_prefab = "spritetrainzither.seg/prefab/ui_frm_zither.prefab";
        }
    }
}
