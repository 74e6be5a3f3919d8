using System;

namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// 步骤语素学习钓鱼 的资源引用关系。
    /// </summary>
    public static class readstepfishing_seg
    {
        #region animator

        /// <summary>
        /// 类别：AnimatorController
        /// </summary>
        public static class animator
        {
            /// <summary>
            /// readstepfishingbackmodel
            /// </summary>
            public const string readstepfishingbackmodel_controller = "readstepfishing.seg/animator/readstepfishingbackmodel.controller";
            /// <summary>
            /// readstepfishingcharacter
            /// </summary>
            public const string readstepfishingcharacter_controller = "readstepfishing.seg/animator/readstepfishingcharacter.controller";
            /// <summary>
            /// readstepfishingsprite
            /// </summary>
            public const string readstepfishingsprite_controller = "readstepfishing.seg/animator/readstepfishingsprite.controller";
            /// <summary>
            /// readstepfishingtool
            /// </summary>
            public const string readstepfishingtool_controller = "readstepfishing.seg/animator/readstepfishingtool.controller";
            /// <summary>
            /// 全部 animator 资源的相对路径列表
            /// </summary>
            public static readonly string[] all = new string[]
            {
                readstepfishing_seg.animator.readstepfishingbackmodel_controller,
                readstepfishing_seg.animator.readstepfishingcharacter_controller,
                readstepfishing_seg.animator.readstepfishingsprite_controller,
                readstepfishing_seg.animator.readstepfishingtool_controller,
            };
        }
        #endregion

        #region prefab

        /// <summary>
        /// 类别：GameObject；类别：Object
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// readstepfishing
            /// </summary>
            public const string readstepfishing_asset = "readstepfishing.seg/prefab/readstepfishing.asset";
            /// <summary>
            /// 类别：GameObject
            /// </summary>
            public const string readstepfishing_prefab = "readstepfishing.seg/prefab/readstepfishing.prefab";
            /// <summary>
            /// 全部 prefab 资源的相对路径列表
            /// </summary>
            public static readonly string[] all = new string[]
            {
                readstepfishing_seg.prefab.readstepfishing_asset,
                readstepfishing_seg.prefab.readstepfishing_prefab,
            };
            /// <summary>
            /// 类别：GameObject；类别：Object
            /// </summary>
            public static class feedbackprop
            {
                /// <summary>
                /// 固定反馈物_喷水小鲸鱼
                /// </summary>
                public const string _gu_ding_fan_kui_wu__pen_shui_xiao_jing_yu_asset = "readstepfishing.seg/prefab/feedbackprop/固定反馈物_喷水小鲸鱼.asset";
                /// <summary>
                /// 固定反馈物_喷水小鲸鱼
                /// </summary>
                public const string _gu_ding_fan_kui_wu__pen_shui_xiao_jing_yu_prefab = "readstepfishing.seg/prefab/feedbackprop/固定反馈物_喷水小鲸鱼.prefab";
                /// <summary>
                /// 固定反馈物_棒棒糖
                /// </summary>
                public const string _gu_ding_fan_kui_wu__bang_bang_tang_prefab = "readstepfishing.seg/prefab/feedbackprop/固定反馈物_棒棒糖.prefab";
                /// <summary>
                /// 固定反馈物_泡泡浴鸭子
                /// </summary>
                public const string _gu_ding_fan_kui_wu__pao_pao_yu_ya_zi_asset = "readstepfishing.seg/prefab/feedbackprop/固定反馈物_泡泡浴鸭子.asset";
                /// <summary>
                /// 固定反馈物_泡泡浴鸭子
                /// </summary>
                public const string _gu_ding_fan_kui_wu__pao_pao_yu_ya_zi_prefab = "readstepfishing.seg/prefab/feedbackprop/固定反馈物_泡泡浴鸭子.prefab";
                /// <summary>
                /// 固定反馈物_玩具车
                /// </summary>
                public const string _gu_ding_fan_kui_wu__wan_ju_che_prefab = "readstepfishing.seg/prefab/feedbackprop/固定反馈物_玩具车.prefab";
                /// <summary>
                /// 固定反馈物_眼镜章鱼
                /// </summary>
                public const string _gu_ding_fan_kui_wu__yan_jing_zhang_yu_prefab = "readstepfishing.seg/prefab/feedbackprop/固定反馈物_眼镜章鱼.prefab";
                /// <summary>
                /// 全部 feedbackprop 资源的相对路径列表
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    readstepfishing_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__pen_shui_xiao_jing_yu_asset,
                    readstepfishing_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__pen_shui_xiao_jing_yu_prefab,
                    readstepfishing_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__bang_bang_tang_prefab,
                    readstepfishing_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__pao_pao_yu_ya_zi_asset,
                    readstepfishing_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__pao_pao_yu_ya_zi_prefab,
                    readstepfishing_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__wan_ju_che_prefab,
                    readstepfishing_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__yan_jing_zhang_yu_prefab,
                };
            }
        }
        #endregion

        #region audio

        /// <summary>
        /// 类别：audio
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// 类别：AudioClip
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// sfxcgdu038
                /// </summary>
                public const string sfxcgdu038_ogg = "readstepfishing.seg/audio/sound/sfxcgdu038.ogg";
                /// <summary>
                /// sfxcgdu041
                /// </summary>
                public const string sfxcgdu041_ogg = "readstepfishing.seg/audio/sound/sfxcgdu041.ogg";
                /// <summary>
                /// sfxcgdu043
                /// </summary>
                public const string sfxcgdu043_ogg = "readstepfishing.seg/audio/sound/sfxcgdu043.ogg";
                /// <summary>
                /// sfxcgdu044
                /// </summary>
                public const string sfxcgdu044_ogg = "readstepfishing.seg/audio/sound/sfxcgdu044.ogg";
                /// <summary>
                /// sfxcgdu045
                /// </summary>
                public const string sfxcgdu045_ogg = "readstepfishing.seg/audio/sound/sfxcgdu045.ogg";
                /// <summary>
                /// sfxcgdu046
                /// </summary>
                public const string sfxcgdu046_ogg = "readstepfishing.seg/audio/sound/sfxcgdu046.ogg";
                /// <summary>
                /// sfxcgdu50
                /// </summary>
                public const string sfxcgdu50_ogg = "readstepfishing.seg/audio/sound/sfxcgdu50.ogg";
                /// <summary>
                /// sfxcgdu51
                /// </summary>
                public const string sfxcgdu51_ogg = "readstepfishing.seg/audio/sound/sfxcgdu51.ogg";
                /// <summary>
                /// sfxcgdu52
                /// </summary>
                public const string sfxcgdu52_ogg = "readstepfishing.seg/audio/sound/sfxcgdu52.ogg";
                /// <summary>
                /// 全部 sound 资源的相对路径列表
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    readstepfishing_seg.audio.sound.sfxcgdu038_ogg,
                    readstepfishing_seg.audio.sound.sfxcgdu041_ogg,
                    readstepfishing_seg.audio.sound.sfxcgdu043_ogg,
                    readstepfishing_seg.audio.sound.sfxcgdu044_ogg,
                    readstepfishing_seg.audio.sound.sfxcgdu045_ogg,
                    readstepfishing_seg.audio.sound.sfxcgdu046_ogg,
                    readstepfishing_seg.audio.sound.sfxcgdu50_ogg,
                    readstepfishing_seg.audio.sound.sfxcgdu51_ogg,
                    readstepfishing_seg.audio.sound.sfxcgdu52_ogg,
                };
            }
            /// <summary>
            /// 类别：AudioClip
            /// </summary>
            public static class voice
            {
                /// <summary>
                /// vxzty1901
                /// </summary>
                public const string vxzty1901_ogg = "readstepfishing.seg/audio/voice/vxzty1901.ogg";
                /// <summary>
                /// vxzty1902
                /// </summary>
                public const string vxzty1902_ogg = "readstepfishing.seg/audio/voice/vxzty1902.ogg";
                /// <summary>
                /// vxzty1903
                /// </summary>
                public const string vxzty1903_ogg = "readstepfishing.seg/audio/voice/vxzty1903.ogg";
                /// <summary>
                /// vxzty1904
                /// </summary>
                public const string vxzty1904_ogg = "readstepfishing.seg/audio/voice/vxzty1904.ogg";
                /// <summary>
                /// vxzty1905
                /// </summary>
                public const string vxzty1905_ogg = "readstepfishing.seg/audio/voice/vxzty1905.ogg";
                /// <summary>
                /// 全部 voice 资源的相对路径列表
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    readstepfishing_seg.audio.voice.vxzty1901_ogg,
                    readstepfishing_seg.audio.voice.vxzty1902_ogg,
                    readstepfishing_seg.audio.voice.vxzty1903_ogg,
                    readstepfishing_seg.audio.voice.vxzty1904_ogg,
                    readstepfishing_seg.audio.voice.vxzty1905_ogg,
                };
            }
        }
        #endregion
    }
}
