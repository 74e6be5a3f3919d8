/*
 * Names the paths of the base write-step assets under writestep.seg: three files in the prefab
 * folder, listed with an all array, and one voice clip and one ui image that have a constant each
 * and no array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep
{
	/// <summary>
	/// 代码生成, 勿修改。
	/// </summary>
	public static class writestep_seg
	{
		public static class prefab
		{
			public const string ui_wnd_writesteppanel_prefab = "writestep.seg/prefab/ui_wnd_writesteppanel.prefab";
			/// <summary>
			/// This is an .asset file kept in the prefab folder. all includes it, so a loop over
			/// all meets a non-prefab entry at index 1.
			/// </summary>
			public const string writeinteractionbase_asset = "writestep.seg/prefab/writeinteractionbase.asset";
			public const string writeinteractionbase_prefab = "writestep.seg/prefab/writeinteractionbase.prefab";
			public static readonly string[] all = {"writestep.seg/prefab/ui_wnd_writesteppanel.prefab", "writestep.seg/prefab/writeinteractionbase.asset", "writestep.seg/prefab/writeinteractionbase.prefab"};
		}
		public static class audio
		{
			public static class voice
			{
				public const string vxzty0803_ogg = "writestep.seg/audio/voice/vxzty0803.ogg";
			}
		}
		public static class ui
		{
			/// <summary>
			/// The file name here is non-ASCII, and its identifier begins with an underscore.
			/// </summary>
			public const string _xie_zi_mian_ban_png = "writestep.seg/ui/写字面板.png";
		}
	}
}
