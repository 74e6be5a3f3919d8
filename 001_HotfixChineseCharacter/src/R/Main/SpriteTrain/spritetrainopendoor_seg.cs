/*
 * Holds the path strings for the spritetrainopendoor.seg folder: its scene, its UI frame prefab
 * and two sound effects, which are also gathered in an all array.
 */
namespace Hotfix.ChineseCharacter.R.Main.SpriteTrain
{
    public static class spritetrainopendoor_seg
    {
        public const string spritetrainopendoor_unity = "spritetrainopendoor.seg/spritetrainopendoor.unity";

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgszb01078_ogg = "spritetrainopendoor.seg/audio/sound/sfxcgszb01078.ogg";
                public const string sfxcgszb01079_ogg = "spritetrainopendoor.seg/audio/sound/sfxcgszb01079.ogg";

                /// <summary>
                /// Same two paths, 01078 then 01079, as literals that must be edited along with the
                /// constants.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "spritetrainopendoor.seg/audio/sound/sfxcgszb01078.ogg",
                    "spritetrainopendoor.seg/audio/sound/sfxcgszb01079.ogg",
                };
            }
        }

        public static class prefab
        {
            public const string ui_frm_opendoor_prefab = "spritetrainopendoor.seg/prefab/ui_frm_opendoor.prefab";
        }
    }
}
