/*
 * Holds the startvideo.seg paths: a scene file at the root, two prefabs collected in prefab.all,
 * and one video file.
 */
namespace Hotfix.ChineseCharacter.R.Main {
    public static class startvideo_seg {
        public const string startvideo_unity = "startvideo.seg/startvideo.unity";
        public static class prefab {
            public const string ui_frm_displayugui_prefab = "startvideo.seg/prefab/ui_frm_displayugui.prefab";
            public const string ui_frm_videoskip_prefab = "startvideo.seg/prefab/ui_frm_videoskip.prefab";
            public static readonly string[] all = new string[] {
                startvideo_seg.prefab.ui_frm_displayugui_prefab,
                startvideo_seg.prefab.ui_frm_videoskip_prefab,
            };
        }
        /// <summary>
        /// With a single file this class has no all array, so code that walks the all arrays never
        /// sees the mp4 path.
        /// </summary>
        public static class video {
            public const string freestartvideo_mp4 = "startvideo.seg/video/freestartvideo.mp4";
        }
    }
}
