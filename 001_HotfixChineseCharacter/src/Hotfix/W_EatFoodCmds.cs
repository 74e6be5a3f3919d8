/*
 * Holds the single key that closes the ice cream workshop canvas.
 */
namespace Hotfix
{
    public static class W_EatFoodCmds
    {
        //冰淇淋工坊关闭画布
        public const string ICE_CREAM_HIDE_CANVAS = "w_eatfoodcmds_ice_cream_hide_canvas";
    }
}
