/*
 * Names the two prefab paths of the hsmapsanguo.seg folder as constants and repeats them, in the
 * same order, in prefab.all for callers that walk the set.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    public static class hsmapsanguo_seg
    {
        public static class prefab
        {
            public const string sanguo_forest_prefab = "hsmapsanguo.seg/prefab/sanguo_forest.prefab";

            public const string sanguo_peachforest_prefab = "hsmapsanguo.seg/prefab/sanguo_peachforest.prefab";

            public static readonly string[] all = new string[] {
                "hsmapsanguo.seg/prefab/sanguo_forest.prefab",
                "hsmapsanguo.seg/prefab/sanguo_peachforest.prefab"
            };
        }

    }
}
