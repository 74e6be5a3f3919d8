/*
 * Window view for the recover-sprite prefab named in AB. InitFinder looks up named children below
 * the root and caches them, most with their Image component, and InitMediator creates the matching
 * mediator and registers it through PureMVCUtil. The mediator reads Mask and the Fu_xiang fields
 * from here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.RecoverSprite
{
    public class UI_Frm_RecoverSpriteView : WindowView
    {
        public const string AB = "recoversprite.seg/prefab/ui_frm_recoversprite.prefab";

        public GameObject Mask { get; private set; }
        public Image Mask_Image { get; private set; }

        public GameObject LeftTop { get; private set; }
        public Image LeftTop_Image { get; private set; }

        public GameObject RightTop { get; private set; }
        public Image RightTop_Image { get; private set; }

        public GameObject LeftDown { get; private set; }
        public Image LeftDown_Image { get; private set; }

        public GameObject RightDown { get; private set; }
        public Image RightDown_Image { get; private set; }

        public GameObject TopCenter { get; private set; }
        public Image TopCenter_Image { get; private set; }

        public GameObject Center { get; private set; }
        public Image Center_Image { get; private set; }

        public GameObject Fu_xiang_kuang { get; private set; }
        public GameObject Fu_xiang_nei_rong { get; private set; }
        public RawImage Fu_xiang_nei_rong_RawImage { get; private set; }

        protected override void InitMediator()
        {
            // The mediator receives this view as its viewComponent and casts it back to
            // UI_Frm_RecoverSpriteView.
            UI_Frm_RecoverSpriteMediator mediator = new UI_Frm_RecoverSpriteMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // Paths are relative to this transform, and each GetComponent runs on the object just
            // found, so every path must exist in the prefab.
            Mask = FindObject("Mask", transform);
            Mask_Image = Mask.GetComponent<UnityEngine.UI.Image>();

            LeftTop = FindObject("_LeftTop", transform);
            LeftTop_Image = LeftTop.GetComponent<UnityEngine.UI.Image>();

            RightTop = FindObject("_RightTop", transform);
            RightTop_Image = RightTop.GetComponent<UnityEngine.UI.Image>();

            LeftDown = FindObject("_LeftDown", transform);
            LeftDown_Image = LeftDown.GetComponent<UnityEngine.UI.Image>();

            // RightDown sits under SafeArea, unlike the other corner objects.
            RightDown = FindObject("SafeArea/_RightDown", transform);
            RightDown_Image = RightDown.GetComponent<UnityEngine.UI.Image>();

            TopCenter = FindObject("_TopCenter", transform);
            TopCenter_Image = TopCenter.GetComponent<UnityEngine.UI.Image>();

            Center = FindObject("_Center", transform);
            Center_Image = Center.GetComponent<UnityEngine.UI.Image>();

            // Fu_xiang_kuang is the frame the mediator scales; Fu_xiang_nei_rong inside it holds
            // the RawImage whose texture the mediator sets.
            Fu_xiang_kuang = FindObject("_Center/浮想框", transform);
            Fu_xiang_nei_rong = FindObject("_Center/浮想框/浮想内容", transform);
            Fu_xiang_nei_rong_RawImage = Fu_xiang_nei_rong.GetComponent<UnityEngine.UI.RawImage>();
        }
    }
}
