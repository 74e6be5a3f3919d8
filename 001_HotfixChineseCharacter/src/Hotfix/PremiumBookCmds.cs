namespace Hotfix {
    /// <summary>
    /// 自定义命令名目录
    /// 字段命名规则：{文件名小写}_{操作目标}_{交互动词}
    /// </summary>
    public static class PremiumBookCmds {
        // 打开书本
        // 操作目标：book = 书本
        // 交互动词：打开 = open
        public const string OPEN_BOOK = "premiumbookcmds_open_book";
        
        // 往前翻页
        // 操作目标：book = 书本
        // 交互动词：往前翻 = flip_forward
        public const string FLIP_BOOK_FORWARD = "premiumbookcmds_flip_book_forward";
        
        // 往后翻页
        // 操作目标：book = 书本
        // 交互动词：往后翻 = flip_backward
        public const string FLIP_BOOK_BACKWARD = "premiumbookcmds_flip_book_backward";
        
        // 更新书本纹理
        // 操作目标：book_page_texture = 书本纹理
        // 交互动词：更新 = update
        public const string UPDATE_BOOK_PAGE_TEXTURE = "premiumbookcmds_update_book_page_texture";

        // 往前翻书完毕
        // 操作目标：book = 书本
        // 交互动词：往前翻 = flip_forward
        public const string FLIP_BOOK_FORWARD_END = "premiumbookcmds_flip_book_forward_end";
        
        // 翻页播放书本章节完毕
        // 操作目标：book = 书本
        // 交互动词：播放 = play
        public const string PLAY_BOOK_PAGE_FINISH = "premiumbookcmds_play_book_page_finish";
        
    }
}
