/*
 * Binds the skip-table window prefab. InitFinder resolves each child by its path under the root
 * into public read-only properties. InitMediator creates the mediator with this view as its
 * component and registers it through PureMVCUtil. The mediator uses these properties throughout,
 * so the prefab must contain every path used here.
 */
using PureMVC.Interfaces;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.SkipTable
{
    public class UI_Frm_SkipTablePageView : WindowView
    {
        public RectTransform Table { get; private set; }

        public Transform Safe_Point { get; private set; }

        public GameObject Green { get; private set; }

        public Button Search_Button { get; private set; }

        public TMP_InputField Search_InputField { get; private set; }

        public Button SearchMask_Button { get; private set; }

        public Button SearchWord_Button { get; private set; }

        public Button Refresh_Button { get; private set; }

        public GameObject Tip { get; private set; }

        public TMP_Text Skip_Sum_Text1 { get; private set; }

        public TMP_Text Skip_Sum_Text2 { get; private set; }

        /// <summary>
        /// Bundle path of the prefab this view is built from.
        /// </summary>
        public const string AB = @"skiptable.seg/prefab/ui_frm_skiptablepage.prefab";

        protected override void InitMediator()
        {
            UI_Frm_SkipTablePageMediator _mediator =new UI_Frm_SkipTablePageMediator(this);
            PureMVCUtil.InitViewMediator(this, _mediator);
        }

        protected override void InitFinder()
        {
            Table = FindObject("表格", transform).GetComponent<RectTransform>();
            Safe_Point = FindObject("安全区域/point", transform).transform;
            Green = FindObject("BG/绿", transform);
            Search_Button = FindObject("搜索栏/Button", transform).GetComponent<Button>();
            // The input field sits on the 搜索栏 object itself, while the search button is its child.
            Search_InputField = FindObject("搜索栏", transform).GetComponent<TMP_InputField>();
            SearchMask_Button = FindObject("点击选中消(选汉字)", transform).GetComponent<Button>();
            // SearchWord_Button is a child of the mask object, so deactivating SearchMask_Button
            // also hides it.
            SearchWord_Button = FindObject("点击选中消(选汉字)/当前跳字", transform).GetComponent<Button>();
            Refresh_Button = FindObject("表格/刷新键", transform).GetComponent<Button>();
            Tip = FindObject("表格/图标", transform);
            Skip_Sum_Text1 = FindObject("表格/菜单/已跳过/字数", transform).GetComponent<TMP_Text>();
            Skip_Sum_Text2 = FindObject("表格/菜单/已跳过/选中/字数", transform).GetComponent<TMP_Text>();
        }
    }
}
