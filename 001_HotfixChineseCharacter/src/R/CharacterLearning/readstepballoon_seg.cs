using UnityEngine;


namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// 段落 readstepballoon.seg 的资源清单
    /// </summary>
    public static class readstepballoon_seg
    {
        #region animator
        /// <summary>
        /// 分组 animator 的资源清单
        /// </summary>
        public static class animator 
        {
            /// <summary>
            /// 绑定资源: readstepballoon.seg/animator/readstepballoon.controller
            /// </summary>
            public const string readstepballoon_controller = "readstepballoon.seg/animator/readstepballoon.controller";
            /// <summary>
            /// 绑定资源: readstepballoon.seg/animator/readstepballooncharacter.controller
            /// </summary>
            public const string readstepballooncharacter_controller = "readstepballoon.seg/animator/readstepballooncharacter.controller";
            /// <summary>
            /// 绑定资源: readstepballoon.seg/animator/readstepballoonfeedback.controller
            /// </summary>
            public const string readstepballoonfeedback_controller = "readstepballoon.seg/animator/readstepballoonfeedback.controller";
            /// <summary>
            /// 绑定资源: readstepballoon.seg/animator/readstepballoonmachine.controller
            /// </summary>
            public const string readstepballoonmachine_controller = "readstepballoon.seg/animator/readstepballoonmachine.controller";
            /// <summary>
            /// 绑定资源: readstepballoon.seg/animator/readstepballoonsprite.controller
            /// </summary>
            public const string readstepballoonsprite_controller = "readstepballoon.seg/animator/readstepballoonsprite.controller";

            /// <summary>
            /// 该分组的所有资源地址
            /// </summary>
            public static readonly string[] all = new string[] { 
                
                "readstepballoon.seg/animator/readstepballoon.controller",
                "readstepballoon.seg/animator/readstepballooncharacter.controller",
                "readstepballoon.seg/animator/readstepballoonfeedback.controller",
                "readstepballoon.seg/animator/readstepballoonmachine.controller",
                "readstepballoon.seg/animator/readstepballoonsprite.controller"};
        }

        #endregion
        #region prefab
        /// <summary>
        /// 分组 prefab 的资源清单
        /// </summary>
        public static class prefab 
        {
            /// <summary>
            /// 绑定资源: readstepballoon.seg/prefab/photo_behind.prefab
            /// </summary>
            public const string photo_behind_prefab = "readstepballoon.seg/prefab/photo_behind.prefab";
            /// <summary>
            /// 绑定资源: readstepballoon.seg/prefab/photo_beijing.prefab
            /// </summary>
            public const string photo_beijing_prefab = "readstepballoon.seg/prefab/photo_beijing.prefab";
            /// <summary>
            /// 绑定资源: readstepballoon.seg/prefab/photo_birdballoon.prefab
            /// </summary>
            public const string photo_birdballoon_prefab = "readstepballoon.seg/prefab/photo_birdballoon.prefab";
            /// <summary>
            /// 绑定资源: readstepballoon.seg/prefab/photo_cloud.prefab
            /// </summary>
            public const string photo_cloud_prefab = "readstepballoon.seg/prefab/photo_cloud.prefab";
            /// <summary>
            /// 绑定资源: readstepballoon.seg/prefab/photo_flowerballoon.prefab
            /// </summary>
            public const string photo_flowerballoon_prefab = "readstepballoon.seg/prefab/photo_flowerballoon.prefab";
            /// <summary>
            /// 绑定资源: readstepballoon.seg/prefab/photo_front.prefab
            /// </summary>
            public const string photo_front_prefab = "readstepballoon.seg/prefab/photo_front.prefab";
            /// <summary>
            /// 绑定资源: readstepballoon.seg/prefab/photo_girl.prefab
            /// </summary>
            public const string photo_girl_prefab = "readstepballoon.seg/prefab/photo_girl.prefab";
            /// <summary>
            /// 绑定资源: readstepballoon.seg/prefab/photo_less.prefab
            /// </summary>
            public const string photo_less_prefab = "readstepballoon.seg/prefab/photo_less.prefab";
            /// <summary>
            /// 绑定资源: readstepballoon.seg/prefab/photo_west.prefab
            /// </summary>
            public const string photo_west_prefab = "readstepballoon.seg/prefab/photo_west.prefab";
            /// <summary>
            /// 绑定资源: readstepballoon.seg/prefab/photo_wood.prefab
            /// </summary>
            public const string photo_wood_prefab = "readstepballoon.seg/prefab/photo_wood.prefab";
            /// <summary>
            /// 绑定资源: readstepballoon.seg/prefab/photo_wool.prefab
            /// </summary>
            public const string photo_wool_prefab = "readstepballoon.seg/prefab/photo_wool.prefab";
            /// <summary>
            /// 绑定资源: readstepballoon.seg/prefab/readstepballoon.asset
            /// </summary>
            public const string readstepballoon_asset = "readstepballoon.seg/prefab/readstepballoon.asset";
            /// <summary>
            /// 绑定资源: readstepballoon.seg/prefab/readstepballoon.prefab
            /// </summary>
            public const string readstepballoon_prefab = "readstepballoon.seg/prefab/readstepballoon.prefab";

            /// <summary>
            /// 该分组的所有资源地址
            /// </summary>
            public static readonly string[] all = new string[] { 
                
                "readstepballoon.seg/prefab/photo_behind.prefab",
                "readstepballoon.seg/prefab/photo_beijing.prefab",
                "readstepballoon.seg/prefab/photo_birdballoon.prefab",
                "readstepballoon.seg/prefab/photo_cloud.prefab",
                "readstepballoon.seg/prefab/photo_flowerballoon.prefab",
                "readstepballoon.seg/prefab/photo_front.prefab",
                "readstepballoon.seg/prefab/photo_girl.prefab",
                "readstepballoon.seg/prefab/photo_less.prefab",
                "readstepballoon.seg/prefab/photo_west.prefab",
                "readstepballoon.seg/prefab/photo_wood.prefab",
                "readstepballoon.seg/prefab/photo_wool.prefab",
                "readstepballoon.seg/prefab/readstepballoon.asset",
                "readstepballoon.seg/prefab/readstepballoon.prefab"};
            #region feedbackprop
            /// <summary>
            /// 分组 feedbackprop 的资源清单
            /// </summary>
            public static class feedbackprop 
            {
                /// <summary>
                /// 绑定资源: readstepballoon.seg/prefab/feedbackprop/固定反馈物_奇奇头气球.prefab
                /// </summary>
                public const string _gu_ding_fan_kui_wu__qi_qi_tou_qi_qiu_prefab = "readstepballoon.seg/prefab/feedbackprop/固定反馈物_奇奇头气球.prefab";
                /// <summary>
                /// 绑定资源: readstepballoon.seg/prefab/feedbackprop/固定反馈物_火箭气球.prefab
                /// </summary>
                public const string _gu_ding_fan_kui_wu__huo_jian_qi_qiu_prefab = "readstepballoon.seg/prefab/feedbackprop/固定反馈物_火箭气球.prefab";
                /// <summary>
                /// 绑定资源: readstepballoon.seg/prefab/feedbackprop/固定反馈物_笑脸花朵气球.prefab
                /// </summary>
                public const string _gu_ding_fan_kui_wu__xiao_lian_hua_duo_qi_qiu_prefab = "readstepballoon.seg/prefab/feedbackprop/固定反馈物_笑脸花朵气球.prefab";
                /// <summary>
                /// 绑定资源: readstepballoon.seg/prefab/feedbackprop/固定反馈物_雪人气球.prefab
                /// </summary>
                public const string _gu_ding_fan_kui_wu__xue_ren_qi_qiu_prefab = "readstepballoon.seg/prefab/feedbackprop/固定反馈物_雪人气球.prefab";
                /// <summary>
                /// 绑定资源: readstepballoon.seg/prefab/feedbackprop/固定反馈物_鲨鱼气球.prefab
                /// </summary>
                public const string _gu_ding_fan_kui_wu__sha_yu_qi_qiu_prefab = "readstepballoon.seg/prefab/feedbackprop/固定反馈物_鲨鱼气球.prefab";

                /// <summary>
                /// 该分组的所有资源地址
                /// </summary>
                public static readonly string[] all = new string[] { 
                    
                    "readstepballoon.seg/prefab/feedbackprop/固定反馈物_奇奇头气球.prefab",
                    "readstepballoon.seg/prefab/feedbackprop/固定反馈物_火箭气球.prefab",
                    "readstepballoon.seg/prefab/feedbackprop/固定反馈物_笑脸花朵气球.prefab",
                    "readstepballoon.seg/prefab/feedbackprop/固定反馈物_雪人气球.prefab",
                    "readstepballoon.seg/prefab/feedbackprop/固定反馈物_鲨鱼气球.prefab"};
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
                /// 绑定资源: readstepballoon.seg/audio/sound/sfxcgdu029.ogg
                /// </summary>
                public const string sfxcgdu029_ogg = "readstepballoon.seg/audio/sound/sfxcgdu029.ogg";
                /// <summary>
                /// 绑定资源: readstepballoon.seg/audio/sound/sfxcgdu032.ogg
                /// </summary>
                public const string sfxcgdu032_ogg = "readstepballoon.seg/audio/sound/sfxcgdu032.ogg";
                /// <summary>
                /// 绑定资源: readstepballoon.seg/audio/sound/sfxcgdu033.ogg
                /// </summary>
                public const string sfxcgdu033_ogg = "readstepballoon.seg/audio/sound/sfxcgdu033.ogg";
                /// <summary>
                /// 绑定资源: readstepballoon.seg/audio/sound/sfxcgdu035.ogg
                /// </summary>
                public const string sfxcgdu035_ogg = "readstepballoon.seg/audio/sound/sfxcgdu035.ogg";

                /// <summary>
                /// 该分组的所有资源地址
                /// </summary>
                public static readonly string[] all = new string[] { 
                    
                    "readstepballoon.seg/audio/sound/sfxcgdu029.ogg",
                    "readstepballoon.seg/audio/sound/sfxcgdu032.ogg",
                    "readstepballoon.seg/audio/sound/sfxcgdu033.ogg",
                    "readstepballoon.seg/audio/sound/sfxcgdu035.ogg"};
            }
            #endregion
            #region voice
            /// <summary>
            /// 分组 voice 的资源清单
            /// </summary>
            public static class voice 
            {
                /// <summary>
                /// 绑定资源: readstepballoon.seg/audio/voice/vxzty1801.ogg
                /// </summary>
                public const string vxzty1801_ogg = "readstepballoon.seg/audio/voice/vxzty1801.ogg";
                /// <summary>
                /// 绑定资源: readstepballoon.seg/audio/voice/vxzty1802.ogg
                /// </summary>
                public const string vxzty1802_ogg = "readstepballoon.seg/audio/voice/vxzty1802.ogg";
                /// <summary>
                /// 绑定资源: readstepballoon.seg/audio/voice/vxzty1803.ogg
                /// </summary>
                public const string vxzty1803_ogg = "readstepballoon.seg/audio/voice/vxzty1803.ogg";
                /// <summary>
                /// 绑定资源: readstepballoon.seg/audio/voice/vxzty1805.ogg
                /// </summary>
                public const string vxzty1805_ogg = "readstepballoon.seg/audio/voice/vxzty1805.ogg";

                /// <summary>
                /// 该分组的所有资源地址
                /// </summary>
                public static readonly string[] all = new string[] { 
                    
                    "readstepballoon.seg/audio/voice/vxzty1801.ogg",
                    "readstepballoon.seg/audio/voice/vxzty1802.ogg",
                    "readstepballoon.seg/audio/voice/vxzty1803.ogg",
                    "readstepballoon.seg/audio/voice/vxzty1805.ogg"};
            }
            #endregion
        }

        #endregion
    }
}
