/*
 * Holds references to the word-table page's named children and creates its mediator. InitFinder
 * resolves each object by path under the window, and InitMediator binds a new
 * UI_Frm_WtTablePageMediator through PureMVCUtil. The mediator reads these properties, so they
 * must be set before it uses them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.WordTable
{
    public class UI_Frm_WtTablePageView : WindowView
    {
        /// <summary>
        /// Asset path of the prefab that backs this window.
        /// </summary>
        public const string AB = "wordtable.seg/prefab/ui_frm_wttablepage.prefab";
        
        public GameObject TableObj { get; private set; }
		public Button SearchMaskButton { get; private set; }
		public Button SearchWordButton { get; private set; }
		public GameObject SkipTip { get; private set; }
		public Button SkipTip_Button { get; private set; }
		public RectTransform Safe_RectTransform { get; private set; }
		public RectTransform Title_RectTransform { get; private set; }

        protected override void InitMediator()
		{
			UI_Frm_WtTablePageMediator uI_Frm_WtTablePageMediator = new UI_Frm_WtTablePageMediator(this);
			PureMVCUtil.InitViewMediator(this, uI_Frm_WtTablePageMediator);
		}

        protected override void InitFinder()
		{
			TableObj = BaseView.FindObject("字表", transform);
			SearchMaskButton = BaseView.FindObject("点击选中消失(识字表)", transform).GetComponent<Button>();
			// The word button lies under the mask object, so hiding the mask also hides it.
			SearchWordButton = BaseView.FindObject("点击选中消失(识字表)/字Button", transform).GetComponent<Button>();
			SkipTip = BaseView.FindObject("跳字按钮引导面板", transform);
			// The Button sits on the tip panel itself, so tapping anywhere on the panel closes it.
			SkipTip_Button = SkipTip.GetComponent<Button>();
			Safe_RectTransform = BaseView.FindObject("安全区域", transform).GetComponent<RectTransform>();
			Title_RectTransform = BaseView.FindObject("Title", transform).GetComponent<RectTransform>();
		}
    }
}
