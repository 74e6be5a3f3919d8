/*
 * Window view for a choice window with two toggles. InitFinder finds the mask, close button, title
 * text and two toggle items by their paths in the prefab, and reads each needed component from the
 * object found just before it. InitMediator pairs the view with its mediator through PureMVCUtil.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TMPro;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_ToggleChoiceViewView : WindowView
    {
        /// <summary>
        /// Asset path of the window's prefab; the child paths used in InitFinder must exist in it.
        /// </summary>
        public const string AB = "_com/prefab/ui_wnd_togglechoiceview.prefab";
        /// <summary>
        /// Mask
        /// </summary>
        public GameObject Mask { get; private set; }
        /// <summary>
        /// Mask_Button
        /// </summary>
        public Button Mask_Button { get; private set; }
        /// <summary>
        /// Close
        /// </summary>
        public GameObject Close { get; private set; }
        /// <summary>
        /// Close_Button
        /// </summary>
        public Button Close_Button { get; private set; }
        /// <summary>
        /// Title
        /// </summary>
        public GameObject Title { get; private set; }
        /// <summary>
        /// Title_TextMeshProUGUI
        /// </summary>
        public TextMeshProUGUI Title_TextMeshProUGUI { get; private set; }
        /// <summary>
        /// Item_Toggle_0
        /// </summary>
        public GameObject Item_Toggle_0 { get; private set; }
        /// <summary>
        /// Item_Toggle_1
        /// </summary>
        public GameObject Item_Toggle_1 { get; private set; }
        protected override void InitMediator()
        {
            // The mediator is given this view, and PureMVCUtil then wires the two together.
            UI_Wnd_ToggleChoiceViewMediator mediator = new UI_Wnd_ToggleChoiceViewMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // Each GetComponent call below reads the object found on the line before it, so a
            // changed child path breaks the component lookup too.
            this.Mask = FindObject("Mask", transform);
            this.Mask_Button = this.Mask.GetComponent<Button>();
            this.Close = FindObject("Close", transform);
            this.Close_Button = this.Close.GetComponent<Button>();
            // The prefab child name is the lowercase "title", not the property name.
            this.Title = FindObject("title", transform);
            this.Title_TextMeshProUGUI = this.Title.GetComponent<TextMeshProUGUI>();
            // Both toggles sit under the non-ASCII parent named here, which must match the prefab
            // exactly.
            this.Item_Toggle_0 = FindObject("选择按钮/Item_Toggle_0", transform);
            this.Item_Toggle_1 = FindObject("选择按钮/Item_Toggle_1", transform);
        }
    }
}
