/*
 * Holds the path strings for the spritetrainrepairwall.seg folder: its scene, its UI frame prefab
 * and two sound effects, which are also gathered in an all array.
 */
namespace Hotfix.ChineseCharacter.R.Main.SpriteTrain
{
    public static class spritetrainrepairwall_seg
    {
        public const string spritetrainrepairwall_unity = "spritetrainrepairwall.seg/spritetrainrepairwall.unity";

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgszb01058_ogg = "spritetrainrepairwall.seg/audio/sound/sfxcgszb01058.ogg";
                public const string sfxcgszb01059_ogg = "spritetrainrepairwall.seg/audio/sound/sfxcgszb01059.ogg";

                /// <summary>
                /// Literal copies of the two sound paths, 01058 then 01059, kept in step with the
                /// constants by hand.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "spritetrainrepairwall.seg/audio/sound/sfxcgszb01058.ogg",
                    "spritetrainrepairwall.seg/audio/sound/sfxcgszb01059.ogg",
                };
            }
        }

        public static class prefab
        {
            public const string ui_frm_repairwall_prefab = "spritetrainrepairwall.seg/prefab/ui_frm_repairwall.prefab";
        }
    }
}
