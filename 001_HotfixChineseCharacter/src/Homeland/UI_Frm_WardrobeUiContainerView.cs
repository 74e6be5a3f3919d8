/*
 * Window view for the wardrobe UI container. It names its prefab path, finds its child objects
 * relative to its own transform, and creates and registers its mediator through PureMVCUtil.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using Button = UnityEngine.UI.Button;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class UI_Frm_WardrobeUiContainerView : WindowView
    {
        public const string AB = "homelandwardrobe.seg/prefab/ui_frm_wardrobeuicontainer.prefab";
        public GameObject SpriteBarMove { get; private set; }
        public GameObject ButtonLeftEdge { get; private set; }
        public GameObject DecorativeMenu { get; private set; }
        /// <summary>
        /// The mediator toggles this object on CLICK_MASK_SWITCH. Unlike the three objects under
        /// SafeArea, it and Subtitle are found directly under the window root.
        /// </summary>
        public GameObject ClickMask { get; private set; }
        
        public GameObject Subtitle { get; private set; }
        
        protected override void InitMediator()
        {
            UI_Frm_WardrobeUiContainerMediator uiMediator = new UI_Frm_WardrobeUiContainerMediator(this);
            PureMVCUtil.InitViewMediator(this, uiMediator);
        }

        protected override void InitFinder()
        {
            /* SafeArea/MenuContainer/SpriteBarMove 
             * SafeArea/ButtonLeftEdge 
             * SafeArea/DecorativeMenu */
            SpriteBarMove = FindObject("SafeArea/MenuContainer/SpriteBarMove", transform);
            ButtonLeftEdge = FindObject("SafeArea/ButtonLeftEdge", transform);
            DecorativeMenu = FindObject("SafeArea/DecorativeMenu", transform);
            ClickMask = FindObject("ClickMask", transform);
            Subtitle = FindObject("Subtitle", transform);
        }
    }
}
