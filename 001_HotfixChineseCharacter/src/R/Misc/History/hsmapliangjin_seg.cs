/*
 * Names the three prefab paths of the hsmapliangjin.seg folder as constants and repeats them in
 * prefab.all, so callers can also loop over the whole set.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    public static class hsmapliangjin_seg
    {
        public static class prefab
        {
            public const string liangjin_bambooforest_prefab = "hsmapliangjin.seg/prefab/liangjin_bambooforest.prefab";

            public const string liangjin_starplatform_prefab = "hsmapliangjin.seg/prefab/liangjin_starplatform.prefab";

            public const string liangjin_woodhouse_prefab = "hsmapliangjin.seg/prefab/liangjin_woodhouse.prefab";

            /// <summary>
            /// Holds the same three strings in the same order as the constants, so an edit to one
            /// needs the same edit to the other.
            /// </summary>
            public static readonly string[] all = new string[] {
                "hsmapliangjin.seg/prefab/liangjin_bambooforest.prefab",
                "hsmapliangjin.seg/prefab/liangjin_starplatform.prefab",
                "hsmapliangjin.seg/prefab/liangjin_woodhouse.prefab"
            };
        }

    }
}
