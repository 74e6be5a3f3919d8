/*
 * Binds the supermarket UI container prefab. InitMediator creates the container mediator and
 * passes it to PureMVCUtil. InitFinder looks up the mask, the movable button holder, the sprite
 * button inside it and the left edge marker, and caches the Image or Button component next to the
 * object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;
using static XPI.Res;
using PureMVC.Interfaces;
using UnityEngine.UI;
using UnityEngine.Serialization;
using PureMVC.Patterns.Facade;

namespace Hotfix.ChineseCharacter.Homeland
{   
    public class UI_Frm_HlSuperMarketUIContainerView : WindowView
    {
        /// <summary>
        /// Asset path used to load this window's prefab.
        /// </summary>
        public const string AB = "homelandsupermarket.seg/prefab/ui_frm_hlsupermarketuicontainer.prefab";

        protected override void InitMediator()
        {
            var mediator = new UI_Frm_HlSuperMarketUIContainerMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
        
        /// <summary>
        /// ClickMask
        /// </summary>
        public GameObject ClickMask { get; private set; }
        
        /// <summary>
        ///// ClickMask 节点上的Image 组件
        /// </summary>
        public Image ClickMask_Image { get; private set; }

        /// <summary>
        /// SpriteButtonMove
        /// </summary>
        public GameObject SpriteButtonMove { get; private set; }
        
        /// <summary>
        ///// SpriteButtonMove 节点上的Image 组件
        /// </summary>
        public Image SpriteButtonMove_Image { get; private set; }

        /// <summary>
        /// SpriteButton
        /// </summary>
        public GameObject SpriteButton { get; private set; }
        
        /// <summary>
        ///// SpriteButton 节点上的Button 组件
        /// </summary>
        public Button SpriteButton_Button { get; private set; }

        /// <summary>
        /// ButtonLeftEdge
        /// </summary>
        public GameObject ButtonLeftEdge { get; private set; }

        protected override void InitFinder()
        {
            ClickMask = FindObject("ClickMask", transform);
            // GetComponent is called straight on the found object, so each path here must resolve
            // for InitFinder to finish.
            ClickMask_Image = ClickMask.GetComponent<Image>();

            SpriteButtonMove = FindObject("SafeArea/MenuContainer/SpriteButtonMove", transform);
            SpriteButtonMove_Image = SpriteButtonMove.GetComponent<Image>();

            // SpriteButton sits inside SpriteButtonMove, so the mediator's tweens of the holder
            // carry the button with them.
            SpriteButton = FindObject("SafeArea/MenuContainer/SpriteButtonMove/SpriteButton", transform);
            SpriteButton_Button = SpriteButton.GetComponent<Button>();

            // The mediator slides the holder to this marker's position when the option bar opens.
            ButtonLeftEdge = FindObject("SafeArea/ButtonLeftEdge", transform);
        }
    }
}
