using UnityEngine;


namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// 段落 readstepcottoncandymachine.seg 的资源清单
    /// </summary>
    public static class readstepcottoncandymachine_seg
    {
        #region animator
        /// <summary>
        /// 分组 animator 的资源清单
        /// </summary>
        public static class animator 
        {
            /// <summary>
            /// 绑定资源: readstepcottoncandymachine.seg/animator/cottoncandymachine.controller
            /// </summary>
            public const string cottoncandymachine_controller = "readstepcottoncandymachine.seg/animator/cottoncandymachine.controller";
            /// <summary>
            /// 绑定资源: readstepcottoncandymachine.seg/animator/spriteanim.controller
            /// </summary>
            public const string spriteanim_controller = "readstepcottoncandymachine.seg/animator/spriteanim.controller";

            /// <summary>
            /// 该分组的所有资源地址
            /// </summary>
            public static readonly string[] all = new string[] { 
                
                "readstepcottoncandymachine.seg/animator/cottoncandymachine.controller",
                "readstepcottoncandymachine.seg/animator/spriteanim.controller"};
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
                /// 绑定资源: readstepcottoncandymachine.seg/audio/sound/sfxcgdu019.ogg
                /// </summary>
                public const string sfxcgdu019_ogg = "readstepcottoncandymachine.seg/audio/sound/sfxcgdu019.ogg";
                /// <summary>
                /// 绑定资源: readstepcottoncandymachine.seg/audio/sound/sfxcgdu020.ogg
                /// </summary>
                public const string sfxcgdu020_ogg = "readstepcottoncandymachine.seg/audio/sound/sfxcgdu020.ogg";
                /// <summary>
                /// 绑定资源: readstepcottoncandymachine.seg/audio/sound/sfxcgdu021.ogg
                /// </summary>
                public const string sfxcgdu021_ogg = "readstepcottoncandymachine.seg/audio/sound/sfxcgdu021.ogg";
                /// <summary>
                /// 绑定资源: readstepcottoncandymachine.seg/audio/sound/sfxcgdu022.ogg
                /// </summary>
                public const string sfxcgdu022_ogg = "readstepcottoncandymachine.seg/audio/sound/sfxcgdu022.ogg";
                /// <summary>
                /// 绑定资源: readstepcottoncandymachine.seg/audio/sound/sfxcgxzyi00411.ogg
                /// </summary>
                public const string sfxcgxzyi00411_ogg = "readstepcottoncandymachine.seg/audio/sound/sfxcgxzyi00411.ogg";
                /// <summary>
                /// 绑定资源: readstepcottoncandymachine.seg/audio/sound/sfxcgxzyi00412.ogg
                /// </summary>
                public const string sfxcgxzyi00412_ogg = "readstepcottoncandymachine.seg/audio/sound/sfxcgxzyi00412.ogg";

                /// <summary>
                /// 该分组的所有资源地址
                /// </summary>
                public static readonly string[] all = new string[] { 
                    
                    "readstepcottoncandymachine.seg/audio/sound/sfxcgdu019.ogg",
                    "readstepcottoncandymachine.seg/audio/sound/sfxcgdu020.ogg",
                    "readstepcottoncandymachine.seg/audio/sound/sfxcgdu021.ogg",
                    "readstepcottoncandymachine.seg/audio/sound/sfxcgdu022.ogg",
                    "readstepcottoncandymachine.seg/audio/sound/sfxcgxzyi00411.ogg",
                    "readstepcottoncandymachine.seg/audio/sound/sfxcgxzyi00412.ogg"};
            }
            #endregion
            #region voice
            /// <summary>
            /// 分组 voice 的资源清单
            /// </summary>
            public static class voice 
            {
                /// <summary>
                /// 绑定资源: readstepcottoncandymachine.seg/audio/voice/vxzty1501.ogg
                /// </summary>
                public const string vxzty1501_ogg = "readstepcottoncandymachine.seg/audio/voice/vxzty1501.ogg";
                /// <summary>
                /// 绑定资源: readstepcottoncandymachine.seg/audio/voice/vxzty1502.ogg
                /// </summary>
                public const string vxzty1502_ogg = "readstepcottoncandymachine.seg/audio/voice/vxzty1502.ogg";
                /// <summary>
                /// 绑定资源: readstepcottoncandymachine.seg/audio/voice/vxzty1503.ogg
                /// </summary>
                public const string vxzty1503_ogg = "readstepcottoncandymachine.seg/audio/voice/vxzty1503.ogg";
                /// <summary>
                /// 绑定资源: readstepcottoncandymachine.seg/audio/voice/vxzty1506.ogg
                /// </summary>
                public const string vxzty1506_ogg = "readstepcottoncandymachine.seg/audio/voice/vxzty1506.ogg";

                /// <summary>
                /// 该分组的所有资源地址
                /// </summary>
                public static readonly string[] all = new string[] { 
                    
                    "readstepcottoncandymachine.seg/audio/voice/vxzty1501.ogg",
                    "readstepcottoncandymachine.seg/audio/voice/vxzty1502.ogg",
                    "readstepcottoncandymachine.seg/audio/voice/vxzty1503.ogg",
                    "readstepcottoncandymachine.seg/audio/voice/vxzty1506.ogg"};
            }
            #endregion
        }

        #endregion
        #region prefab
        /// <summary>
        /// 分组 prefab 的资源清单
        /// </summary>
        public static class prefab 
        {
            /// <summary>
            /// 绑定资源: readstepcottoncandymachine.seg/prefab/cottoncandymachine.prefab
            /// </summary>
            public const string cottoncandymachine_prefab = "readstepcottoncandymachine.seg/prefab/cottoncandymachine.prefab";
            #region feedbackprop
            /// <summary>
            /// 分组 feedbackprop 的资源清单
            /// </summary>
            public static class feedbackprop 
            {
                /// <summary>
                /// 绑定资源: readstepcottoncandymachine.seg/prefab/feedbackprop/固定反馈物_布娃娃棉花糖.prefab
                /// </summary>
                public const string _gu_ding_fan_kui_wu__bu_wa_wa_mian_hua_tang_prefab = "readstepcottoncandymachine.seg/prefab/feedbackprop/固定反馈物_布娃娃棉花糖.prefab";
                /// <summary>
                /// 绑定资源: readstepcottoncandymachine.seg/prefab/feedbackprop/固定反馈物_彩虹棉花糖.prefab
                /// </summary>
                public const string _gu_ding_fan_kui_wu__cai_hong_mian_hua_tang_prefab = "readstepcottoncandymachine.seg/prefab/feedbackprop/固定反馈物_彩虹棉花糖.prefab";
                /// <summary>
                /// 绑定资源: readstepcottoncandymachine.seg/prefab/feedbackprop/固定反馈物_月亮棉花糖.prefab
                /// </summary>
                public const string _gu_ding_fan_kui_wu__yue_liang_mian_hua_tang_prefab = "readstepcottoncandymachine.seg/prefab/feedbackprop/固定反馈物_月亮棉花糖.prefab";
                /// <summary>
                /// 绑定资源: readstepcottoncandymachine.seg/prefab/feedbackprop/固定反馈物_机器人棉花糖.prefab
                /// </summary>
                public const string _gu_ding_fan_kui_wu__ji_qi_ren_mian_hua_tang_prefab = "readstepcottoncandymachine.seg/prefab/feedbackprop/固定反馈物_机器人棉花糖.prefab";
                /// <summary>
                /// 绑定资源: readstepcottoncandymachine.seg/prefab/feedbackprop/固定反馈物_皇冠棉花糖.prefab
                /// </summary>
                public const string _gu_ding_fan_kui_wu__huang_guan_mian_hua_tang_prefab = "readstepcottoncandymachine.seg/prefab/feedbackprop/固定反馈物_皇冠棉花糖.prefab";

                /// <summary>
                /// 该分组的所有资源地址
                /// </summary>
                public static readonly string[] all = new string[] { 
                    
                    "readstepcottoncandymachine.seg/prefab/feedbackprop/固定反馈物_布娃娃棉花糖.prefab",
                    "readstepcottoncandymachine.seg/prefab/feedbackprop/固定反馈物_彩虹棉花糖.prefab",
                    "readstepcottoncandymachine.seg/prefab/feedbackprop/固定反馈物_月亮棉花糖.prefab",
                    "readstepcottoncandymachine.seg/prefab/feedbackprop/固定反馈物_机器人棉花糖.prefab",
                    "readstepcottoncandymachine.seg/prefab/feedbackprop/固定反馈物_皇冠棉花糖.prefab"};
            }
            #endregion
        }

        #endregion
    }
}
