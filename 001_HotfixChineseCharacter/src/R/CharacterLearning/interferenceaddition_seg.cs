using UnityEngine;


namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// 段落 interferenceaddition.seg 的资源清单
    /// </summary>
    public static class interferenceaddition_seg
    {
        #region ui
        /// <summary>
        /// 分组 ui 的资源清单
        /// </summary>
        public static class ui 
        {
            /// <summary>
            /// 绑定资源: interferenceaddition.seg/ui/乌龟.png
            /// </summary>
            public const string _wu_gui_png = "interferenceaddition.seg/ui/乌龟.png";
            /// <summary>
            /// 绑定资源: interferenceaddition.seg/ui/外星人.png
            /// </summary>
            public const string _wai_xing_ren_png = "interferenceaddition.seg/ui/外星人.png";
            /// <summary>
            /// 绑定资源: interferenceaddition.seg/ui/头发.png
            /// </summary>
            public const string _tou_fa_png = "interferenceaddition.seg/ui/头发.png";
            /// <summary>
            /// 绑定资源: interferenceaddition.seg/ui/小狗.png
            /// </summary>
            public const string _xiao_gou_png = "interferenceaddition.seg/ui/小狗.png";
            /// <summary>
            /// 绑定资源: interferenceaddition.seg/ui/小雨.png
            /// </summary>
            public const string _xiao_yu_png = "interferenceaddition.seg/ui/小雨.png";
            /// <summary>
            /// 绑定资源: interferenceaddition.seg/ui/小鹿.png
            /// </summary>
            public const string _xiao_lu_png = "interferenceaddition.seg/ui/小鹿.png";
            /// <summary>
            /// 绑定资源: interferenceaddition.seg/ui/床.png
            /// </summary>
            public const string _chuang_png = "interferenceaddition.seg/ui/床.png";
            /// <summary>
            /// 绑定资源: interferenceaddition.seg/ui/牙刷.png
            /// </summary>
            public const string _ya_shua_png = "interferenceaddition.seg/ui/牙刷.png";
            /// <summary>
            /// 绑定资源: interferenceaddition.seg/ui/玩偶.png
            /// </summary>
            public const string _wan_o_png = "interferenceaddition.seg/ui/玩偶.png";
            /// <summary>
            /// 绑定资源: interferenceaddition.seg/ui/皮球.png
            /// </summary>
            public const string _pi_qiu_png = "interferenceaddition.seg/ui/皮球.png";
            /// <summary>
            /// 绑定资源: interferenceaddition.seg/ui/窗户.png
            /// </summary>
            public const string _chuang_hu_png = "interferenceaddition.seg/ui/窗户.png";
            /// <summary>
            /// 绑定资源: interferenceaddition.seg/ui/耳环.png
            /// </summary>
            public const string _e_huan_png = "interferenceaddition.seg/ui/耳环.png";
            /// <summary>
            /// 绑定资源: interferenceaddition.seg/ui/足球.png
            /// </summary>
            public const string _zu_qiu_png = "interferenceaddition.seg/ui/足球.png";
            /// <summary>
            /// 绑定资源: interferenceaddition.seg/ui/雨衣.png
            /// </summary>
            public const string _yu_yi_png = "interferenceaddition.seg/ui/雨衣.png";
            /// <summary>
            /// 绑定资源: interferenceaddition.seg/ui/鱼儿.png
            /// </summary>
            public const string _yu_e_png = "interferenceaddition.seg/ui/鱼儿.png";

            /// <summary>
            /// 该分组的所有资源地址
            /// </summary>
            public static readonly string[] all = new string[] { 
                
                "interferenceaddition.seg/ui/乌龟.png",
                "interferenceaddition.seg/ui/外星人.png",
                "interferenceaddition.seg/ui/头发.png",
                "interferenceaddition.seg/ui/小狗.png",
                "interferenceaddition.seg/ui/小雨.png",
                "interferenceaddition.seg/ui/小鹿.png",
                "interferenceaddition.seg/ui/床.png",
                "interferenceaddition.seg/ui/牙刷.png",
                "interferenceaddition.seg/ui/玩偶.png",
                "interferenceaddition.seg/ui/皮球.png",
                "interferenceaddition.seg/ui/窗户.png",
                "interferenceaddition.seg/ui/耳环.png",
                "interferenceaddition.seg/ui/足球.png",
                "interferenceaddition.seg/ui/雨衣.png",
                "interferenceaddition.seg/ui/鱼儿.png"};
        }

        #endregion
    }
}
