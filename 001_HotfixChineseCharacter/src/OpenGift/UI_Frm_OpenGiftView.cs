/*
 * Window view for the open-gift frame. It looks up the mask, the safe-area anchor groups and a
 * feedback effect by paths relative to its own transform, and it creates UI_Frm_OpenGiftMediator
 * bound to itself. The mediator depends on LeftDown, TopCenter, Mask and SpriteLightEF being
 * found.
 */
using ILRuntime.Redstone;
using UnityEngine.UI;
using UnityEngine;
// ------------------- 此脚本由工具自动生成，请勿手动修改 -------------------



// The warning CS0169 is harmless as it is used for Redstone serialization,
// which does not use reflection to access fields and therefore generates an erroneous warning.
#pragma warning disable CS0169,CS0414
namespace Hotfix.ChineseCharacter.OpenGift
{
    public class UI_Frm_OpenGiftView : WindowView
    {
        // AB路径
        public const string AB = "opengiftcommon.seg/prefab/ui_frm_opengift.prefab";

        public GameObject Mask { get; private set; } 

        public Image Mask_Image { get; private set; } 

        public GameObject LeftTop { get; private set; } 

        public GameObject RightTop { get; private set; } 

        public GameObject TopCenter { get; private set; } 

        public GameObject LeftDown { get; private set; } 

        public GameObject RightDown { get; private set; } 

        public GameObject Center { get; private set; } 

        public GameObject SpriteLightEF { get; private set; }

    #region 构造函数

        protected override void InitMediator()
        {
            // The mediator keeps this view as its component and reads the properties InitFinder
            // sets.
            var mediator = new UI_Frm_OpenGiftMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    #endregion

    #region 属性查找器

        protected override void InitFinder()
        {
            Mask = BaseView.FindObject("Mask", transform);
            // Mask_Image is read from Mask, so the Mask object must exist for the lookup to
            // succeed.
            Mask_Image = Mask.GetComponent<Image>();
            LeftTop = BaseView.FindObject("SafeArea/_LeftTop", transform);
            RightTop = BaseView.FindObject("SafeArea/_RightTop", transform);
            TopCenter = BaseView.FindObject("SafeArea/_TopCenter", transform);
            LeftDown = BaseView.FindObject("SafeArea/_LeftDown", transform);
            RightDown = BaseView.FindObject("SafeArea/_RightDown", transform);
            Center = BaseView.FindObject("SafeArea/_Center", transform);
            // The effect starts under _RightDown; the mediator reparents it onto points given with
            // the add-tool-sprite notice.
            SpriteLightEF = BaseView.FindObject("SafeArea/_RightDown/精灵飞出效果_反馈", transform);
        }

    #endregion
    }
}
