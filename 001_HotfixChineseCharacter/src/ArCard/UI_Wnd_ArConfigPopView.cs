/*
 * Popup view bound to the arconfigpop prefab. InitFinder finds a board RawImage and a close Button
 * by their child names. InitMediator creates UI_Wnd_ArConfigPopMediator with this view as its
 * component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class UI_Wnd_ArConfigPopView : WindowView
    {
        public const string AB = "arcard.seg/prefab/ui_wnd_arconfigpop.prefab";

        public GameObject Board { get; private set; }

        public RawImage Board_RawImage { get; private set; }

        public GameObject Close { get; private set; }

        public Button Close_Button { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_ArConfigPopMediator(this);

            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // The child names are lowercase and must match the prefab exactly.
            Board = BaseView.FindObject("board", transform);
            Board_RawImage = Board.GetComponent<RawImage>();
            Close = BaseView.FindObject("close", transform);
            Close_Button = Close.GetComponent<Button>();
        }
    }
}
