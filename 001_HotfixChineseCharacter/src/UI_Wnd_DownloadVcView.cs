// ReSharper disable InconsistentNaming

using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// View of the download verification window, loaded from the prefab at AB. InitFinder resolves
    /// child objects by path under the root. InitMediator attaches the widget to Verification, so
    /// it needs the object that InitFinder sets.
    /// </summary>
    public class UI_Wnd_DownloadVcView : WindowView
    {
        public const string AB = "_com/prefab/ui_wnd_downloadvc.prefab";
        public GameObject Verification { get; private set; }
        public VerificationWidget Verification_Widget { get; private set; }

        public GameObject Top { get; private set; }
        public GameObject TipText { get; private set; }
        public TextMeshProUGUI TipText_TextMeshProUGUI { get; private set; }
        public GameObject NotTip { get; private set; }
        public Toggle NotTip_Toggle { get; private set; }


        protected override void InitMediator()
        {
            UI_Wnd_DownloadVcMediator mediator = new UI_Wnd_DownloadVcMediator(this);
            // Verification_Widget stays null until this runs; the mediator's OnRegistered and
            // OnShowed use it.
            Verification_Widget = mediator.AddWidget<VerificationWidget>(Verification.transform);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Verification = FindObject("Verification", transform);
            Top = FindObject("Top", transform);
            TipText = FindObject("Top/TipText", transform);
            TipText_TextMeshProUGUI = TipText.GetComponent<TextMeshProUGUI>();
            // The Toggle on this node holds the not-tip choice that the mediator reads in
            // SaveNotTip and records in NotTipToggleOnClick.
            NotTip = FindObject("不再提醒", transform);
            NotTip_Toggle = NotTip.GetComponent<Toggle>();
        }
    }
}
