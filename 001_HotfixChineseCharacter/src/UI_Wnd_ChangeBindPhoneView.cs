/*
 * Change-bound-phone window for the prefab at AB. It finds the close, customer-service and confirm
 * buttons and creates the UI_Wnd_ChangeBindPhoneMediator, which attaches their click handlers.
 */
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_ChangeBindPhoneView : WindowView
    {
        public const string AB = "_com/prefab/ui_wnd_changebindphone.prefab";
        public GameObject Close { get; private set; }
        public Button Close_Button { get; private set; }
        public GameObject Customer { get; private set; }
        public Button Customer_Button { get; private set; }
        public GameObject Confirm { get; private set; }
        public Button Confirm_Button { get; private set; }
        
        protected override void InitMediator()
        {
            UI_Wnd_ChangeBindPhoneMediator mediator = new UI_Wnd_ChangeBindPhoneMediator(this);
            PureMVCUtil.InitViewMediator(this,mediator);
        }

        protected override void InitFinder()
        {
            // Children are looked up by their names in the prefab, two of them in Chinese, and
            // each result goes straight into GetComponent. Renaming a child in the prefab
            // therefore requires changing the matching string here.
            Close = BaseView.FindObject("Close", transform);
            Close_Button = Close.GetComponent<Button>();
            Customer = BaseView.FindObject("联系客服", transform);
            Customer_Button = Customer.GetComponent<Button>();
            Confirm = BaseView.FindObject("确定按钮", transform);
            Confirm_Button = Confirm.GetComponent<Button>();
        }
    }
}
