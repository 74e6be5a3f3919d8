/*
 * Builds the old-data panel's view by finding its child objects by path under this window's
 * transform and caching their components in read-only properties. InitMediator pairs the view with
 * a new UI_Wnd_OldDataPanelMediator through PureMVCUtil. InitFinder fills the properties, and the
 * image and the button come from the same child object.
 */
using App.Main;

using DecalPainting;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;


namespace Hotfix.ChineseCharacter.StoryMap
{
	/// <summary>
	/// UI_Wnd_OldDataPanel
	/// </summary>
	public class UI_Wnd_OldDataPanelView : WindowView
	{
		/// <summary>
		/// Asset path of the prefab that holds this window's hierarchy.
		/// </summary>
		public const string AB = "storymapuiaddition.seg/prefab/ui_wnd_olddatapanel.prefab";

		public RectTransform WordArea_RectTransform      { get; private set; }
		public GameObject    WordPre                     { get; private set; }
		public RawImage      Download_Image              { get; private set; }
		public Button        Play_Button                 { get; private set; }
		public Button        Close_Button                { get; private set; }
		public RawImage      Game_Image                  { get; private set; }
		public Button        Game_Buttton                { get; private set; }
		public GameObject    Circle                      { get; private set; }

		
		protected override void InitMediator()
		{
			UI_Wnd_OldDataPanelMediator mediator = new UI_Wnd_OldDataPanelMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}
		
		protected override void InitFinder()
		{
			WordArea_RectTransform         = FindObject("汉字区", transform).GetComponent<RectTransform>();
			// WordPre sits under the same object as WordArea_RectTransform.
			WordPre                        = FindObject("汉字区/字", transform);
			Download_Image                 = FindObject("DownloadMask", transform).GetComponent<RawImage>();
			Play_Button                    = FindObject("PlayButton", transform).GetComponent<Button>();
			Close_Button                   = FindObject("关闭", transform).GetComponent<Button>();
			Game_Image                     = FindObject("互动", transform).GetComponent<RawImage>();
			// Game_Image and Game_Buttton are components on one object, so a click on the
			// interactive image reaches the button.
			Game_Buttton                   = FindObject("互动", transform).GetComponent<Button>();
			// If the prefab has no Button on that object, one is added at runtime so Game_Buttton
			// still holds a usable component.
			if (Game_Buttton == null)
				Game_Buttton               = FindObject("互动", transform).AddComponent<Button>();
			Circle                         = FindObject("DownloadMask/转圈", transform);

		}
	}
}
