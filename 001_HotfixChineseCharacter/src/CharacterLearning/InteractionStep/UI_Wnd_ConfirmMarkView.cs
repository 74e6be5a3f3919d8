/*
 * Binds the confirm-mark prefab at AB to its mediator. InitFinder looks up the ComfirmMark child
 * and caches its Button and Image. InitMediator creates UI_Wnd_ConfirmMarkMediator with this view
 * and registers it through PureMVCUtil.
 */
using App.Main;
using DG.Tweening;
using PureMVC.Interfaces;
using Hotfix;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using PureMVC.Patterns;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public class UI_Wnd_ConfirmMarkView: WindowView
    {
        public const string AB = "globalassets.seg/prefab/ui_wnd_confirmmark.prefab";
        public GameObject ComfirmMark { get; private set; }
        public Button ComfirmMark_Button { get; private set; }
        public Image ComfirmMark_Image { get; private set; }
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_ConfirmMarkMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            ComfirmMark = BaseView.FindObject("ComfirmMark", this.transform);
            ComfirmMark_Button = ComfirmMark.GetComponent<Button>();
            ComfirmMark_Image = ComfirmMark.GetComponent<Image>();
        }
    }
}
