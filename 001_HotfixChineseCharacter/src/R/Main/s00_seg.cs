/*
 * Holds asset paths under s00.seg: two animation clips whose file names are Chinese text, listed
 * in all, and one prefab path without an array.
 */
namespace Hotfix.ChineseCharacter.R.Main
 
{
    public static  class s00_seg 
    {

        public static class animation
        {
            public const string _tai_yi__kai_li_wu7__fei_xing_anim = "s00.seg/animation/太一_开礼物7_飞行.anim";
            public const string _tai_yi__dai_ji_anim = "s00.seg/animation/太一_待机.anim";

            /// <summary>
            /// Declaration order is kept, so the clip whose name ends in 7 is all[0].
            /// </summary>
            public static readonly string[] all = new[]
            {
                _tai_yi__kai_li_wu7__fei_xing_anim,
                _tai_yi__dai_ji_anim,
            };

        }

        /// <summary>
        /// A single prefab path, so no all array is provided.
        /// </summary>
        public static class prefab
        {
            public const string storymappartner_prefab = "s00.seg/prefab/storymappartner.prefab";
        }


    }
}
