/*
 * Names the six prefab paths of the hsmapzhanguochunqiu.seg folder, each as a constant and again
 * in prefab.all. Constant names copy the file name with the dot turned into an underscore, so
 * "zhanguochunqiu_lawn.prefab" becomes zhanguochunqiu_lawn_prefab.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    public static class hsmapzhanguochunqiu_seg
    {
        public static class prefab
        {
            public const string zhanguochunqiu_lawn_prefab = "hsmapzhanguochunqiu.seg/prefab/zhanguochunqiu_lawn.prefab";

            public const string zhanguochunqiu_palace_prefab = "hsmapzhanguochunqiu.seg/prefab/zhanguochunqiu_palace.prefab";

            public const string zhanguochunqiu_prairie1_prefab = "hsmapzhanguochunqiu.seg/prefab/zhanguochunqiu_prairie1.prefab";

            public const string zhanguochunqiu_town_prefab = "hsmapzhanguochunqiu.seg/prefab/zhanguochunqiu_town.prefab";

            /// <summary>
            /// Sorts after zhanguochunqiu_town because in "zhanguochunqiu_town.prefab" the '.'
            /// comes before the '1' of "town1", and '.' sorts lower.
            /// </summary>
            public const string zhanguochunqiu_town1_prefab = "hsmapzhanguochunqiu.seg/prefab/zhanguochunqiu_town1.prefab";

            public const string zhanguochunqiu_xishiroom_prefab = "hsmapzhanguochunqiu.seg/prefab/zhanguochunqiu_xishiroom.prefab";

            /// <summary>
            /// Holds the six strings in the same order as the constants; the literals are repeated,
            /// so an edit to one needs the same edit to the other, and inserting an entry shifts
            /// later indices.
            /// </summary>
            public static readonly string[] all = new string[] {
                "hsmapzhanguochunqiu.seg/prefab/zhanguochunqiu_lawn.prefab",
                "hsmapzhanguochunqiu.seg/prefab/zhanguochunqiu_palace.prefab",
                "hsmapzhanguochunqiu.seg/prefab/zhanguochunqiu_prairie1.prefab",
                "hsmapzhanguochunqiu.seg/prefab/zhanguochunqiu_town.prefab",
                "hsmapzhanguochunqiu.seg/prefab/zhanguochunqiu_town1.prefab",
                "hsmapzhanguochunqiu.seg/prefab/zhanguochunqiu_xishiroom.prefab"
            };
        }

    }
}
