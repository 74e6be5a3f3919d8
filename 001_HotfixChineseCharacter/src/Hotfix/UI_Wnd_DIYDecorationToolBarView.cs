/*
 * Holds the decoration toolbar's scroll area, its content and three type buttons, and attaches a
 * DIYDecorationTypeBtnWidget to each button through the toolbar mediator before registering that
 * mediator.
 */
using UnityEngine;
namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_DIYDecorationToolBarView : WindowView
    {
        public const string AB = "vehicleworld/prefab/diyworkshop/decoration/ui_wnd_diydecorationtoolbar.prefab";

        ///Items
        public GameObject Items { get; private set; }
        public UnityEngine.UI.ScrollRect Items_ScrollRect { get; private set; }


        public GameObject Content { get; private set; }


        public GameObject PaintBtn { get; private set; }
        public DIYDecorationTypeBtnWidget PaintBtn_Widget { get; private set; }

        public GameObject StampBtn { get; private set; }
        public DIYDecorationTypeBtnWidget StampBtn_Widget { get; private set; }

        public GameObject DecalBtn { get; private set; }
        public DIYDecorationTypeBtnWidget DecalBtn_Widget { get; private set; }


        protected override void InitMediator()
        {
            // This reads PaintBtn, StampBtn and DecalBtn, so InitFinder must already have found
            // them. The widgets are added through the mediator before PureMVCUtil receives it.
            global::Hotfix.VehicleWorld.UI_Wnd_DIYDecorationToolBarMediator mediator = new global::Hotfix.VehicleWorld.UI_Wnd_DIYDecorationToolBarMediator(this);
            PaintBtn_Widget = mediator.AddWidget<DIYDecorationTypeBtnWidget>(PaintBtn.transform);
            StampBtn_Widget = mediator.AddWidget<DIYDecorationTypeBtnWidget>(StampBtn.transform);
            DecalBtn_Widget = mediator.AddWidget<DIYDecorationTypeBtnWidget>(DecalBtn.transform);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// Paths are relative to this window: the scroll view and its content sit under ScrollArea,
        /// and the three buttons under SelectMenu. The widget properties are not set here;
        /// InitMediator fills them.
        /// </summary>
        protected override void InitFinder()
        {
            Items = BaseView.FindObject("ScrollArea/Items", transform);
            Items_ScrollRect = Items.GetComponent<UnityEngine.UI.ScrollRect>();
            Content = BaseView.FindObject("ScrollArea/Items/Content", transform);
            PaintBtn = BaseView.FindObject("SelectMenu/PaintBtn", transform);
            StampBtn = BaseView.FindObject("SelectMenu/StampBtn", transform);
            DecalBtn = BaseView.FindObject("SelectMenu/DecalBtn", transform);
        }

    }
}
