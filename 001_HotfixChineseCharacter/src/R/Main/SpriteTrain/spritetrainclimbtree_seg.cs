/*
 * Holds the path strings for the spritetrainclimbtree.seg folder: the scene, the UI frame prefab
 * and three sound effects numbered 01069 to 01071, which the all array also lists.
 */
namespace Hotfix.ChineseCharacter.R.Main.SpriteTrain
{
    public static class spritetrainclimbtree_seg
    {
        public const string spritetrainclimbtree_unity = "spritetrainclimbtree.seg/spritetrainclimbtree.unity";

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgszb01069_ogg = "spritetrainclimbtree.seg/audio/sound/sfxcgszb01069.ogg";
                public const string sfxcgszb01070_ogg = "spritetrainclimbtree.seg/audio/sound/sfxcgszb01070.ogg";
                public const string sfxcgszb01071_ogg = "spritetrainclimbtree.seg/audio/sound/sfxcgszb01071.ogg";

                /// <summary>
                /// Literal copies of the three sound constants in order, so all[2] is
                /// sfxcgszb01071; edit both places when a file changes.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "spritetrainclimbtree.seg/audio/sound/sfxcgszb01069.ogg",
                    "spritetrainclimbtree.seg/audio/sound/sfxcgszb01070.ogg",
                    "spritetrainclimbtree.seg/audio/sound/sfxcgszb01071.ogg",
                };
            }
        }

        public static class prefab
        {
            public const string ui_frm_climbtree_prefab = "spritetrainclimbtree.seg/prefab/ui_frm_climbtree.prefab";
        }
    }
}
