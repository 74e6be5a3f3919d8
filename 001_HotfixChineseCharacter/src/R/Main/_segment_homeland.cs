/*
 * Gives path constants for assets under the _segment#homeland folder, nested by subfolder, with an
 * all array for each folder that has more than one file. The class name swaps the # in the folder
 * name for an underscore, while every string keeps the # so it matches the real path.
 */
namespace Hotfix.ChineseCharacter.R.Main
{
    public static class _segment_homeland
    {
        public static class material
        {
            /// <summary>
            /// Spaces and hyphens in file names become underscores in the constant names, but each
            /// string keeps the exact file name, spaces included, since it must match the asset
            /// path.
            /// </summary>
            public const string texture_grey_mat = "_segment#homeland/material/texture grey.mat";
            public const string texture_mat = "_segment#homeland/material/texture.mat";
            public const string toolgrey_mat = "_segment#homeland/material/toolgrey.mat";
            public const string toolgreywithcolor_mat = "_segment#homeland/material/toolgreywithcolor.mat";
            public const string uimask2999_mat = "_segment#homeland/material/uimask2999.mat";
            public const string uimask3000_mat = "_segment#homeland/material/uimask3000.mat";
            public const string unlit_transparentt_2pass_zwrite_on_mat = "_segment#homeland/material/unlit-transparentt 2pass zwrite on.mat";

            /// <summary>
            /// Seven entries in declaration order; a path edited above must be edited here too,
            /// because these are separate literals.
            /// </summary>
            public static readonly string[] all = { "_segment#homeland/material/texture grey.mat", "_segment#homeland/material/texture.mat", "_segment#homeland/material/toolgrey.mat", "_segment#homeland/material/toolgreywithcolor.mat", "_segment#homeland/material/uimask2999.mat", "_segment#homeland/material/uimask3000.mat", "_segment#homeland/material/unlit-transparentt 2pass zwrite on.mat" };
        }

        public static class prefab
        {
            public const string hloptionbarbase_prefab = "_segment#homeland/prefab/hloptionbarbase.prefab";
            public const string hloptionitembase_prefab = "_segment#homeland/prefab/hloptionitembase.prefab";
            public const string hluibuttonbase_prefab = "_segment#homeland/prefab/hluibuttonbase.prefab";
            public const string _biao_qian_prefab = "_segment#homeland/prefab/标签.prefab";
            public const string _jin_du_tiao_prefab = "_segment#homeland/prefab/进度条.prefab";
            public const string _dao_ju_jia_ge_biao_qian_prefab = "_segment#homeland/prefab/道具价格标签.prefab";

            public static readonly string[] all = { "_segment#homeland/prefab/hloptionbarbase.prefab", "_segment#homeland/prefab/hloptionitembase.prefab", "_segment#homeland/prefab/hluibuttonbase.prefab", "_segment#homeland/prefab/标签.prefab", "_segment#homeland/prefab/进度条.prefab", "_segment#homeland/prefab/道具价格标签.prefab" };
        }

        public static class ui
        {
            /// <summary>
            /// The only file in this folder, so the group has no all array.
            /// </summary>
            public const string _xiao_hong_hua_png = "_segment#homeland/ui/小红花.png";
        }
    }
}
