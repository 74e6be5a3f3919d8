using UnityEngine;


namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// 段落 readstepcamera.seg 的资源清单
    /// </summary>
    public static class readstepcamera_seg
    {
        #region animator
        /// <summary>
        /// 分组 animator 的资源清单
        /// </summary>
        public static class animator 
        {
            /// <summary>
            /// 绑定资源: readstepcamera.seg/animator/readstepcameracat.controller
            /// </summary>
            public const string readstepcameracat_controller = "readstepcamera.seg/animator/readstepcameracat.controller";
            /// <summary>
            /// 绑定资源: readstepcamera.seg/animator/readstepcameracharacter.controller
            /// </summary>
            public const string readstepcameracharacter_controller = "readstepcamera.seg/animator/readstepcameracharacter.controller";
            /// <summary>
            /// 绑定资源: readstepcamera.seg/animator/readstepcameracloud.controller
            /// </summary>
            public const string readstepcameracloud_controller = "readstepcamera.seg/animator/readstepcameracloud.controller";
            /// <summary>
            /// 绑定资源: readstepcamera.seg/animator/readstepcameradog.controller
            /// </summary>
            public const string readstepcameradog_controller = "readstepcamera.seg/animator/readstepcameradog.controller";
            /// <summary>
            /// 绑定资源: readstepcamera.seg/animator/readstepcamerahandcamera.controller
            /// </summary>
            public const string readstepcamerahandcamera_controller = "readstepcamera.seg/animator/readstepcamerahandcamera.controller";
            /// <summary>
            /// 绑定资源: readstepcamera.seg/animator/readstepcameramilktea.controller
            /// </summary>
            public const string readstepcameramilktea_controller = "readstepcamera.seg/animator/readstepcameramilktea.controller";
            /// <summary>
            /// 绑定资源: readstepcamera.seg/animator/readstepcameraplane.controller
            /// </summary>
            public const string readstepcameraplane_controller = "readstepcamera.seg/animator/readstepcameraplane.controller";
            /// <summary>
            /// 绑定资源: readstepcamera.seg/animator/readstepcamerawatermelon.controller
            /// </summary>
            public const string readstepcamerawatermelon_controller = "readstepcamera.seg/animator/readstepcamerawatermelon.controller";

            /// <summary>
            /// 该分组的所有资源地址
            /// </summary>
            public static readonly string[] all = new string[] { 
                
                "readstepcamera.seg/animator/readstepcameracat.controller",
                "readstepcamera.seg/animator/readstepcameracharacter.controller",
                "readstepcamera.seg/animator/readstepcameracloud.controller",
                "readstepcamera.seg/animator/readstepcameradog.controller",
                "readstepcamera.seg/animator/readstepcamerahandcamera.controller",
                "readstepcamera.seg/animator/readstepcameramilktea.controller",
                "readstepcamera.seg/animator/readstepcameraplane.controller",
                "readstepcamera.seg/animator/readstepcamerawatermelon.controller"};
        }

        #endregion
        #region prefab
        /// <summary>
        /// 分组 prefab 的资源清单
        /// </summary>
        public static class prefab 
        {
            /// <summary>
            /// 绑定资源: readstepcamera.seg/prefab/readstepcamera.asset
            /// </summary>
            public const string readstepcamera_asset = "readstepcamera.seg/prefab/readstepcamera.asset";
            /// <summary>
            /// 绑定资源: readstepcamera.seg/prefab/readstepcamera.prefab
            /// </summary>
            public const string readstepcamera_prefab = "readstepcamera.seg/prefab/readstepcamera.prefab";

            /// <summary>
            /// 该分组的所有资源地址
            /// </summary>
            public static readonly string[] all = new string[] { 
                
                "readstepcamera.seg/prefab/readstepcamera.asset",
                "readstepcamera.seg/prefab/readstepcamera.prefab"};
            #region feedbackprop
            /// <summary>
            /// 分组 feedbackprop 的资源清单
            /// </summary>
            public static class feedbackprop 
            {
                /// <summary>
                /// 绑定资源: readstepcamera.seg/prefab/feedbackprop/固定反馈物-云朵.prefab
                /// </summary>
                public const string _gu_ding_fan_kui_wu__yun_duo_prefab = "readstepcamera.seg/prefab/feedbackprop/固定反馈物-云朵.prefab";
                /// <summary>
                /// 绑定资源: readstepcamera.seg/prefab/feedbackprop/固定反馈物-小猫.prefab
                /// </summary>
                public const string _gu_ding_fan_kui_wu__xiao_mao_prefab = "readstepcamera.seg/prefab/feedbackprop/固定反馈物-小猫.prefab";
                /// <summary>
                /// 绑定资源: readstepcamera.seg/prefab/feedbackprop/固定反馈物-西瓜.prefab
                /// </summary>
                public const string _gu_ding_fan_kui_wu__xi_gua_prefab = "readstepcamera.seg/prefab/feedbackprop/固定反馈物-西瓜.prefab";
                /// <summary>
                /// 绑定资源: readstepcamera.seg/prefab/feedbackprop/固定反馈物-飞机.asset
                /// </summary>
                public const string _gu_ding_fan_kui_wu__fei_ji_asset = "readstepcamera.seg/prefab/feedbackprop/固定反馈物-飞机.asset";
                /// <summary>
                /// 绑定资源: readstepcamera.seg/prefab/feedbackprop/固定反馈物-飞机.prefab
                /// </summary>
                public const string _gu_ding_fan_kui_wu__fei_ji_prefab = "readstepcamera.seg/prefab/feedbackprop/固定反馈物-飞机.prefab";
                /// <summary>
                /// 绑定资源: readstepcamera.seg/prefab/feedbackprop/固定反馈群-小狗和奶茶.prefab
                /// </summary>
                public const string _gu_ding_fan_kui_qun__xiao_gou_he_nai_cha_prefab = "readstepcamera.seg/prefab/feedbackprop/固定反馈群-小狗和奶茶.prefab";

                /// <summary>
                /// 该分组的所有资源地址
                /// </summary>
                public static readonly string[] all = new string[] { 
                    
                    "readstepcamera.seg/prefab/feedbackprop/固定反馈物-云朵.prefab",
                    "readstepcamera.seg/prefab/feedbackprop/固定反馈物-小猫.prefab",
                    "readstepcamera.seg/prefab/feedbackprop/固定反馈物-西瓜.prefab",
                    "readstepcamera.seg/prefab/feedbackprop/固定反馈物-飞机.asset",
                    "readstepcamera.seg/prefab/feedbackprop/固定反馈物-飞机.prefab",
                    "readstepcamera.seg/prefab/feedbackprop/固定反馈群-小狗和奶茶.prefab"};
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
                /// 绑定资源: readstepcamera.seg/audio/sound/sfxcgdu025.ogg
                /// </summary>
                public const string sfxcgdu025_ogg = "readstepcamera.seg/audio/sound/sfxcgdu025.ogg";
                /// <summary>
                /// 绑定资源: readstepcamera.seg/audio/sound/sfxcgdu026.ogg
                /// </summary>
                public const string sfxcgdu026_ogg = "readstepcamera.seg/audio/sound/sfxcgdu026.ogg";
                /// <summary>
                /// 绑定资源: readstepcamera.seg/audio/sound/sfxcgdu027.ogg
                /// </summary>
                public const string sfxcgdu027_ogg = "readstepcamera.seg/audio/sound/sfxcgdu027.ogg";
                /// <summary>
                /// 绑定资源: readstepcamera.seg/audio/sound/sfxcgdu55.ogg
                /// </summary>
                public const string sfxcgdu55_ogg = "readstepcamera.seg/audio/sound/sfxcgdu55.ogg";
                /// <summary>
                /// 绑定资源: readstepcamera.seg/audio/sound/sfxcgdu56.ogg
                /// </summary>
                public const string sfxcgdu56_ogg = "readstepcamera.seg/audio/sound/sfxcgdu56.ogg";
                /// <summary>
                /// 绑定资源: readstepcamera.seg/audio/sound/sfxcgdu57.ogg
                /// </summary>
                public const string sfxcgdu57_ogg = "readstepcamera.seg/audio/sound/sfxcgdu57.ogg";
                /// <summary>
                /// 绑定资源: readstepcamera.seg/audio/sound/sfxcgdu58.ogg
                /// </summary>
                public const string sfxcgdu58_ogg = "readstepcamera.seg/audio/sound/sfxcgdu58.ogg";

                /// <summary>
                /// 该分组的所有资源地址
                /// </summary>
                public static readonly string[] all = new string[] { 
                    
                    "readstepcamera.seg/audio/sound/sfxcgdu025.ogg",
                    "readstepcamera.seg/audio/sound/sfxcgdu026.ogg",
                    "readstepcamera.seg/audio/sound/sfxcgdu027.ogg",
                    "readstepcamera.seg/audio/sound/sfxcgdu55.ogg",
                    "readstepcamera.seg/audio/sound/sfxcgdu56.ogg",
                    "readstepcamera.seg/audio/sound/sfxcgdu57.ogg",
                    "readstepcamera.seg/audio/sound/sfxcgdu58.ogg"};
            }
            #endregion
            #region voice
            /// <summary>
            /// 分组 voice 的资源清单
            /// </summary>
            public static class voice 
            {
                /// <summary>
                /// 绑定资源: readstepcamera.seg/audio/voice/vxzty1701.ogg
                /// </summary>
                public const string vxzty1701_ogg = "readstepcamera.seg/audio/voice/vxzty1701.ogg";
                /// <summary>
                /// 绑定资源: readstepcamera.seg/audio/voice/vxzty1702.ogg
                /// </summary>
                public const string vxzty1702_ogg = "readstepcamera.seg/audio/voice/vxzty1702.ogg";
                /// <summary>
                /// 绑定资源: readstepcamera.seg/audio/voice/vxzty1703.ogg
                /// </summary>
                public const string vxzty1703_ogg = "readstepcamera.seg/audio/voice/vxzty1703.ogg";
                /// <summary>
                /// 绑定资源: readstepcamera.seg/audio/voice/vxzty1704.ogg
                /// </summary>
                public const string vxzty1704_ogg = "readstepcamera.seg/audio/voice/vxzty1704.ogg";
                /// <summary>
                /// 绑定资源: readstepcamera.seg/audio/voice/vxzty1705.ogg
                /// </summary>
                public const string vxzty1705_ogg = "readstepcamera.seg/audio/voice/vxzty1705.ogg";
                /// <summary>
                /// 绑定资源: readstepcamera.seg/audio/voice/vxzty1706.ogg
                /// </summary>
                public const string vxzty1706_ogg = "readstepcamera.seg/audio/voice/vxzty1706.ogg";

                /// <summary>
                /// 该分组的所有资源地址
                /// </summary>
                public static readonly string[] all = new string[] { 
                    
                    "readstepcamera.seg/audio/voice/vxzty1701.ogg",
                    "readstepcamera.seg/audio/voice/vxzty1702.ogg",
                    "readstepcamera.seg/audio/voice/vxzty1703.ogg",
                    "readstepcamera.seg/audio/voice/vxzty1704.ogg",
                    "readstepcamera.seg/audio/voice/vxzty1705.ogg",
                    "readstepcamera.seg/audio/voice/vxzty1706.ogg"};
            }
            #endregion
        }

        #endregion
    }
}
