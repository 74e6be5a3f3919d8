/*
 * Holds the path strings for the spritetrainopengit.seg folder: its scene, its UI frame prefab and
 * three sound effects numbered 01084 to 01086, which are also gathered in an all array.
 */
namespace Hotfix.ChineseCharacter.R.Main.SpriteTrain
{
    public static class spritetrainopengit_seg
    {
        public const string spritetrainopengit_unity = "spritetrainopengit.seg/spritetrainopengit.unity";

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgszb01084_ogg = "spritetrainopengit.seg/audio/sound/sfxcgszb01084.ogg";
                public const string sfxcgszb01085_ogg = "spritetrainopengit.seg/audio/sound/sfxcgszb01085.ogg";
                public const string sfxcgszb01086_ogg = "spritetrainopengit.seg/audio/sound/sfxcgszb01086.ogg";

                /// <summary>
                /// The three sound paths in declaration order as literal copies; all[0] ends in
                /// 01084 and all[2] in 01086, and both lists need the same edits.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "spritetrainopengit.seg/audio/sound/sfxcgszb01084.ogg",
                    "spritetrainopengit.seg/audio/sound/sfxcgszb01085.ogg",
                    "spritetrainopengit.seg/audio/sound/sfxcgszb01086.ogg",
                };
            }
        }

        public static class prefab
        {
            public const string ui_frm_opengit_prefab = "spritetrainopengit.seg/prefab/ui_frm_opengit.prefab";
        }
    }
}
