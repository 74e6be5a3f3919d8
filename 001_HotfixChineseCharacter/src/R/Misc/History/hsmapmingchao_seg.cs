/*
 * Names the four prefab paths of the hsmapmingchao.seg folder as constants and repeats them, in
 * the same ascending order, in prefab.all for callers that walk the set.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    public static class hsmapmingchao_seg
    {
        public static class prefab
        {
            public const string mingchao_barracks_prefab = "hsmapmingchao.seg/prefab/mingchao_barracks.prefab";

            public const string mingchao_deck_prefab = "hsmapmingchao.seg/prefab/mingchao_deck.prefab";

            public const string mingchao_enemycamp_prefab = "hsmapmingchao.seg/prefab/mingchao_enemycamp.prefab";

            public const string mingchao_sea_prefab = "hsmapmingchao.seg/prefab/mingchao_sea.prefab";

            /// <summary>
            /// Holds the same four literal strings rather than references to the constants, so
            /// renaming a file means editing both places.
            /// </summary>
            public static readonly string[] all = new string[] {
                "hsmapmingchao.seg/prefab/mingchao_barracks.prefab",
                "hsmapmingchao.seg/prefab/mingchao_deck.prefab",
                "hsmapmingchao.seg/prefab/mingchao_enemycamp.prefab",
                "hsmapmingchao.seg/prefab/mingchao_sea.prefab"
            };
        }

    }
}
