/*
 * Finds the throw-flowers window's child objects by name or path and exposes them through
 * properties. It creates the mediator and registers it through PureMVCUtil.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ThrowFlowers
{
    public class UI_Wnd_ThrowFlowersView : WindowView
    {
        public const string AB = "throwflowers.seg/prefab/ui_wnd_throwflowers.prefab";
        // 遮罩
        public GameObject Mask { get; private set; }
        public Image Mask_Image { get; private set; }
        // 侃侃显示点
        public GameObject SuccessPoint { get; private set; }
        // 差一点显示点
        public GameObject FailPoint { get; private set; }
        // 太一
        public GameObject Dida { get; private set; }
        // 抛花
        public GameObject Pao_hua { get; private set; }

        public GameObject PlayInfoPoint { get; private set; }

        protected override void InitMediator()
        {
            // The mediator reads these properties in OnInitData, so the lookups in InitFinder must
            // already have filled them.
            var mediator = new UI_Wnd_ThrowFlowersMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // The Image is read from Mask, so a missing Mask object makes the GetComponent call
            // throw.
            Mask = BaseView.FindObject("Mask", transform);
            Mask_Image = Mask.GetComponent<Image>();
            SuccessPoint = BaseView.FindObject("SuccessPoint", transform);
            FailPoint = BaseView.FindObject("FailPoint", transform);
            Dida = BaseView.FindObject("太一_NOani_0", transform);
            Pao_hua = BaseView.FindObject("抛花", transform);
            // This lookup is a path under SafeArea, while the others here use plain names.
            PlayInfoPoint = BaseView.FindObject("SafeArea/PlayInfoPoint", transform);
        }
    }
}
