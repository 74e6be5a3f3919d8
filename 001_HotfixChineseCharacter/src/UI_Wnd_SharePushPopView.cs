/*
 * Holds the push pop-up window's prefab path and caches its child objects and components for
 * UI_Wnd_SharePushPopMediator, which InitMediator creates and binds.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_SharePushPopView : WindowView
    {
        public const string AB = "shareinformation.seg/prefab/ui_wnd_sharepushpop.prefab";
        public GameObject BlackMask { get; private set; }
        public Image BlackMask_Image { get; private set; }
        public GameObject Board { get; private set; }
        public Image Board_Image { get; private set; }
        public GameObject Close { get; private set; }
        public Button Close_Button { get; private set; }
        public GameObject GoButton { get; private set; }
        public Button GoButton_Button { get; private set; }
        public Image GoButton_Image { get; private set; }

        protected override void InitMediator()
        {
            UI_Wnd_SharePushPopMediator mediator = new UI_Wnd_SharePushPopMediator(this);
            // Binds the mediator to this view. The mediator works through the cached references
            // below, so the names passed to FindObject must match the prefab's children.
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            BlackMask = BaseView.FindObject("blackMask", transform);
            BlackMask_Image = BlackMask.GetComponent<Image>();
            Board = BaseView.FindObject("board", transform);
            Board_Image = Board.GetComponent<Image>();
            Close = BaseView.FindObject("close", transform);
            Close_Button = Close.GetComponent<Button>();
            // The go button carries both a Button and an Image on one object, so the mediator can
            // set both its sprite and its click handler.
            GoButton = BaseView.FindObject("goButton", transform);
            GoButton_Button = GoButton.GetComponent<Button>();
            GoButton_Image = GoButton.GetComponent<Image>();
        }
    }
}
