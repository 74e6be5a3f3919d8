/*
 * Window view for the progress bar. It looks up the bar root, fill image, yellow ring, arrow
 * marker, icon holder and player image by paths relative to its transform, and it binds
 * UI_Wnd_BBProgressBarMediator to itself. The mediator scales, fills and moves these objects, so
 * the paths must match the prefab.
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
    public class UI_Wnd_BBProgressBarView : WindowView
    {
        // AB路径
        public const string AB = "opengiftcommon.seg/prefab/ui_wnd_bbprogressbar.prefab";

        public GameObject BarTranRef { get; private set; } 

        public GameObject FillImage { get; private set; } 

        public Image FillImage_Image { get; private set; } 

        public GameObject YellowRingImg { get; private set; } 

        public Image YellowRingImg_Image { get; private set; } 

        public RectTransform FillLinePos { get; private set; } 

        public GameObject KingImage { get; private set; } 

        public GameObject PlayerImage { get; private set; }

    #region 构造函数

        protected override void InitMediator()
        {
            // The mediator reads the properties set by InitFinder and drives their animation.
            var mediator = new UI_Wnd_BBProgressBarMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    #endregion

    #region 属性查找器

        protected override void InitFinder()
        {
            BarTranRef = BaseView.FindObject("SafeArea/Progress", transform);
            FillImage = BaseView.FindObject("SafeArea/Progress/底框/Player条", transform);
            // The fill's Image is what the mediator tweens through fillAmount.
            FillImage_Image = FillImage.GetComponent<Image>();
            YellowRingImg = BaseView.FindObject("SafeArea/Progress/底框/YellowRing", transform);
            YellowRingImg_Image = YellowRingImg.GetComponent<Image>();
            // The mediator moves this RectTransform's anchored y to follow the fill.
            FillLinePos = BaseView.FindObject("SafeArea/Progress/底框/PlayerLinePos", transform).GetComponent<RectTransform>();
            KingImage = BaseView.FindObject("SafeArea/Progress/底框/KingImage", transform);
            // The player image sits under PlayerLinePos, so it moves with the arrow marker.
            PlayerImage = BaseView.FindObject("SafeArea/Progress/底框/PlayerLinePos/Player底板", transform);
        }

    #endregion
    }
}
