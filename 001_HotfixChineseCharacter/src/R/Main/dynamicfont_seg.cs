/*
 * Holds the two font paths under dynamicfont.seg, an .asset path and a .ttf file path, and lists
 * both in all in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.Main
 
{
    public static  class dynamicfont_seg 
    {

        public static class font
        {
            public const string fzkai_sdf_dynamic_asset = "dynamicfont.seg/font/fzkai sdf-dynamic.asset";
            public const string fzktjw_ttf = "dynamicfont.seg/font/fzktjw.ttf";

            public static readonly string[] all = new[]
            {
                fzkai_sdf_dynamic_asset,
                fzktjw_ttf,
            };

        }


    }
}
