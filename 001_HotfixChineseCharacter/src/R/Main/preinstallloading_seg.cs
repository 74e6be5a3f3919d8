/*
 * Holds two prefab paths under preinstallloading.seg/prefab, a loading prefab and a full-download
 * frame prefab. Both are listed in all, with __loading___prefab at index 0.
 */
namespace Hotfix.ChineseCharacter.R.Main
 
{
    public static  class preinstallloading_seg 
    {

        public static class prefab
        {
            public const string __loading___prefab = "preinstallloading.seg/prefab/__loading__.prefab";
            public const string ui_frm_downloadfull_prefab = "preinstallloading.seg/prefab/ui_frm_downloadfull.prefab";

            public static readonly string[] all = new[]
            {
                __loading___prefab,
                ui_frm_downloadfull_prefab,
            };

        }


    }
}
