/*
 * Binds the delete-baby-data window prefab's child objects to typed properties and creates its
 * mediator. InitFinder resolves objects by fixed hierarchy paths under Content and caches their
 * Button, TextMeshProUGUI and Image components. InitMediator creates the mediator, attaches a
 * ClearBabyInfoWidget to each of the Yi_bao, E_bao and S_bao transforms, then hands the view and
 * mediator to PureMVCUtil.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_DeleteBabyDataView : WindowView
    {
        public const string AB = "_com#accountcenter/prefab/ui_wnd_deletebabydata.prefab";

        public GameObject Confirm { get; private set; }
        public Button Confirm_Button { get; private set; }
        public GameObject Close { get; private set; }
        public Button Close_Button { get; private set; }
        public GameObject InfoContent { get; private set; }
        public GameObject Yi_bao { get; private set; }
        public ClearBabyInfoWidget Yi_bao_Widget { get; private set; }
        public GameObject E_bao { get; private set; }
        public ClearBabyInfoWidget E_bao_Widget { get; private set; }
        public GameObject S_bao { get; private set; }
        public ClearBabyInfoWidget S_bao_Widget { get; private set; }
        public GameObject Info { get; private set; }
        public TextMeshProUGUI Info_TextMeshProUGUI { get; private set; }
        public GameObject Wu_nei_rong { get; private set; }
        public Image Wu_nei_rong_Image { get; private set; }


        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_DeleteBabyDataMediator(this);
            // This uses Yi_bao, E_bao and S_bao, so InitFinder must have filled them first; the
            // widgets are assigned before PureMVCUtil.InitViewMediator receives the mediator.
            Yi_bao_Widget = mediator.AddWidget<ClearBabyInfoWidget>(Yi_bao.transform);
            E_bao_Widget = mediator.AddWidget<ClearBabyInfoWidget>(E_bao.transform);
            S_bao_Widget = mediator.AddWidget<ClearBabyInfoWidget>(S_bao.transform);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // Paths are relative to this view's transform and must match the prefab hierarchy
            // exactly; GetComponent on the next line returns null if the component is absent.
            Confirm = FindObject("Content/确定删除", transform);
            Confirm_Button = Confirm.GetComponent<Button>();
            Close = FindObject("Content/关闭", transform);
            Close_Button = Close.GetComponent<Button>();
            InfoContent = FindObject("Content/宝宝信息Content", transform);
            Yi_bao = FindObject("Content/宝宝信息Content/一宝", transform);
            E_bao = FindObject("Content/宝宝信息Content/二宝", transform);
            S_bao = FindObject("Content/宝宝信息Content/三宝", transform);
            Info = FindObject("Content/字底板/Info", transform);
            Info_TextMeshProUGUI = Info.GetComponent<TextMeshProUGUI>();
            Wu_nei_rong = FindObject("Content/无内容", transform);
            Wu_nei_rong_Image = Wu_nei_rong.GetComponent<Image>();
        }
    }
}
