using UnityEngine;


namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// 段落 _segment#characterlearningmanager 的资源清单
    /// </summary>
    public static class _segment_characterlearningmanager
    {
        #region material
        /// <summary>
        /// 分组 material 的资源清单
        /// </summary>
        public static class material 
        {
            /// <summary>
            /// 绑定资源: _segment#characterlearningmanager/material/bookpagemat.mat
            /// </summary>
            public const string bookpagemat_mat = "_segment#characterlearningmanager/material/bookpagemat.mat";
            /// <summary>
            /// 绑定资源: _segment#characterlearningmanager/material/cameramask.mat
            /// </summary>
            public const string cameramask_mat = "_segment#characterlearningmanager/material/cameramask.mat";

            /// <summary>
            /// 该分组的所有资源地址
            /// </summary>
            public static readonly string[] all = new string[] { 
                
                "_segment#characterlearningmanager/material/bookpagemat.mat",
                "_segment#characterlearningmanager/material/cameramask.mat"};
        }

        #endregion
        #region prefab
        /// <summary>
        /// 分组 prefab 的资源清单
        /// </summary>
        public static class prefab 
        {
            /// <summary>
            /// 绑定资源: _segment#characterlearningmanager/prefab/book.prefab
            /// </summary>
            public const string book_prefab = "_segment#characterlearningmanager/prefab/book.prefab";
            /// <summary>
            /// 绑定资源: _segment#characterlearningmanager/prefab/guidemask.prefab
            /// </summary>
            public const string guidemask_prefab = "_segment#characterlearningmanager/prefab/guidemask.prefab";
            /// <summary>
            /// 绑定资源: _segment#characterlearningmanager/prefab/maincamera.prefab
            /// </summary>
            public const string maincamera_prefab = "_segment#characterlearningmanager/prefab/maincamera.prefab";
            /// <summary>
            /// 绑定资源: _segment#characterlearningmanager/prefab/rewardprogressitem.prefab
            /// </summary>
            public const string rewardprogressitem_prefab = "_segment#characterlearningmanager/prefab/rewardprogressitem.prefab";
            /// <summary>
            /// 绑定资源: _segment#characterlearningmanager/prefab/ui_frm_screendowncheck.prefab
            /// </summary>
            public const string ui_frm_screendowncheck_prefab = "_segment#characterlearningmanager/prefab/ui_frm_screendowncheck.prefab";
            /// <summary>
            /// 绑定资源: _segment#characterlearningmanager/prefab/ui_frm_skipandpause.prefab
            /// </summary>
            public const string ui_frm_skipandpause_prefab = "_segment#characterlearningmanager/prefab/ui_frm_skipandpause.prefab";
            /// <summary>
            /// 绑定资源: _segment#characterlearningmanager/prefab/ui_root.prefab
            /// </summary>
            public const string ui_root_prefab = "_segment#characterlearningmanager/prefab/ui_root.prefab";
            /// <summary>
            /// 绑定资源: _segment#characterlearningmanager/prefab/ui_wnd_charactercards.prefab
            /// </summary>
            public const string ui_wnd_charactercards_prefab = "_segment#characterlearningmanager/prefab/ui_wnd_charactercards.prefab";
            /// <summary>
            /// 绑定资源: _segment#characterlearningmanager/prefab/ui_wnd_fadewhitechange.prefab
            /// </summary>
            public const string ui_wnd_fadewhitechange_prefab = "_segment#characterlearningmanager/prefab/ui_wnd_fadewhitechange.prefab";
            /// <summary>
            /// 绑定资源: _segment#characterlearningmanager/prefab/ui_wnd_finisheffect.prefab
            /// </summary>
            public const string ui_wnd_finisheffect_prefab = "_segment#characterlearningmanager/prefab/ui_wnd_finisheffect.prefab";
            /// <summary>
            /// 绑定资源: _segment#characterlearningmanager/prefab/ui_wnd_guide.prefab
            /// </summary>
            public const string ui_wnd_guide_prefab = "_segment#characterlearningmanager/prefab/ui_wnd_guide.prefab";
            /// <summary>
            /// 绑定资源: _segment#characterlearningmanager/prefab/ui_wnd_mask.prefab
            /// </summary>
            public const string ui_wnd_mask_prefab = "_segment#characterlearningmanager/prefab/ui_wnd_mask.prefab";

            /// <summary>
            /// 该分组的所有资源地址
            /// </summary>
            public static readonly string[] all = new string[] { 
                
                "_segment#characterlearningmanager/prefab/book.prefab",
                "_segment#characterlearningmanager/prefab/guidemask.prefab",
                "_segment#characterlearningmanager/prefab/maincamera.prefab",
                "_segment#characterlearningmanager/prefab/rewardprogressitem.prefab",
                "_segment#characterlearningmanager/prefab/ui_frm_screendowncheck.prefab",
                "_segment#characterlearningmanager/prefab/ui_frm_skipandpause.prefab",
                "_segment#characterlearningmanager/prefab/ui_root.prefab",
                "_segment#characterlearningmanager/prefab/ui_wnd_charactercards.prefab",
                "_segment#characterlearningmanager/prefab/ui_wnd_fadewhitechange.prefab",
                "_segment#characterlearningmanager/prefab/ui_wnd_finisheffect.prefab",
                "_segment#characterlearningmanager/prefab/ui_wnd_guide.prefab",
                "_segment#characterlearningmanager/prefab/ui_wnd_mask.prefab"};
        }

        #endregion
        #region animator
        /// <summary>
        /// 分组 animator 的资源清单
        /// </summary>
        public static class animator 
        {
            #region readanimator
            /// <summary>
            /// 分组 readanimator 的资源清单
            /// </summary>
            public static class readanimator 
            {
                /// <summary>
                /// 绑定资源: _segment#characterlearningmanager/animator/readanimator/喇叭花.controller
                /// </summary>
                public const string _la_ba_hua_controller = "_segment#characterlearningmanager/animator/readanimator/喇叭花.controller";
                /// <summary>
                /// 绑定资源: _segment#characterlearningmanager/animator/readanimator/麦克风.controller
                /// </summary>
                public const string _mai_ke_feng_controller = "_segment#characterlearningmanager/animator/readanimator/麦克风.controller";

                /// <summary>
                /// 该分组的所有资源地址
                /// </summary>
                public static readonly string[] all = new string[] { 
                    
                    "_segment#characterlearningmanager/animator/readanimator/喇叭花.controller",
                    "_segment#characterlearningmanager/animator/readanimator/麦克风.controller"};
            }
            #endregion
        }

        #endregion
        #region audio
        /// <summary>
        /// 分组 audio 的资源清单
        /// </summary>
        public static class audio 
        {
            #region sound
            /// <summary>
            /// 分组 sound 的资源清单
            /// </summary>
            public static class sound 
            {
                /// <summary>
                /// 绑定资源: _segment#characterlearningmanager/audio/sound/sfxcgty01001.ogg
                /// </summary>
                public const string sfxcgty01001_ogg = "_segment#characterlearningmanager/audio/sound/sfxcgty01001.ogg";
                /// <summary>
                /// 绑定资源: _segment#characterlearningmanager/audio/sound/sfxcgty01003.ogg
                /// </summary>
                public const string sfxcgty01003_ogg = "_segment#characterlearningmanager/audio/sound/sfxcgty01003.ogg";
                /// <summary>
                /// 绑定资源: _segment#characterlearningmanager/audio/sound/sfxcgty01005.ogg
                /// </summary>
                public const string sfxcgty01005_ogg = "_segment#characterlearningmanager/audio/sound/sfxcgty01005.ogg";
                /// <summary>
                /// 绑定资源: _segment#characterlearningmanager/audio/sound/sfxcgty01011.ogg
                /// </summary>
                public const string sfxcgty01011_ogg = "_segment#characterlearningmanager/audio/sound/sfxcgty01011.ogg";
                /// <summary>
                /// 绑定资源: _segment#characterlearningmanager/audio/sound/sfxcgxzty018.ogg
                /// </summary>
                public const string sfxcgxzty018_ogg = "_segment#characterlearningmanager/audio/sound/sfxcgxzty018.ogg";
                /// <summary>
                /// 绑定资源: _segment#characterlearningmanager/audio/sound/sfxcgxzty020.ogg
                /// </summary>
                public const string sfxcgxzty020_ogg = "_segment#characterlearningmanager/audio/sound/sfxcgxzty020.ogg";
                /// <summary>
                /// 绑定资源: _segment#characterlearningmanager/audio/sound/sfxcgxzty022.ogg
                /// </summary>
                public const string sfxcgxzty022_ogg = "_segment#characterlearningmanager/audio/sound/sfxcgxzty022.ogg";

                /// <summary>
                /// 该分组的所有资源地址
                /// </summary>
                public static readonly string[] all = new string[] { 
                    
                    "_segment#characterlearningmanager/audio/sound/sfxcgty01001.ogg",
                    "_segment#characterlearningmanager/audio/sound/sfxcgty01003.ogg",
                    "_segment#characterlearningmanager/audio/sound/sfxcgty01005.ogg",
                    "_segment#characterlearningmanager/audio/sound/sfxcgty01011.ogg",
                    "_segment#characterlearningmanager/audio/sound/sfxcgxzty018.ogg",
                    "_segment#characterlearningmanager/audio/sound/sfxcgxzty020.ogg",
                    "_segment#characterlearningmanager/audio/sound/sfxcgxzty022.ogg"};
            }
            #endregion
            #region voice
            /// <summary>
            /// 分组 voice 的资源清单
            /// </summary>
            public static class voice 
            {
                /// <summary>
                /// 绑定资源: _segment#characterlearningmanager/audio/voice/vxzty001.ogg
                /// </summary>
                public const string vxzty001_ogg = "_segment#characterlearningmanager/audio/voice/vxzty001.ogg";
                /// <summary>
                /// 绑定资源: _segment#characterlearningmanager/audio/voice/vxzty002.ogg
                /// </summary>
                public const string vxzty002_ogg = "_segment#characterlearningmanager/audio/voice/vxzty002.ogg";
                /// <summary>
                /// 绑定资源: _segment#characterlearningmanager/audio/voice/vxzty003.ogg
                /// </summary>
                public const string vxzty003_ogg = "_segment#characterlearningmanager/audio/voice/vxzty003.ogg";
                /// <summary>
                /// 绑定资源: _segment#characterlearningmanager/audio/voice/vxzty004.ogg
                /// </summary>
                public const string vxzty004_ogg = "_segment#characterlearningmanager/audio/voice/vxzty004.ogg";

                /// <summary>
                /// 该分组的所有资源地址
                /// </summary>
                public static readonly string[] all = new string[] { 
                    
                    "_segment#characterlearningmanager/audio/voice/vxzty001.ogg",
                    "_segment#characterlearningmanager/audio/voice/vxzty002.ogg",
                    "_segment#characterlearningmanager/audio/voice/vxzty003.ogg",
                    "_segment#characterlearningmanager/audio/voice/vxzty004.ogg"};
            }
            #endregion
        }

        #endregion
        #region ui
        /// <summary>
        /// 分组 ui 的资源清单
        /// </summary>
        public static class ui 
        {
            #region characterprogressbar
            /// <summary>
            /// 分组 characterprogressbar 的资源清单
            /// </summary>
            public static class characterprogressbar 
            {
                /// <summary>
                /// 绑定资源: _segment#characterlearningmanager/ui/characterprogressbar/green.png
                /// </summary>
                public const string green_png = "_segment#characterlearningmanager/ui/characterprogressbar/green.png";
                /// <summary>
                /// 绑定资源: _segment#characterlearningmanager/ui/characterprogressbar/white.png
                /// </summary>
                public const string white_png = "_segment#characterlearningmanager/ui/characterprogressbar/white.png";
                /// <summary>
                /// 绑定资源: _segment#characterlearningmanager/ui/characterprogressbar/yellow.png
                /// </summary>
                public const string yellow_png = "_segment#characterlearningmanager/ui/characterprogressbar/yellow.png";

                /// <summary>
                /// 该分组的所有资源地址
                /// </summary>
                public static readonly string[] all = new string[] { 
                    
                    "_segment#characterlearningmanager/ui/characterprogressbar/green.png",
                    "_segment#characterlearningmanager/ui/characterprogressbar/white.png",
                    "_segment#characterlearningmanager/ui/characterprogressbar/yellow.png"};
            }
            #endregion
        }

        #endregion
        #region texture
        /// <summary>
        /// 分组 texture 的资源清单
        /// </summary>
        public static class texture 
        {
            /// <summary>
            /// 绑定资源: _segment#characterlearningmanager/texture/shadowrt.rendertexture
            /// </summary>
            public const string shadowrt_rendertexture = "_segment#characterlearningmanager/texture/shadowrt.rendertexture";
        }
        #endregion
    }
}
