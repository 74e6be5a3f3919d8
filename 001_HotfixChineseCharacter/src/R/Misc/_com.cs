/*
 * Holds string paths for assets rooted at _com: one data asset, four font files and the UI root
 * prefab, each given relative to that root.
 */
namespace Hotfix.ChineseCharacter.R.Misc
{
    public static class _com
    {
        public const string complexdata_asset = "_com/complexdata.asset";
        
        public static class font
        {
            /// <summary>
            /// Unlike every other path here, this value starts with a $ before _com. The copy in
            /// all repeats that exact text, and the two must stay equal.
            /// </summary>
            public const string notosans_regular_sdf_asset = "$_com/font/notosans-regular-sdf.asset";
            public const string fzkai_sdf_asset = "_com/font/fzkai sdf.asset";
            public const string fzktjw_ttf = "_com/font/fzktjw.ttf";
            public const string pinyin_sdf_asset = "_com/font/pinyin sdf.asset";

            public static readonly string[] all = new string[]
            {
                "$_com/font/notosans-regular-sdf.asset", 
                "_com/font/fzkai sdf.asset", 
                "_com/font/fzktjw.ttf", 
                "_com/font/pinyin sdf.asset", 
            };
        }
        
        public static class prefab
        {
            public const string ui_root_prefab = "_com/prefab/ui_root.prefab";
        }

    }
}
