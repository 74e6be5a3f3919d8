/*
 * Holds the asset paths under pauseshowprogress.seg, grouped by folder: ten ui pngs, one
 * animation, one animator controller and one prefab. Only the ui group has an all array; the other
 * three groups hold a single constant each.
 */
namespace Hotfix.ChineseCharacter.R.Main
 
{
    public static  class pauseshowprogress_seg 
    {

        /// <summary>
        /// Two runs of five images, 00 to 04 and 10 to 14.
        /// </summary>
        public static class ui
        {
            public const string _00_png = "pauseshowprogress.seg/ui/00.png";
            public const string _01_png = "pauseshowprogress.seg/ui/01.png";
            public const string _02_png = "pauseshowprogress.seg/ui/02.png";
            public const string _03_png = "pauseshowprogress.seg/ui/03.png";
            public const string _04_png = "pauseshowprogress.seg/ui/04.png";
            public const string _10_png = "pauseshowprogress.seg/ui/10.png";
            public const string _11_png = "pauseshowprogress.seg/ui/11.png";
            public const string _12_png = "pauseshowprogress.seg/ui/12.png";
            public const string _13_png = "pauseshowprogress.seg/ui/13.png";
            public const string _14_png = "pauseshowprogress.seg/ui/14.png";

            /// <summary>
            /// Ten entries in declaration order, so all[5] is _10_png, not a file numbered 05.
            /// </summary>
            public static readonly string[] all = new[]
            {
                _00_png,
                _01_png,
                _02_png,
                _03_png,
                _04_png,
                _10_png,
                _11_png,
                _12_png,
                _13_png,
                _14_png,
            };

        }


        /// <summary>
        /// A single clip path and no array.
        /// </summary>
        public static class animation
        {
            public const string clickfinger_anim = "pauseshowprogress.seg/animation/clickfinger.anim";
        }

        /// <summary>
        /// A single controller path, in the animator folder beside the clip above.
        /// </summary>
        public static class animator
        {
            public const string clickfinger_controller = "pauseshowprogress.seg/animator/clickfinger.controller";
        }

        /// <summary>
        /// A single prefab path, with no all array.
        /// </summary>
        public static class prefab
        {
            public const string pauseshowprogress_prefab = "pauseshowprogress.seg/prefab/pauseshowprogress.prefab";
        }


    }
}
