/*
 * String constants for book commands. Open, close, flip forward and flip backward each come as
 * three strings: the command itself and its _START and _END variants. Further strings cover
 * refreshing page textures, toggling page playback and the end of a page's audio. Every value is
 * bookcmds_ plus the snake-case name.
 */
namespace Hotfix
{
	public static class BookCmds
	{
		//打开书
		public const string OPEN_BOOK = "bookcmds_open_book";
		//打开书开始
		public const string OPEN_BOOK_START = "bookcmds_open_book_start";
		//打开书结束
		public const string OPEN_BOOK_END = "bookcmds_open_book_end";
		//关闭书
		public const string CLOSE_BOOK = "bookcmds_close_book";
		//关闭书开始
		public const string CLOSE_BOOK_START = "bookcmds_close_book_start";
		//关闭书结束
		public const string CLOSE_BOOK_END = "bookcmds_close_book_end";
		//翻书(下一页)
		public const string FLIP_BOOK_FORWARD = "bookcmds_flip_book_forward";
		//翻书开始(下一页)
		public const string FLIP_BOOK_FORWARD_START = "bookcmds_flip_book_forward_start";
		//翻书结束(下一页)
		public const string FLIP_BOOK_FORWARD_END = "bookcmds_flip_book_forward_end";
		//翻书(上一页)
		public const string FLIP_BOOK_BACKWARD = "bookcmds_flip_book_backward";
		//翻书开始(上一页)
		public const string FLIP_BOOK_BACKWARD_START = "bookcmds_flip_book_backward_start";
		//翻书结束(上一页)
		public const string FLIP_BOOK_BACKWARD_END = "bookcmds_flip_book_backward_end";
		//刷新贴图
		public const string UPDATE_BOOK_PAGE_TEXTURE = "bookcmds_update_book_page_texture";
		//切换播放和暂停状态
		public const string PLAY_BOOK_PAGE = "bookcmds_play_book_page";
		//播放单页音乐结束
		public const string PLAY_BOOK_PAGE_FINISH = "bookcmds_play_book_page_finish";
	}
}
