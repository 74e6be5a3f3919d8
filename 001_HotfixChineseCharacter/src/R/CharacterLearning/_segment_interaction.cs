using UnityEngine;


namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// 段落 _segment#interaction 的资源清单
    /// </summary>
    public static class _segment_interaction
    {
        #region animationclip
        /// <summary>
        /// 分组 animationclip 的资源清单
        /// </summary>
        public static class animationclip 
        {
            /// <summary>
            /// 绑定资源: _segment#interaction/animationclip/叠字.anim
            /// </summary>
            public const string _die_zi_anim = "_segment#interaction/animationclip/叠字.anim";
            /// <summary>
            /// 绑定资源: _segment#interaction/animationclip/少位移字.anim
            /// </summary>
            public const string _shao_wei_yi_zi_anim = "_segment#interaction/animationclip/少位移字.anim";
            /// <summary>
            /// 绑定资源: _segment#interaction/animationclip/效果.anim
            /// </summary>
            public const string _xiao_guo_anim = "_segment#interaction/animationclip/效果.anim";

            /// <summary>
            /// 该分组的所有资源地址
            /// </summary>
            public static readonly string[] all = new string[] { 
                
                "_segment#interaction/animationclip/叠字.anim",
                "_segment#interaction/animationclip/少位移字.anim",
                "_segment#interaction/animationclip/效果.anim"};
        }

        #endregion
        #region prefab
        /// <summary>
        /// 分组 prefab 的资源清单
        /// </summary>
        public static class prefab 
        {
            /// <summary>
            /// 绑定资源: _segment#interaction/prefab/charactereffect.prefab
            /// </summary>
            public const string charactereffect_prefab = "_segment#interaction/prefab/charactereffect.prefab";
            /// <summary>
            /// 绑定资源: _segment#interaction/prefab/interactionbase.prefab
            /// </summary>
            public const string interactionbase_prefab = "_segment#interaction/prefab/interactionbase.prefab";
            /// <summary>
            /// 绑定资源: _segment#interaction/prefab/interactionpremiumbase.asset
            /// </summary>
            public const string interactionpremiumbase_asset = "_segment#interaction/prefab/interactionpremiumbase.asset";
            /// <summary>
            /// 绑定资源: _segment#interaction/prefab/interactionpremiumbase.prefab
            /// </summary>
            public const string interactionpremiumbase_prefab = "_segment#interaction/prefab/interactionpremiumbase.prefab";
            /// <summary>
            /// 绑定资源: _segment#interaction/prefab/ui_wnd_partitionprogressbar.prefab
            /// </summary>
            public const string ui_wnd_partitionprogressbar_prefab = "_segment#interaction/prefab/ui_wnd_partitionprogressbar.prefab";

            /// <summary>
            /// 该分组的所有资源地址
            /// </summary>
            public static readonly string[] all = new string[] { 
                
                "_segment#interaction/prefab/charactereffect.prefab",
                "_segment#interaction/prefab/interactionbase.prefab",
                "_segment#interaction/prefab/interactionpremiumbase.asset",
                "_segment#interaction/prefab/interactionpremiumbase.prefab",
                "_segment#interaction/prefab/ui_wnd_partitionprogressbar.prefab"};
        }

        #endregion
    }
}
