/*
 * Gives the paths of the two mp4 files under ccourseswritevideo.seg/video as constants, with an
 * all array that lists both in declaration order.
 */
using App.Main;

namespace Hotfix.ChineseCharacter.R.Main.ConnectingCourses
{
    public static class ccourseswritevideo_seg
    {
        public static class video
        {
            public const string _shu_xie_zi_shi_mp4 = "ccourseswritevideo.seg/video/书写姿势.mp4";
            public const string _ren_shi_tian_zi_ge_mp4 = "ccourseswritevideo.seg/video/认识田字格.mp4";
            public static readonly string[] all = new[] { _shu_xie_zi_shi_mp4, _ren_shi_tian_zi_ge_mp4 };
        }
    }
}
