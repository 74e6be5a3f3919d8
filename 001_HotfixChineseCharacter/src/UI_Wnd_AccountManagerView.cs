/*
 * Holds the account management window's prefab object references and creates its mediator.
 * InitFinder resolves each child by path under this transform and caches the TextMeshPro and
 * Button components the mediator reads. InitMediator builds UI_Wnd_AccountManagerMediator around
 * this view and registers it through PureMVCUtil.
 */
using UnityEngine.UI;
using XPI;
using UnityEngine;
using TMPro;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_AccountManagerView : WindowView
    {
        public const string AB = "_com#accountcenter/prefab/ui_wnd_accountmanager.prefab";
        public GameObject SetPassWord { get; private set; }
        public GameObject Info { get; private set; }
        public TextMeshProUGUI Info_TextMeshProUGUI { get; private set; }
        public GameObject BindPhone { get; private set; }
        public GameObject CancelAccount { get; private set; }
        public GameObject RenewVip { get; private set; }
        public GameObject Close { get; private set; }
        public Button Close_Button { get; private set; }

        protected override void InitMediator()
        {
            UI_Wnd_AccountManagerMediator mediator = new UI_Wnd_AccountManagerMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // These paths must match the prefab hierarchy. Info sits under the password button,
            // and its text is what InitPassWordState rewrites.
            SetPassWord = FindObject("内容/修改密码", transform);
            Info = FindObject("内容/修改密码/Info", transform);
            Info_TextMeshProUGUI = Info.GetComponent<TextMeshProUGUI>();
            BindPhone = FindObject("内容/更改绑定手机", transform);
            CancelAccount = FindObject("内容/注销账号", transform);
            RenewVip = FindObject("内容/清除宝宝数据", transform);
            Close = FindObject("Close", transform);
            Close_Button = Close.GetComponent<Button>();
        }
    }
}
