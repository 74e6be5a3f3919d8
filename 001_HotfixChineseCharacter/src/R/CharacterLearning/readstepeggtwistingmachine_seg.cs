namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// 步骤语素学习扭蛋机 的资源引用关系。
    /// </summary>
    public static class readstepeggtwistingmachine_seg
    {
        #region animator

        /// <summary>
        /// 类别：AnimatorController
        /// </summary>
        public static class animator
        {
            /// <summary>
            /// backstaranim
            /// </summary>
            public const string backstaranim_controller = "readstepeggtwistingmachine.seg/animator/backstaranim.controller";
            /// <summary>
            /// characteranim
            /// </summary>
            public const string characteranim_controller = "readstepeggtwistingmachine.seg/animator/characteranim.controller";
            /// <summary>
            /// eggtwistingmachine
            /// </summary>
            public const string eggtwistingmachine_controller = "readstepeggtwistingmachine.seg/animator/eggtwistingmachine.controller";
            /// <summary>
            /// spriteanim
            /// </summary>
            public const string spriteanim_controller = "readstepeggtwistingmachine.seg/animator/spriteanim.controller";
            /// <summary>
            /// 全部 animator 资源的相对路径列表
            /// </summary>
            public static readonly string[] all = new string[]
            {
                readstepeggtwistingmachine_seg.animator.backstaranim_controller,
                readstepeggtwistingmachine_seg.animator.characteranim_controller,
                readstepeggtwistingmachine_seg.animator.eggtwistingmachine_controller,
                readstepeggtwistingmachine_seg.animator.spriteanim_controller,
            };
        }
        #endregion

        #region texture

        /// <summary>
        /// 类别：Texture2D
        /// </summary>
        public static class texture
        {
            /// <summary>
            /// blue
            /// </summary>
            public const string blue_png = "readstepeggtwistingmachine.seg/texture/blue.png";
            /// <summary>
            /// green
            /// </summary>
            public const string green_png = "readstepeggtwistingmachine.seg/texture/green.png";
            /// <summary>
            /// purple
            /// </summary>
            public const string purple_png = "readstepeggtwistingmachine.seg/texture/purple.png";
            /// <summary>
            /// red
            /// </summary>
            public const string red_png = "readstepeggtwistingmachine.seg/texture/red.png";
            /// <summary>
            /// 全部 texture 资源的相对路径列表
            /// </summary>
            public static readonly string[] all = new string[]
            {
                readstepeggtwistingmachine_seg.texture.blue_png,
                readstepeggtwistingmachine_seg.texture.green_png,
                readstepeggtwistingmachine_seg.texture.purple_png,
                readstepeggtwistingmachine_seg.texture.red_png,
            };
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
                /// sfxcgdu001
                /// </summary>
                public const string sfxcgdu001_ogg = "readstepeggtwistingmachine.seg/audio/sound/sfxcgdu001.ogg";
                /// <summary>
                /// sfxcgdu002
                /// </summary>
                public const string sfxcgdu002_ogg = "readstepeggtwistingmachine.seg/audio/sound/sfxcgdu002.ogg";
                /// <summary>
                /// sfxcgdu003
                /// </summary>
                public const string sfxcgdu003_ogg = "readstepeggtwistingmachine.seg/audio/sound/sfxcgdu003.ogg";
                /// <summary>
                /// sfxcgdu004
                /// </summary>
                public const string sfxcgdu004_ogg = "readstepeggtwistingmachine.seg/audio/sound/sfxcgdu004.ogg";
                /// <summary>
                /// sfxcgdu007
                /// </summary>
                public const string sfxcgdu007_ogg = "readstepeggtwistingmachine.seg/audio/sound/sfxcgdu007.ogg";
                /// <summary>
                /// sfxcgdu009
                /// </summary>
                public const string sfxcgdu009_ogg = "readstepeggtwistingmachine.seg/audio/sound/sfxcgdu009.ogg";
                /// <summary>
                /// sfxcgdu010
                /// </summary>
                public const string sfxcgdu010_ogg = "readstepeggtwistingmachine.seg/audio/sound/sfxcgdu010.ogg";
                /// <summary>
                /// sfxcgdu011
                /// </summary>
                public const string sfxcgdu011_ogg = "readstepeggtwistingmachine.seg/audio/sound/sfxcgdu011.ogg";
                /// <summary>
                /// sfxcgdu013
                /// </summary>
                public const string sfxcgdu013_ogg = "readstepeggtwistingmachine.seg/audio/sound/sfxcgdu013.ogg";
                /// <summary>
                /// 全部 sound 资源的相对路径列表
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    readstepeggtwistingmachine_seg.audio.sound.sfxcgdu001_ogg,
                    readstepeggtwistingmachine_seg.audio.sound.sfxcgdu002_ogg,
                    readstepeggtwistingmachine_seg.audio.sound.sfxcgdu003_ogg,
                    readstepeggtwistingmachine_seg.audio.sound.sfxcgdu004_ogg,
                    readstepeggtwistingmachine_seg.audio.sound.sfxcgdu007_ogg,
                    readstepeggtwistingmachine_seg.audio.sound.sfxcgdu009_ogg,
                    readstepeggtwistingmachine_seg.audio.sound.sfxcgdu010_ogg,
                    readstepeggtwistingmachine_seg.audio.sound.sfxcgdu011_ogg,
                    readstepeggtwistingmachine_seg.audio.sound.sfxcgdu013_ogg,
                };
            }
            /// <summary>
            /// 类别：AudioClip
            /// </summary>
            public static class voice
            {
                /// <summary>
                /// vxzty1301
                /// </summary>
                public const string vxzty1301_ogg = "readstepeggtwistingmachine.seg/audio/voice/vxzty1301.ogg";
                /// <summary>
                /// vxzty1302
                /// </summary>
                public const string vxzty1302_ogg = "readstepeggtwistingmachine.seg/audio/voice/vxzty1302.ogg";
                /// <summary>
                /// vxzty1303
                /// </summary>
                public const string vxzty1303_ogg = "readstepeggtwistingmachine.seg/audio/voice/vxzty1303.ogg";
                /// <summary>
                /// 全部 voice 资源的相对路径列表
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    readstepeggtwistingmachine_seg.audio.voice.vxzty1301_ogg,
                    readstepeggtwistingmachine_seg.audio.voice.vxzty1302_ogg,
                    readstepeggtwistingmachine_seg.audio.voice.vxzty1303_ogg,
                };
            }
        }
        #endregion

        #region prefab

        /// <summary>
        /// 类别：GameObject
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// eggtwistingmachine
            /// </summary>
            public const string eggtwistingmachine_prefab = "readstepeggtwistingmachine.seg/prefab/eggtwistingmachine.prefab";
            /// <summary>
            /// feedbackprop
            /// </summary>
            public static class feedbackprop
            {
                /// <summary>
                /// 固定反馈物_企鹅玩具
                /// </summary>
                public const string _gu_ding_fan_kui_wu__qi_e_wan_ju_prefab = "readstepeggtwistingmachine.seg/prefab/feedbackprop/固定反馈物_企鹅玩具.prefab";
                /// <summary>
                /// 固定反馈物_小恐龙玩具
                /// </summary>
                public const string _gu_ding_fan_kui_wu__xiao_kong_long_wan_ju_prefab = "readstepeggtwistingmachine.seg/prefab/feedbackprop/固定反馈物_小恐龙玩具.prefab";
                /// <summary>
                /// 固定反馈物_独角兽玩具
                /// </summary>
                public const string _gu_ding_fan_kui_wu__du_jiao_shou_wan_ju_prefab = "readstepeggtwistingmachine.seg/prefab/feedbackprop/固定反馈物_独角兽玩具.prefab";
                /// <summary>
                /// 固定反馈物_糖果
                /// </summary>
                public const string _gu_ding_fan_kui_wu__tang_guo_prefab = "readstepeggtwistingmachine.seg/prefab/feedbackprop/固定反馈物_糖果.prefab";
                /// <summary>
                /// 固定反馈物_蛋糕
                /// </summary>
                public const string _gu_ding_fan_kui_wu__dan_gao_prefab = "readstepeggtwistingmachine.seg/prefab/feedbackprop/固定反馈物_蛋糕.prefab";
                /// <summary>
                /// 全部 feedbackprop 资源的相对路径列表
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    readstepeggtwistingmachine_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__qi_e_wan_ju_prefab,
                    readstepeggtwistingmachine_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__xiao_kong_long_wan_ju_prefab,
                    readstepeggtwistingmachine_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__du_jiao_shou_wan_ju_prefab,
                    readstepeggtwistingmachine_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__tang_guo_prefab,
                    readstepeggtwistingmachine_seg.prefab.feedbackprop._gu_ding_fan_kui_wu__dan_gao_prefab,
                };
            }
        }
        #endregion
    }
}
