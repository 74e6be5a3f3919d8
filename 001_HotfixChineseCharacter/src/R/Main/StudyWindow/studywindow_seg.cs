/*
 * Lists the four prefab paths of the studywindow segment under studywindow.seg/prefab, each as a
 * constant, plus an all array that repeats them in declaration order for loading them together.
 */
namespace Hotfix.ChineseCharacter.R.Main.StudyWindow
{
	public static class studywindow_seg
	{
		public static class prefab
		{
			public const string studywindow_prefab = "studywindow.seg/prefab/studywindow.prefab";
			public const string ui_wnd_settlementstudypage_prefab = "studywindow.seg/prefab/ui_wnd_settlementstudypage.prefab";
			public const string ui_wnd_wtstudypage_prefab = "studywindow.seg/prefab/ui_wnd_wtstudypage.prefab";
			public const string wtstudywindow_prefab = "studywindow.seg/prefab/wtstudywindow.prefab";			public static readonly string[] all = new string[] {studywindow_prefab,ui_wnd_settlementstudypage_prefab,ui_wnd_wtstudypage_prefab,wtstudywindow_prefab		};
		}
	}
}
