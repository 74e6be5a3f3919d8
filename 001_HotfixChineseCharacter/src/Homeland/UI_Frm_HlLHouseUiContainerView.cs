/*
 * Window view for the sprite house UI container prefab. InitFinder looks up each child by a path
 * relative to the view's own transform and caches the GameObject together with its Image, Button
 * or RectTransform. InitMediator builds UI_Frm_HlLHouseUiContainerMediator with this view and
 * registers it through PureMVCUtil, and the mediator then reads these properties to move the
 * sprite button and toggle the masks.
 */
using PureMVC.Patterns.Mediator;
using UnityEngine;
using UnityEngine.UI;
using XPI;
 namespace Hotfix.ChineseCharacter.Homeland{ public class UI_Frm_HlLHouseUiContainerView : WindowView
    {
        public const string AB = "homelandspritehouse.seg/prefab/ui_frm_hllhouseuicontainer.prefab";
        public GameObject MenuContainer { get; private set; }
        public RectTransform MenuContainer_RectTransform { get; private set; }
        public GameObject SpriteButtonMove { get; private set; }
        public Image SpriteButtonMove_Image { get; private set; }
        public GameObject SpriteButton { get; private set; }
        public Button SpriteButton_Button { get; private set; }
        public GameObject ButtonLeftEdge { get; private set; }
        public GameObject CookBookMask { get; private set; }
        public Image CookBookMask_Image { get; private set; }
        public GameObject CookBookBack { get; private set; }
        public Button CookBookBack_Button { get; private set; }
        public GameObject ClickMask { get; private set; }
        public Image ClickMask_Image { get; private set; }
        protected override void InitMediator()
        {
            UI_Frm_HlLHouseUiContainerMediator mediator = new UI_Frm_HlLHouseUiContainerMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // The paths depend on the prefab hierarchy: SafeArea and SafeArea1 under the root,
            // with the masks directly at the root.
            MenuContainer = BaseView.FindObject("SafeArea/MenuContainer", transform);
            MenuContainer_RectTransform = MenuContainer.GetComponent<RectTransform>();
            SpriteButtonMove = BaseView.FindObject("SafeArea/MenuContainer/SpriteButtonMove", transform);
            SpriteButtonMove_Image = SpriteButtonMove.GetComponent<Image>();
            SpriteButton = BaseView.FindObject("SafeArea/MenuContainer/SpriteButtonMove/SpriteButton", transform);
            SpriteButton_Button = SpriteButton.GetComponent<Button>();
            // The mediator tweens SpriteButtonMove to this object's position when the sprite bar
            // opens.
            ButtonLeftEdge = BaseView.FindObject("SafeArea/ButtonLeftEdge", transform);
            CookBookMask = BaseView.FindObject("CookBookMask", transform);
            CookBookMask_Image = CookBookMask.GetComponent<Image>();
            CookBookBack = BaseView.FindObject("SafeArea1/CookBookBack", transform);
            CookBookBack_Button = CookBookBack.GetComponent<Button>();
            // The mediator toggles this mask on the show and hide click mask notifications.
            ClickMask = BaseView.FindObject("ClickMask", transform);
            ClickMask_Image = ClickMask.GetComponent<Image>();
        }

    }
}
