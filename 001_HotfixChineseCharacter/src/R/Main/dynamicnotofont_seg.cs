/*
 * Holds the two font paths under dynamicnotofont.seg, an .asset path and an .otf file path. Both
 * are listed in all, with the .asset path at index 0.
 */
namespace Hotfix.ChineseCharacter.R.Main
 
{
    public static  class dynamicnotofont_seg 
    {

        public static class font
        {
            public const string notosanssc_regular_sdf_asset = "dynamicnotofont.seg/font/notosanssc-regular sdf.asset";
            public const string notosanssc_regular_otf = "dynamicnotofont.seg/font/notosanssc-regular.otf";

            public static readonly string[] all = new[]
            {
                notosanssc_regular_sdf_asset,
                notosanssc_regular_otf,
            };

        }


    }
}
