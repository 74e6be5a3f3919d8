using System;

namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// 步骤语素学习魔镜 的资源引用关系。
    /// </summary>
    public static class readstepmagicmirror_seg
    {
        #region animator

        /// <summary>
        /// 类别：AnimatorController
        /// </summary>
        public static class animator
        {
            /// <summary>
            /// characteranim
            /// </summary>
            public const string characteranim_controller = "readstepmagicmirror.seg/animator/characteranim.controller";
            /// <summary>
            /// charizardanim
            /// </summary>
            public const string charizardanim_controller = "readstepmagicmirror.seg/animator/charizardanim.controller";
            /// <summary>
            /// didaanim
            /// </summary>
            public const string didaanim_controller = "readstepmagicmirror.seg/animator/didaanim.controller";
            /// <summary>
            /// goldfishanim
            /// </summary>
            public const string goldfishanim_controller = "readstepmagicmirror.seg/animator/goldfishanim.controller";
            /// <summary>
            /// mirroranim
            /// </summary>
            public const string mirroranim_controller = "readstepmagicmirror.seg/animator/mirroranim.controller";
            /// <summary>
            /// 全部 animator 资源的相对路径列表
            /// </summary>
            public static readonly string[] all = new string[]
            {
                readstepmagicmirror_seg.animator.characteranim_controller,
                readstepmagicmirror_seg.animator.charizardanim_controller,
                readstepmagicmirror_seg.animator.didaanim_controller,
                readstepmagicmirror_seg.animator.goldfishanim_controller,
                readstepmagicmirror_seg.animator.mirroranim_controller,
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
            /// readstepmagicmirror
            /// </summary>
            public const string readstepmagicmirror_asset = "readstepmagicmirror.seg/prefab/readstepmagicmirror.asset";
            /// <summary>
            /// 类别：GameObject
            /// </summary>
            public const string readstepmagicmirror_prefab = "readstepmagicmirror.seg/prefab/readstepmagicmirror.prefab";
            /// <summary>
            /// 全部 prefab 资源的相对路径列表
            /// </summary>
            public static readonly string[] all = new string[]
            {
                readstepmagicmirror_seg.prefab.readstepmagicmirror_asset,
                readstepmagicmirror_seg.prefab.readstepmagicmirror_prefab,
            };
            /// <summary>
            /// 类别：GameObject；类别：Object
            /// </summary>
            public static class feedbackprop
            {
                /// <summary>
                /// 固定反馈物_兔子
                /// </summary>
                public const string _gu_ding_fan_kui_wu__tu_zi_prefab = "readstepmagicmirror.seg/prefab/feedbackprop/固定反馈物_兔子.prefab";
                /// <summary>
                /// 固定反馈物_喷火龙
                /// </summary>
                public const string _gu_ding_fan_kui_wu__pen_huo_long_asset = "readstepmagicmirror.seg/prefab/feedbackprop/固定反馈物_喷火龙.asset";
                /// <summary>
                /// 固定反馈物_喷火龙
                /// </summary>
                public const string _gu_ding_fan_kui_wu__pen_huo_long_prefab = "readstepmagicmirror.seg/prefab/feedbackprop/固定反馈物_喷火龙.prefab";
                /// <summary>
                /// 固定反馈物_水晶项链
                /// </summary>
                public const string _gu_ding_fan_kui_wu__shui_jing_xiang_lian_prefab = "readstepmagicmirror.seg/prefab/feedbackprop/固定反馈物_水晶项链.prefab";
                /// <summary>
                /// 固定反馈物_流星
                /// </summary>
                public const string _gu_ding_fan_kui_wu__liu_xing_asset = "readstepmagicmirror.seg/prefab/feedbackprop/固定反馈物_流星.asset";
                /// <summary>
                /// 固定反馈物_流星
                /// </summary>
                public const string _gu_ding_fan_kui_wu__liu_xing_prefab = "readstepmagicmirror.seg/prefab/feedbackprop/固定反馈物_流星.prefab";
                /// <summary>
                /// 固定反馈物_金鱼
                /// </summary>
                public const string _gu_ding_fan_kui_wu__jin_yu_asset = "readstepmagicmirror.seg/prefab/feedbackprop/固定反馈物_金鱼.asset";
                /// <summary>
                /// 固定反馈物_金鱼
                /// </summary>
                public const string _gu_ding_fan_kui_wu__jin_yu_prefab = "readstepmagicmirror.seg/prefab/feedbackprop/固定反馈物_金鱼.prefab";
                /// <summary>
                /// 全部 feedbackprop 资源的相对路径列表
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    readstepmagicmirror_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__tu_zi_prefab,
                    readstepmagicmirror_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__pen_huo_long_asset,
                    readstepmagicmirror_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__pen_huo_long_prefab,
                    readstepmagicmirror_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__shui_jing_xiang_lian_prefab,
                    readstepmagicmirror_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__liu_xing_asset,
                    readstepmagicmirror_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__liu_xing_prefab,
                    readstepmagicmirror_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__jin_yu_asset,
                    readstepmagicmirror_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__jin_yu_prefab,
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
                /// sfxcgdu53
                /// </summary>
                public const string sfxcgdu53_ogg = "readstepmagicmirror.seg/audio/sound/sfxcgdu53.ogg";
                /// <summary>
                /// sfxcgdu54
                /// </summary>
                public const string sfxcgdu54_ogg = "readstepmagicmirror.seg/audio/sound/sfxcgdu54.ogg";
                /// <summary>
                /// 全部 sound 资源的相对路径列表
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    readstepmagicmirror_seg.audio.sound.sfxcgdu53_ogg,
                    readstepmagicmirror_seg.audio.sound.sfxcgdu54_ogg,
                };
            }
            /// <summary>
            /// 类别：AudioClip
            /// </summary>
            public static class voice
            {
                /// <summary>
                /// vxzty2301
                /// </summary>
                public const string vxzty2301_ogg = "readstepmagicmirror.seg/audio/voice/vxzty2301.ogg";
                /// <summary>
                /// vxzty2302
                /// </summary>
                public const string vxzty2302_ogg = "readstepmagicmirror.seg/audio/voice/vxzty2302.ogg";
                /// <summary>
                /// 全部 voice 资源的相对路径列表
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    readstepmagicmirror_seg.audio.voice.vxzty2301_ogg,
                    readstepmagicmirror_seg.audio.voice.vxzty2302_ogg,
                };
            }
        }
        #endregion
    }
}
