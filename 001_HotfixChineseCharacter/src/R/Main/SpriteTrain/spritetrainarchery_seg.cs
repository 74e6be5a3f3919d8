/*
 * Holds the path strings for the spritetrainarchery.seg folder: its scene, its UI frame prefab and
 * two sound effects, which are also gathered in an all array.
 */
namespace Hotfix.ChineseCharacter.R.Main.SpriteTrain
{
    public static class spritetrainarchery_seg
    {
        public const string spritetrainarchery_unity = "spritetrainarchery.seg/spritetrainarchery.unity";

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgszb01023_ogg = "spritetrainarchery.seg/audio/sound/sfxcgszb01023.ogg";
                public const string sfxcgszb01024_ogg = "spritetrainarchery.seg/audio/sound/sfxcgszb01024.ogg";

                /// <summary>
                /// Copies both sound constants as literals in the same order, so a renamed file
                /// must be changed in both places.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "spritetrainarchery.seg/audio/sound/sfxcgszb01023.ogg",
                    "spritetrainarchery.seg/audio/sound/sfxcgszb01024.ogg",
                };
            }
        }

        public static class prefab
        {
            public const string ui_frm_archery_prefab = "spritetrainarchery.seg/prefab/ui_frm_archery.prefab";
        }
    }
}
